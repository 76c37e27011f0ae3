/*
 * Runs one stage scene: Start loads sounds, shows the stage name, target and a zero score, hides
 * the result panels and polls until a rewarded video ad is ready. AddScore raises the score and
 * starts the clear sequence once the target is reached, while DoGameOver plays the game-over
 * sequence when other code starts it. Both sequences end by showing the retry button and, five
 * seconds later, an interstitial ad, which sets alreadyShowAd so the back and retry handlers skip
 * their own ad. A fully watched rewarded video tells the Block to double the score and hides the
 * video button.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class StageManager : MonoBehaviour
{
	private int score;
	private int targetScore;
	private GameObject stageClear;
	private GameObject gameOver;
	private GameObject retry;
	private GameObject movieAd;
	/// <summary>
	/// Set once the post-result interstitial has been shown, so OnClickBack and OnClickRetry do not
	/// show a second ad.
	/// </summary>
	private bool alreadyShowAd;
	
	void Start()
	{
		LoadSound();
		SetStageInfo();

		stageClear = GameObject.Find("StageClear");
		gameOver = GameObject.Find("GameOver");
		retry= GameObject.Find("Retry");
		movieAd= GameObject.Find("MovieAd");
		// The panels are looked up before being hidden, because GameObject.Find only returns
		// active objects.
		stageClear.SetActive(false);
		gameOver.SetActive(false);
		retry.SetActive(false);

		StartCoroutine(CheckMovieAd());
		
		if (Data.instance.isSoundOn)
		{
			Sound.PlayBgm(GameDefine.BGM_MAIN, -1);
		}

		Prefs.instance.AddPlayCount();
	}

	// Update is called once per frame
	void Update ()
	{
		if (Input.GetKeyUp(KeyCode.Escape))
			OnClickBack();
	}

	/// <summary>
	/// Polls every half second until the rewarded zone is ready, then swaps the loading label for
	/// the offer text; the button stays clickable throughout, so OnClickMovieAd checks readiness
	/// again.
	/// </summary>
	private IEnumerator CheckMovieAd()
	{
		Debug.Log("CheckMovieAd Start.");

		Text t = movieAd.GetComponentInChildren<Text> ();
		t.text = "動画広告を読み込み中...";

		while (true)
		{
			if (Advertisement.IsReady(GameDefine.UNITY_ADS_ZONE_ID))
			{
				break;
			}
			yield return new WaitForSeconds(0.5f);
		}

		t.text = "動画広告を見て得点をx2にする";

		Debug.Log("CheckMovieAd End.");
	}

	void LoadSound()
	{
		Sound.LoadSe(GameDefine.SE_PUT);
		Sound.LoadSe(GameDefine.SE_ERASE);
		Sound.LoadSe(GameDefine.SE_CLEAR);
		Sound.LoadSe(GameDefine.SE_GAME_OVER);
	}

	void SetStageInfo()
	{
		string stageId = Data.instance.stageId;
		// The display name is the first element of the data entry keyed by the stage id.
		string stageName = JsonUtils.GetDataJson () [stageId] [0];
		Utils.SetText ("Name", stageName);
		Debug.Log ("stageId="+stageId);

		score = 0;
		SetScoreText ();

		// The target is the numeric stage id times 100, e.g. "03" parses to 3 and gives 300; a
		// non-numeric id throws here.
		targetScore = int.Parse (stageId) * 100;
		Utils.SetText ("Target", "※" + targetScore.ToString () + "でクリア");
	}

	public void AddScore(int value)
	{
		score += value;
		SetScoreText ();

		// Uses <= so reaching the target exactly counts as a clear.
		if (targetScore <= score)
			StartCoroutine (DoStageClear());
	}

	void SetScoreText()
	{
		Utils.SetText ("Score", "SCORE：" + score.ToString());
	}

	private IEnumerator DoStageClear()
	{
		// The Block is told about the clear before progress is saved and the banner appears.
		GameObject.Find ("Block").GetComponent<Block> ().SetClear();

		Prefs.instance.ClearStage (Data.instance.stageId);
		int nextStage = int.Parse (Data.instance.stageId) + 1;
		// The next stage is unlocked only if its number does not exceed the stage count in the
		// data.
		if (nextStage <= JsonUtils.GetDataCount ())
		{
			Prefs.instance.UnlockStage (nextStage.ToString ("0"));
		}

		if (Data.instance.isSoundOn)
		{
			Sound.StopBgm ();
			Sound.PlaySe (GameDefine.SE_CLEAR);
		}

		Transform t = stageClear.transform;
		// The banner starts at 100 times its size and shrinks by 10% each frame until its x scale
		// is 1 or less; 100 × 0.9^44 ≈ 0.97, so it stops after 44 frames slightly below full size.
		t.localScale = new Vector2 (100.0f, 100.0f);
		Utils.SetPosition (t, Utils.ToScreenX (0.0f), Utils.ToScreenY (0.0f));
		stageClear.SetActive (true);

		var wait = new WaitForEndOfFrame();
		while (true)
		{
			Vector2 src = t.localScale;
			var dest = src*0.9f;
			t.localScale = dest;
			if (dest.x <= 1.0f)
				break;

			yield return wait;
		}

		retry.SetActive (true);

		StartCoroutine (ShowYieldAd());
	}

	/// <summary>
	/// Mirrors DoStageClear without saving progress, and is public so other code can start it as a
	/// coroutine.
	/// </summary>
	public IEnumerator DoGameOver()
	{
		if (Data.instance.isSoundOn)
		{
			Sound.StopBgm ();
			Sound.PlaySe(GameDefine.SE_GAME_OVER);
		}

		Transform t = gameOver.transform;
		// Grows from 0.1 by 10% each frame until its x scale reaches 1; 0.1 × 1.1^25 ≈ 1.08, so it
		// stops after 25 frames slightly above full size.
		t.localScale = new Vector2 (0.1f, 0.1f);
		Utils.SetPosition (t, Utils.ToScreenX (0.0f), Utils.ToScreenY (0.0f));
		gameOver.SetActive (true);

		var wait = new WaitForEndOfFrame();
		while (true)
		{
			Vector2 src = t.localScale;
			var dest = src*1.1f;
			t.localScale = dest;
			if (1.0f <= dest.x)
				break;

			yield return wait;
		}

		retry.SetActive (true);

		StartCoroutine (ShowYieldAd());
	}

	/// <summary>
	/// The interstitial appears five seconds after the result, and alreadyShowAd is set only then,
	/// so a back or retry click within those five seconds still takes the random-ad path.
	/// </summary>
	private IEnumerator ShowYieldAd()
	{
		yield return new WaitForSeconds(5.0f);
		AdUtils.ShowInterstitialAd();
		alreadyShowAd = true;
	}
		
	public void OnClickBack()
	{
		if (!alreadyShowAd)
			AdUtils.ShowRandomInterstitialAd(3);

		SceneManager.LoadScene ("Title");
	}

	public void OnClickRetry()
	{
		if (!alreadyShowAd)
			AdUtils.ShowRandomInterstitialAd(3);

		SceneManager.LoadScene ("Stage");
	}

	public void OnClickMovieAd()
	{
		// A click before the ad has loaded does nothing.
		if (Advertisement.IsReady(GameDefine.UNITY_ADS_ZONE_ID))
		{
			var options = new ShowOptions
			{
				resultCallback = HandleShowResult
			};
			Advertisement.Show(GameDefine.UNITY_ADS_ZONE_ID, options);
		}
	}

	private void HandleShowResult(ShowResult result)
	{
		switch (result)
		{
		// Only a fully watched video grants the doubled score, and hiding the button stops it
		// being claimed twice.
		case ShowResult.Finished:
			Debug.Log ("Unity Ads Finished.");
			GameObject.Find("Block").GetComponent<Block> ().SetScoreX2 ();
			movieAd.SetActive (false);
			break;

		case ShowResult.Skipped:
			Debug.Log ("Unity Ads Skipped.");
			break;

		case ShowResult.Failed:
			Debug.Log ("Unity Ads Failed.");
			break;
		}
	}
}
