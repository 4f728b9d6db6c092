using UnityEngine;

/// <summary>
/// A MonoBehaviour with one instance: the scene's, or, when the scene has none, one made on first
/// use and kept across scene loads.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>, new()
{
	static T _inst;

	public static T inst
	{
		get
		{
			if (_inst == null)
			{
				GameObject go = new GameObject(typeof(T).Name);
				DontDestroyOnLoad(go);
				go.AddComponent<T>();
			}
			return _inst;
		}
	}

	protected virtual void Awake()
	{
		_inst = (T)this;
	}
}
