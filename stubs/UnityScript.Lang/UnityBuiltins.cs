// Stand-in for UnityScript.Lang.UnityBuiltins (UnityScript's global functions parseInt/parseFloat).
// Parses like the real ones: invariant culture, a malformed string throws FormatException.
using System.Globalization;

namespace UnityScript.Lang
{
	public static class UnityBuiltins
	{
		public static int parseInt(string value)
		{
			return int.Parse(value, CultureInfo.InvariantCulture);
		}

		public static float parseFloat(string value)
		{
			return float.Parse(value, CultureInfo.InvariantCulture);
		}

		public static float parseFloat(float value)
		{
			return value;
		}
	}
}
