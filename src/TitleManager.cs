/*
 * Builds the stage-select list for the title scene: Start loads the interstitial and music, makes
 * sure stage "01" is unlocked, then CreateList instantiates one row per stage across several
 * frames. Each row shows its name, a cleared mark and either a lock or a button that stores the
 * stage id and opens the Stage scene. The scroll position is restored after building and saved on
 * the back key, on row selection and on disable, but only once finishedInit is set, so a
 * half-built list never overwrites the saved value.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using SimpleJSON;

public class TitleManager : MonoBehaviour
{
	private ScrollRect scrollRect;
	private bool finishedInit;

	void Start()
	{
		Debug.Log ("Start");

		finishedInit = false;

		AdUtils.LoadInterstitialAd ();

		LoadSound();

		if (Data.instance.isSoundOn) 
		{
			Sound.PlayBgm (GameDefine.BGM_MAIN, -1);
		}

		Prefs.instance.UnlockStage ("01");

		StartCoroutine (CreateList ());
	}

	// Update is called once per frame
	void Update ()
	{
		if (Input.GetKeyUp (KeyCode.Escape))
		{
			SaveScrollPos ();
			// The position is saved before the exit ad is shown.
			AdUtils.ShowFinishInterstitialAd ();
		}
	}

	void OnDisable() 
	{
		Debug.Log ("OnDisable");
		SaveScrollPos ();
	}

	void SaveScrollPos()
	{
		if(scrollRect != null && finishedInit)
			Prefs.instance.SaveScrollPos (scrollRect.verticalNormalizedPosition);
	}

	public void LoadSound()
	{
		Sound.LoadBgm (GameDefine.BGM_MAIN);
	}
		
	public IEnumerator CreateList()
	{
		Utils.ShowIndicator ();

		VerticalLayoutGroup vlg = GameObject.Find ("Content").GetComponent<VerticalLayoutGroup>();
		scrollRect = GameObject.Find ("ScrollView").GetComponent<ScrollRect>();

		GameObject prefab = Resources.Load ("Prefabs/Row") as GameObject;
		float scrollPosition = Prefs.instance.GetScrollPos ();
		JSONNode json = JsonUtils.GetDataJson ();
		int dataCount = JsonUtils.GetDataCount ();

		string unlockData = Prefs.instance.GetUnlockData ();
		Debug.Log ("unlockData=" + unlockData);
		string clearData = Prefs.instance.GetClearData ();
		Debug.Log ("clearData=" + clearData);

		var wait = new WaitForEndOfFrame();
		for (int i = 0; i < dataCount; i++) 
		{
			// Stage ids are the 1-based index padded to two digits, e.g. i = 0 gives "01",
			// matching the keys of the data JSON.
			string stageId = (i + 1).ToString ("00");
			Debug.Log ("stageId=" + stageId);

			GameObject go = Instantiate (prefab, new Vector3 (), Quaternion.identity) as GameObject;
			Row row = go.GetComponent<Row> ();

			Text name = go.transform.GetChild (0).gameObject.GetComponent<Text> ();
			name.text = json [stageId] [0];

			// clearData and unlockData hold one character per stage at index i, so each must be at
			// least dataCount long or Substring throws.
			string flag = clearData.Substring (i, 1);
			// Child 1 is shown only for cleared stages; child 2 only for locked ones.
			if(Prefs.IsClearValue(flag))
				go.transform.GetChild (1).gameObject.SetActive (true);
			else
				go.transform.GetChild (1).gameObject.SetActive (false);

			flag = unlockData.Substring (i, 1);
			if (Prefs.IsUnlockValue (flag))
			{
				name.color = Color.black;
				go.transform.GetChild (2).gameObject.SetActive (false);
				Button button = go.GetComponentInChildren<Button> ();
				// Only unlocked rows get a click listener, so locked rows cannot be opened.
				SetRowSelectEvent (button, stageId);
			}
			else
			{
				name.color = Color.gray;
				go.transform.GetChild (2).gameObject.SetActive (true);
			}

			row.transform.SetParent (vlg.transform);
			row.SetScale (1.0f, 1.0f);

			// Yields one frame per row, and pins the view to the bottom while rows are being
			// added.
			yield return wait;
			scrollRect.verticalNormalizedPosition = 0.0f;
		}

		// The saved position is applied only after every row exists, because a normalized position
		// depends on the final content height.
		scrollRect.verticalNormalizedPosition = scrollPosition;
		Utils.HideIndicator ();

		finishedInit = true;
	}

	void SetRowSelectEvent(Button button, string stageId)
	{
		// The lambda captures this call's stageId, so each button opens its own stage.
		button.onClick.AddListener(
			() => 
			{
				OnClickRow(stageId);
			});
	}

	public void OnClickRow(string stageId)
	{
		Debug.Log ("Select stageId = " + stageId);
		Data.instance.stageId = stageId;
		// Saved before LoadScene so the list reopens at the same place when the title scene
		// returns.
		SaveScrollPos ();
		SceneManager.LoadScene ("Stage");
	}

	public void OnClickShare()
	{
		MarketingUtils.Share ();
	}
}
