using System;
//Csvs/item.csv 의 줄 번호.
[Serializable]
public enum catTypes
{
	magnet = 4
}
