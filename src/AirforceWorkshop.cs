/// <summary>
/// The workshop that trains air force units; at level 0 it is still to repair.
/// </summary>
public class AirforceWorkshop : Workshop
{
	public static readonly AirforceWorkshop Inst = new AirforceWorkshop();

	public override WorkshopType WsType { get { return WorkshopType.Airforce; } }
}
