/*
 * Loads two CSV tables from Resources into string grids in Awake and serves localized strings from
 * them by row id and language column. The language index comes from setLang or from Main, which
 * maps the system language to 0 or 1.
 */
using UnityEngine;

[System.Serializable]
public class textLoader : MonoBehaviour
{
	public string[,] textArr;
	public string[,] itemArr;
	
	public int lang;
	
	public int itemLineCount;
	
	public virtual string[,] loadCsv (string csv)
	{
		var textAsset = (TextAsset)Resources.Load(csv, typeof(TextAsset));
		
		var lineList = textAsset.text.Split(new char[]{'\n'});
		
		var itemList = lineList[0].Split(new char[]{','});
		
		// Overwritten by every call, so after Awake it holds the line count of the item table.
		itemLineCount = lineList.Length;
		
		// The column count comes from the header row. Any later row with more fields than the
		// header throws when it is stored.
		var returnArr = new string[lineList.Length, itemList.Length];
		
		for(var i = 0; i < lineList.Length; i++)
		{	
			itemList = lineList[i].Split(new char[]{','});
			
			for(var j = 0; j < itemList.Length; j++)
			{
				// "<br>" in a cell becomes a line break and "&#44;" becomes a comma, so cells can
				// hold both without breaking the split.
				returnArr[i, j] = itemList[j].Replace("<br>", "\n").Replace("&#44;", ",");
			}
		}
		
		return returnArr;
	}
	
	public virtual int getLangCode ()
	{
		int i;
		
		if(Application.systemLanguage == SystemLanguage.Korean)
		{
			i = 1;
		}
		else
		{
			i = 0;
		}
		
		return i;
	}
	
	public virtual void setLang (int l)
	{
		lang = l;
	}
	
	public virtual string getText (csvTypes db, int id)
	{
		string returnValue = null;
		
		if(db == csvTypes.text)
		{
			returnValue = textArr[id, lang];
		}
		else if(db == csvTypes.item)
		{
			// Language columns in the item table start at index 5, so language 1 reads column 6. A
			// db value not matched here returns null.
			returnValue = itemArr[id, lang + 5];
		}
		
		return returnValue;
	}
	
	public virtual void Awake ()
	{
		textArr = loadCsv("Csvs/text");
		itemArr = loadCsv("Csvs/item");
	}
	
	public virtual void Update ()
	{
		
	}
	
	public virtual void Main ()
	{
		lang = getLangCode();
	}
}
