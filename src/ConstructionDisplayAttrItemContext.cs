/*
 * Holds one row of the building page's attribute table as bound properties, and fills a whole
 * table for one building. UpdateDisplayAttr reads the building's current level and picks the
 * attribute names: two capacities for the headquarter, or one unit-kind count for a workshop. It
 * grows the table one row at a time when it runs short, writes each row's texts through
 * LanguageManager and AttrValue, and sets the rows past the names inactive. A table reused for
 * another building therefore keeps its spare rows but hides them.
 */
using System.Linq;
using EZData;

/// <summary>
/// Data context for one attribute of a building: its name, its value now and, on the upgrade
/// page, its value after the upgrade; spare items are hidden.
/// </summary>
public class ConstructionDisplayAttrItemContext : Context {
	private readonly Property<string> _privateAttrNameProperty = new Property<string>();
	public Property<string> AttrNameProperty{ get { return _privateAttrNameProperty;} }
	public string AttrName{ get { return AttrNameProperty.GetValue(); } set { AttrNameProperty.SetValue(value); } }

	private readonly Property<string> _privateCurValueProperty = new Property<string>();
	public Property<string> CurValueProperty{ get { return _privateCurValueProperty;} }
	public string CurValue{ get { return CurValueProperty.GetValue(); } set { CurValueProperty.SetValue(value); } }

	private readonly Property<string> _privateNextValueProperty = new Property<string>();
	public Property<string> NextValueProperty{ get { return _privateNextValueProperty;} }
	public string NextValue{ get { return NextValueProperty.GetValue(); } set { NextValueProperty.SetValue(value); } }

	private readonly Property<bool> _privateShowChangeProperty = new Property<bool>();
	public Property<bool> ShowChangeProperty{ get { return _privateShowChangeProperty;} }
	public bool ShowChange{ get { return ShowChangeProperty.GetValue(); } set { ShowChangeProperty.SetValue(value); } }

	private readonly Property<bool> _privateActiveProperty = new Property<bool>();
	public Property<bool> ActiveProperty{ get { return _privateActiveProperty;} }
	public bool Active{ get { return ActiveProperty.GetValue(); } set { ActiveProperty.SetValue(value); } }

	/// <summary>
	/// The headquarter shows its gold and iron capacity, a workshop the unit kinds it unlocked.
	/// </summary>
	public static void UpdateDisplayAttr(Collection<ConstructionDisplayAttrItemContext> table, WorkshopType type, CityType cityType, string cityName, bool showChange)
	{
		int level = Workshop.GetWorkShopInst(type).Level;
		string[] names = type == WorkshopType.Headquarter ? new[] { "GoldCapacity", "IronCapacity" } : new[] { "UnitKinds" };
		for (int i = 0; i < names.Length; ++i)
		{
			// Rows are filled in order, so a missing row can only be the next index; the table
			// grows by exactly one row here.
			if (i == table.Count)
			{
				table.Add(new ConstructionDisplayAttrItemContext());
			}
			ConstructionDisplayAttrItemContext item = table.GetItem(i);
			item.AttrName = MonoSingleton<LanguageManager>.inst.GetText(names[i]);
			item.CurValue = AttrValue(type, i, level).ToString();
			// With showChange the next value is computed for level + 1; otherwise it is left
			// empty.
			item.NextValue = showChange ? AttrValue(type, i, level + 1).ToString() : string.Empty;
			item.ShowChange = showChange;
			item.Active = true;
		}
		// Rows left over from a building with more attributes stay in the collection but are
		// marked inactive.
		for (int i = names.Length; i < table.Count; ++i)
		{
			table.GetItem(i).Active = false;
		}
	}

	static int AttrValue(WorkshopType type, int attr, int level)
	{
		if (type != WorkshopType.Headquarter)
		{
			// Counts the unlocks of this building at or below the level. For example, Armor at
			// level 2 counts Jeep (1) and Tank (2), giving 2; at level 3 it is still 2; at level 4
			// Artillery adds a third.
			return BasicAttrManager.instance.unitUnlocks.Count(unit => unit.workshop == type && unit.level <= level);
		}
		WorkshopStageData data = BasicAttrManager.instance.GetHeadquarterStageData(level);
		// Attribute 0 is gold and 1 is iron, matching the order of the headquarter's names;
		// headquarter level 3 gives 4000 and 2000.
		return attr == 0 ? data.goldCapacity : data.ironCapacity;
	}
}
