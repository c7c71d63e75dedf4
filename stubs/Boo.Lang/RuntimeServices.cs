// Stand-in for Boo.Lang.Runtime.RuntimeServices (the dynamic helpers Boo/UnityScript-compiled code calls).
// Does the same conversions as the real runtime for the calls the game makes: Coerce returns the value when it
// already is of the type, else converts numbers/enums or uses an implicit conversion operator; UnboxBoolean/UnboxInt32
// unbox or convert.
using System;
using System.Globalization;
using System.Reflection;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value))
				return value;
			if (value is IConvertible && (toType.IsPrimitive || toType.IsEnum || toType == typeof(decimal) || toType == typeof(string)))
			{
				if (toType.IsEnum)
					return Enum.ToObject(toType, Convert.ChangeType(value, Enum.GetUnderlyingType(toType), CultureInfo.InvariantCulture));
				return Convert.ChangeType(value, toType, CultureInfo.InvariantCulture);
			}
			MethodInfo conversion = FindImplicitConversion(value.GetType(), value.GetType(), toType)
				?? FindImplicitConversion(toType, value.GetType(), toType);
			if (conversion != null)
				return conversion.Invoke(null, new object[] { value });
			return value;
		}

		static MethodInfo FindImplicitConversion(Type declaringType, Type fromType, Type toType)
		{
			foreach (MethodInfo method in declaringType.GetMethods(BindingFlags.Public | BindingFlags.Static))
			{
				if (method.Name != "op_Implicit" || method.ReturnType != toType)
					continue;
				ParameterInfo[] parameters = method.GetParameters();
				if (parameters.Length == 1 && parameters[0].ParameterType.IsAssignableFrom(fromType))
					return method;
			}
			return null;
		}

		public static bool UnboxBoolean(object value)
		{
			if (value is bool)
				return (bool)value;
			return ((IConvertible)value).ToBoolean(CultureInfo.InvariantCulture);
		}

		public static int UnboxInt32(object value)
		{
			if (value is int)
				return (int)value;
			return ((IConvertible)value).ToInt32(CultureInfo.InvariantCulture);
		}
	}
}
