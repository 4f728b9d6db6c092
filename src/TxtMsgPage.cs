using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A short message over the page, shown in its color for its sustain and fadeout seconds.
/// </summary>
public static class TxtMsgPage
{
	static float hideAt;

	public static string Text { get; private set; }

	public static Color TextColor { get; private set; }

	public static bool Showing { get { return Time.realtimeSinceStartup < hideAt; } }

	public static void PopTxtMsg(string text, Hashtable hash)
	{
		Text = text;
		TextColor = (Color)hash["color"];
		hideAt = Time.realtimeSinceStartup + Convert.ToSingle(hash["sustain"]) + Convert.ToSingle(hash["fadeout"]);
	}
}
