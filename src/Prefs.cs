/*
 * Keeps per-stage unlock and clear flags in PlayerPrefs as strings of '0' and '1', one character
 * per stage, plus the title's scroll position and a play count.
 */
using UnityEngine;

/// <summary>
/// Saved progress, over PlayerPrefs.
/// </summary>
public class Prefs
{
	public static readonly Prefs instance = new Prefs();

	public string GetUnlockData()
	{
		return GetFlags ("unlock");
	}

	public string GetClearData()
	{
		return GetFlags ("clear");
	}

	public void UnlockStage(string stageId)
	{
		SetFlag ("unlock", stageId);
	}

	public void ClearStage(string stageId)
	{
		SetFlag ("clear", stageId);
	}

	public static bool IsUnlockValue(string flag)
	{
		return flag == "1";
	}

	public static bool IsClearValue(string flag)
	{
		return flag == "1";
	}

	public void SaveScrollPos(float position)
	{
		PlayerPrefs.SetFloat ("scrollPos", position);
	}

	public float GetScrollPos()
	{
		return PlayerPrefs.GetFloat ("scrollPos", 1.0f);
	}

	public void AddPlayCount()
	{
		PlayerPrefs.SetInt ("playCount", PlayerPrefs.GetInt ("playCount") + 1);
	}

	string GetFlags(string key)
	{
		// Pads with '0' to the stage count, so with 3 stages and nothing saved this gives "000".
		return PlayerPrefs.GetString (key).PadRight (JsonUtils.GetDataCount (), '0');
	}

	void SetFlag(string key, string stageId)
	{
		char[] flags = GetFlags (key).ToCharArray ();
		// Ids count from 1: "02" sets index 1, turning "000" into "010".
		flags [int.Parse (stageId) - 1] = '1';
		PlayerPrefs.SetString (key, new string (flags));
	}
}
