// Stand-in for Boo.Lang.Runtime.RuntimeServices (Boo/UnityScript runtime): the dynamic operators compiled UnityScript calls.
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;

namespace Boo.Lang.Runtime {
	public static class RuntimeServices {
		// Concatenates two arrays into a new one of the given element type; a null side counts as empty.
		public static Array AddArrays(Type resultingElementType, Array lhs, Array rhs) {
			int l = lhs == null ? 0 : lhs.Length, r = rhs == null ? 0 : rhs.Length;
			Array result = Array.CreateInstance(resultingElementType, l + r);
			if (l > 0) Array.Copy(lhs, 0, result, 0, l);
			if (r > 0) Array.Copy(rhs, 0, result, l, r);
			return result;
		}

		public static string op_Addition(string lhs, string rhs) { return string.Concat(lhs, rhs); }
		public static string op_Addition(string lhs, object rhs) { return string.Concat(lhs, rhs); }
		public static string op_Addition(object lhs, string rhs) { return string.Concat(lhs, rhs); }

		// Boo equality: same reference, numbers by value, arrays element by element, otherwise Equals
		// (so a destroyed engine object can compare equal to null through its own Equals).
		public static bool EqualityOperator(object lhs, object rhs) {
			if (lhs == rhs) return true;
			if (lhs == null) return rhs.Equals(lhs);
			if (rhs == null) return lhs.Equals(rhs);
			if (IsNumeric(lhs) && IsNumeric(rhs)) return NumericEquals(lhs, rhs);
			Array la = lhs as Array, ra = rhs as Array;
			if (la != null && ra != null) return ArrayEqualityImpl(la, ra);
			return lhs.Equals(rhs);
		}

		public static bool op_Equality(Array lhs, Array rhs) {
			if (lhs == rhs) return true;
			if (lhs == null || rhs == null) return false;
			return ArrayEqualityImpl(lhs, rhs);
		}

		// The "in" operator: true when some element of the collection equals the value.
		public static bool op_Member(object lhs, IList rhs) {
			if (rhs == null) return false;
			foreach (object item in rhs) if (EqualityOperator(lhs, item)) return true;
			return false;
		}

		public static int UnboxInt32(object value) {
			if (value is int i) return i;
			return Convertible(value).ToInt32(CultureInfo.InvariantCulture);
		}

		public static bool UnboxBoolean(object value) {
			if (value is bool b) return b;
			return Convertible(value).ToBoolean(CultureInfo.InvariantCulture);
		}

		public static float UnboxSingle(object value) {
			if (value is float f) return f;
			return Convertible(value).ToSingle(CultureInfo.InvariantCulture);
		}

		// Converts a value for a cast: kept as is when it already fits, numbers are converted, and
		// user-defined implicit/explicit operators are used; otherwise the value is returned unchanged
		// and the caller's cast decides.
		public static object Coerce(object value, Type toType) {
			if (value == null || toType.IsInstanceOfType(value)) return value;
			Type fromType = value.GetType();
			Type target = Nullable.GetUnderlyingType(toType) ?? toType;
			if (IsNumeric(value) && (IsNumericType(target) || target.IsEnum)) {
				if (target.IsEnum) return Enum.ToObject(target, Convert.ChangeType(value, Enum.GetUnderlyingType(target), CultureInfo.InvariantCulture));
				return Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
			}
			MethodInfo op = FindConversion(fromType, toType, fromType) ?? FindConversion(fromType, toType, toType);
			if (op != null) return op.Invoke(null, new object[] { value });
			return value;
		}

		static MethodInfo FindConversion(Type from, Type to, Type declaring) {
			MethodInfo found = null;
			foreach (MethodInfo m in declaring.GetMethods(BindingFlags.Public | BindingFlags.Static)) {
				if (m.Name != "op_Implicit" && m.Name != "op_Explicit") continue;
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length != 1 || !ps[0].ParameterType.IsAssignableFrom(from) || !to.IsAssignableFrom(m.ReturnType)) continue;
				if (m.Name == "op_Implicit") return m;
				found = m;
			}
			return found;
		}

		static IConvertible Convertible(object value) {
			IConvertible c = value as IConvertible;
			if (c == null) throw new InvalidCastException("Cannot unbox " + (value == null ? "null" : value.GetType().FullName));
			return c;
		}

		static bool IsNumeric(object o) { return o != null && IsNumericType(o.GetType()); }

		static bool IsNumericType(Type t) {
			switch (Type.GetTypeCode(t)) {
				case TypeCode.SByte: case TypeCode.Byte: case TypeCode.Int16: case TypeCode.UInt16:
				case TypeCode.Int32: case TypeCode.UInt32: case TypeCode.Int64: case TypeCode.UInt64:
				case TypeCode.Single: case TypeCode.Double: case TypeCode.Decimal:
					return !t.IsEnum;
			}
			return false;
		}

		static bool NumericEquals(object lhs, object rhs) {
			TypeCode a = Type.GetTypeCode(lhs.GetType()), b = Type.GetTypeCode(rhs.GetType());
			if (a == TypeCode.Decimal || b == TypeCode.Decimal) return Convert.ToDecimal(lhs) == Convert.ToDecimal(rhs);
			if (a == TypeCode.Single || a == TypeCode.Double || b == TypeCode.Single || b == TypeCode.Double)
				return Convert.ToDouble(lhs) == Convert.ToDouble(rhs);
			if (a == TypeCode.UInt64 || b == TypeCode.UInt64) {
				if ((a != TypeCode.UInt64 && Convert.ToInt64(lhs) < 0) || (b != TypeCode.UInt64 && Convert.ToInt64(rhs) < 0)) return false;
				return Convert.ToUInt64(lhs) == Convert.ToUInt64(rhs);
			}
			return Convert.ToInt64(lhs) == Convert.ToInt64(rhs);
		}

		static bool ArrayEqualityImpl(Array lhs, Array rhs) {
			if (lhs.Rank != 1 || rhs.Rank != 1 || lhs.Length != rhs.Length) return false;
			for (int i = 0; i < lhs.Length; i++)
				if (!EqualityOperator(lhs.GetValue(i), rhs.GetValue(i))) return false;
			return true;
		}
	}
}
