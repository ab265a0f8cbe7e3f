// Stand-in for the Unity player: loads the HUD scene, then runs one typed command a line from
// standard input (wait, touch, show, or Type.Member [values] on a game class's Instance).
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Player
{
	public static void Main()
	{
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		GameScene.Load();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			try
			{
				Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + (e.InnerException ?? e).Message);
			}
		}
	}

	static void Run(string[] words)
	{
		if (words.Length == 0)
		{
			return;
		}
		if (words[0] == "wait")
		{
			// Time moves only here, in whole frames of Time.fixedDeltaTime, not in real time as in
			// a Unity player: wait 1 runs 50 frames of 0.02 seconds each.
			for (int frame = (int)Math.Round(float.Parse(words[1]) / Time.fixedDeltaTime); frame > 0; frame--)
			{
				PlayerLoop.Step();
			}
		}
		else if (words[0] == "touch")
		{
			// In Unity, Input.mousePosition is read-only and follows the real pointer; here it is
			// a field that only touch sets.
			Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0f);
		}
		else if (words[0] == "show")
		{
			foreach (FieldInfo field in typeof(GamePlayerUIControllor).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
			{
				object value = field.GetValue(GamePlayerUIControllor.Instance);
				Component component = value as Component;
				Console.WriteLine(field.Name + " = " + value + (component != null && !component.gameObject.activeSelf ? " (off)" : ""));
			}
		}
		else
		{
			Use(words[0].Split('.'), words.Skip(1).ToArray());
		}
	}

	// Calls a method of a game class's Instance, or sets or prints its field or property.
	static void Use(string[] name, string[] values)
	{
		Type type = typeof(GameScene).Assembly.GetType(name[0]);
		BindingFlags statics = BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy;
		object instance = type?.GetProperty("Instance", statics)?.GetValue(null) ?? type?.GetField("Instance", statics)?.GetValue(null);
		if (instance == null || name.Length != 2)
		{
			throw new Exception("no game class with an Instance in " + string.Join(".", name));
		}
		MethodInfo method = type.GetMethods().FirstOrDefault(m => m.Name == name[1] && m.GetParameters().Length == values.Length);
		FieldInfo field = type.GetField(name[1]);
		PropertyInfo property = type.GetProperty(name[1]);
		if (method != null)
		{
			object result = method.Invoke(instance, method.GetParameters().Select((p, i) => Parse(values[i], p.ParameterType)).ToArray());
			if (method.ReturnType != typeof(void))
			{
				Print(result);
			}
		}
		else if (field != null && values.Length == 1)
		{
			field.SetValue(instance, Parse(values[0], field.FieldType));
		}
		else if (property != null && values.Length == 1)
		{
			property.SetValue(instance, Parse(values[0], property.PropertyType));
		}
		else if (values.Length == 0 && (field != null || property != null))
		{
			Print(field != null ? field.GetValue(instance) : property.GetValue(instance));
		}
		else
		{
			throw new Exception("no member " + name[1] + " of " + name[0] + " takes " + values.Length + " values");
		}
	}

	static object Parse(string text, Type type)
	{
		return type.IsEnum ? Enum.Parse(type, text) : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
	}

	static void Print(object value)
	{
		if (value is IEnumerable && !(value is string))
		{
			foreach (object item in (IEnumerable)value)
			{
				Console.WriteLine(item);
			}
		}
		else
		{
			Console.WriteLine(value);
		}
	}
}
