/*
 * Runs the game headless over the Engine stub: Setup registers a row prefab and builders for the
 * Title and Stage scenes, then Main loads Title and reads one command per line. Each line goes
 * through Do, which applies one input and steps frames, and Show then prints the current scene's
 * active object tree. A built-in "wait 1" shows the title before any input, and the loop ends at
 * end of input or once Engine.quit is set.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the Unity editor's and engine's part: scenes, prefab, frames, and input typed on standard input.
/// </summary>
public class Program
{
	public static void Main()
	{
		Setup ();
		SceneManager.LoadScene ("Title");
		for (string line = "wait 1"; line != null && !Engine.quit; line = Console.ReadLine ())
			Console.WriteLine (Do (line) ? Show (null, "\n") : "usage: row N | tap NAME | click X Y | escape | scroll V | ad finished|skipped|failed | wait S");
	}

	public static void Setup()
	{
		// Child order Name, Clear, Lock is what GetChild(0), (1) and (2) return on a row.
		GameObject row = Add<Row> ("Row").gameObject;
		row.AddComponent<Button> ();
		Add<Text> ("Name", row);
		Add<Transform> ("Clear", row);
		Add<Transform> ("Lock", row);
		Engine.prefabs ["Prefabs/Row"] = row;

		Engine.scenes ["Title"] = () =>
		{
			TitleManager title = Add<TitleManager> ("TitleManager");
			Add<VerticalLayoutGroup> ("Content", Add<ScrollRect> ("ScrollView").gameObject);
			Add<Transform> ("Indicator");
			Add<Button> ("Share").onClick.AddListener (title.OnClickShare);
		};
		Engine.scenes ["Stage"] = () =>
		{
			StageManager stage = Add<StageManager> ("StageManager");
			foreach (string text in new[] { "Name", "Target", "Score" })
				Add<Text> (text);
			Add<Block> ("Block");
			Add<Transform> ("StageClear");
			Add<Transform> ("GameOver");
			Add<Button> ("Retry").onClick.AddListener (stage.OnClickRetry);
			Button movieAd = Add<Button> ("MovieAd");
			movieAd.onClick.AddListener (stage.OnClickMovieAd);
			Add<Text> ("Text", movieAd.gameObject);
			Add<Button> ("Back").onClick.AddListener (stage.OnClickBack);
		};
	}

	static T Add<T>(string name, GameObject parent = null) where T : Component, new()
	{
		GameObject go = new GameObject (name);
		go.transform.SetParent (parent?.transform);
		// Every new GameObject already carries a Transform, so Add<Transform> hands back that one
		// instead of adding a second; other types are added.
		return go.GetComponent<T> () ?? go.AddComponent<T> ();
	}

	// A command and a second of frames; false, changing nothing, if it is malformed.
	public static bool Do(string line)
	{
		string[] word = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		// arg is empty unless the line has exactly two words, so "row 2 3" matches no branch and
		// Do returns false.
		string command = word.FirstOrDefault (), arg = word.Length == 2 ? word [1] : "";
		float seconds = 1, x, y;
		Transform list = GameObject.Find ("Content")?.transform;
		// Rows count from 1: "row 1" invokes child 0. With no Content object, as in a stage, the
		// lifted comparison with null is false.
		if (command == "row" && int.TryParse (arg, out int n) && 0 < n && n <= list?.children.Count)
			list.GetChild (n - 1).gameObject.GetComponent<Button> ().onClick.Invoke ();
		else if (command == "tap" && GameObject.Find (arg)?.GetComponent<Button> () is Button button)
			button.onClick.Invoke ();
		else if (command == "click" && word.Length == 3 && float.TryParse (word [1], out x) && float.TryParse (word [2], out y))
			(Input.mousePosition, Input.mouseDown) = (new Vector3 (x, y), true);
		else if (line.Trim () == "escape")
			Input.keyUp = KeyCode.Escape;
		else if (command == "scroll" && float.TryParse (arg, out x) && GameObject.Find ("ScrollView")?.GetComponent<ScrollRect> () is ScrollRect scroll)
			scroll.verticalNormalizedPosition = x;
		else if (command == "ad" && Enum.TryParse (arg, true, out ShowResult result) && arg.All (char.IsLetter))
			Advertisement.nextResult = result;
		else if (!(command == "wait" && float.TryParse (arg, out seconds) && 0 <= seconds))
			return false;
		// Every command but wait keeps seconds at 1 and runs 60 frames; "wait 0.5" runs 30 and
		// "wait 0" none.
		for (int i = 0; i < seconds * 60 && !Engine.quit; i++)
			Engine.Frame ();
		return true;
	}

	/// <summary>
	/// Recursive: a null parent lists root objects under a "== scene" header, each level adds two
	/// spaces, and an inactive object hides its subtree.
	/// </summary>
	static string Show(Transform parent, string indent)
	{
		string screen = parent == null ? "== " + Engine.sceneName : "";
		foreach (GameObject go in Engine.objects.Where (o => o.transform.parent == parent && o.activeSelf))
			screen += indent + go.name + (go.GetComponent<Text> () is Text text ? ": " + text.text : "")
				+ (go.GetComponent<ScrollRect> () is ScrollRect scroll ? " @" + scroll.verticalNormalizedPosition : "") + Show (go.transform, indent + "  ");
		return screen;
	}
}
