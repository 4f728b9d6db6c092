using System.Collections.Generic;

/// <summary>
/// The units sent on a PVP expedition.
/// </summary>
public class ExpeditionaryUnitManager
{
	public static readonly ExpeditionaryUnitManager Inst = new ExpeditionaryUnitManager();

	public Dictionary<string, int> Units { get; private set; } = new Dictionary<string, int>();

	/// <summary>
	/// The expedition takes the army's units.
	/// </summary>
	public void Conscription()
	{
		Units = new Dictionary<string, int>(ArmyManager.Inst.Units);
	}
}
