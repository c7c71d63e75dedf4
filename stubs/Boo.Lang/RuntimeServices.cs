// Stand-in for Boo.Lang.Runtime.RuntimeServices (the dynamic helpers Boo/UnityScript-compiled code calls).
// Does the same conversion as the real runtime for the call the game makes: UnboxBoolean unboxes or converts.
using System;
using System.Globalization;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static bool UnboxBoolean(object value)
		{
			if (value is bool)
				return (bool)value;
			return ((IConvertible)value).ToBoolean(CultureInfo.InvariantCulture);
		}
	}
}
