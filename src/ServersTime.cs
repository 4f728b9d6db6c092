using System;
using UnityEngine;

/// <summary>
/// The server's clock: set at login, then running on with the time since startup.
/// </summary>
public class ServersTime
{
	public static readonly ServersTime Inst = new ServersTime();

	double serverTime;
	float resetAt;

	public double Now { get { return serverTime + Time.realtimeSinceStartup - resetAt; } }

	public void ResetServerTime(double newServerTime)
	{
		serverTime = newServerTime;
		resetAt = Time.realtimeSinceStartup;
	}

	/// <summary>
	/// Hours, minutes and started seconds, e.g. "01:02:05".
	/// </summary>
	public static string FormatTime(double seconds)
	{
		int total = (int)Math.Ceiling(seconds);
		return string.Format("{0:00}:{1:00}:{2:00}", total / 3600, total / 60 % 60, total % 60);
	}
}
