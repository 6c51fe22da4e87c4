/*
 * Converts a string, or any object's ToString text, into a value of enum T, ignoring letter case.
 */
using System;
using UnityEngine;

public class EnumUtil
{
	public static T ParseEnum<T>(string value)
	{
		return (T) Enum.Parse(typeof(T),value,true);
	}

	public static T ParseEnum<T>(object value)
	{
		return (T) Enum.Parse(typeof(T),value.ToString(),true);
	}
}
