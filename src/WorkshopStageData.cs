/// <summary>
/// A row of the stage table: at this level, the next upgrade's costs and seconds, the headquarter
/// level it needs and, for the headquarter, the storage capacity.
/// </summary>
public class WorkshopStageData
{
	public int level;
	public int upgradeNeedGold;
	public int upgradeNeedIron;
	public int upgradeNeedTime;
	public int hqMinLev;
	public int goldCapacity;
	public int ironCapacity;

	public WorkshopStageData(int level, int upgradeNeedGold, int upgradeNeedIron, int upgradeNeedTime, int hqMinLev, int goldCapacity = 0, int ironCapacity = 0)
	{
		this.level = level;
		this.upgradeNeedGold = upgradeNeedGold;
		this.upgradeNeedIron = upgradeNeedIron;
		this.upgradeNeedTime = upgradeNeedTime;
		this.hqMinLev = hqMinLev;
		this.goldCapacity = goldCapacity;
		this.ironCapacity = ironCapacity;
	}
}
