namespace MyDebug
{
	/// <summary>
	/// The game's log, passed on to the engine's.
	/// </summary>
	public static class Debug
	{
		public static void LogWarning(object message)
		{
			UnityEngine.Debug.LogWarning(message);
		}

		public static void LogError(object message)
		{
			UnityEngine.Debug.LogError(message);
		}
	}
}
