// Stand-in for UnityScript.Lang.dll, the runtime of the UnityScript-converted scripts: array length and the for-in loop.
// UnityScript.Lang.Array is left out on purpose: the files that use both System and UnityScript.Lang mean System.Array.
using System;
using System.Collections;

namespace UnityScript.Lang
{
	public static class Extensions
	{
		public static int get_length(Array a) { return a.Length; }
	}

	public static class UnityRuntimeServices
	{
		// for (x in obj): walks an array, a list, a Transform's children or an Animation's states.
		public static IEnumerator GetEnumerator(object obj)
		{
			return obj is IEnumerable e ? e.GetEnumerator() : new object[] { obj }.GetEnumerator();
		}

		// Writes a changed loop variable back; the loops that call it walk objects, which change in place.
		public static void Update(IEnumerator e, object newValue) { }
	}
}
