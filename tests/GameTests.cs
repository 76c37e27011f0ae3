/*
 * xUnit tests drive the game with Program.Do commands, as typed on standard input, and check text,
 * active objects, saved flags and console output. The constructor clears Engine.quit and
 * PlayerPrefs, captures console output for Said, registers the scenes and loads the title.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Each test: a new player at the title.
public class GameTests
{
	// Erases row 1; the second and third taps do not fit.
	const string ROW_1 = "click 300 300,click 300 300,click 700 400,click 300 400,click 500 300,click 600 400";
	System.IO.StringWriter output = new ();

	public GameTests()
	{
		Engine.quit = false;
		PlayerPrefs.DeleteAll ();
		Console.SetOut (output);
		Program.Setup ();
		Load ("Title");
	}

	static void Load(string scene)
	{
		SceneManager.LoadScene (scene);
		// A scene switches at the end of a frame, so its objects exist only after this wait.
		Do ("wait 1");
	}

	static void Do(string commands)
	{
		foreach (string command in commands.Split (','))
			Assert.True (Program.Do (command));
	}

	static GameObject Find(string name) => GameObject.Find (name);
	static string Text(string name) => Find (name).GetComponent<Text> ().text;
	/// <summary>
	/// Clear flags then unlock flags, ten characters each: "1000000000" + "1100000000" is stage 1
	/// cleared and stages 1 and 2 open.
	/// </summary>
	static string Flags() => Prefs.instance.GetClearData () + Prefs.instance.GetUnlockData ();
	/// <summary>
	/// Both indexes count from 0; children 0, 1 and 2 are the row's Name, Clear and Lock.
	/// </summary>
	static GameObject Row(int row, int child) => Find ("Content").transform.GetChild (row).GetChild (child).gameObject;
	bool Said(string text) => output.ToString ().Contains (text);

	[Fact]
	public void TitleListsTheStagesAndTheirProgress()
	{
		Assert.Equal ("ステージ10", Row (9, 0).GetComponent<Text> ().text);
		Assert.True (!Row (0, 1).activeSelf && !Row (0, 2).activeSelf && Row (1, 2).activeSelf && Find ("Indicator") == null);
		Prefs.instance.ClearStage ("01");
		Prefs.instance.UnlockStage ("02");
		Load ("Title");
		Assert.True (Row (0, 1).activeSelf && !Row (1, 2).activeSelf);
	}

	[Fact]
	public void OnlyAnOpenRowStartsItsStage()
	{
		Do ("row 2");
		Assert.Equal ("Title", Engine.sceneName);
		Do ("row 1");
		Assert.Equal ("Stage01", Engine.sceneName + Data.instance.stageId);
	}

	[Fact]
	public void LeavingAStageKeepsTheTitleScroll()
	{
		Do ("scroll 0.25,row 1,tap Back,row 1,escape");
		Assert.Equal (0.25f, Find ("ScrollView").GetComponent<ScrollRect> ().verticalNormalizedPosition);
	}

	[Fact]
	public void ShareOpensTheShareAddress()
	{
		Do ("tap Share");
		Assert.True (Said ("open https://twitter.com/intent/tweet?text=%E3"));
	}

	[Fact]
	public void EscapeOnTheTitleShowsAnAdThenQuits()
	{
		Do ("escape");
		Assert.True (Said ("ad shown") && Engine.quit);
	}

	[Fact]
	public void AStageStartsAtItsTarget()
	{
		Advertisement.isInitialized = false;
		Data.instance.stageId = "03";
		Load ("Stage");
		Do ("tap MovieAd");
		Assert.Equal ("ステージ3※300でクリアSCORE：0動画広告を読み込み中...", Text ("Name") + Text ("Target") + Text ("Score") + Text ("Text"));
		Assert.True (PlayerPrefs.GetInt ("playCount") == 1 && !Said ("ad shown"));
		AdUtils.LoadInterstitialAd ();
		Do ("wait 1");
		Assert.Equal ("動画広告を見て得点をx2にする", Text ("Text"));
	}

	[Fact]
	public void ReachingTheTargetClearsTheStage()
	{
		// Traced on the board: ROW_1 fills board row y = 1 (5 cells, 50 points), and click 300 500
		// puts a 3x1 that completes row y = 2 (50 more), reaching 100.
		Do ("row 1," + ROW_1 + ",click 300 500,wait 4");
		Assert.True (Find ("StageClear") != null && Find ("Retry") != null && !Said ("ad shown"));
		Assert.Equal ("SCORE：100 10000000001100000000", Text ("Score") + " " + Flags ());
		Do ("wait 1");
		Assert.True (Said ("ad shown"));
		Data.instance.stageId = "10";
		Load ("Stage");
		Find ("StageManager").GetComponent<StageManager> ().AddScore (1000);
		Assert.Equal ("10000000011100000000", Flags ());
	}

	[Fact]
	public void NoRoomIsGameOver()
	{
		Do ("row 1,click 300 300,click 600 300,click 500 400,click 400 600");
		Assert.True (Find ("GameOver") != null && Find ("Retry") != null);
		Do ("tap Retry");
		Assert.Null (Find ("GameOver"));
	}

	[Fact]
	public void AFinishedMovieAdDoublesScores()
	{
		// The skipped ad leaves the rate at 1, so ROW_1 scores 50; the finished one sets rate 2,
		// and the next full row scores 5 x 10 x 2 = 100, totalling 150.
		Do ("row 1,ad skipped,tap MovieAd," + ROW_1 + ",tap MovieAd,click 300 500");
		Assert.Equal ("SCORE：150", Text ("Score"));
		Assert.Null (Find ("MovieAd"));
	}

	[Fact]
	public void ACellInAFullRowAndColumnScoresOnce()
	{
		// These six pieces fill column x = 0 and row y = 0, which share cell (0, 0): 5 + 5 - 1 = 9
		// cells, 90 points.
		Do ("row 1,click 400 300,click 500 500,click 300 600,click 600 600,click 500 300,click 300 300");
		Assert.Equal ("SCORE：90", Text ("Score"));
	}
}
