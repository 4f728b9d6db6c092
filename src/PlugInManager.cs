/*
 * Keeps its object across scene loads and destroys the assigned iOS object.
 */
using UnityEngine;

public class PlugInManager : MonoBehaviour {
	public GameObject Android;
	public GameObject iOS;

	void Awake()
	{
		DontDestroyOnLoad (gameObject);
		if (iOS != null) {
            Destroy (iOS);
		}
	}
}
