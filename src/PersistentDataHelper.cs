using UnityEngine;

/// <summary>
/// What the device keeps between starts, over PlayerPrefs.
/// </summary>
public static class PersistentDataHelper
{
	const string USER_ID = "UserId";
	const string COUNTRY = "Country";
	const string PUSH = "PushRecord";

	public static bool HasKey(string key)
	{
		return PlayerPrefs.HasKey(key);
	}

	public static string GetValue(string key)
	{
		return PlayerPrefs.GetString(key);
	}

	public static void SetValue(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
	}

	public static void Remove(string key)
	{
		PlayerPrefs.DeleteKey(key);
	}

	public static string GetUserId()
	{
		return GetValue(USER_ID);
	}

	public static void SetUserId(string userId)
	{
		SetValue(USER_ID, userId);
	}

	/// <summary>
	/// Country 0 (None) when none is stored.
	/// </summary>
	public static Country ReadCountry()
	{
		int country;
		int.TryParse(GetValue(COUNTRY), out country);
		return (Country)country;
	}

	public static void WriteCountry(Country country)
	{
		SetValue(COUNTRY, ((int)country).ToString());
	}

	/// <summary>
	/// Removes the device's stored push record.
	/// </summary>
	public static void ClearPush()
	{
		Remove(PUSH);
	}
}
