/*
 * Holds the player's profile, statistics and resources as EZData bindable values: each one is a
 * readonly Property<T> field, exposed through a ...Property getter for bindings and a plain getter
 * and setter for code. Several setters fan out: setting Exp recomputes Level, the progress
 * fraction and text; setting Country persists it and refreshes CountryText; Silver and Iron cap
 * increases at headquarter capacity and refresh their storage progress. One lazily built instance
 * loads the saved user id and country and listens for workshop level updates.
 * ImportUserInfoFromHashtable applies server data key by key and hands nested strings to other
 * managers, with the resources set after Headquarter.Inst.Load has run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EZData;

/// <summary>
/// Because the Property fields are readonly and built once per instance, a binding made to any
/// ...Property object stays attached to the value that the matching setter later changes.
/// </summary>
public class Player : Context {
    /// <summary>
    /// Returned by UserAlias whenever the stored alias is null.
    /// </summary>
    public const string DEFAULT_NAME = "Guest";

    private readonly Property<int> _privateFiguresIdProperty = new Property<int>();

    public Property<int> FiguresIdProperty {
        get { return _privateFiguresIdProperty; }
    }

    public int FiguresId {
        get { return FiguresIdProperty.GetValue (); }
        set { FiguresIdProperty.SetValue (value); }
    }

    private readonly Property<Country> _privateCountryProperty = new Property<Country>();

    public Property<Country> CountryProperty {
        get { return _privateCountryProperty; }
    }

    public Country Country {
        get { return CountryProperty.GetValue (); }
        // Every assignment repeats all four steps in this order (property, global state,
        // persistent storage, then the enum name as CountryText), even when the value has not
        // changed; ImportUserInfoFromHashtable compares first to avoid that.
        set { 
            CountryProperty.SetValue (value);
            GlobalStateKeeper.Instance.SetPlayerCountry (value);
            PersistentDataHelper.WriteCountry (value);
            CountryText = value.ToString ();
        }
    }

    private readonly Property<string> _privateCountryTextProperty = new Property<string>();

    public Property<string> CountryTextProperty {
        get { return _privateCountryTextProperty; }
    }

    public string CountryText {
        get { return CountryTextProperty.GetValue (); }
        set { CountryTextProperty.SetValue (value); }
    }

    /// <summary>
    /// Recomputed on each read from the enum's underlying integer, so a country whose value is 3
    /// yields the text "3".
    /// </summary>
    public string CountryID {
        get {
            return ((int)Country).ToString();
        }
    }

    /// <summary>
    /// Not stored: DataUtil is asked again on every read for the current Country.
    /// </summary>
    public string UnitHeadCode {
        get {
            return DataUtil.GetCountryHeadCode (Country);
        }
    }

    private readonly Property<string> _privateUserIdProperty = new Property<string>();

    public Property<string> UserIdProperty {
        get { return _privateUserIdProperty; }
    }

    public string UserId {
        get { return UserIdProperty.GetValue (); }
        // The id is also written through PersistentDataHelper, which is where Awake reads it back
        // from.
        set { 
            UserIdProperty.SetValue (value);
            PersistentDataHelper.SetUserId (value);
        }
    }

    /// <summary>
    /// A plain field, not a bindable Property; UI reacts only to the state text and color flag its
    /// setter derives.
    /// </summary>
    private string facebookId;

    public string FacebookId {
        get {
            return facebookId;
        }
        // A null or empty id shows the localized "Disconnected" text and hides the color; any
        // other value shows "Connected" and shows it. LanguageManager.inst must be ready whenever
        // this is set.
        set {
            facebookId = value;
            if (string.IsNullOrEmpty (facebookId)) {
                FacebookStateText = LanguageManager.inst.GetText ("Disconnected");
                FacebookColorVisible = false;
            }   else {
                FacebookStateText = LanguageManager.inst.GetText ("Connected");
                FacebookColorVisible = true;
            }
        }
    }

    private readonly Property<string> _privateFacebookStateTextProperty = new Property<string>();

    public Property<string> FacebookStateTextProperty {
        get { return _privateFacebookStateTextProperty; }
    }

    public string FacebookStateText {
        get { return FacebookStateTextProperty.GetValue (); }
        set { FacebookStateTextProperty.SetValue (value); }
    }      


    private readonly Property<bool> _privateFacebookColorVisibleProperty = new Property<bool>();

    public Property<bool> FacebookColorVisibleProperty {
        get { return _privateFacebookColorVisibleProperty; }
    }

    public bool FacebookColorVisible {
        get { return FacebookColorVisibleProperty.GetValue (); }
        set { FacebookColorVisibleProperty.SetValue (value); }
    }    

    private readonly Property<string> _privateUserAliasProperty = new Property<string>();

    public Property<string> UserAliasProperty {
        get { return _privateUserAliasProperty; }
    }

    public string UserAlias {
        // Only null is replaced by DEFAULT_NAME; an empty string is returned as it is.
        get {
            if (UserAliasProperty.GetValue () == null)
                return DEFAULT_NAME;
            return UserAliasProperty.GetValue (); 
        }
        set { UserAliasProperty.SetValue (value); }
    }

    private readonly Property<int> _privateGamePlayTimeProperty = new Property<int>();

    public Property<int> GamePlayTimeProperty {
        get { return _privateGamePlayTimeProperty; }
    }

    public int GamePlayTime {
        get { return GamePlayTimeProperty.GetValue (); }
        set { GamePlayTimeProperty.SetValue (value); }
    }

    private readonly Property<int> _privateLevelProperty = new Property<int>();

    public Property<int> LevelProperty {
        get { return _privateLevelProperty; }
    }

    public int Level {
        get {
            return LevelProperty.GetValue ();
        }
        // The rate prompt fires only in the CMDPage state, only when the old level is not 0 (so
        // the first load from a fresh instance never prompts), only on a rise, and only when the
        // new level is 5, 8, 11 and so on. For example, 7 to 8 gives (8 - 5) % 3 == 0 and prompts,
        // while a jump from 4 to 6 skips 5 and does not. The check runs before SetValue, so
        // GetValue still returns the old level.
        set {
            if (GlobalStateKeeper.Instance.IsInState (SceneState.CMDPage) && LevelProperty.GetValue() != 0
               && value > LevelProperty.GetValue () && value >= 5 && (value - 5) % 3 == 0) {
                Singleton<RateManager>.inst.RateApp ();
            }
            LevelProperty.SetValue (value);
        }
    }

    /// <summary>
    /// Plain auto property, not bindable; the import sets it to true only when "adShow" parses to
    /// 1.
    /// </summary>
    public bool ADShow { get; set;  }

    private readonly Property<int> _privateTotalGameTimesProperty = new Property<int>();

    public Property<int> TotalGameTimesProperty {
        get { return _privateTotalGameTimesProperty; }
    }

    public int TotalGameTimes {
        get { return TotalGameTimesProperty.GetValue (); }
        set { TotalGameTimesProperty.SetValue (value); }
    }

    private readonly Property<int> _privateTotalOnlineProperty = new Property<int>();

    public Property<int> TotalOnlineProperty {
        get { return _privateTotalOnlineProperty; }
    }

    public int TotalOnline {
        get { return TotalOnlineProperty.GetValue (); }
        set { TotalOnlineProperty.SetValue (value); }
    }

    private readonly Property<int> _privateWinOnlineProperty = new Property<int>();

    public Property<int> WinOnlineProperty {
        get { return _privateWinOnlineProperty; }
    }

    public int WinOnline {
        get { return WinOnlineProperty.GetValue (); }
        set { WinOnlineProperty.SetValue (value); }
    }

    private readonly Property<int> _privateLoseOnlineProperty = new Property<int>();

    public Property<int> LoseOnlineProperty {
        get { return _privateLoseOnlineProperty; }
    }

    public int LoseOnline {
        get { return LoseOnlineProperty.GetValue (); }
        set { LoseOnlineProperty.SetValue (value); }
    }

    private readonly Property<int> _privateTotalOfflineProperty = new Property<int>();

    public Property<int> TotalOfflineProperty {
        get { return _privateTotalOfflineProperty; }
    }

    public int TotalOffline {
        get { return TotalOfflineProperty.GetValue (); }
        set { TotalOfflineProperty.SetValue (value); }
    }

    private readonly Property<int> _privateWinOfflineProperty = new Property<int>();

    public Property<int> WinOfflineProperty {
        get { return _privateWinOfflineProperty; }
    }

    public int WinOffline {
        get { return WinOfflineProperty.GetValue (); }
        set { WinOfflineProperty.SetValue (value); }
    }

    private readonly Property<int> _privateLoseOfflineProperty = new Property<int>();

    public Property<int> LoseOfflineProperty {
        get { return _privateLoseOfflineProperty; }
    }

    public int LoseOffline {
        get { return LoseOfflineProperty.GetValue (); }
        set { LoseOfflineProperty.SetValue (value); }
    }

    private readonly Property<int> _privateKillOnlineProperty = new Property<int>();

    public Property<int> KillOnlineProperty {
        get { return _privateKillOnlineProperty; }
    }

    public int KillOnline {
        get { return KillOnlineProperty.GetValue (); }
        set { KillOnlineProperty.SetValue (value); }
    }

    private readonly Property<int> _privateDeathOnlineProperty = new Property<int>();

    public Property<int> DeathOnlineProperty {
        get { return _privateDeathOnlineProperty; }
    }

    public int DeathOnline {
        get { return DeathOnlineProperty.GetValue (); }
        set { DeathOnlineProperty.SetValue (value); }
    }

    private readonly Property<int> _privateKillSoldierOnlineProperty = new Property<int>();

    public Property<int> KillSoldierOnlineProperty {
        get { return _privateKillSoldierOnlineProperty; }
    }

    public int KillSoldierOnline {
        get { return KillSoldierOnlineProperty.GetValue (); }
        set { KillSoldierOnlineProperty.SetValue (value); }
    }

    private readonly Property<int> _privateKillTankOnlineProperty = new Property<int>();

    public Property<int> KillTankOnlineProperty {
        get { return _privateKillTankOnlineProperty; }
    }

    public int KillTankOnline {
        get { return KillTankOnlineProperty.GetValue (); }
        set { KillTankOnlineProperty.SetValue (value); }
    }

    private readonly Property<int> _privateKillStrongholdOnlineProperty = new Property<int>();

    public Property<int> KillStrongholdOnlineProperty {
        get { return _privateKillStrongholdOnlineProperty; }
    }

    public int KillStrongholdOnline {
        get { return KillStrongholdOnlineProperty.GetValue (); }
        set { KillStrongholdOnlineProperty.SetValue (value); }
    }

    private readonly Property<int> _privateMaxOwnerIronBaseProperty = new Property<int>();

    public Property<int> MaxOwnerIronBaseProperty {
        get { return _privateMaxOwnerIronBaseProperty; }
    }

    public int MaxOwnerIronBase {
        get { return MaxOwnerIronBaseProperty.GetValue (); }
        set { MaxOwnerIronBaseProperty.SetValue (value); }
    }

    private readonly Property<int> _privateMaxOwnerGoldBaseProperty = new Property<int>();

    public Property<int> MaxOwnerGoldBaseProperty {
        get { return _privateMaxOwnerGoldBaseProperty; }
    }

    public int MaxOwnerGoldBase {
        get { return MaxOwnerGoldBaseProperty.GetValue (); }
        set { MaxOwnerGoldBaseProperty.SetValue (value); }
    }

    private readonly Property<int> _privateKillOfflineProperty = new Property<int>();

    public Property<int> KillOfflineProperty {
        get { return _privateKillOfflineProperty; }
    }

    public int KillOffline {
        get { return KillOfflineProperty.GetValue (); }
        set { KillOfflineProperty.SetValue (value); }
    }

    private readonly Property<int> _privateDeathOfflineProperty = new Property<int>();

    public Property<int> DeathOfflineProperty {
        get { return _privateDeathOfflineProperty; }
    }

    public int DeathOffline {
        get { return DeathOfflineProperty.GetValue (); }
        set { DeathOfflineProperty.SetValue (value); }
    }

    private readonly Property<int> _privateGoldProperty = new Property<int>();

    public Property<int> GoldProperty {
        get { return _privateGoldProperty; }
    }

    public int Gold {
        get { return GoldProperty.GetValue (); }
        set { GoldProperty.SetValue (value); }
    }

    private readonly Property<int> _privateSilverProperty = new Property<int>();

    public Property<int> SilverProperty {
        get { return _privateSilverProperty; }
    }

    public int Silver {
        get { return SilverProperty.GetValue (); }
        // Only a rise is capped, at the headquarter capacity for Treasure.Gold; a fall is stored
        // as given. With capacity 1000 and 900 held, setting 1200 stores 1000 and progress becomes
        // 1.0, while a value already above a lowered capacity is kept when reduced. The progress
        // divides by capacity as a float, so a capacity of 0 gives infinity or NaN rather than an
        // exception.
        set {
            if (value > SilverProperty.GetValue ()) {
                SilverProperty.SetValue (Mathf.Min (value, Headquarter.Inst.GetCapacity (Treasure.Gold)));
            }   else {
                SilverProperty.SetValue (value);
            }
            SilverStorageProgress = SilverProperty.GetValue () / (float)Headquarter.Inst.GetCapacity(Treasure.Gold);
        }
    }

    /// <summary>
    /// Fraction of capacity held, written both by the Silver setter and by OnWorkshopLevelUpdated.
    /// </summary>
    private readonly Property<float> _privateSilverStorageProgressProperty = new Property<float>();

    public Property<float> SilverStorageProgressProperty {
        get { return _privateSilverStorageProgressProperty; }
    }

    public float SilverStorageProgress {
        get {
            return SilverStorageProgressProperty.GetValue();
        }
        set {
            SilverStorageProgressProperty.SetValue(value);
        }
    }

    private readonly Property<int> _privateIronProperty = new Property<int>();

    public Property<int> IronProperty {
        get { return _privateIronProperty; }
    }

    public int Iron {
        get { return IronProperty.GetValue (); }
        // Same rule as Silver but against the Treasure.Iron capacity: with capacity 500 and 480
        // held, setting 600 stores 500 and progress 1.0.
        set {
            if (value > IronProperty.GetValue ()) {
                IronProperty.SetValue (Mathf.Min (value, Headquarter.Inst.GetCapacity (Treasure.Iron)));
            }   else {
                IronProperty.SetValue (value);
            }
            IronStorageProgress = IronProperty.GetValue () / (float)Headquarter.Inst.GetCapacity (Treasure.Iron);
        }
    }

    private readonly Property<float> _privateIronStorageProgressProperty = new Property<float>();

    public Property<float> IronStorageProgressProperty {
        get { return _privateIronStorageProgressProperty; }
    }

    public float IronStorageProgress {
        get {
            return IronStorageProgressProperty.GetValue();
        }
        set {
            IronStorageProgressProperty.SetValue(value);
        }
    }

    private readonly Property<int> _privateExpProperty = new Property<int>();

    public Property<int> ExpProperty {
        get { return _privateExpProperty; }
    }

    public int Exp {
        get {
            return ExpProperty.GetValue ();
        }
        // The order matters: the raw exp is stored first, then Level is derived (which can open
        // the rate prompt), then Util splits the exp into progress within the current level. For
        // example, numerator 30 and denominator 120 give LevelProgress 0.25 and text "30/120". A
        // denominator of 0 would make the float division yield infinity or NaN.
        set {
            ExpProperty.SetValue (value);
            Level = Util.GetPlayerLevel(value);
            int numerator, denominator;
            Util.GetLevelProgress(value, out numerator, out denominator);
            LevelProgress = (float)numerator / denominator;
            LevelProgressText = numerator + "/" + denominator;
            ExpNumerator = numerator;
            ExpDenominator = denominator;
        }
    }

    private readonly Property<int> _privateExpNumeratorProperty = new Property<int>();

    public Property<int> ExpNumeratorProperty {
        get { return _privateExpNumeratorProperty; }
    }

    public int ExpNumerator {
        get { return ExpNumeratorProperty.GetValue (); }
        set { ExpNumeratorProperty.SetValue (value); }
    }

    private readonly Property<int> _privateExpDenominatorProperty = new Property<int>();

    public Property<int> ExpDenominatorProperty {
        get { return _privateExpDenominatorProperty; }
    }

    public int ExpDenominator {
        get { return ExpDenominatorProperty.GetValue (); }
        set { ExpDenominatorProperty.SetValue (value); }
    }

    private readonly Property<float> _privateLevelProgressProperty = new Property<float>();

    public Property<float> LevelProgressProperty {
        get { return _privateLevelProgressProperty; }
    }

    public float LevelProgress {
        get { return LevelProgressProperty.GetValue (); }
        set { LevelProgressProperty.SetValue (value); }
    }

    private readonly Property<string> _privateLevelProgressTextProperty = new Property<string>();

    public Property<string> LevelProgressTextProperty {
        get { return _privateLevelProgressTextProperty; }
    }

    public string LevelProgressText {
        get { return LevelProgressTextProperty.GetValue (); }
        set { LevelProgressTextProperty.SetValue (value); }
    }

    private readonly Property<int> _privateRankCreditProperty = new Property<int>();

    public Property<int> RankCreditProperty {
        get { return _privateRankCreditProperty; }
    }

    public int RankCredit {
        get { return RankCreditProperty.GetValue (); }
        // MedalName is not set on its own by the import; it is always derived here from the rating
        // that Util returns for the credit.
        set { 
            RankCreditProperty.SetValue (value);
            MedalName = Util.GetVSRating (value).medal;
        }
    }

    private readonly Property<string> _privateMedalNameProperty = new Property<string>();

    public Property<string> MedalNameProperty {
        get { return _privateMedalNameProperty; }
    }

    public string MedalName {
        get { return MedalNameProperty.GetValue (); }
        set { MedalNameProperty.SetValue (value); }
    }

    private readonly Property<string> _privateGooglePlayKeyProperty = new Property<string>();

    public Property<string> GooglePlayKeyProperty {
        get { return _privateGooglePlayKeyProperty; }
    }

    public string GooglePlayKey {
        get { return GooglePlayKeyProperty.GetValue (); }
        set { GooglePlayKeyProperty.SetValue (value); }
    }

	/// <summary>
	/// The three mission timestamps are plain doubles, not bindable; the import writes these
	/// backing fields directly.
	/// </summary>
	double lastAddGoldMissionTime;
	public double LastAddGoldMissionTime {
		get {
			return lastAddGoldMissionTime;
		}
		set {
			lastAddGoldMissionTime = value;
		}
	}

	double lastAddIronMissionTime;
	public double LastAddIronMissionTime {
		get {
			return lastAddIronMissionTime;
		}
		set {
			lastAddIronMissionTime = value;
		}
	}

	double lastAddBossMissionTime;
	public double LastAddBossMissionTime {
		get {
			return lastAddBossMissionTime;
		}
		set {
			lastAddBossMissionTime = value;
		}
	}

    /// <summary>
    /// Created on first access to Instance.
    /// </summary>
    static Player _inst = null;

    /// <summary>
    /// Lazily created singleton built with new rather than attached to a scene object, so Unity
    /// never calls its Awake: it is called here once.
    /// </summary>
    public static Player Instance {
        get {
            // _inst is assigned before Awake runs, so any reentrant read of Instance during Awake
            // returns this same object instead of building another.
            if (_inst == null) {
                _inst = new Player ();
                _inst.Awake ();
            }
            return _inst;
        }
    }

    /// <summary>
    /// Assigning through the setters means the loaded country is written straight back to storage
    /// and to GlobalStateKeeper, and CountryText is filled in.
    /// </summary>
    void Awake () {
        UserId = PersistentDataHelper.GetUserId ();
        Country = PersistentDataHelper.ReadCountry ();
        Messenger.AddListener ("WorkshopLevelUpdated", OnWorkshopLevelUpdated);
    }

    /// <summary>
    /// Removes the same handler that Awake subscribes.
    /// </summary>
    void OnDestroy () {
        Messenger.RemoveListener ("WorkshopLevelUpdated", OnWorkshopLevelUpdated);
    }

    /// <summary>
    /// Every key is optional, and an absent key leaves the current value untouched. A present key
    /// whose value is null or unparsable sets numbers to 0 and strings to null, through the
    /// ReadHashTable helpers.
    /// </summary>
    public void ImportUserInfoFromHashtable (Hashtable dataTable) {
        if (dataTable.ContainsKey ("id")) {
            FiguresId = ReadHashTable_Int (dataTable, "id");
        }
        if (dataTable.ContainsKey ("userId")) {
            UserId = ReadHashTable_String (dataTable, "userId");
        }
        if (dataTable.ContainsKey ("facebookId")) {
            FacebookId = ReadHashTable_String (dataTable, "facebookId");
        }
        if (dataTable.ContainsKey ("userAlias")) {
            UserAlias = ReadHashTable_String (dataTable, "userAlias");
        }
        // A missing or unparsable country value becomes (Country)0. Push data and local unit state
        // are cleared only when the country really differs from the current one.
        if (dataTable.ContainsKey ("country")) {
            Country country = (Country)ReadHashTable_Int (dataTable, "country");
            if (Country != country) {
                Country = country;
                PersistentDataHelper.ClearPush ();
                ArmyManager.Inst.ClearLocalUnitState ();
            }
        }
        // Setting Exp also sets Level, so the level-based rate prompt can fire here if the current
        // level is non-zero and the page state matches.
        if (dataTable.ContainsKey ("exp")) {
            Exp = ReadHashTable_Int (dataTable, "exp");
        }
        if (dataTable.ContainsKey ("rankCredit")) {
            RankCredit = ReadHashTable_Int (dataTable, "rankCredit");
        }
        if (dataTable.ContainsKey ("totalTime")) {
            TotalGameTimes = ReadHashTable_Int (dataTable, "totalTime");
        }
        if (dataTable.ContainsKey ("totalOnline")) {
            TotalOnline = ReadHashTable_Int (dataTable, "totalOnline");
        }
        if (dataTable.ContainsKey ("winOnline")) {
            WinOnline = ReadHashTable_Int (dataTable, "winOnline");
        }
        if (dataTable.ContainsKey ("loseOnline")) {
            LoseOnline = ReadHashTable_Int (dataTable, "loseOnline");
        }
        if (dataTable.ContainsKey ("totalOffline")) {
            TotalOffline = ReadHashTable_Int (dataTable, "totalOffline");
        }
        if (dataTable.ContainsKey ("winOffline")) {
            WinOffline = ReadHashTable_Int (dataTable, "winOffline");
        }
        if (dataTable.ContainsKey ("loseOffline")) {
            LoseOffline = ReadHashTable_Int (dataTable, "loseOffline");
        }
        if (dataTable.ContainsKey ("gameTime")) {
            GamePlayTime = ReadHashTable_Int (dataTable, "gameTime");
        }
        if (dataTable.ContainsKey ("killOnline")) {
            KillOnline = ReadHashTable_Int (dataTable, "killOnline");
        }
        if (dataTable.ContainsKey ("deathOnline")) {
            DeathOnline = ReadHashTable_Int (dataTable, "deathOnline");
        }
        if (dataTable.ContainsKey ("killSoldierOnline")) {
            KillSoldierOnline = ReadHashTable_Int (dataTable, "killSoldierOnline");
        }
        if (dataTable.ContainsKey ("killTankOnline")) {
            KillTankOnline = ReadHashTable_Int (dataTable, "killTankOnline");
        }
        if (dataTable.ContainsKey ("killOffline")) {
            KillOffline = ReadHashTable_Int (dataTable, "killOffline");
        }
        if (dataTable.ContainsKey ("deathOffline")) {
            DeathOffline = ReadHashTable_Int (dataTable, "deathOffline");
        }
        if (dataTable.ContainsKey ("killStrongholdOnline")) {
            KillStrongholdOnline = ReadHashTable_Int (dataTable, "killStrongholdOnline");
        }
        if (dataTable.ContainsKey ("maxOwnerIronBase")) {
            MaxOwnerIronBase = ReadHashTable_Int (dataTable, "maxOwnerIronBase");
        }
        if (dataTable.ContainsKey ("maxOwnerGoldBase")) {
            MaxOwnerGoldBase = ReadHashTable_Int (dataTable, "maxOwnerGoldBase");
        }

        if (dataTable.ContainsKey ("adShow")) {
            // Only the value 1 enables ads; 0, any other number and unparsable text all give
            // false.
            ADShow = ReadHashTable_Int (dataTable, "adShow") == 1 ? true : false;
        }

		// Written to the field directly, which skips the property setter (it does the same thing).
		if (dataTable.ContainsKey ("lastAddGoldMissionTime")) {
			lastAddGoldMissionTime = ReadHashTable_Double (dataTable, "lastAddGoldMissionTime");
		}

		if (dataTable.ContainsKey ("lastAddIronMissionTime")) {
			lastAddIronMissionTime = ReadHashTable_Double (dataTable, "lastAddIronMissionTime");
		}

		if (dataTable.ContainsKey ("lastAddBossMissionTime")) {
			lastAddBossMissionTime = ReadHashTable_Double (dataTable, "lastAddBossMissionTime");
		}

        // Each subsystem receives its raw string, which is null when the table holds a null value.
        if (dataTable.ContainsKey ("headquarter")) {
            Headquarter.Inst.Load (ReadHashTable_String (dataTable, "headquarter"));
        }
        if (dataTable.ContainsKey ("armorWorkshop")) {
            ArmorWorkshop.Inst.Load (ReadHashTable_String (dataTable, "armorWorkshop"));
        }
        if (dataTable.ContainsKey ("airforceWorkshop")) {
            AirforceWorkshop.Inst.Load (ReadHashTable_String (dataTable, "airforceWorkshop"));
        }
        if (dataTable.ContainsKey ("unitLevelInfo")) {
            UnitLevelManager.Inst.Load (ReadHashTable_String (dataTable, "unitLevelInfo"));
        }
        if (dataTable.ContainsKey ("trainingCamp")) {
            TrainingCamp.Inst.Load (ReadHashTable_String (dataTable, "trainingCamp"));
        }
        if (dataTable.ContainsKey ("achievementRec")) {
            AchievementManager.inst.ImportAchievementData (ReadHashTable_String (dataTable, "achievementRec"));
        }
        if (dataTable.ContainsKey ("armyData")) {
            ArmyManager.Inst.ImportArmyData (ReadHashTable_String (dataTable, "armyData"));
        }
        if (dataTable.ContainsKey ("missionData")) {
            CityManager.inst.Init (ReadHashTable_String (dataTable, "missionData"));
        }
        if (dataTable.ContainsKey ("newMissionIds")) {
            CityManager.inst.NewMissionOpen(ReadHashTable_String(dataTable, "newMissionIds"));
        }
        if (dataTable.ContainsKey ("createTime")) {
            CityManager.inst.GetCreateTime (ReadHashTable_String(dataTable, "createTime"));
        }
        if (dataTable.ContainsKey ("superBossEndDays")) {
            CityManager.inst.GetSuperBossEndDate (ReadHashTable_String(dataTable, "superBossEndDays"));
        }

        if (dataTable.ContainsKey ("serverTime")) {
            // Unlike the helpers, this uses double.Parse on the current culture, so a null or
            // non-numeric serverTime throws and stops the rest of the import.
            double newServerTime = double.Parse (dataTable ["serverTime"].ToString());
            ServersTime.Inst.ResetServerTime (newServerTime);
        }

        if (dataTable.ContainsKey("chest"))
        {
            ChestManager.inst.Init(ReadHashTable_String(dataTable, "chest"));
        }

        if (dataTable.ContainsKey("pushUnit"))
        {
            PushUnitManager.inst.Init(ReadHashTable_String(dataTable, "pushUnit"));
        }

        if (dataTable.ContainsKey("pushPack"))
        {
            Singleton<IAPProductManager>.inst.InitPushProduct(ReadHashTable_String(dataTable, "pushPack"));
        }

        if (dataTable.ContainsKey("iapPack"))
        {
            Singleton<IAPProductManager>.inst.InitIAPProduct(ReadHashTable_String(dataTable, "iapPack"));
        }

        if (dataTable.ContainsKey("pruchasePacks")) {
            Singleton<IAPProductManager>.inst.InitPruchasePacks(ReadHashTable_String(dataTable, "pruchasePacks"));
        }

        if (dataTable.ContainsKey("lastReceiveDailyBouns"))
        {
            Singleton<DailyBounsManager>.inst.InitLastReceiveDailyBouns(ReadHashTable_String(dataTable, "lastReceiveDailyBouns"));
        }

        // The daily bonus is set up only when both its start time and its data are present.
        if (dataTable.ContainsKey("dailyBounsStartTime") && dataTable.ContainsKey("dailyBouns"))
        {
            Singleton<DailyBounsManager>.inst.InitDailyBouns(ReadHashTable_String(dataTable, "dailyBounsStartTime"), ReadHashTable_String(dataTable, "dailyBouns"));
        }
        // These run after Headquarter.Inst.Load, so the Silver and Iron caps are checked against
        // the headquarter state as loaded from this same table. Gold has no cap.
        if (dataTable.ContainsKey("gold"))
        {
            Gold = ReadHashTable_Int(dataTable, "gold");
        }
        if (dataTable.ContainsKey("silver"))
        {
            Silver = ReadHashTable_Int(dataTable, "silver");
        }
        if (dataTable.ContainsKey("iron"))
        {
            Iron = ReadHashTable_Int(dataTable, "iron");
        }

        if (dataTable.ContainsKey ("etcetera")) {
            PlayerEtcetera.Inst.LoadFromJson (ReadHashTable_String(dataTable, "etcetera"));
        }

        if (dataTable.ContainsKey ("GooglePlayKey")) {
            GooglePlayKey = ReadHashTable_String(dataTable, "GooglePlayKey");
        }
    }


    /// <summary>
    /// Returns 0 for a missing key, a null value or text that int.TryParse rejects (TryParse also
    /// sets the out value to 0 on failure). For example, "12" gives 12, while "12.5" gives 0.
    /// </summary>
    int ReadHashTable_Int (Hashtable _dataTable, string _key) {
        int returnVal = 0;
        if (_dataTable.ContainsKey (_key) && _dataTable [_key] != null) {
            int.TryParse (_dataTable [_key].ToString (), out returnVal);
        }
        return returnVal;
    }

    /// <summary>
    /// Same contract as ReadHashTable_Int, using double.TryParse with the current culture.
    /// </summary>
    double ReadHashTable_Double (Hashtable _dataTable, string _key) {
        double returnVal = 0;
        if (_dataTable.ContainsKey (_key) && _dataTable [_key] != null) {
            double.TryParse (_dataTable [_key].ToString (), out returnVal);
        }
        return returnVal;
    }

    /// <summary>
    /// Returns null for a missing key or a null value; otherwise returns the ToString of whatever
    /// object is stored.
    /// </summary>
    string ReadHashTable_String (Hashtable _dataTable, string _key) {
        string returnVal = null;
        if (_dataTable.ContainsKey (_key) && _dataTable [_key] != null) {
            returnVal = _dataTable [_key].ToString ();
        }
        return returnVal;
    }

    /// <summary>
    /// Requires exactly "yyyy-MM-dd HH:mm:ss". A null provider means the current culture; a missing
    /// value throws ArgumentNullException and a mismatched one throws FormatException.
    /// </summary>
    System.DateTime ReadHashTable_DateTime (Hashtable _dataTable, string _key) {
        string time = ReadHashTable_String(_dataTable, _key);
        return System.DateTime.ParseExact(time, "yyyy-MM-dd HH:mm:ss", null);
    }

    public bool CanBuy (Price price) {
        // All three amounts must be covered. With a price of silver 100 and iron 50, holding 100
        // silver and 40 iron returns false.
        if (Gold >= price.gold && Silver >= price.silver && Iron >= price.iron) {
            return true;
        } else {
            return false;
        }
    }

    public bool AddGold (int add) {
        // A negative add spends gold; if the result would go below zero, Gold is left unchanged.
        // For example, 30 gold plus -50 returns false.
        if (Gold + add < 0) {
            return false;
        } else {
            Gold += add;
            return true;
        }
    }

    public bool AddSilver (int add) {
        // The check only stops the total from going negative; the Silver setter then caps rises at
        // capacity. So with capacity 1000 and 950 held, adding 100 stores 1000 and still returns
        // true.
        if (Silver + add < 0) {
            return false;
        } else {
            Silver += add;
            return true;
        }
    }

    public bool AddExp (int add) {
        // Negative amounts are rejected and leave Exp unchanged.
        if (add < 0) {
            return false;
        } else {
            // Level is read before adding because the Exp setter recomputes it; comparing the two
            // detects a level-up.
            int oldLevel = Level;
            Exp += add;
            int newLevel = Player.Instance.Level;
            // Recording the level after showing the upgrade page means a later IsCmdUpgraded call
            // will not report the same level-up again.
            if (newLevel > oldLevel && GlobalStateKeeper.Instance.IsInState(SceneState.CMDPage)) {
                PlayerUpgradePage.Inst.BringIn();
                RecordCmdLevel();
            }
            return true;
        }
    }

    public void SetUserAlias (string value) {
        UserAlias = value;
        // Broadcasts the getter's result, so assigning null sends DEFAULT_NAME.
        Messenger<string>.Broadcast ("UpdatePlayerAlias", UserAlias);
    }

    public bool IsCmdUpgraded () {
        // Returns true when Level exceeds the stored "CmdLevel". With no record yet, it saves the
        // current level and returns false, which sets the baseline. An unparsable record counts as
        // 1, so Level 3 returns true. This method never updates an existing record itself.
        int lastCmdLevel = 1;
        if (PersistentDataHelper.HasKey ("CmdLevel")) {
            string val = PersistentDataHelper.GetValue ("CmdLevel");
            if (!int.TryParse (val, out lastCmdLevel)) {
                lastCmdLevel = 1;
            }
        } else {
            RecordCmdLevel();
            lastCmdLevel = Level;
        }
        if (Level > lastCmdLevel) return true;
        else return false;
    }

    public void RecordCmdLevel () {
        PersistentDataHelper.SetValue ("CmdLevel", Level.ToString ());
    }

    /// <summary>
    /// After removal, the next IsCmdUpgraded call sets a new baseline and returns false.
    /// </summary>
    public static void ClearCmdLevelRecord () {
        PersistentDataHelper.Remove ("CmdLevel");
    }

    /// <summary>
    /// Only the progress fractions are recomputed against the new capacities; the held amounts are
    /// not re-capped, so progress can exceed 1 if capacity shrinks.
    /// </summary>
    void OnWorkshopLevelUpdated()
    {
        SilverStorageProgress = Silver / (float)Headquarter.Inst.GetCapacity(Treasure.Gold);
        IronStorageProgress = Iron / (float)Headquarter.Inst.GetCapacity(Treasure.Iron);
    }
}
