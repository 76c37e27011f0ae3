using UnityEngine;

/// <summary>
/// Sharing the game.
/// </summary>
public class MarketingUtils
{
	public static void Share()
	{
		Application.OpenURL ("https://twitter.com/intent/tweet?text=" + System.Uri.EscapeDataString ("ブロックパズルで遊んでいます！"));
	}
}
