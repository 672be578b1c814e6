// A small working replacement of the UnityScript runtime parts that SoccerGame and SoccerGame2 call.
using System.Collections.Generic;

namespace UnityScript.Lang
{
	// UnityScript's untyped array: a list of objects.
	public class Array : List<object>
	{
		public Array(object[] items) : base(items) { }
	}

	public static class UnityBuiltins
	{
		public static int parseInt(int value) => value;
	}
}

namespace Boo.Lang.Runtime
{
	// A small working replacement of the Boo runtime calls that SoccerGame2 and BallKicker2 make.
	public static class RuntimeServices
	{
		public static string op_Addition(string left, object right) => left + right;
		public static int UnboxInt32(object value) => (int)value;
	}
}
