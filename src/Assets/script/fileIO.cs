/*
 * Saves and restores player progress and settings. loadOldVerFile moves the line-based legacy .dat
 * files into PlayerPrefs once, and savePlayerPrefs and loadPlayerPrefs handle later saves and
 * loads. Score, coin, selected cat and item flags are stored as letter strings made by inputStr
 * and read back by outputStr with the same key, while language, sound and bgm stay plain ints.
 * Results land in the shared userData component, and loaded settings go out by SendMessage to
 * handlers on this GameObject.
 */
using UnityEngine;
using UnityScript.Lang;
using System.IO;

[System.Serializable]
public class fileIO : MonoBehaviour {
	public gameManager gameMgr;
	public userData ud;
	int itemCount;
	string internalDataPath;
	public string pathPlayerData;//playerData.dat 파일경로 백업용
	public string pathItemData;//itemData.dat 파일경로 백업용
	public string pathSettingData;//settingData.dat 파일경로 백업용
	/// <summary>
	/// Lookup table for intToApb and apbToInt: digit d is written as the character at index d, so
	/// it needs ten distinct characters.
	/// </summary>
	string apKey;//인코딩 참조테이블;
	
	public fileIO() {
		itemCount=20;
		apKey="HoRaNgYwqX";
	}	
//플레이어 데이터 가져오기=========================================================================	
	public void readPlayerOldFile() {
		// Legacy player file lines are, in order: version, key, save time, then score, coin and
		// selected cat, each decoded with that key. A missing file marks a first play instead.
		if (File.Exists(pathPlayerData)) {
			//디버그
			gameMgr.debugTm.text=gameMgr.debugTm.text+"\n"+Application.systemLanguage;
			gameMgr.debugTm.text=gameMgr.debugTm.text+"\n"+pathPlayerData+"\n이 있음. 불러오기 성공.";
			//파일 읽기
			FileStream fileStr = File.OpenRead(pathPlayerData);
			StreamReader streamReader=new StreamReader(fileStr);
			fileFormatPlayer fileData=new fileFormatPlayer();
			//
			fileData.ver=UnityBuiltins.parseInt(streamReader.ReadLine());
			fileData.key=UnityBuiltins.parseInt(streamReader.ReadLine());
			fileData.time=streamReader.ReadLine();
			fileData.scoreS=streamReader.ReadLine();
			fileData.score=outputStr(fileData.scoreS,fileData.key);
			fileData.coinS=streamReader.ReadLine();
			fileData.coin=outputStr(fileData.coinS,fileData.key);
			fileData.selectCatS=streamReader.ReadLine();
			fileData.selectCat=outputStr(fileData.selectCatS,fileData.key);
			//디버그
			gameMgr.debugTm.text=gameMgr.debugTm.text+"\n버전 : "+fileData.ver;
			gameMgr.debugTm.text=gameMgr.debugTm.text+"  키값 : "+fileData.key;
			gameMgr.debugTm.text=gameMgr.debugTm.text+"  저장시간 : "+fileData.time;
			gameMgr.debugTm.text=gameMgr.debugTm.text+"\n점수 : "+fileData.score+" ( "+fileData.scoreS+" )";
			gameMgr.debugTm.text=gameMgr.debugTm.text+"\n코인 : "+fileData.coin+" ( "+fileData.coinS+" )";
			gameMgr.debugTm.text=gameMgr.debugTm.text+"\n선택냥 : "+fileData.selectCat+" ( "+fileData.selectCatS+" )";
			//
			streamReader.Close();
			fileStr.Close();
			//
			ud.score=fileData.score;
			ud.coin=fileData.coin;
			ud.prevCoin=ud.coin;
			ud.selectCat=fileData.selectCat;
		} else {
			//디버그
			gameMgr.debugTm.text=gameMgr.debugTm.text+"\n"+pathPlayerData+"\n이 없음. 첫 플레이.";
			//
			gameMgr.firstPlay=true;
		}
	}
//아이템 데이터 가져오기=========================================================================	
	public void readItemOldFile() {
		// Same header as the player file, then one encoded line per item slot. A slot counts as
		// owned only if it decodes to exactly (i+1)*8 (slot 2 needs 24), and any other value,
		// including -1, clears it.
		if(File.Exists(pathItemData)) {
			//디버그
			gameMgr.debugTm.text=gameMgr.debugTm.text+"\n"+pathItemData+"\n이 있음. 불러오기 성공.";
			//파일 읽기
			FileStream fileStr = File.OpenRead(pathItemData);
			StreamReader streamReader=new StreamReader(fileStr);
			fileFormatItem fileData=new fileFormatItem();
			//
			fileData.ver=UnityBuiltins.parseInt(streamReader.ReadLine());
			fileData.key=UnityBuiltins.parseInt(streamReader.ReadLine());
			fileData.time=streamReader.ReadLine();
			fileData.itemS=new string[ud.item.Length];
			fileData.item=new int[ud.item.Length];
			//디버그
			gameMgr.debugTm.text=gameMgr.debugTm.text+"\n버전 : "+fileData.ver;
			gameMgr.debugTm.text=gameMgr.debugTm.text+"  키값 : "+fileData.key;
			gameMgr.debugTm.text=gameMgr.debugTm.text+"  저장시간 : "+fileData.time;
			//
			for(int i=0;i<ud.item.Length;i++) {
				// If the file has fewer lines than ud.item has slots, the remaining slots keep
				// their current values.
				if(!streamReader.EndOfStream) {
					fileData.itemS[i]=streamReader.ReadLine();
					fileData.item[i]=outputStr(fileData.itemS[i],fileData.key);
					if(fileData.item[i]==(i+1)*8) {
						ud.item[i]=true;
						//디버그
						gameMgr.debugTm.text=gameMgr.debugTm.text+"\n아이템"+i+" : "+fileData.item[i]+" ( "+fileData.itemS[i]+" ) O";
					} else {
						ud.item[i]=false;
						//디버그
						gameMgr.debugTm.text=gameMgr.debugTm.text+"\n아이템"+i+" : "+fileData.item[i]+" ( "+fileData.itemS[i]+" ) X";
					}
				}
			}
			//
			streamReader.Close();
			fileStr.Close();
		} else {
			//디버그
			gameMgr.debugTm.text=gameMgr.debugTm.text+"\n"+pathItemData+"\n이 없음. 첫 플레이.";
		}
	}
//설정 데이터 가져오기=========================================================================	
	public void readSettingOldFile() {
		// Legacy settings are three plain integer lines (language, sound, bgm) and are not
		// encoded.
		if(File.Exists(pathSettingData)) {
			//디버그
			gameMgr.debugTm.text=gameMgr.debugTm.text+"\n"+pathSettingData+"\n이 있음. 불러오기 성공.";
			//파일 읽기
			FileStream fileStr = File.OpenRead(pathSettingData);
			StreamReader streamReader=new StreamReader(fileStr);
			//
			ud.lang=UnityBuiltins.parseInt(streamReader.ReadLine());
			ud.sound=UnityBuiltins.parseInt(streamReader.ReadLine());
			ud.bgm=UnityBuiltins.parseInt(streamReader.ReadLine());
			//
			gameObject.SendMessage("setLang",ud.lang);
			gameObject.SendMessage("setSoundVol",ud.sound);
			gameObject.SendMessage("setBgmVol",ud.bgm);
			//
			streamReader.Close();
			fileStr.Close();
		} else {
			//디버그
			gameMgr.debugTm.text=gameMgr.debugTm.text+"\n"+pathSettingData+"\n이 없음.";
		}
	}	
//기존방식 파일 불러오기=========================================================================
	public void loadOldVerFile() {
		// Migration runs only while PlayerPrefs has no "key"; the savePlayerPrefs call below
		// writes one, so later launches skip this.
		if(!PlayerPrefs.HasKey("key")) {
			//기존파일 경로 확인
			internalDataPath=Application.persistentDataPath;
			// A fixed absolute app-data directory is used instead of persistentDataPath when the
			// player file exists there.
			if(System.IO.File.Exists("/data/data/com.SolbeVel.TheLastBanacat/files/playerData.dat")) internalDataPath="/data/data/com.SolbeVel.TheLastBanacat/files";
			if(System.IO.File.Exists(internalDataPath+"/playerData.dat")) {
				//실제 기존파일 읽기
				pathPlayerData=internalDataPath+"/playerData.dat";
				pathItemData=internalDataPath+"/itemData.dat";
				pathSettingData=internalDataPath+"/settingData.dat";
				// The reads must finish first so that savePlayerPrefs writes the migrated values
				// in ud.
				readPlayerOldFile();
				readItemOldFile();
				readSettingOldFile();
				//PlayerPrefs에 저장
				savePlayerPrefs();
			} else {
				gameMgr.firstPlay=true;
			}
		}
	}
//데이터 저장=========================================================================	
	public void savePlayerPrefs() {
		gameMgr.debugTm.text=gameMgr.debugTm.text+"\nSave PlayerPrefs.";
		// A new key from 1 to 51 is drawn on every save, so the stored strings change even when
		// the values don't, and outputStr never divides by zero.
		int key=Mathf.RoundToInt(1+Random.value*50);
		PlayerPrefs.SetInt("key",key);
		PlayerPrefs.SetString("score",inputStr(ud.score,key));
		PlayerPrefs.SetString("coin",inputStr(ud.coin,key));
		PlayerPrefs.SetString("selectCat",inputStr(ud.selectCat,key));
		for(int i=0;i<ud.item.Length;i++) {
			// Owned items store (i+1)*8 and unowned items store 0; loadPlayerPrefs tests for that
			// exact number.
			if(ud.item[i]) PlayerPrefs.SetString("item"+i,inputStr((i+1)*8,key));
			else PlayerPrefs.SetString("item"+i,inputStr(0,key));
		}
		PlayerPrefs.SetInt("lang",ud.lang);
		PlayerPrefs.SetInt("sound",ud.sound);
		PlayerPrefs.SetInt("bgm",ud.bgm);
		PlayerPrefs.Save();
	}//fun savePlayerPrefs()
//데이터 가져오기=========================================================================	
	public void loadPlayerPrefs() {
		// Does nothing on a fresh install, because the stored key is needed to decode every
		// encoded field.
		if(PlayerPrefs.HasKey("key")) {
			gameMgr.debugTm.text=gameMgr.debugTm.text+"\nLoad PlayerPrefs.";
			int key=PlayerPrefs.GetInt("key");
			ud.score=outputStr(PlayerPrefs.GetString("score"),key);
			ud.coin=outputStr(PlayerPrefs.GetString("coin"),key);
			ud.selectCat=outputStr(PlayerPrefs.GetString("selectCat"),key);
			for(int i=0;i<ud.item.Length;i++) {
				if((i+1)*8==outputStr(PlayerPrefs.GetString("item"+i),key)) ud.item[i]=true;
				else ud.item[i]=false;
			}
			ud.lang=PlayerPrefs.GetInt("lang");
			ud.sound=PlayerPrefs.GetInt("sound");
			ud.bgm=PlayerPrefs.GetInt("bgm");
			gameObject.SendMessage("setLang",ud.lang);
			gameObject.SendMessage("setSoundVol",ud.sound);
			gameObject.SendMessage("setBgmVol",ud.bgm);
		}
	}//fun loadPlayerPrefs()
//인코딩/디코딩=========================================================================
	public string intToApb(int v) {
		// Maps each decimal digit of v to apKey's character at that index, so a three-digit number
		// gives three characters.
		string s=v.ToString();
		string s2=null;
		//알파벳변환
		for(int i=0;i<s.Length;i++) s2=s2+apKey.Substring(UnityBuiltins.parseInt(s.Substring(i,1)),1);
		return s2;
	}
	public int apbToInt(string str) {
		string s2=null;
		//숫자변환
		for(int j=0;j<str.Length;j++) s2=s2+apKey.IndexOf(str.Substring(j,1));
		return UnityBuiltins.parseInt(s2);
	}
	/// <summary>
	/// Returns and logs the last two digits of key*8+10; key 5 gives 50.
	/// </summary>
	public int getKeyV(int key) {
		string s=(key*8+10).ToString();
		int r=UnityBuiltins.parseInt(s.Substring(s.Length-2,2));
		Debug.Log(r);
		return r;
	}
	/// <summary>
	/// Encodes intToApb((v+1)*key) followed by one character for the digit count of v+1. For v=5
	/// and key=3, 6*3=18 becomes two characters, then the encoding of 1.
	/// </summary>
	public string inputStr(int v,int key) {
		v++;
		string s=intToApb(v*key);
		string s2=intToApb(v.ToString().Length);
		return s+s2;
	}
	/// <summary>
	/// Takes the last character as the length check, divides the rest by key and undoes the +1. For
	/// the string from inputStr(5,3): 18/3=6, the length 1 matches, and it returns 5. A length
	/// mismatch returns -1. s needs at least one character.
	/// </summary>
	public int outputStr(string s,int key) {
		string s2=s.Substring(0,s.Length-1);
		string s3=s.Substring(s.Length-1,1);
		int iV=apbToInt(s2)/key;
		int iL=apbToInt(s3);
		if(iV.ToString().Length!=iL) return -1;
		else return iV-1;
	}
	public void Update() {}
	/// <summary>
	/// Fetches gameManager and userData from this same GameObject.
	/// </summary>
	public void Main () {
		gameMgr=(gameManager)gameObject.GetComponent("gameManager");
		ud=(userData)gameObject.GetComponent("userData");
		internalDataPath=Application.persistentDataPath;
	}
}//class fileIO
