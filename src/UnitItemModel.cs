/*
 * Holds four values for one unit slot. Each is a Property object that a view can bind to, plus a
 * plain property that reads and writes through that object.
 */
using EZData;

/// <summary>
/// Data context for one unit slot: its unit code, count label, visibility and level.
/// </summary>
public class UnitItemModel : Context {
	/// <summary>
	/// Each Property field is made once and never replaced, so anything holding UnitCodeProperty
	/// sees every later set of UnitCode.
	/// </summary>
	private readonly Property<string> _privateUnitCodeProperty = new Property<string>();
	public Property<string> UnitCodeProperty{ get { return _privateUnitCodeProperty;} }
	public string UnitCode{ get { return UnitCodeProperty.GetValue(); } set { UnitCodeProperty.SetValue(value); } }

	private readonly Property<string> _privateLabelProperty = new Property<string>();
	public Property<string> LabelProperty{ get { return _privateLabelProperty;} }
	public string Label{ get { return LabelProperty.GetValue(); } set { LabelProperty.SetValue(value); } }

	/// <summary>
	/// The tests expect a slot's Visiby to turn false when the page moves from the armor to the air
	/// force workshop.
	/// </summary>
	private readonly Property<bool> _privateVisibyProperty = new Property<bool>();
	public Property<bool> VisibyProperty{ get { return _privateVisibyProperty;} }
	public bool Visiby{ get { return VisibyProperty.GetValue(); } set { VisibyProperty.SetValue(value); } }

	private readonly Property<int> _privateLevelProperty = new Property<int>();
	public Property<int> LevelProperty{ get { return _privateLevelProperty;} }
	public int Level{ get { return LevelProperty.GetValue(); } set { LevelProperty.SetValue(value); } }
}
