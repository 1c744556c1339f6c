// Stand-in for the game engine: Resources, TextAsset, and the building of scenes and prefabs that were never written as files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Metadata;
using System.Reflection.Metadata.Ecma335;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] m_bytes;
		internal TextAsset(string name, byte[] bytes) { this.name = name; m_bytes = bytes; }
		public string text
		{
			get
			{
				int skip = m_bytes.Length >= 3 && m_bytes[0] == 0xEF && m_bytes[1] == 0xBB && m_bytes[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(m_bytes, skip, m_bytes.Length - skip);
			}
		}
	}

	// Assets live under Assets/Resources/ of the current folder. Text files are read each time (what a tool saved
	// is seen at once); everything else is art that did not come, so a blank placeholder of the asked type stands in.
	public static class Resources
	{
		static readonly string[] s_textExtensions = { ".xml", ".csv", ".txt", ".bytes", ".json" };
		static readonly Dictionary<string, Object> s_placeholders = new Dictionary<string, Object>();
		static string Root { get { return Path.Combine(Directory.GetCurrentDirectory(), "Assets", "Resources"); } }

		public static Object Load(string path) { return Load(path, null); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (systemTypeInstance == null || systemTypeInstance == typeof(TextAsset) || systemTypeInstance == typeof(Object))
			{
				foreach (string ext in s_textExtensions)
				{
					string file = Path.Combine(Root, path + ext);
					if (File.Exists(file)) return new TextAsset(Path.GetFileName(path), File.ReadAllBytes(file));
				}
				if (systemTypeInstance == typeof(TextAsset)) return null;
			}
			return Placeholder(path, systemTypeInstance == null || systemTypeInstance == typeof(Object) ? TypeFromFolder(path) : systemTypeInstance);
		}

		// An untyped load is answered by what the project keeps in that folder.
		static Type TypeFromFolder(string path)
		{
			string top = path.Split('/')[0];
			return top == "Materials" ? typeof(Material) : top == "Textures" ? typeof(Texture2D) : top == "Sound" ? typeof(AudioClip) : typeof(GameObject);
		}

		static Object Placeholder(string path, Type type)
		{
			string key = type.FullName + ":" + path;
			if (s_placeholders.TryGetValue(key, out Object found) && found) return found;
			string name = Path.GetFileName(path.TrimEnd('/'));
			Object made;
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject prefab = SceneBuilder.Build(name, true);
				made = type == typeof(GameObject) ? prefab : (Object)(prefab.GetComponent(type) ?? prefab.AddComponent(type));
			}
			else
			{
				if (type == typeof(Texture)) type = typeof(Texture2D);
				if (type.IsAbstract) return null;
				made = (Object)Activator.CreateInstance(type, true);
				made.name = name;
			}
			s_placeholders[key] = made;
			return made;
		}

		public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			string dir = Path.Combine(Root, path.TrimEnd('/'));
			if (!Directory.Exists(dir)) return new Object[0];
			var list = new List<Object>();
			foreach (string file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
			{
				string rel = Path.GetRelativePath(Root, file).Replace('\\', '/');
				string ext = Path.GetExtension(file).ToLowerInvariant();
				if (ext == ".meta") continue;
				rel = rel.Substring(0, rel.Length - ext.Length);
				Object o = s_textExtensions.Contains(ext) ? new TextAsset(Path.GetFileName(rel), File.ReadAllBytes(file))
					: Placeholder(rel, ext == ".png" || ext == ".jpg" || ext == ".tga" ? typeof(Texture2D) : ext == ".wav" || ext == ".ogg" || ext == ".mp3" ? typeof(AudioClip) : ext == ".mat" ? typeof(Material) : typeof(GameObject));
				if (o != null && systemTypeInstance.IsInstanceOfType(o)) list.Add(o);
			}
			return list.ToArray();
		}
	}

	/// <summary>Builds scenes and prefabs from the project's classes: what the editor would have set (see GUIDE.md).</summary>
	public static class SceneBuilder
	{
		const int MaxDepth = 8;
		static Dictionary<string, Type> s_componentTypes;
		static string s_pending;
		static readonly List<GameObject> s_panels = new List<GameObject>();
		// Panels that wake with the scene and are hidden after it, unless the scene's code shows one while it wakes (an
		// editor object that is inactive and shown by code).
		internal static readonly HashSet<GameObject> s_hiding = new HashSet<GameObject>();
		static HashSet<Type> s_standIns;
		static readonly Dictionary<FieldInfo, bool> s_assignedByCode = new Dictionary<FieldInfo, bool>();

		/// <summary>Whether the game's text table holds a key (set by the host); null: never.</summary>
		public static Func<string, bool> IsTextKey;

		// The editor's event wiring that the code relies on: owner class, its field, the component on that field's object,
		// the component's event list, the owner's method. An added component (a tween) starts disabled, as the code enables
		// it when it is due; the field's own component (a popup list whose change the code expects to reach its handler) is wired as it is.
		static readonly string[][] s_wiring =
		{
			new[] { "FadeInManager", "m_ciTexture", "TweenAlpha", "onFinished", "EndAlpha" },
			new[] { "STBuffInfo", "m_buffTypeList", "UIPopupList", "onChange", "ChangeType" },
			new[] { "STSkillInfo", "m_skillLevelList", "UIPopupList", "onChange", "ChangeLevel" },
			new[] { "StageToolScene", "m_currDifficultList", "UIPopupList", "onChange", "ChangeDifficult" },
			new[] { "UTGradeInfo", "m_currGradeList", "UIPopupList", "onChange", "ChangeGrade" },
		};

		// Objects the editor placed in a scene that no field refers to (the code reaches them through X.Instance): scene, then objects.
		static readonly string[][] s_sceneObjects =
		{
			new[] { "BattleScene", "BattleCamera", "BattleSpeedManager", "CutSceneManager" },
			new[] { "SDToolScene", "TileManager", "SkillManager", "SkillDirectionManager", "SDToolControllerPanel", "SDToolCamera" },
		};

		// Children the editor placed under a field's object: owner class, field, what each is built from (a class or prefab name), count.
		// The job grid holds one row per player job (PlayerMainPanel.Refresh); the sprite tool shoots the unit model put on its stand;
		// a skill's range grid is 7x7 blank cells that DetailSkillInfo gives a sprite each when it paints them.
		static readonly string[][] s_children = { new[] { "PlayerMainPanel", "m_jobList", "PlayerJobList", "5" }, new[] { "SpriteToolScene", "m_modelPos", "Knight", "1" },
			new[] { "DetailSkillInfo", "m_tileRadiusGrid", "Cell", "49" } };

		// Paired arrays the editor laid out slot by slot: slot i holds the first array's item i first and the second's third
		// (the unit tool finds a skill button's explanation as its slot's third child).
		static readonly string[][] s_slots = { new[] { "UTGradeInfo", "m_skillButtonList", "m_skillExplainList" } };

		// Particle effects that end themselves when played (DeadState and a skill direction's effect step wait for the clone to go);
		// the prefabs that the code destroys itself (BorderAlert, CastingCircle, buff effects) stay. Their clones live a second.
		internal static readonly HashSet<string> s_effects = new HashSet<string> { "DeadEffect", "PlayerGen", "EnemyGen", "RegistEffect" };

		// Parts the editor left hidden, that the code shows when due: owner class, field (a learn-list row's "already learned" mark,
		// a stage's stars for the difficulties cleared with three stars).
		static readonly string[][] s_hidden = { new[] { "SkillLearnList", "m_alreadyLearnSprite" }, new[] { "Stage", "m_difficultStar" } };

		static Type ComponentType(string name)
		{
			if (s_componentTypes == null)
			{
				s_componentTypes = new Dictionary<string, Type>();
				foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				{
					Type[] types;
					try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
					foreach (Type t in types)
						if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition && !s_componentTypes.ContainsKey(t.Name)) s_componentTypes[t.Name] = t;
				}
			}
			return s_componentTypes.TryGetValue(name, out Type found) ? found : null;
		}

		internal static void Request(string name) { s_pending = name; }
		internal static void LoadPending()
		{
			if (s_pending == null) return;
			string name = s_pending;
			s_pending = null;
			foreach (GameObject root in Engine.Roots()) if (!root.m_persistent) Engine.DestroyNow(root);
			Debug.Log("[Scene] " + name);
			BuildUIRoot();
			Build(name, false);
			foreach (string[] objects in s_sceneObjects)
				if (objects[0] == name)
					foreach (string part in objects.Skip(1)) Build(part, false);
		}

		// Every scene of the game has the UI toolkit's root: "UIRoot" / "Camera" (the UI camera) / "Center" (the anchor that 2D prefabs join).
		static void BuildUIRoot()
		{
			var root = new GameObject("UIRoot");
			if (ComponentType("UIRoot") is Type rootType) root.AddComponent(rootType);
			var cam = new GameObject("Camera", typeof(Camera));
			cam.GetComponent<Camera>().orthographic = true;
			cam.GetComponent<Camera>().orthographicSize = 1f;
			cam.transform.SetParent(root.transform, false);
			if (ComponentType("UICamera") is Type camType) cam.AddComponent(camType);
			new GameObject("Center").transform.SetParent(cam.transform, false);
		}

		/// <summary>Builds an object named after the last part of the name, with the project's component of that name, and fills its references.</summary>
		public static GameObject Build(string name, bool asset, params Type[] components)
		{
			bool deferWas = Engine.s_deferAwake, assetWas = Engine.s_buildingAsset;
			Engine.s_deferAwake = true;
			Engine.s_buildingAsset = asset;
			GameObject go;
			try
			{
				go = new GameObject(name) { m_built = true };
				Type t = ComponentType(name);
				if (t != null) go.AddComponent(t);
				else go.m_blank = asset && components.Length == 0;
				foreach (Type c in components) go.AddComponent(c);
				Fill(go, 0);
				if (!asset && !deferWas && components.Length == 0 && !Engine.AllObjects().Any(g => g.tag == "MainCamera")) new GameObject("MainCamera", typeof(Camera)).tag = "MainCamera";
			}
			finally { Engine.s_deferAwake = deferWas; Engine.s_buildingAsset = assetWas; }
			// A part of an object being built (a child placed in the editor) is finished with it.
			if (deferWas) return go;
			GameObject[] panels = s_panels.ToArray();
			s_panels.Clear();
			if (!asset) WakeThenHide(panels, () => Engine.Activate(go));
			return go;
		}

		// Wakes the new objects, then hides the panels among them that the scene's code did not show as they woke.
		static void WakeThenHide(GameObject[] panels, Action wake)
		{
			s_hiding.UnionWith(panels);
			wake();
			foreach (GameObject panel in panels) if (s_hiding.Remove(panel)) panel.SetActive(false);
		}

		static bool IsReference(Type t) { return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t); }

		static void Fill(GameObject node, int depth, Component only = null)
		{
			foreach (Component c in only != null ? new[] { only } : node.m_components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.GetType().Namespace == "UnityEngine") continue;
				foreach (FieldInfo f in Engine.AllFields(c.GetType(), typeof(MonoBehaviour)))
				{
					if (f.IsStatic || !Engine.IsSerialized(f) || AssignedByCode(f)) continue;
					Type ft = f.FieldType;
					object value = f.GetValue(c);
					if (value is Array array && IsReference(ft.GetElementType()))
					{
						for (int i = 0; i < array.Length; i++)
							if (array.GetValue(i) == null && depth < MaxDepth) array.SetValue(MakeChild(c, f, f.Name + i, ft.GetElementType(), depth), i);
					}
					else if (value == null && IsReference(ft))
					{
						object found = Existing(node, ft);
						if (found == null && depth < MaxDepth) found = MakeChild(c, f, f.Name, ft, depth);
						f.SetValue(c, found);
					}
					else if (value == null && typeof(Object).IsAssignableFrom(ft) && !ft.IsAbstract && ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
					{
						var blank = (Object)Activator.CreateInstance(ft == typeof(Texture) ? typeof(Texture2D) : ft, true);
						blank.name = f.Name;
						f.SetValue(c, blank);
					}
				}
				foreach (string[] s in s_slots)
					if (s[0] == c.GetType().Name)
					{
						var first = (Array)c.GetType().GetField(s[1]).GetValue(c);
						var third = (Array)c.GetType().GetField(s[2]).GetValue(c);
						for (int i = 0; i < first.Length; i++)
						{
							var slot = new GameObject("Slot" + i) { m_built = true };
							slot.transform.SetParent(node.transform, false);
							((Component)first.GetValue(i)).transform.SetParent(slot.transform, false);
							new GameObject("Back") { m_built = true }.transform.SetParent(slot.transform, false);
							((Component)third.GetValue(i)).transform.SetParent(slot.transform, false);
						}
					}
			}
		}

		// A reference to the type of an object above it in the same tree, of a loaded scene's root or of a manager on a kept object, is that object.
		static object Existing(GameObject node, Type type)
		{
			if (type == typeof(GameObject) || type == typeof(Transform) || type == typeof(Camera) || type.Namespace == "UnityEngine") return null;
			for (Transform t = node.transform; t != null; t = t.parent)
			{
				Component c = t.gameObject.m_components.FirstOrDefault(type.IsInstanceOfType);
				if (c != null) return c;
			}
			foreach (GameObject root in Engine.Roots())
				if ((root.m_persistent ? root.GetComponentsInChildren(type, true).FirstOrDefault() : root.m_components.FirstOrDefault(type.IsInstanceOfType)) is Component kept) return kept;
			return null;
		}

		// A field that its own class's code assigns (a stfld outside constructors and field initialisers, coroutines and lambdas
		// included) is the code's to set, not an editor reference (Tile.m_useUnit).
		static bool AssignedByCode(FieldInfo field)
		{
			if (s_assignedByCode.TryGetValue(field, out bool assigned)) return assigned;
			const BindingFlags declared = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			byte[] token = BitConverter.GetBytes(field.MetadataToken);
			IEnumerable<Type> WithNested(Type t) { return new[] { t }.Concat(t.GetNestedTypes(declared).SelectMany(WithNested)); }
			foreach (MethodInfo m in WithNested(field.DeclaringType).SelectMany(t => t.GetMethods(declared)))
			{
				byte[] il = m.GetMethodBody()?.GetILAsByteArray() ?? new byte[0];
				for (int i = 0; i + 4 < il.Length && !assigned; i++)
					assigned = il[i] == 0x7D && il[i + 1] == token[0] && il[i + 2] == token[1] && il[i + 3] == token[2] && il[i + 4] == token[3];
				if (assigned) break;
			}
			return s_assignedByCode[field] = assigned;
		}

		// Engine, toolkit and plug-in types: the namespace UnityEngine, and what the debug symbols place in stubs/.
		static bool IsStandIn(Type type)
		{
			if (s_standIns == null)
			{
				s_standIns = new HashSet<Type>();
				Module module = typeof(SceneBuilder).Module;
				using (MetadataReaderProvider pdb = MetadataReaderProvider.FromPortablePdbStream(File.OpenRead(Path.ChangeExtension(module.Assembly.Location, ".pdb"))))
				{
					MetadataReader reader = pdb.GetMetadataReader();
					foreach (MethodDebugInformationHandle h in reader.MethodDebugInformation)
					{
						DocumentHandle doc = reader.GetMethodDebugInformation(h).Document;
						if (!doc.IsNil && reader.GetString(reader.GetDocument(doc).Name).Replace('\\', '/').Contains("/stubs/"))
							s_standIns.Add(module.ResolveMethod(MetadataTokens.GetToken(h.ToDefinitionHandle())).DeclaringType);
					}
				}
			}
			return type.Namespace != null && type.Namespace.StartsWith("UnityEngine") || s_standIns.Contains(type);
		}

		/// <summary>A part that code asks a built object for and that it lacks is one the editor had put there: an engine or toolkit
		/// part, or on a blank prefab that carries no project class yet, the prefab's own script. Other project classes stay absent.</summary>
		internal static Component EditorComponent(GameObject go, Type type)
		{
			if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract) return null;
			if (!IsStandIn(type) && !(go.m_blank && go.m_components.All(c => IsStandIn(c.GetType())))) return null;
			// Added now, it gets what the editor had set before it wakes.
			bool deferWas = Engine.s_deferAwake, assetWas = Engine.s_buildingAsset;
			Engine.s_deferAwake = true;
			Engine.s_buildingAsset = go.m_asset;
			int built = go.transform.childCount;
			Component part;
			try
			{
				part = go.AddComponent(type);
				Fill(go, 0, part);
			}
			finally { Engine.s_deferAwake = deferWas; Engine.s_buildingAsset = assetWas; }
			if (deferWas) return part;
			GameObject[] panels = s_panels.ToArray();
			s_panels.Clear();
			if (!go.activeInHierarchy) return part;
			WakeThenHide(panels, () =>
			{
				Engine.Wake(part);
				foreach (Transform child in go.transform.m_children.Skip(built).ToArray()) Engine.Activate(child.gameObject);
			});
			return part;
		}

		// Panels (GuiPanel and its kind, and a class named ...Panel that declares its own SetActive: the code shows it when due) are
		// hidden until opened. In a scene they wake with it and are then hidden, as an editor
		// object that is active and hides at start: their Instance is set from the start, and one that hides itself in Awake
		// (BattleInfoPanel) works. In a prefab they stay inactive and wake when first shown.
		static object MakeChild(Component owner, FieldInfo field, string name, Type type, int depth)
		{
			var child = new GameObject(name);
			child.transform.SetParent(owner.transform, false);
			Component comp = null;
			if (type != typeof(GameObject) && !type.IsAbstract) comp = child.AddComponent(type);
			// Parts that take clicks carry a collider in the editor; which ones is not known, so every part gets one.
			if (child.GetComponent<Collider>() == null) child.AddComponent<BoxCollider>();
			child.m_built = true;
			// A label's text key, where the text table has one named after the field: "Class.m_field", or for a part of a part
			// (a button's label) "Class.m_button.m_field".
			string key = field.DeclaringType.Name + "." + field.Name;
			FieldInfo outer = owner.transform.parent?.gameObject.m_components.Select(c => c.GetType().GetField(owner.name)).FirstOrDefault(f => f != null);
			if (outer != null && IsTextKey != null && IsTextKey(outer.DeclaringType.Name + "." + owner.name + "." + field.Name))
				key = outer.DeclaringType.Name + "." + owner.name + "." + field.Name;
			foreach (Component part in child.m_components)
				if (part.GetType().GetField("m_textString") is FieldInfo text && text.FieldType == typeof(string) && string.IsNullOrEmpty((string)text.GetValue(part)) && IsTextKey != null && IsTextKey(key))
					text.SetValue(part, key);
			foreach (string[] w in s_wiring)
				if (w[0] == owner.GetType().Name && w[1] == field.Name)
				{
					var part = (Behaviour)(comp != null && comp.GetType().Name == w[2] ? comp : child.AddComponent(ComponentType(w[2])));
					if (part != comp) part.enabled = false;
					((List<EventDelegate>)part.GetType().GetField(w[3]).GetValue(part)).Add(new EventDelegate { target = (MonoBehaviour)owner, methodName = w[4] });
				}
			bool panel = type.Name.EndsWith("Panel") && type.GetMethod("SetActive", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly) != null;
			for (Type t = type; t != null && !panel; t = t.BaseType) panel = t.Name == "GuiPanel";
			if (panel) { if (child.m_asset) child.m_activeSelf = false; else s_panels.Add(child); }
			if (s_hidden.Any(h => h[0] == owner.GetType().Name && h[1] == field.Name)) child.m_activeSelf = false;
			if (comp is Camera && name.IndexOf("main", StringComparison.OrdinalIgnoreCase) >= 0 && !Engine.AllObjects().Any(g => g.tag == "MainCamera")) child.tag = "MainCamera";
			Fill(child, depth + 1);
			foreach (string[] e in s_children)
				if (e[0] == owner.GetType().Name && e[1] == field.Name)
					for (int i = 0; i < int.Parse(e[3]); i++) Build(e[2], child.m_asset).transform.SetParent(child.transform, false);
			return type == typeof(GameObject) ? child : (object)comp;
		}
	}
}
