using System;

/// <summary>
/// The alert dialog: each call shows its message and keeps its callback; Confirm, the dialog's
/// OK, runs the callback once and closes it.
/// </summary>
public class AlertFor
{
	Action onConfirm;

	/// <summary>
	/// The message shown, or null when the dialog is closed.
	/// </summary>
	public string Message { get; private set; }

	public void AlertForMissingResource(int needGold, int needIron, Action callback)
	{
		int diamond = Util.GoldToDiamond(needGold) + Util.IronToDiamond(needIron);
		Show(Text("MissingResource", Math.Max(needGold, 0), Math.Max(needIron, 0), diamond), callback);
	}

	public void AlertForConfirmFinishWait(string workshop, int restSeconds, Action callback)
	{
		int diamond = DataUtil.WorkshopSpeedUpDiamond(restSeconds);
		Show(Text("ConfirmFinishWait", Text(workshop), ServersTime.FormatTime(restSeconds), diamond), callback);
	}

	public void AlertForMissingDiamond()
	{
		Show(Text("MissingDiamond"), null);
	}

	public void AlertForConfirmInstantUpgrade(string workshop, int diamond, Action callback)
	{
		Show(Text("ConfirmInstantUpgrade", Text(workshop), diamond), callback);
	}

	public void AlertStopUpgrade(Action callback)
	{
		Show(Text("StopUpgrade"), callback);
	}

	public void AlertForFinishUpgradeOther(string workshop, int diamond, Action callback)
	{
		Show(Text("FinishUpgradeOther", Text(workshop), diamond), callback);
	}

	public void Confirm()
	{
		Action callback = onConfirm;
		onConfirm = null;
		Message = null;
		if (callback != null)
		{
			callback();
		}
	}

	void Show(string message, Action callback)
	{
		Message = message;
		onConfirm = callback;
	}

	static string Text(string key, params object[] args)
	{
		return MonoSingleton<LanguageManager>.inst.GetText(key, args);
	}
}
