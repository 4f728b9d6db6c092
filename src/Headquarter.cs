/// <summary>
/// The headquarter: from level 1, and its level sets how much gold and iron the base stores.
/// </summary>
public class Headquarter : Workshop
{
	public static readonly Headquarter Inst = new Headquarter();

	Headquarter() : base(1)
	{
	}

	public override WorkshopType WsType { get { return WorkshopType.Headquarter; } }

	public int GetCapacity(Treasure treasure)
	{
		WorkshopStageData data = StageData;
		return treasure == Treasure.Gold ? data.goldCapacity : data.ironCapacity;
	}
}
