using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads scenes; kept across the loads.
/// </summary>
public class LoadingUtil : MonoBehaviour
{
	public static LoadingUtil _inst;

	void Awake()
	{
		_inst = this;
		DontDestroyOnLoad(gameObject);
	}

	public void LoadScene(string sceneName)
	{
		SceneManager.LoadScene(sceneName);
	}
}
