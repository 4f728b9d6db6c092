// Stand-in for NGUI's UICamera: only the object last tapped, which the host sets on each tap.
using UnityEngine;

public class UICamera
{
	public static GameObject selectedObject;
}
