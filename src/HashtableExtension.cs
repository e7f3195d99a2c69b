/*
 * Extension methods that read typed values from a non-generic Hashtable and return the caller's
 * default when the key is missing or the value can't be converted. The numeric getters accept a
 * boxed double or a parsable string, and GetBool accepts a bool or a parsable string.
 */
using UnityEngine;
using System.Collections;

public static class HashtableExtension 
{
	public static string GetString(this System.Collections.Hashtable hashtable, string key, string defaultValue = "")
	{
		if (hashtable.ContainsKey(key))
		{
			var value = hashtable[key];
			if (value is string)
			{
				// Other non-null values come back through ToString; a key that holds null gives
				// the default.
				return (string)value;				
			}
			else
			{
				if (value != null)
				{
					return value.ToString();
				}
			}
		}
		return defaultValue;
	}

	public static int GetInt(this System.Collections.Hashtable hashtable, string key, int defaultValue = 0)
	{
		if (hashtable.ContainsKey(key))
		{
			var value = hashtable[key];
			// A double is truncated toward zero (3.9 gives 3, -2.7 gives -2); a boxed int, long or
			// float matches neither branch and gives the default.
			if (value is double)
			{
				return (int)((double)value);
			}
			else
			{
				int result;
				if (value is string && int.TryParse((string)value, out result))
				{
					return result;
				}
			}
		}
		return defaultValue;
	}

	public static bool GetBool(this System.Collections.Hashtable hashtable, string key, bool defaultValue= false)
	{
		if (hashtable.ContainsKey(key))
		{
			var value = hashtable[key];

			if (value is bool)
			{
				return (bool)value;
			}
			else
			{
				bool result;
				if (value is string && bool.TryParse((string)value, out result))
				{
					return result;
				}
			}
		}
		return defaultValue;
	}

	public static float GetFloat(this System.Collections.Hashtable hashtable, string key, float defaultValue = 0)
	{
		if (hashtable.ContainsKey(key))
		{
			var value = hashtable[key];
			if (value is double)
			{
				return (float)((double)value);
			}
			else
			{
				float result;
				// The parse uses the current culture's number format.
				if (value is string && float.TryParse((string)value, out result))
				{
					return result;
				}
			}
		}
		return defaultValue;
	}

	public static System.Collections.Hashtable GetHashtable(this System.Collections.Hashtable hashtable, string key)
	{
		if (hashtable.ContainsKey(key))
		{
			var value = hashtable[key];
			if (value is System.Collections.Hashtable)
			{
				return (System.Collections.Hashtable)value;
			}
		}
		// A missing key or a non-table value gives a new empty table, not null, so anything
		// written into it never reaches the parent.
		return new System.Collections.Hashtable();
	}
}
