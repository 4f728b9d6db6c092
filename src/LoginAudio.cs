using UnityEngine;

/// <summary>
/// Plays only in the first three seconds after startup; later loads of the scene turn it off.
/// </summary>
public class LoginAudio : MonoBehaviour {
	// Use this for initialization
	void Awake()
	{
		// Real time since startup keeps counting across scene loads.
		if(Time.realtimeSinceStartup>3f)
			gameObject.SetActive(false);
	}
}
