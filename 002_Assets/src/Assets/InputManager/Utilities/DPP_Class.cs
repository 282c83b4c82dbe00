/*
 * Key name with candidate int, float and string values, each paired with a bool flag; the
 * constructor sets both numbers to -1.
 */
using UnityEngine;

[System.Serializable]
public class DPP_Class {
	
	public DPP_Class () {
		nameOfKey = "New Key";
		intValueOfKey = -1;
		floatValueOfKey = -1;
		stringValueOfKey = "nothing";
	}
	
	public string nameOfKey;
	
	public bool saveInt;
	public int intValueOfKey;
	
	public bool saveFloat;
	public float floatValueOfKey;
	
	public bool saveString;
	public string stringValueOfKey;
}
