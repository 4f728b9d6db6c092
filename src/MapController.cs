using UnityEngine;

/// <summary>
/// The map, on "UI Root (3D)/Panel/MapController"; its icons stand under "MapIcons".
/// </summary>
public class MapController : MonoBehaviour
{
	const string ICONS = "UI Root (3D)/Panel/MapController/MapIcons/";

	public static MapController Inst;

	/// <summary>
	/// The mission id of the ScoutButton last tapped.
	/// </summary>
	public static string ScoutFocusName;

	public static bool Exist { get { return Inst != null; } }

	/// <summary>
	/// What the map is centred on.
	/// </summary>
	public Transform Focus { get; private set; }

	void Awake()
	{
		Inst = this;
	}

	/// <summary>
	/// Makes the target the map's focus; without a screen, the move takes no time.
	/// </summary>
	public void MoveToFocus(Transform target, float time)
	{
		Focus = target;
	}

	public void FocusWorkshop(WorkshopType type)
	{
		MoveToFocus(GameObject.Find(ICONS + type).transform, 0.5f);
	}
}
