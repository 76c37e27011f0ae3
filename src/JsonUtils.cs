/*
 * Loads the "data" text resource on first request, parses it, and caches the root node for every
 * later call.
 */
using UnityEngine;
using SimpleJSON;

/// <summary>
/// The stage data, parsed once.
/// </summary>
public class JsonUtils
{
	private static JSONNode dataJson;

	public static JSONNode GetDataJson()
	{
		if (dataJson == null)
			dataJson = JSON.Parse (Resources.Load<TextAsset> ("data").text);
		return dataJson;
	}

	public static int GetDataCount()
	{
		// Counts the root object's top-level properties.
		return GetDataJson ().Count;
	}
}
