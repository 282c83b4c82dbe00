using UnityEngine; 
using System;
using System.Text;

/// <summary>
/// Static helpers that store each array as one delimited string under a single key.
/// </summary>
[System.Serializable]
public class PlayerPrefsX : MonoBehaviour {
	
	// Sets a Vector3 at Key PlayerPrefs Key "key"
	public static bool SetVector3 ( string key, Vector3 vector ) {
		// Stored as three floats, e.g. (1, 2.5, 0) becomes "1|2.5|0".
		return SetFloatArray(key, new float[] { vector.x, vector.y, vector.z } );
	}
	
	// Returns a vector3 at PlayerPrefs Key "key"
	public static Vector3 GetVector3 ( string key ) {
		float[] floatArray = GetFloatArray(key);
		// If fewer than three values are stored, including a missing key, the result is
		// Vector3.zero. Extra values are ignored.
		if (floatArray.Length >= 3) 
			return new Vector3(floatArray[0], floatArray[1], floatArray[2] );
		else
			return Vector3.zero;
	}
	
	// Sets an Array of ints to PlayerPrefs Key "key"
	public static bool SetIntArray ( string key, int[] intArray ) {
		// An empty array is not stored and returns false, so this never writes an empty list.
		if(intArray.Length == 0)
			return false;
	
		StringBuilder stringBuilder = new StringBuilder();
		// The separator goes only between values, e.g. {3, 7, 9} becomes "3|7|9".
		for(int i = 0; i < intArray.Length - 1; i++)
			stringBuilder.Append(intArray[i]).Append("|");
		stringBuilder.Append(intArray[intArray.Length-1]);
		
		try {
			PlayerPrefs.SetString(key, stringBuilder.ToString());
		} catch (Exception) {
			return false;
		}
		
		return true;
	}

	// Returns the array of ints saved at PlayerPrefs key "key"
	// If no array if found, it returns an empty array (size = 0)
	public static int[] GetIntArray (string key) {
		int[] intArray;

		if(PlayerPrefs.HasKey(key)) {
			// int.Parse throws on any segment that is not an integer, such as an empty one or text
			// stored by SetString.
			string[] values = PlayerPrefs.GetString(key).Split("|"[0]);
			intArray = new int[values.Length];
			for(int i = 0; i < values.Length; i++)
				intArray[i] = int.Parse(values[i]);
		} else {
			intArray = new int[0];
		}

		return intArray;
	}

	// Returns the array of ints saved at PlayerPrefs key "key"
	// If no array if found, it returns the defaultValue x defaultSize array
	public static int[] GetIntArray (string key, int defaultValue, int defaultSize) {
		int[] intArray;
		
		if(PlayerPrefs.HasKey(key)) {
			// When the key exists, defaultSize is ignored and the length is whatever was stored.
			intArray = PlayerPrefsX.GetIntArray(key);
		} else {
			intArray = new int[defaultSize];
			for(int i = 0; i < defaultSize; i++)
			   intArray[i] = defaultValue;
		}
		
		return intArray;
	}


	// Sets an Array of floats to PlayerPrefs Key "key"
	public static bool SetFloatArray (string key, float[] floatArray) {
		StringBuilder stringBuilder = new StringBuilder();
		if(floatArray.Length == 0)
			return false;
		
		// Written and parsed with the current culture's number format, so the writer and the
		// reader must use the same culture.
		for(int i = 0; i < floatArray.Length - 1; i++)
			stringBuilder.Append(floatArray[i]).Append("|");
		stringBuilder.Append(floatArray[floatArray.Length-1]);
		
		try {
			PlayerPrefs.SetString(key, stringBuilder.ToString());
		} catch (Exception) {
			return false;
		}
		
		return true;
	}

	// Returns the array of floats saved at PlayerPrefs key "key"
	// If no array if found, it returns an empty array (size = 0)
	public static float[] GetFloatArray (string key) {
		float[] floatArray;
		
		if(PlayerPrefs.HasKey(key)) {
			string[] values = PlayerPrefs.GetString(key).Split("|"[0]);
			floatArray = new float[values.Length];
			for(int i = 0; i < values.Length; i++)
			   floatArray[i] = float.Parse(values[i]);
		} else {
			floatArray = new float[0];
		}
		
		return floatArray;
	}

	// Returns the array of floats saved at PlayerPrefs key "key"
	// If no array if found, it returns the defaultValue x defaultSize array
	public static float[] GetFloatArray (string key, float defaultValue, int defaultSize) {
		float[] floatArray;
		
		if(PlayerPrefs.HasKey(key)) {
			floatArray = PlayerPrefsX.GetFloatArray(key);
		} else {
			floatArray = new float[defaultSize];
			for(int i = 0; i < defaultSize; i++)
				floatArray[i] = defaultValue;
		}
		
		return floatArray;
	}

	// Sets an Array of strings to PlayerPrefs Key "key"
	public static bool SetStringArray (string key, string[] stringArray, char separator) {
		// An element that contains the separator comes back as several elements, e.g. "a|b" with
		// '|'.
		if(stringArray.Length == 0)
			return false;

		try {
			PlayerPrefs.SetString(key, String.Join(separator.ToString(), stringArray));
		} catch (Exception) {
			return false;
		}
		
		return true;
	}
	
	// Sets an Array of strings to PlayerPrefs Key "key"
	public static bool SetStringArray (string key, string[] stringArray) {
		// The newline separator pairs with the GetStringArray overloads that take no separator.
		return SetStringArray(key, stringArray, "\n"[0] );
	}

	// Returns the array of string saved with PlayerPrefs key "key" and separated by the "separator" character
	// If no array if found, it returns an empty array (size 0)
	public static string[] GetStringArray (string key, char separator) {
		if(PlayerPrefs.HasKey(key)) {
			// An empty stored string splits to one empty element, not to an empty array.
			return (PlayerPrefs.GetString(key).Split(separator));
		} else {
			return new string[0];
		}		
	}

	// Returns the array of string saved with PlayerPrefs key "key" and separated by "\n" (newlines)
	// If no array if found, it returns an empty array (size 0)
	public static string[] GetStringArray (string key) {
		if(PlayerPrefs.HasKey(key)) {
			return (PlayerPrefs.GetString(key).Split("\n"[0]));
		} else {
			return new string[0];
		}		
	}
	
	// Returns the array of strings saved at PlayerPrefs key "key" and separaed by "separator"
	// If no array if found, it returns the defaultValue x defaultSize array
	public static string[] GetStringArray (string key, char separator, string defaultValue, int defaultSize) {
		string[] stringArray;
		
		if(PlayerPrefs.HasKey(key)) {
			stringArray = PlayerPrefs.GetString(key).Split(separator);
		} else {
			// A defaultSize of 0 gives an empty array. A negative one throws OverflowException.
			stringArray = new string[defaultSize];
			for(int i = 0; i < defaultSize; i++)
				stringArray[i] = defaultValue;
		}
		return stringArray;
	}

	// Returns the array of strings saved at PlayerPrefs key "key" and separaed by "\n" (newlines)
	// If no array if found, it returns the defaultValue x defaultSize array
	public static string[] GetStringArray (string key, string defaultValue, int defaultSize) {
		return GetStringArray(key, "\n"[0], defaultValue, defaultSize);
	}

}
