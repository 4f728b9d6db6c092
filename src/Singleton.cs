/// <summary>
/// A plain class with one instance, made with new on first use.
/// </summary>
public class Singleton<T> where T : class, new()
{
	static T _inst;

	public static T inst
	{
		get
		{
			if (_inst == null)
			{
				_inst = new T();
			}
			return _inst;
		}
	}
}
