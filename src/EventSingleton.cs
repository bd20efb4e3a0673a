/*
 * Gives each subclass type one lazily created shared instance, built by reflection on first use
 * under a lock with a double null check.
 */
using System;

public class EventSingleton<T> : EventDispatcher
{
	private static readonly object _lock = new object();

	private static T _instance;

	public static T Instance
	{
		get
		{
			if (_instance == null)
			{
				lock (_lock)
				{
					if (_instance == null)
						_instance = (T) Activator.CreateInstance(typeof(T));
				}
			}
			return _instance;
		}
	}

  public virtual void Initialize() { }
  public virtual void UnInitialize() { }
}
