// Stand-ins for Unity's UI, events, scene loading and Unity Ads (no ad service).
using System;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	// A struct, so a copied Button has its own listeners.
	public struct UnityEvent
	{
		UnityAction calls;
		public void AddListener(UnityAction call) => calls += call;
		public void Invoke() => calls?.Invoke();
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
		public Color color;
	}

	public class Button : Component { public UnityEvent onClick; }

	public class ScrollRect : Component { public float verticalNormalizedPosition; }

	public class VerticalLayoutGroup : Component {}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager { public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName; }
}

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Finished, Skipped, Failed }

	public class ShowOptions { public Action<ShowResult> resultCallback; }

	public static class Advertisement
	{
		public static bool isInitialized;
		public static ShowResult nextResult;
		public static void Initialize(string gameId) => isInitialized = true;
		public static bool IsReady(string zoneId = null) => isInitialized;

		/// <summary>
		/// The result callback runs at once with nextResult, which then resets to Finished; Unity
		/// Ads plays the ad first and reports when it ends.
		/// </summary>
		public static void Show(string zoneId = null, ShowOptions options = null)
		{
			Debug.Log("ad shown " + zoneId);
			options?.resultCallback?.Invoke(nextResult);
			nextResult = ShowResult.Finished;
		}
	}
}
