// Stand-in for Boo's runtime (Boo.Lang.Runtime.RuntimeServices), which NuGet does not serve: its
// == operator on objects, under which numbers of any type are equal by value.
using System;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (IsNumber(lhs) && IsNumber(rhs))
				return Convert.ToDouble(lhs) == Convert.ToDouble(rhs);
			return Equals(lhs, rhs);
		}

		private static bool IsNumber(object value)
		{
			var code = Convert.GetTypeCode(value);
			return code >= TypeCode.SByte && code <= TypeCode.Decimal;
		}
	}
}
