/*
 * Drives a workshop construction and upgrade page through bindable Property and Collection values
 * that the UI reads. SetViewModel is the entry point. It caches the city, page type, workshop
 * instance and the player's silver and iron. It then fills either the detail view (trained units)
 * or the upgrade view (unlocks, HQ limit, costs, timer, buttons), and after that the shared name,
 * icon, title, attributes, level and introduction. Update polls the workshop's level and state and
 * the player's resources every frame and refreshes only the values affected. Button handlers open
 * confirmation alerts whose callbacks spend or refund resources and call into the workshop.
 */
using UnityEngine;
using EZData;

public class ConstructionPage : MonoBehaviourContext
{
#region PROPERTIES
	/// <summary>
	/// Each bound value is exposed three ways: the readonly Property instance, a getter returning
	/// it for binding, and a plain get/set wrapper that goes through GetValue/SetValue so bound
	/// widgets follow every assignment.
	/// </summary>
	private readonly Property<bool> _privateIsUpgradingProperty = new Property<bool>(false);
	public Property<bool> IsUpgradingProperty{ get { return _privateIsUpgradingProperty;} }
	public bool IsUpgrading{ get { return IsUpgradingProperty.GetValue(); } set { IsUpgradingProperty.SetValue(value); } }
	
	private readonly Property<bool> _privateIsHQLimitProperty = new Property<bool>();
	public Property<bool> IsHQLimitProperty{ get { return _privateIsHQLimitProperty;} }
	public bool IsHQLimit{ get { return IsHQLimitProperty.GetValue(); } set { IsHQLimitProperty.SetValue(value); } }
	
	private readonly Property<string> _privateHQLimitNoteProperty = new Property<string>();
	public Property<string> HQLimitNoteProperty{ get { return _privateHQLimitNoteProperty;} }
	public string HQLimitNote{ get { return HQLimitNoteProperty.GetValue(); } set { HQLimitNoteProperty.SetValue(value); } }
	
	private readonly Property<string> _privateTitleProperty = new Property<string>();
	public Property<string> TitleProperty{ get { return _privateTitleProperty;} }
	public string Title{ get { return TitleProperty.GetValue(); } set { TitleProperty.SetValue(value); } }
	
	private readonly Property<string> _privateIntroductionProperty = new Property<string>();
	public Property<string> IntroductionProperty{ get { return _privateIntroductionProperty;} }
	public string Introduction{ get { return IntroductionProperty.GetValue(); } set { IntroductionProperty.SetValue(value); } }
	
	private readonly Property<string> _privateLevelStateProperty = new Property<string>();
	public Property<string> LevelStateProperty{ get { return _privateLevelStateProperty;} }
	public string LevelState{ get { return LevelStateProperty.GetValue(); } set { LevelStateProperty.SetValue(value); } }
	
	private readonly Property<string> _privateWorkshopNameProperty = new Property<string>();
	public Property<string> WorkshopNameProperty{ get { return _privateWorkshopNameProperty;} }
	public string WorkshopName{ get { return WorkshopNameProperty.GetValue(); } set { WorkshopNameProperty.SetValue(value); } }
	
	private readonly Property<int> _privateGoldCostProperty = new Property<int>();
	public Property<int> GoldCostProperty{ get { return _privateGoldCostProperty;} }
	public int GoldCost{ get { return GoldCostProperty.GetValue(); } set { GoldCostProperty.SetValue(value); } }
	
	private readonly Property<int> _privateIronCostProperty = new Property<int>();
	public Property<int> IronCostProperty{ get { return _privateIronCostProperty;} }
	public int IronCost{ get { return IronCostProperty.GetValue(); } set { IronCostProperty.SetValue(value); } }
	
	private readonly Property<Color> _privateGoldTxtColorProperty = new Property<Color>();
	public Property<Color> GoldTxtColorProperty{ get { return _privateGoldTxtColorProperty;} }
	public Color GoldTxtColor{ get { return GoldTxtColorProperty.GetValue(); } set { GoldTxtColorProperty.SetValue(value); } }
	
	private readonly Property<Color> _privateIronTxtColorProperty = new Property<Color>();
	public Property<Color> IronTxtColorProperty{ get { return _privateIronTxtColorProperty;} }
	public Color IronTxtColor{ get { return IronTxtColorProperty.GetValue(); } set { IronTxtColorProperty.SetValue(value); } }
	
	private readonly Property<string> _privateTimeCostProperty = new Property<string>();
	public Property<string> TimeCostProperty{ get { return _privateTimeCostProperty;} }
	public string TimeCost{ get { return TimeCostProperty.GetValue(); } set { TimeCostProperty.SetValue(value); } }
	
	private readonly Property<string> _privateUpgradeRestTimeProperty = new Property<string>();
	public Property<string> UpgradeRestTimeProperty{ get { return _privateUpgradeRestTimeProperty;} }
	public string UpgradeRestTime{ get { return UpgradeRestTimeProperty.GetValue(); } set { UpgradeRestTimeProperty.SetValue(value); } }
	
	/// <summary>
	/// FinishDiamond is the price to skip the remaining wait and is recomputed from the rest time
	/// every frame while upgrading; InstantDiamond is the price to upgrade straight away and is set
	/// in UpdateStageInfo.
	/// </summary>
	private readonly Property<int> _privateFinishDiamondProperty = new Property<int>();
	public Property<int> FinishDiamondProperty{ get { return _privateFinishDiamondProperty;} }
	public int FinishDiamond{ get { return FinishDiamondProperty.GetValue(); } set { FinishDiamondProperty.SetValue(value); } }
	
	private readonly Property<int> _privateInstantDiamondProperty = new Property<int>();
	public Property<int> InstantDiamondProperty{ get { return _privateInstantDiamondProperty;} }
	public int InstantDiamond{ get { return InstantDiamondProperty.GetValue(); } set { InstantDiamondProperty.SetValue(value); } }
	
	private readonly Collection<ConstructionDisplayAttrItemContext> _privateDisplayAttr = new Collection<ConstructionDisplayAttrItemContext>();
	public Collection<ConstructionDisplayAttrItemContext> DisplayAttr { get{ return _privateDisplayAttr;} }

	private readonly Property<string> _privateWorkshopIconNameProperty = new Property<string>();
	public Property<string> WorkshopIconNameProperty{ get { return _privateWorkshopIconNameProperty;} }
	public string WorkshopIconName{ get { return WorkshopIconNameProperty.GetValue(); } set { WorkshopIconNameProperty.SetValue(value); } }
	
	private readonly Property<bool> _privateIsDetailProperty = new Property<bool>();
	public Property<bool> IsDetailProperty{ get { return _privateIsDetailProperty;} }
	public bool IsDetail{ get { return IsDetailProperty.GetValue(); } set { IsDetailProperty.SetValue(value); } }
	
	/// <summary>
	/// Items here are reused: UpdateTrainedUnitTable appends only when the training list is longer
	/// than the table, and hides surplus items instead of removing them.
	/// </summary>
	private readonly Collection<UnitItemModel> _privateTrainedUnitTable = new Collection<UnitItemModel> { MaxHasCount = 4 };
	public Collection<UnitItemModel> TrainedUnitTable { get{ return _privateTrainedUnitTable;} }
	
	/// <summary>
	/// Filled by UnlockUnitContext.WorkshopFromTo in UpdateUnlockGrid; the grid title depends on
	/// whether any item comes back Active.
	/// </summary>
	private readonly Collection<UnlockUnitContext> _privateUnlockItemTable = new Collection<UnlockUnitContext>();
	public Collection<UnlockUnitContext> UnlockItemTable { get{ return _privateUnlockItemTable;} }

	private readonly Property<string> _privateGridTitleProperty = new Property<string>();
	public Property<string> GridTitleProperty{ get { return _privateGridTitleProperty;} }
	public string GridTitle{ get { return GridTitleProperty.GetValue(); } set { GridTitleProperty.SetValue(value); } }
	
	private readonly Property<string> _privateUpgradeBtnTxtProperty = new Property<string>();
	public Property<string> UpgradeBtnTxtProperty{ get { return _privateUpgradeBtnTxtProperty;} }
	public string UpgradeBtnTxt{ get { return UpgradeBtnTxtProperty.GetValue(); } set { UpgradeBtnTxtProperty.SetValue(value); } }

	#endregion

	/* Store Info */
	WorkshopType curWorkshopType;
	/// <summary>
	/// The level and state fields below are caches compared against the live workshop in Update;
	/// bindWorkshopState is only assigned in Update, so the first frame whose live state differs
	/// refreshes the buttons.
	/// </summary>
	WorkshopType bindWorkshopType;
	Workshop.State bindWorkshopState;
	Workshop bindWorkshop;
	int bindWorkshopLevel;

	PageType bindPageType;

	/// <summary>
	/// SetViewModel can force this to Detail even when Upgrade was requested; UpdateTitle reads it
	/// to choose its branch.
	/// </summary>
	PageType pageType;
	CityType cityType;
	string cityName;

	/// <summary>
	/// Holds Player.Silver, not Player.Gold: GoldCost is compared against silver, while diamond
	/// prices are paid from Player.Gold.
	/// </summary>
	int playerGold;
	int playerIron;

	/* Public Method */
	public void SetViewModel(WorkshopType _workshopType, CityType _cityType, string _cityName, PageType _pageType)
	{
		//Record Info
		cityName = _cityName;
		cityType = _cityType;
		
		curWorkshopType = _workshopType;
		pageType = _pageType;
		
		// Update re-enters SetViewModel with this type when the workshop reaches max level.
		bindWorkshopType = curWorkshopType;
		
		//Get Workshop Instance
		bindWorkshop = Workshop.GetWorkShopInst(curWorkshopType);
		
		//Init status
		playerGold = Player.Instance.Silver;
		playerIron = Player.Instance.Iron;
		
		//Record Level
		if (bindWorkshop != null)
		{
			bindWorkshopLevel = bindWorkshop.Level;
		}
		
		// Example: if the max level is 10 and the workshop is already at 10, an Upgrade request
		// still opens the detail view, because there is nothing left to buy.
		if (_pageType == PageType.Detail|| bindWorkshopLevel >= Workshop.GetMaxLevel(_workshopType))
		{
			pageType = PageType.Detail;
			IsDetail = true;
			UpdateTrainedUnitTable();
		}
		else
		{
			IsDetail = false;

			// Upgrade view only: UpdateStageInfo sets the costs and recolors them from the
			// snapshots taken above.
			UpdateUnlockGrid();

			UpdateWorkshopLimitState();

			UpdateUpgradeRestTimeAndFinishDiamond();
			
			UpdateStageInfo();

			UpdateWorkshopLimitState();
			
			UpdateButtonsState();
		}
		
		// The calls from here on run for both views.
		UpdateWorkshopName();

		UpdateWorkshopIcon();

		UpdateTitle();
		
		UpdateDisplayAttr();

		UpdateLevelText();

		UpdateIntroduction();
	}

	/* Private Method */
	void Update()
	{
		// Runs every frame, so a workshop that levels up or changes state while the page is open
		// is reflected without reopening it.
		if (bindWorkshop != null)
		{
			// 基地升级后，更新页面
			if (bindWorkshopLevel != bindWorkshop.Level)
			{
				bindWorkshopLevel = bindWorkshop.Level;
				// Reaching max level while open rebuilds the whole page as a detail view; the
				// return skips the rest of this frame's checks.
				if (bindWorkshopLevel >= Workshop.GetMaxLevel(bindWorkshopType))
				{
					SetViewModel(bindWorkshopType, cityType, cityName, PageType.Detail);
					return;
				}
				
				// The detail view has no costs, unlock grid or HQ limit to refresh.
				if (!IsDetail)
				{
					UpdateStageInfo();
					
					UpdateUnlockGrid();

					UpdateWorkshopLimitState();
				}
				
				UpdateDisplayAttr();

				UpdateLevelText();

				UpdateTitle();
			}
			
			// 实时更新剩余时间和钻石数
			if (!IsDetail && bindWorkshop.CurState == Workshop.State.Upgrade)
			{
				UpdateUpgradeRestTimeAndFinishDiamond();
			}
			
			// A transition such as Idle to Upgrade flips the buttons, level text and title, which
			// all depend on state.
			if (bindWorkshopState != bindWorkshop.CurState)
			{
				bindWorkshopState = bindWorkshop.CurState;
				UpdateButtonsState();
				// 升级按钮上字体由于状态不同会有差异，所以需要额外更新
				UpdateLevelText();
				
				UpdateTitle();
			}

			// 升级按钮上字体由于状态不同会有差异，所以需要额外更新
			UpdateUpgradeBtnTxt();
		}
		
		// 实时更新自己的资源
		if (playerGold != Player.Instance.Silver)
		{
			playerGold = Player.Instance.Silver;
			UpdateGoldTxtColor();
		}
		if (playerIron != Player.Instance.Iron)
		{
			playerIron = Player.Instance.Iron;
			UpdateIronTxtColor();
		}
	}

	void UpdateIntroduction()
	{
		// The key is the city type name followed by "Info".
		Introduction = MonoSingleton<LanguageManager>.inst.GetText(cityType.ToString() + "Info");
	}
	
	/// <summary>
	/// The Headquarter is never limited. Any other workshop is limited when its stage data for the
	/// current level demands a higher HQ level. Example: hqMinLev 5 with HQ at 3 sets IsHQLimit and
	/// formats the note with 5. When not limited, HQLimitNote keeps its previous text.
	/// </summary>
	void UpdateWorkshopLimitState()
	{
		bool isLimit = false;
		int limitHQLev = 0;
		
		if (bindWorkshopType != WorkshopType.Headquarter && bindWorkshop != null)
		{
			var wsData = BasicAttrManager.instance.GetWorkshopStageData(bindWorkshopType, bindWorkshop.Level);
			if (wsData.hqMinLev > Headquarter.Inst.Level)
			{
				isLimit = true;
				limitHQLev = wsData.hqMinLev;
			}
		}
		
		IsHQLimit = isLimit;
		if (isLimit)
		{
			HQLimitNote = MonoSingleton<LanguageManager>.inst.GetText("HQLimitNote", limitHQLev);
		}
	}
	
	/// <summary>
	/// Needs a non-null bindWorkshop; UpgradeRestTime is formatted for display, and the same raw
	/// seconds feed the diamond price.
	/// </summary>
	void UpdateUpgradeRestTimeAndFinishDiamond()
	{
		double restTime = bindWorkshop.UpgradeRestTime;
		UpgradeRestTime = ServersTime.FormatTime(restTime);
		FinishDiamond = DataUtil.WorkshopSpeedUpDiamond(restTime);
	}
	
	/// <summary>
	/// States other than Idle and Upgrade leave IsUpgrading as it was; only Idle refreshes the
	/// button text.
	/// </summary>
	void UpdateButtonsState()
	{
		if (bindWorkshopState == Workshop.State.Idle)
		{
			IsUpgrading = false;
			UpdateUpgradeBtnTxt();
		}
		else if (bindWorkshopState == Workshop.State.Upgrade)
		{
			IsUpgrading = true;
		}
	}
	
	void UpdateUpgradeBtnTxt()
	{
		// Level 0 labels the button "REPAIR" instead of "UPGRADE".
		if (bindWorkshopLevel == 0)
		{
			UpgradeBtnTxt = MonoSingleton<LanguageManager>.inst.GetText("REPAIR");
		}
		else
		{
			UpgradeBtnTxt = MonoSingleton<LanguageManager>.inst.GetText("UPGRADE");
		}
	}

	/// <summary>
	/// Picks the workshop singleton for the bound type and looks up stage data at its current
	/// level. These are the same upgradeNeedGold and upgradeNeedIron figures that Upgrade later
	/// charges through StageData.
	/// </summary>
	void UpdateStageInfo()
	{
		int stageLevel = 0;

		WorkshopStageData workshopStageData = null;
		Workshop workshop = null;

		switch (bindWorkshopType)
		{
			case WorkshopType.Headquarter:
				workshop = Headquarter.Inst;
				stageLevel = workshop.Level;
				workshopStageData = BasicAttrManager.instance.GetHeadquarterStageData(stageLevel);
				break;
			case WorkshopType.Armor:
				workshop = ArmorWorkshop.Inst;
				stageLevel = workshop.Level;
				workshopStageData = BasicAttrManager.instance.GetArmorWorkshopStageData(stageLevel);
				break;
			case WorkshopType.Airforce:
				workshop = AirforceWorkshop.Inst;
				stageLevel = workshop.Level;
				workshopStageData = BasicAttrManager.instance.GetAirforceWorkshopStageData(stageLevel);
				break;
		}
		GoldCost = workshopStageData.upgradeNeedGold;

		IronCost = workshopStageData.upgradeNeedIron;

		InstantDiamond = workshop.GetInstantUpgradeNeedDiamond();

		TimeCost = ServersTime.FormatTime(workshopStageData.upgradeNeedTime);

		UpdateGoldTxtColor();
		UpdateIronTxtColor();
	}

	/// <summary>
	/// Red only when strictly short: silver 500 against a cost of 500 stays black.
	/// </summary>
	void UpdateGoldTxtColor()
	{
		if (playerGold < GoldCost)
		{
			GoldTxtColor = Color.red;
		}
		else
		{
			GoldTxtColor = Color.black;
		}
	}

	void UpdateIronTxtColor()
	{
		if (playerIron < IronCost)
		{
			IronTxtColor = Color.red;
		}
		else
		{
			IronTxtColor = Color.black;
		}
	}

	/// <summary>
	/// Non-HQ titles depend on page type, state and level; HQ titles depend only on the city type,
	/// with Boss mapped to Enemy.
	/// </summary>
	void UpdateTitle()
	{
        if (bindWorkshopType != WorkshopType.Headquarter)
        {
            if (pageType == PageType.Detail)
            {
                Title = MonoSingleton<LanguageManager>.inst.GetText(bindWorkshopType.ToString());
            }
            else if (bindWorkshopState == Workshop.State.Idle)
            {
                if (bindWorkshopLevel < 1)
                {
                    Title = MonoSingleton<LanguageManager>.inst.GetText("REPAIR");
                }
                else
                {
                    // Shows the target level: an idle workshop at level 2 gets "UpgradeTitle"
                    // formatted with 3.
                    Title = MonoSingleton<LanguageManager>.inst.GetText("UpgradeTitle", bindWorkshopLevel + 1);
                }
            }
            else if (bindWorkshopState == Workshop.State.Upgrade)
            {
                Title = MonoSingleton<LanguageManager>.inst.GetText("UPGRADING");
            }
        }
        else if (AdaptCityType(cityType) == CityType.Enemy)
        {
            Title = MonoSingleton<LanguageManager>.inst.GetText("GoldBase");
        }
        else if (AdaptCityType(cityType) == CityType.IronMine)
        {
            Title = MonoSingleton<LanguageManager>.inst.GetText("YourIronBase");
        }
        else
        {
            Title = MonoSingleton<LanguageManager>.inst.GetText(AdaptCityType(cityType).ToString());
        }
	}

	/// <summary>
	/// Uses the same city-type mapping as the HQ branch of UpdateTitle and ignores the workshop
	/// type.
	/// </summary>
	void UpdateWorkshopName()
	{
		string txt = string.Empty;

        if (AdaptCityType(cityType) == CityType.Enemy)
        {
            txt = MonoSingleton<LanguageManager>.inst.GetText("GoldBase");
        }
        else if (AdaptCityType(cityType) == CityType.IronMine)
        {
            txt = MonoSingleton<LanguageManager>.inst.GetText("YourIronBase");
        }
        else
        {
            txt = MonoSingleton<LanguageManager>.inst.GetText(AdaptCityType(cityType).ToString());
        }

		WorkshopName = txt;
	}

	/// <summary>
	/// Simulates one upgrade of the bound workshop only. Example: Armor at 2 passes amLev 2 and
	/// amLevAfter 3, with the HQ and Airforce levels unchanged on both sides. At max level, or with
	/// no workshop, the grid and title keep their previous contents.
	/// </summary>
	void UpdateUnlockGrid()
	{
		if (bindWorkshop != null && !bindWorkshop.MaximumLevel())
		{
			int hqLev = Headquarter.Inst.Level;
			int amLev = ArmorWorkshop.Inst.Level;
			int afLev = AirforceWorkshop.Inst.Level;
			
			int hqLevAfter = hqLev;
			int amLevAfter = amLev;
			int afLevAfter = afLev;
			
			switch (bindWorkshopType)
			{
			case WorkshopType.Headquarter:
				++hqLevAfter;
				break;
			case WorkshopType.Armor:
				++amLevAfter;
				break;
			case WorkshopType.Airforce:
				++afLevAfter;
				break;
			}
			
			UnlockUnitContext.WorkshopFromTo(UnlockItemTable, hqLev, hqLevAfter, amLev, amLevAfter, afLev, afLevAfter);
			
			bool hasUnlockUnit = false;
			for (int i = 0; i < UnlockItemTable.Count; ++i)
			{
				if (UnlockItemTable.GetItem(i).Active)
				{
					hasUnlockUnit = true;
					break;
				}
			}
			if (hasUnlockUnit)
			{
				GridTitle = MonoSingleton<LanguageManager>.inst.GetText("Unlocks");
			}
			else
			{
				GridTitle = string.Empty;
			}
		}
	}

	void UpdateDisplayAttr()
	{
		// The last argument is true in the upgrade view and false in the detail view.
		ConstructionDisplayAttrItemContext.UpdateDisplayAttr(DisplayAttr, bindWorkshopType, cityType, cityName, !IsDetail);
	}

	void UpdateLevelText()
	{
		if (bindWorkshop != null)
		{
			if (bindWorkshop.CurState == Workshop.State.Idle)
			{
				// A level-0 workshop is shown as level 1.
				int level = bindWorkshop.Level < 1 ? 1 : bindWorkshop.Level;
				LevelState = MonoSingleton<LanguageManager>.inst.GetText("Level") + " " + level;
			}
			else
			{
				// During an upgrade this shows the target level: Level 4 reads as upgrading to 5.
				LevelState = MonoSingleton<LanguageManager>.inst.GetText("UpgradingLevel", bindWorkshop.Level + 1);
			}
		}
		else
		{
			int level = 1;
			if (bindWorkshopType == WorkshopType.Headquarter)
			{
				// Without a workshop instance, the HQ level comes from the city's mission level.
				level = MonoSingleton<CityManager>.inst.GetMissionLevel(cityName);

				if (cityType == CityType.Boss)
				{
					// Example: a Boss city with mission level 3 displays level 15.
					level *= 5;
				}
			}
			LevelState = MonoSingleton<LanguageManager>.inst.GetText("Level") + " " + level;
		}

	}

	void UpdateWorkshopIcon()
	{
        // Boss maps to Enemy, so boss cities use the enemy icon name.
        WorkshopIconName = AdaptCityType(cityType).ToString();
	}

	/// <summary>
	/// Detail view only. For a non-HQ workshop, it syncs the table with the training list, adding
	/// items when needed, filling the first entries and hiding the rest. For the HQ, it hides every
	/// item.
	/// </summary>
	void UpdateTrainedUnitTable()
	{
		bool hasAny = false;
		if (bindWorkshopType != WorkshopType.Headquarter)
		{
			var trainingInfoList = TrainingCamp.Inst.GetTrainingList(bindWorkshopType);
			int delta = TrainedUnitTable.Count;
			// When the table is already as long as the list or longer, end is zero or negative and
			// nothing is added: 4 items with 2 entries gives end -2.
			for (int i = 0, end = trainingInfoList.Count - delta; i < end; ++i)
			{
				UnitItemModel unitItem = new UnitItemModel();
				TrainedUnitTable.Add(unitItem);
			}
			for (int i = 0; i < trainingInfoList.Count; ++i)
			{
				UnitItemModel unitItem = TrainedUnitTable.GetItem(i);
				unitItem.UnitCode = trainingInfoList[i].UnitCode;
				unitItem.Label = trainingInfoList[i].Quantity.ToString();
				unitItem.Visiby = true;
				unitItem.Level = UnitLevelManager.Inst.GetUnitLevel(trainingInfoList[i].UnitCode);
				hasAny = true;
			}
			// Surplus items from earlier, longer lists are hidden but kept for reuse.
			for (int i = trainingInfoList.Count; i < TrainedUnitTable.Count; ++i)
			{
				UnitItemModel unitItem = TrainedUnitTable.GetItem(i);
				unitItem.Visiby = false;
			}
		}
		else
		{
			for (int i = 0; i < TrainedUnitTable.Count; ++i)
			{
				TrainedUnitTable.GetItem(i).Visiby = false;
			}
		}
		// Runs once, after every item's visibility has been set.
		TrainedUnitTable.Reposition();
		
		// The title names the army category and is cleared when no unit was filled in.
		if (hasAny)
		{
			ArmyCategory armyCateg = Workshop.GetArmyCategory(bindWorkshopType);
			string armyCategTxt = MonoSingleton<LanguageManager>.inst.GetText(armyCateg.ToString());
			GridTitle = MonoSingleton<LanguageManager>.inst.GetText("TrainedUnit", armyCategTxt);
		}
		else
		{
			GridTitle = string.Empty;
		}
	}

	/// <summary>
	/// Only Boss is remapped; UpdateLevelText still checks the raw cityType to apply the Boss
	/// multiplier.
	/// </summary>
	CityType AdaptCityType(CityType _cType)
	{
		if (_cType == CityType.Boss)
		{
			return CityType.Enemy;
		}
		return _cType;
	}

	/* Public Method : Button Event */
	public void GotoMap()
	{
		// Closes the top page first, then focuses the HQ only when a map controller exists.
		MonoSingleton<PageController>.inst.ClickFirstMask();
		if (MapController.Exist)
			MapController.Inst.FocusWorkshop(WorkshopType.Headquarter);
	}
	
	/// <summary>
	/// Order matters. Max level shows a red message. If another workshop is upgrading, an alert
	/// offers to finish it and this call stops. If affordable, silver and iron are deducted before
	/// the upgrade starts. Otherwise the shortfall alert offers a diamond fallback.
	/// </summary>
	public void Upgrade()
	{
		if (bindWorkshop != null)
		{
			if (bindWorkshop.MaximumLevel())
			{
				string txt = MonoSingleton<LanguageManager>.inst.GetText("Max level reached");
				TxtMsgPage.PopTxtMsg(txt, DataUtil.Hash("sustain", 2, "fadeout", 2, "color", Color.red));
			}
			else
			{
				if (IsSomeoneUpgrading())
				{
					return;
				}

				if (bindWorkshop.CouldUpgrade())
				{
					Player.Instance.Silver -= bindWorkshop.StageData.upgradeNeedGold;
					Player.Instance.Iron -= bindWorkshop.StageData.upgradeNeedIron;
					
					UpgradeBindWorkshop();
				}
				else
				{
					// Example: a cost of 500 against silver 300 reports needGold 200; needIron is
					// zero or negative when the iron suffices.
					int needGold = bindWorkshop.StageData.upgradeNeedGold - Player.Instance.Silver;
					int needIron = bindWorkshop.StageData.upgradeNeedIron - Player.Instance.Iron;
					Singleton<AlertFor>.inst.AlertForMissingResource(needGold, needIron, UseDiamondUpgradeInstead);
				}
			}
		}
	}
	
	public void FinishWait()
	{
		if (bindWorkshop != null)
		{
			if (bindWorkshop.CouldFinishWait())
			{
				// The rest time is truncated to whole seconds for the alert: 12.7 becomes 12.
				Singleton<AlertFor>.inst.AlertForConfirmFinishWait(bindWorkshopType.ToString(), (int)bindWorkshop.UpgradeRestTime, DoFinishWait);
			}
			else
			{
				Singleton<AlertFor>.inst.AlertForMissingDiamond();
			}
		}
	}
	
	/// <summary>
	/// Uses the same max-level and single-upgrade guards as Upgrade, then asks for confirmation at
	/// the current diamond price.
	/// </summary>
	public void InstantUpgrade()
	{
		if (bindWorkshop != null)
		{
			if (bindWorkshop.MaximumLevel())
			{
				string txt = MonoSingleton<LanguageManager>.inst.GetText("Max level reached");
				TxtMsgPage.PopTxtMsg(txt, DataUtil.Hash("sustain", 2, "fadeout", 2, "color", Color.red));
				
				return;
			}

			if (IsSomeoneUpgrading())
			{
				return;
			}
			
			Singleton<AlertFor>.inst.AlertForConfirmInstantUpgrade(bindWorkshopType.ToString(), bindWorkshop.GetInstantUpgradeNeedDiamond(), DoInstantUpgrade);
		}
	}
	
	public void CancelUpgrade()
	{
		if (bindWorkshop != null && bindWorkshop.CurState == Workshop.State.Upgrade)
		{
			Singleton<AlertFor>.inst.AlertStopUpgrade(DoCancelUpgrade);
		}
	}
	
	
	/* Private Method */
	void DoFinishWait()
	{
		// The confirmation callback runs later, so the affordability check is repeated before
		// spending.
		if (bindWorkshop.CouldFinishWait())
		{
			// Diamonds are stored in Player.Gold.
			Player.Instance.Gold -= bindWorkshop.GetFinishWaitNeedDiamond();
			bindWorkshop.FinishWait();
			MonoSingleton<PageController>.inst.ClickFirstMask();
		}
	}
	
	void DoCancelUpgrade()
	{
		if (bindWorkshop != null && bindWorkshop.CurState == Workshop.State.Upgrade)
		{
			// Refunds half of each cost, rounded down: a cost of 501 returns 250.
			Player.Instance.Silver += Mathf.FloorToInt(bindWorkshop.StageData.upgradeNeedGold * 0.5f);
			Player.Instance.Iron += Mathf.FloorToInt(bindWorkshop.StageData.upgradeNeedIron * 0.5f);
			bindWorkshop.CancelUpgrade();
		}
	}
	
	void DoInstantUpgrade()
	{
		if (bindWorkshop != null)
		{
			int needDiamond = bindWorkshop.GetInstantUpgradeNeedDiamond();
			// With too few diamonds at confirmation time, nothing is spent and the page stays
			// open.
			if (needDiamond <= Player.Instance.Gold)
			{
				Player.Instance.Gold -= needDiamond;
				bindWorkshop.IntantUpgrade();
				MonoSingleton<PageController>.inst.ClickFirstMask();
			}
		}
	}
	
	/// <summary>
	/// Covers only the shortfall with diamonds. Example: a cost of 500 against silver 300 gives
	/// needGold 200. All 300 silver is taken, and GoldToDiamond(200) diamonds pay the rest. A
	/// resource the player can cover is charged in full.
	/// </summary>
	void UseDiamondUpgradeInstead()
	{
		if (bindWorkshop != null && bindWorkshop.CurState == Workshop.State.Idle)
		{
			int needGold = bindWorkshop.StageData.upgradeNeedGold - Player.Instance.Silver;
			int needIron = bindWorkshop.StageData.upgradeNeedIron - Player.Instance.Iron;
			int totalDiamond = Util.GoldToDiamond(needGold) + Util.IronToDiamond(needIron);
			
			// A positive shortfall empties the stock; otherwise the full cost is charged.
			Player.Instance.Silver -= needGold > 0 ? Player.Instance.Silver : bindWorkshop.StageData.upgradeNeedGold;
			Player.Instance.Iron -= needIron > 0 ? Player.Instance.Iron : bindWorkshop.StageData.upgradeNeedIron;
			Player.Instance.Gold -= totalDiamond;
			
			UpgradeBindWorkshop();
		}
	}

    /// <summary>
    /// Starts the upgrade and plays the sound. If the workshop is already Idle afterwards, the
    /// upgrade finished at once and the page is closed.
    /// </summary>
    void UpgradeBindWorkshop()
    {
        bindWorkshop.Upgrade();

        UnitsAudioHelper.PlayeUIClip("BuildingUpgrade");

        if (bindWorkshop.CurState == Workshop.State.Idle)
        {
            MonoSingleton<PageController>.inst.ClickFirstMask();
        }
    }
	
	void ClosePanel()
	{
		// Each workshop type maps to its own PageController click handler; other types do nothing.
		switch (bindWorkshopType)
		{
		case WorkshopType.Airforce:
			MonoSingleton<PageController>.inst.ClickUpgradeAirforceWorkshop();
			break;
		case WorkshopType.Armor:
			MonoSingleton<PageController>.inst.ClickUpgradeArmorWorkshop();
			break;
		case WorkshopType.Headquarter:
			MonoSingleton<PageController>.inst.ClickUpgradeHeadquarter();
			break;
		}
	}
	
	/// <summary>
	/// Has a side effect: when any workshop is upgrading, it opens the finish-other alert and
	/// returns true so the caller aborts.
	/// </summary>
	bool IsSomeoneUpgrading()
	{
		bool result = false;
		Workshop wsUpgrading = Workshop.FindUpgradingWorkshop();
		if (wsUpgrading != null)
		{
			Singleton<AlertFor>.inst.AlertForFinishUpgradeOther(wsUpgrading.WsType.ToString(), wsUpgrading.GetFinishWaitNeedDiamond(), FinishOtherInUpgradeProgress);
			result = true;
		}
		return result;
	}
	
	void FinishOtherInUpgradeProgress()
	{
		// Looks the upgrading workshop up again at confirmation time. It pays only if diamonds
		// suffice and does not resume the request that was blocked.
		Workshop wsUpgrading = Workshop.FindUpgradingWorkshop();
		if (wsUpgrading != null)
		{
			int needDiamond = wsUpgrading.GetFinishWaitNeedDiamond();
			if (Player.Instance.Gold >= needDiamond)
			{
				Player.Instance.Gold -= needDiamond;
				wsUpgrading.FinishWait();
			}
		}
	}
}
