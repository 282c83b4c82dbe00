// Stand-in for Boo.Lang.dll, the runtime of the UnityScript-converted scripts: the Boo operators they call.
using System;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		// Casts, or converts a number to another number type, as UnityScript's implicit conversions do.
		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value)) return value;
			return value is IConvertible ? Convert.ChangeType(value, toType) : value;
		}

		// UnityScript's ==: numbers by value, Unity objects by their own == (a destroyed one equals null), the rest by Equals.
		public static bool EqualityOperator(object lhs, object rhs)
		{
			if ((lhs == null || lhs is UnityEngine.Object) && (rhs == null || rhs is UnityEngine.Object)) return (UnityEngine.Object)lhs == (UnityEngine.Object)rhs;
			if (lhs == null || rhs == null) return false;
			if (IsNumber(lhs) && IsNumber(rhs)) return Convert.ToDouble(lhs) == Convert.ToDouble(rhs);
			return lhs.Equals(rhs);
		}

		static bool IsNumber(object o) { return o is IConvertible && !(o is string) && !(o is bool) && !(o is char) && !(o is DateTime); }

		// UnityScript's string +: null adds nothing.
		public static string op_Addition(string lhs, string rhs) { return lhs + rhs; }
		public static string op_Addition(string lhs, object rhs) { return lhs + rhs; }
	}
}
