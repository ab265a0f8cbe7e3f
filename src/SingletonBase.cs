/// <summary>
/// Instance creates one T on first read; the setter can replace it.
/// </summary>
public class SingletonBase<T> where T : class, new()
{
	private static T instance;

	public static T Instance
	{
		get { return instance ?? (instance = new T()); }
		set { instance = value; }
	}
}
