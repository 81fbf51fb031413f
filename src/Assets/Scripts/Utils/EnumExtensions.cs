using System;
using System.ComponentModel;
using System.Reflection;

/// <summary>
/// Helpers on enums: their count, parsing a name read from data, a value's [Description], and flag tests.
/// </summary>
public static class EnumExtensions
{
	public static int GetLength<T>()
	{
		return Enum.GetNames(typeof(T)).Length;
	}

	public static T GetEnumFromString<T>(this string value)
	{
		return (T)Enum.Parse(typeof(T), value.Trim(), true);
	}

	public static string GetEnumDescription(this Enum value)
	{
		FieldInfo field = value.GetType().GetField(value.ToString());
		if (field != null)
		{
			DescriptionAttribute[] attributes = (DescriptionAttribute[])field.GetCustomAttributes(typeof(DescriptionAttribute), false);
			if (attributes.Length > 0)
				return attributes[0].Description;
		}
		return value.ToString();
	}

	public static bool IsSet<T>(this T flags, T flag) where T : struct, IConvertible
	{
		return Lorrorio.Core.FlagsHelper.IsSet<T>(flags, flag);
	}
}
