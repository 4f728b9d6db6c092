using UnityEngine;

/// <summary>
/// The command page's level-up page.
/// </summary>
public class PlayerUpgradePage : MonoBehaviour
{
	public static PlayerUpgradePage Inst;

	public bool InView { get; private set; }

	void Awake()
	{
		Inst = this;
	}

	public void BringIn()
	{
		InView = true;
	}
}
