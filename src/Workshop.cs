using System;

/// <summary>
/// A building of the player's base: its level and its upgrade, timed by the server's clock. An
/// upgrade whose time has run out finishes when the state or the level is next read.
/// </summary>
public abstract class Workshop
{
	public enum State
	{
		Idle,
		Upgrade
	}

	int level;
	State state;
	double upgradeEndTime;

	protected Workshop(int startLevel = 0)
	{
		level = startLevel;
	}

	public abstract WorkshopType WsType { get; }

	public int Level { get { CheckUpgradeEnd(); return level; } }

	public State CurState { get { CheckUpgradeEnd(); return state; } }

	/// <summary>
	/// The stage row of the current level, holding the next upgrade's costs.
	/// </summary>
	public WorkshopStageData StageData { get { return BasicAttrManager.instance.GetWorkshopStageData(WsType, Level); } }

	public double UpgradeRestTime { get { return CurState == State.Upgrade ? Math.Max(0, upgradeEndTime - ServersTime.Inst.Now) : 0; } }

	public bool MaximumLevel()
	{
		return Level >= GetMaxLevel(WsType);
	}

	public bool CouldUpgrade()
	{
		WorkshopStageData data = StageData;
		Price price = new Price { silver = data.upgradeNeedGold, iron = data.upgradeNeedIron };
		return Player.Instance.CanBuy(price);
	}

	public void Upgrade()
	{
		upgradeEndTime = ServersTime.Inst.Now + StageData.upgradeNeedTime;
		state = State.Upgrade;
		CheckUpgradeEnd();
	}

	public bool CouldFinishWait()
	{
		return CurState == State.Upgrade && Player.Instance.Gold >= GetFinishWaitNeedDiamond();
	}

	public int GetFinishWaitNeedDiamond()
	{
		return DataUtil.WorkshopSpeedUpDiamond(UpgradeRestTime);
	}

	public void FinishWait()
	{
		if (CurState == State.Upgrade)
		{
			LevelUp();
		}
	}

	/// <summary>
	/// The resources and the time of the next upgrade, in diamonds.
	/// </summary>
	public int GetInstantUpgradeNeedDiamond()
	{
		WorkshopStageData data = StageData;
		return Util.GoldToDiamond(data.upgradeNeedGold) + Util.IronToDiamond(data.upgradeNeedIron)
			+ DataUtil.WorkshopSpeedUpDiamond(data.upgradeNeedTime);
	}

	public void IntantUpgrade()
	{
		LevelUp();
	}

	public void CancelUpgrade()
	{
		state = State.Idle;
	}

	/// <summary>
	/// Takes the level from the login answer; the building stands idle.
	/// </summary>
	public void Load(string data)
	{
		int.TryParse(data, out level);
		state = State.Idle;
	}

	void CheckUpgradeEnd()
	{
		if (state == State.Upgrade && ServersTime.Inst.Now >= upgradeEndTime)
		{
			LevelUp();
		}
	}

	void LevelUp()
	{
		state = State.Idle;
		++level;
		Messenger.Broadcast("WorkshopLevelUpdated");
	}

	public static Workshop GetWorkShopInst(WorkshopType type)
	{
		switch (type)
		{
			case WorkshopType.Armor:
				return ArmorWorkshop.Inst;
			case WorkshopType.Airforce:
				return AirforceWorkshop.Inst;
			default:
				return Headquarter.Inst;
		}
	}

	public static int GetMaxLevel(WorkshopType type)
	{
		return BasicAttrManager.instance.GetMaxLevel(type);
	}

	/// <summary>
	/// The building that is upgrading, or null.
	/// </summary>
	public static Workshop FindUpgradingWorkshop()
	{
		foreach (WorkshopType type in Enum.GetValues<WorkshopType>())
		{
			Workshop workshop = GetWorkShopInst(type);
			if (workshop.CurState == State.Upgrade)
			{
				return workshop;
			}
		}
		return null;
	}

	public static ArmyCategory GetArmyCategory(WorkshopType type)
	{
		return type == WorkshopType.Airforce ? ArmyCategory.Airforce : ArmyCategory.Armor;
	}
}
