using UnityEngine;

/// <summary>
/// Plays the UI's sound clips through one audio source kept across scene loads.
/// </summary>
public static class UnitsAudioHelper
{
	static AudioSource source;

	public static void PlayeUIClip(string clipName)
	{
		if (source == null)
		{
			GameObject go = new GameObject("UIAudio");
			Object.DontDestroyOnLoad(go);
			source = go.AddComponent<AudioSource>();
		}
		source.PlayOneShot(Resources.Load<AudioClip>("Audio/UI/" + clipName));
	}
}
