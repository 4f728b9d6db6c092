using EZData;

/// <summary>
/// Data context for one unit that an upgrade unlocks; spare items are hidden.
/// </summary>
public class UnlockUnitContext : Context {
	private readonly Property<string> _privateUnitCodeProperty = new Property<string>();
	public Property<string> UnitCodeProperty{ get { return _privateUnitCodeProperty;} }
	public string UnitCode{ get { return UnitCodeProperty.GetValue(); } set { UnitCodeProperty.SetValue(value); } }

	private readonly Property<bool> _privateActiveProperty = new Property<bool>();
	public Property<bool> ActiveProperty{ get { return _privateActiveProperty;} }
	public bool Active{ get { return ActiveProperty.GetValue(); } set { ActiveProperty.SetValue(value); } }

	/// <summary>
	/// Shows each unit whose building rises from below its unlock level to it or above; the
	/// levels are given before and after, for the headquarter, armor and air force workshops.
	/// </summary>
	public static void WorkshopFromTo(Collection<UnlockUnitContext> table, int hq, int hqTo, int am, int amTo, int af, int afTo)
	{
		int[] from = { hq, am, af };
		int[] to = { hqTo, amTo, afTo };
		int shown = 0;
		foreach (var unit in BasicAttrManager.instance.unitUnlocks)
		{
			if (from[(int)unit.workshop] < unit.level && unit.level <= to[(int)unit.workshop])
			{
				if (shown == table.Count)
				{
					table.Add(new UnlockUnitContext());
				}
				UnlockUnitContext item = table.GetItem(shown++);
				item.UnitCode = Player.Instance.UnitHeadCode + unit.code;
				item.Active = true;
			}
		}
		for (int i = shown; i < table.Count; ++i)
		{
			table.GetItem(i).Active = false;
		}
	}
}
