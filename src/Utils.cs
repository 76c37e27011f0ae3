/*
 * Static helpers shared by the scenes: screen and world coordinate conversions through the main
 * camera, setting or offsetting a transform's x and y while keeping z, writing to a named Text,
 * toggling a loading indicator, and copying a 2D int array. ShowIndicator finds and caches the
 * indicator that HideIndicator then hides, so hiding does nothing unless showing found it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Utils {

	private static GameObject indicator;
	
	/// <summary>
	/// Returns the world point of the top-right screen corner.
	/// </summary>
	public static Vector3 GetWorldXY()
	{
		return Camera.main.ScreenToWorldPoint (new Vector3(Screen.width, Screen.height));
	}
			
	public static Vector2 ToWorld(Vector2 pos)
	{
		return Camera.main.ScreenToWorldPoint (pos);
	}

	/// <summary>
	/// Each single-axis conversion feeds 0 for the other axis and keeps only the one it was asked
	/// for.
	/// </summary>
	public static float ToWorldX(float x)
	{	
		return Camera.main.ScreenToWorldPoint (new Vector3(x, 0)).x;
	}

	public static float ToWorldY(float y)
	{	
		return Camera.main.ScreenToWorldPoint (new Vector3(0, y)).y;
	}

	public static float ToScreenX(float x)
	{	
		return Camera.main.WorldToScreenPoint (new Vector3(x, 0)).x;
	}

	public static float ToScreenY(float y)
	{	
		return Camera.main.WorldToScreenPoint (new Vector3(0, y)).y;
	}

	public static void SetPosition(Transform t, float x, float y)
	{
		Vector3 p = t.position;
		p.x = x;
		p.y = y;
		t.position = p;
	}

	public static void AddPosition(Transform t, float x, float y)
	{
		Vector3 p = t.position;
		p.x += x;
		p.y += y;
		t.position = p;
	}

	public static void SetText(string name, string text)
	{
		// Throws if no active object has this name or it has no Text component.
		Text textView = GameObject.Find (name).GetComponent<Text> ();
		textView.text = text;
	}

	public static void ShowIndicator()
	{
		// Re-found on every call and cached for HideIndicator; if it is missing, indicator stays
		// null and both methods return early.
		indicator = GameObject.Find ("Indicator");
		if (indicator == null)
			return;
		
		indicator.SetActive (true);
	}

	public static void HideIndicator()
	{
		if (indicator == null)
			return;

		indicator.SetActive (false);
	}

	public static int[,] Copy(int[,] src)
	{
		int maxX = src.GetLength (0);
		int maxY = src.GetLength (1);
		// Copies element by element into a new array of the same dimensions, so later changes to
		// the result leave src untouched.
		int[,] dest = new int[maxX, maxY];

		Debug.Log ("maxX="+maxX);
		Debug.Log ("maxY="+maxY);

		for (int x = 0; x < maxX; x++) 
		{
			for (int y = 0; y < maxY; y++) 
			{
				dest [x, y] = src [x, y];
			}
		}
		
		return dest;
	}
}
