/// <summary>
/// The workshop that trains armor units; at level 0 it is still to repair.
/// </summary>
public class ArmorWorkshop : Workshop
{
	public static readonly ArmorWorkshop Inst = new ArmorWorkshop();

	public override WorkshopType WsType { get { return WorkshopType.Armor; } }
}
