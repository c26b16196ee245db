using System;

/// <summary>
/// A plain (non-component) object of which one instance is shared by the whole game, made on
/// first use (a non-public parameterless constructor is allowed).
/// </summary>
public class Singleton<T> where T : class
{
	private static T s_instance;

	public static T Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = (T)Activator.CreateInstance(typeof(T), true);
			}
			return s_instance;
		}
	}
}
