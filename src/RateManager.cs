using UnityEngine;

/// <summary>
/// Asks the player to rate the app on its store page.
/// </summary>
public class RateManager
{
	const string RATE_URL = "market://details?id=com.wargame.app";

	public void RateApp()
	{
		Application.OpenURL(RATE_URL);
	}
}
