using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;

/// <summary>A host started in-process on a scene, with fresh engine and game state (as a new run).</summary>
public sealed class Play : IDisposable
{
	readonly StringWriter output = new StringWriter();
	public readonly Host Host;

	public Play(int game, string scene, Action<Settings> configure = null)
	{
		foreach (Assembly a in new[] { typeof(GameManager).Assembly, typeof(Engine).Assembly })
			foreach (Type t in a.GetTypes().Where(t => !t.IsGenericTypeDefinition))
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, null);
				if (t.TypeInitializer != null) Rerun(t.TypeInitializer);
			}
		var settings = new Settings { Game = game, Scene = scene, PrefsFile = null, Seed = 7 };
		configure?.Invoke(settings);
		Host = new Host(output);
		Host.Start(settings);
	}

	/// <summary>Runs a static constructor again, so the type's statics start as in a new process.</summary>
	static void Rerun(ConstructorInfo typeInitializer)
	{
		var method = new DynamicMethod("rerun", null, Type.EmptyTypes, typeInitializer.Module, true);
		ILGenerator il = method.GetILGenerator();
		il.Emit(OpCodes.Call, typeInitializer);
		il.Emit(OpCodes.Ret);
		method.Invoke(null, null);
	}

	public string Output { get { return output.ToString(); } }

	public Play Run(params string[] lines)
	{
		foreach (string line in lines) Host.Run(line);
		return this;
	}

	public GameObject Object(string name) { return Host.Find(name.Split(' '), 0, out _); }
	public T Get<T>(string name) { return Object(name).GetComponent<T>(); }

	/// <summary>The component of each child of the named object, in order.</summary>
	public T[] Rows<T>(string parent)
	{
		Transform t = Object(parent).transform;
		return Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i).GetComponent<T>()).ToArray();
	}

	/// <summary>Runs frames and lists each scene clip that starts, in order; onScene runs as each starts.</summary>
	public List<string> Scenes(float seconds, Action<string> onScene = null)
	{
		var names = new List<string>();
		VideoController last = null;
		for (int frame = 0; frame < seconds * 30 && !Engine.QuitRequested; frame++)
		{
			Engine.Step();
			VideoController now = GameManager.ActiveVideoController;
			if (now != null && !ReferenceEquals(now, last))
			{
				last = now;
				names.Add(now.clipData.name);
				onScene?.Invoke(now.clipData.name);
			}
		}
		return names;
	}

	/// <summary>Runs frames until the condition holds (at most that many seconds).</summary>
	public void Until(Func<bool> condition, float seconds)
	{
		for (int frame = 0; frame < seconds * 30 && !condition(); frame++) Engine.Step();
		if (!condition()) throw new TimeoutException("not reached in " + seconds + " s");
	}

	public void Dispose() { Application.Quit(); }
}
