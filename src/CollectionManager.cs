/// <summary>
/// Keeps when the resources collected on the map were last brought up to date.
/// </summary>
public class CollectionManager : MonoSingleton<CollectionManager>
{
	public double LastUpdateTime { get; private set; }

	public void UpdateCollectState()
	{
		LastUpdateTime = ServersTime.Inst.Now;
	}
}
