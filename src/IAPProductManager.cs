/// <summary>
/// Keeps the in-app packs of the login answer.
/// </summary>
public class IAPProductManager
{
	public string PushProducts { get; private set; }

	public void InitPushProduct(string data)
	{
		PushProducts = data;
	}

	public string IAPProducts { get; private set; }

	public void InitIAPProduct(string data)
	{
		IAPProducts = data;
	}

	public string PruchasePacks { get; private set; }

	public void InitPruchasePacks(string data)
	{
		PruchasePacks = data;
	}
}
