// The start, doing the engine's part: the kept manager object, the first scene, then frames driven by typed commands.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

static class Program
{
	// Managers read through X.Instance that no scene holds; absent classes are skipped.
	static readonly string[] Managers = { "LogSystem", "ScriptManager", "ResourceManager", "FFMonoBehaviourManager", "UIControllManager",
		"UserInfo", "TimerManager", "SoundManager", "AndroidManager", "ChanceManager" };
	/// <summary>
	/// Reflection looks at public and non-public, instance and static members, so Get can reach
	/// private fields and static Instance properties.
	/// </summary>
	const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

	/// <summary>
	/// Looks a class up by full name in the assembly that holds GameObject; it yields null when no
	/// such class is there, and Main drops those.
	/// </summary>
	static Type T(string name) { return typeof(GameObject).Assembly.GetType(name); }
	/// <summary>
	/// Given a Type, it reads a static member; given an object, it reads an instance member.
	/// </summary>
	static object Get(object o, string member)
	{
		Type t = o as Type ?? o.GetType();
		object self = o is Type ? null : o;
		// A property wins over a field of the same name; null comes back when neither exists.
		PropertyInfo p = t.GetProperty(member, All);
		return p != null ? p.GetValue(self) : t.GetField(member, All)?.GetValue(self);
	}
	/// <summary>
	/// Walks up the base classes and compares only the short name, so subclasses match and the
	/// namespace is ignored.
	/// </summary>
	static bool Is(Component c, string typeName) { for (Type t = c.GetType(); t != null; t = t.BaseType) if (t.Name == typeName) return true; return false; }
	// What a player types into or picks: a text field, a check box, a popup list.
	static bool IsField(Component c) { return Is(c, "UIInput") || Is(c, "UIToggle") || Is(c, "UIPopupList"); }

	// Names from a root down; NAME#N is the N-th (from 0) of the children so named. send reaches an inactive object quietly.
	static GameObject At(string path, bool quietIfInactive = false)
	{
		// The search starts among the scene roots, the transforms with no parent.
		IEnumerable<Transform> among = Object.FindObjectsOfType<Transform>().Where(t => t.parent == null);
		Transform found = null;
		// Example: "Panel/Button#1" becomes ["Panel"] then ["Button","1"]: the root named Panel,
		// then the second child of it named Button.
		foreach (string[] part in path.Trim('/').Split('/').Select(p => p.Split('#')))
		{
			// An index past the last match gives null and ends the walk; a non-number after '#'
			// throws, and the command loop reports it.
			found = among.Where(t => t.name == part[0]).Skip(part.Length > 1 ? int.Parse(part[1]) : 0).FirstOrDefault();
			if (found == null) break;
			// Enumerating a Transform yields its direct children only.
			among = found.Cast<Transform>();
		}
		if (found == null) Console.WriteLine("[host] no object at " + path);
		else if (!found.gameObject.activeInHierarchy && !quietIfInactive) Console.WriteLine("[host] " + path + " is inactive");
		return found?.gameObject;
	}

	/// <summary>
	/// Stops early once the engine asks to quit.
	/// </summary>
	static void Frames(int n) { for (int i = 0; i < n && !Engine.QuitRequested; i++) Engine.Frame(); }

	static void Tap(GameObject go)
	{
		// The tap target and mouse press are set before the messages go out, and one frame then
		// runs so handlers can respond.
		Physics.TapTarget = go;
		Input.PressMouseButton();
		// Press, release, then click, in that order; DontRequireReceiver lets objects without
		// these handlers pass silently.
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
		Frames(1);
	}

	static void Show(Transform t, string indent)
	{
		// Inactive objects and their whole subtree are left out.
		if (!t.gameObject.activeInHierarchy) return;
		object text = t.GetComponents<Component>().Where(c => Is(c, "UILabel") || Is(c, "CustomLabel")).Select(c => Get(c, "text")).FirstOrDefault(x => x != null);
		object value = t.GetComponents<Component>().FirstOrDefault(IsField) is Component field ? Get(field, "value") : null;
		// Example line: "  Name  \"Hello\"  [True]", the label text in quotes and the field value
		// in brackets.
		Console.WriteLine(indent + t.name + (text != null ? "  \"" + text + "\"" : "") + (value != null ? "  [" + value + "]" : ""));
		foreach (Transform c in t) Show(c, indent + "  ");
	}

	static void Main(string[] args)
	{
		// Only names that resolve to Component classes are kept.
		Type[] managers = Managers.Select(T).Where(t => t != null && typeof(Component).IsAssignableFrom(t)).ToArray();
		// A key counts as text only when ScriptManager.Instance exists and its GetText(key, false)
		// gives non-null.
		SceneBuilder.IsTextKey = key => Get(T("ScriptManager"), "Instance") is object texts && texts.GetType().GetMethod("GetText").Invoke(texts, new object[] { key, false }) != null;
		// The manager object survives the scene load that follows.
		Object.DontDestroyOnLoad(SceneBuilder.Build("NoRemoveManager", false, managers));
		Application.LoadLevel(args.Length > 0 ? args[0] : "LoginScene");
		// Two frames let the first scene start before commands are read.
		Frames(2);
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			// At most four words, so send's argument keeps its spaces: "send A/B Do hi there"
			// gives "hi there".
			string[] w = line.Trim().Split(new[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
			// Blank lines and lines starting with '#' are skipped without an echo.
			if (w.Length == 0 || w[0].StartsWith("#")) continue;
			Console.WriteLine("> " + line.Trim());
			// A failing command prints the inner exception, if any, and the loop goes on with the
			// next line.
			try
			{
				GameObject go;
				switch (w[0])
				{
					case "frames": Frames(int.Parse(w[1])); break;
					case "wait":
						float end = Time.time + float.Parse(w[1]);
						// Capped at seconds × 600 frames, so the loop ends even if the clock
						// stands still: "wait 2" runs at most 1200 frames.
						for (int i = 0; Time.time < end && i < float.Parse(w[1]) * 600 && !Engine.QuitRequested; i++) Engine.Frame();
						break;
					case "send":
						if ((go = At(w[1], true)) == null) break;
						if (!Engine.Send(go, w[2], w.Length > 3 ? w[3] : null, true)) Console.WriteLine("[host] no receiver for " + w[2]);
						Frames(1);
						break;
					case "click":
						object manager = Get(T("UIControllManager"), "Instance");
						// -1 is passed when no array index is given.
						var button = (Component)manager.GetType().GetMethod("GetCustomButton").Invoke(manager, new object[] { w[1], w.Length > 2 ? int.Parse(w[2]) : -1 });
						if (button != null && !button.gameObject.activeInHierarchy) Console.WriteLine("[host] button " + w[1] + " is inactive");
						else if (button != null) Tap(button.gameObject);
						break;
					case "tap": if ((go = At(w[1])) != null) Tap(go); break;
					case "key":
						Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1]));
						Frames(1);
						break;
					case "type":
						if ((go = At(w[1])) == null) break;
						// First throws when the object has no input, toggle or popup.
						Component input = go.GetComponents<Component>().First(IsField);
						PropertyInfo value = input.GetType().GetProperty("value");
						// The text comes from a three-way split, so it keeps its spaces;
						// ChangeType turns it into the property's type, e.g. "True" for a toggle.
						value.SetValue(input, Convert.ChangeType(line.Trim().Split(new[] { ' ' }, 3)[2], value.PropertyType));
						Frames(1);
						break;
					case "show":
						if (w.Length > 1) { if ((go = At(w[1])) != null) Show(go.transform, ""); }
						else foreach (Transform root in Object.FindObjectsOfType<Transform>().Where(t => t.parent == null)) Show(root, "");
						break;
					// Returning from Main ends the host.
					case "quit": return;
					default: Console.WriteLine("[host] commands: frames N, wait S, send PATH METHOD [ARG], click INDEX [ARRAYINDEX], tap PATH, key NAME, type PATH TEXT, show [PATH], quit"); break;
				}
			}
			catch (Exception e) { Console.WriteLine("[host] " + (e.InnerException ?? e).GetType().Name + ": " + (e.InnerException ?? e).Message); }
		}
	}
}
