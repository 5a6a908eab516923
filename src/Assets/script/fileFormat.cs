//기존 버전 파일(playerData.dat, itemData.dat) 의 내용
[System.Serializable]
public class fileFormatPlayer {
	public int ver;
	public int key;
	public string time;
	public string scoreS;
	public int score;
	public string coinS;
	public int coin;
	public string selectCatS;
	public int selectCat;
}

/// <summary>
/// Shares the ver, key and time header with fileFormatPlayer; item values come as a string array
/// and an int array.
/// </summary>
[System.Serializable]
public class fileFormatItem {
	public int ver;
	public int key;
	public string time;
	public string[] itemS;
	public int[] item;
}
