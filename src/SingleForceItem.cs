/*
 * Bindable view-model for one unit entry in a force list: icon, level, count, background sprite,
 * unit code and a shine flag. Each value is wrapped in an EZData Property so bound widgets update
 * whenever it is set. A click broadcasts a message carrying the unit code and the clicked object,
 * so listeners can react without holding a reference to this item.
 */
using UnityEngine;
using EZData;

public class SingleForceItem : Context {
	private readonly Property<string> _privateIconNameProperty = new Property<string>();
	public Property<string> IconNameProperty{ get { return _privateIconNameProperty;} }
	public string IconName{ get { return IconNameProperty.GetValue(); } set { IconNameProperty.SetValue(value); } }
	
	private readonly Property<int> _privateLevelProperty = new Property<int>();
	public Property<int> LevelProperty{ get { return _privateLevelProperty;} }
	public int Level{ get { return LevelProperty.GetValue(); } set { LevelProperty.SetValue(value); } }
	
	private readonly Property<int> _privateCountProperty = new Property<int>();
	public Property<int> CountProperty{ get { return _privateCountProperty;} }
	public int Count{ get { return CountProperty.GetValue(); } set { CountProperty.SetValue(value); } }

	private readonly Property<string> _privateBgSpriteNameProperty = new Property<string>();
	public Property<string> BgSpriteNameProperty{ get { return _privateBgSpriteNameProperty;} }
	public string BgSpriteName{ get { return BgSpriteNameProperty.GetValue(); } set { BgSpriteNameProperty.SetValue(value); } }

    ///////////////////////////////////////////////////
    private readonly Property<string> _privateUnitCodeProperty = new Property<string>();
    public Property<string> UnitCodeProperty { get { return _privateUnitCodeProperty; } }
    public string UnitCode { get { return UnitCodeProperty.GetValue(); } set { UnitCodeProperty.SetValue(value); } }

    private readonly Property<bool> _privateShineProperty = new Property<bool>();
    public Property<bool> ShineProperty { get { return _privateShineProperty; } }
    public bool Shine { get { return ShineProperty.GetValue(); } set { ShineProperty.SetValue(value); } }
	
	public void OnClickEvent()
	{
		// Listeners must subscribe to "ClickSingleForceItem" with a string, GameObject signature;
		// the object passed is whatever NGUI's UICamera has selected at the moment of the click.
		Messenger<string, GameObject>.Broadcast("ClickSingleForceItem", UnitCode, UICamera.selectedObject);
	}
}
