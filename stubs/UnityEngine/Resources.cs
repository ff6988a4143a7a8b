// Stand-in for the Unity engine's Resources: reads the plain layout files (src/Resources/UI) and text files (src/Resources/Table).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Resources
	{
		private static readonly Dictionary<string, Type> componentTypes = new Dictionary<string, Type>();

		public static string RootPath { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		/// <summary>A layout, as a tree outside the scene: Instantiate puts a copy into the scene.</summary>
		public static Object Load(string path)
		{
			// This always parses a layout, unlike Unity's non-generic Load, which returns whatever
			// asset is at the path.
			return Load<GameObject>(path);
		}

		public static T Load<T>(string path) where T : Object
		{
			// Only a .json file backs a TextAsset here, while Unity also accepts .txt and other
			// text extensions; every other type is read as a layout from a .txt file.
			string file = Path.Combine(RootPath, path + (typeof(T) == typeof(TextAsset) ? ".json" : ".txt"));
			if (!File.Exists(file))
				return null;
			if (typeof(T) == typeof(TextAsset))
				return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) } as T;
			return ParseLayout(File.ReadAllLines(file)) as T;
		}

		/// <summary>One object a line; two spaces of indent a level; "-Name @x,y,z: Type Type" (DESIGN.md).</summary>
		private static GameObject ParseLayout(string[] lines)
		{
			GameObject root = null;
			List<GameObject> levels = new List<GameObject>();
			foreach (string raw in lines)
			{
				string line = raw;
				int hash = line.IndexOf('#');
				if (hash >= 0)
					line = line.Substring(0, hash);
				if (line.Trim().Length == 0)
					continue;
				int level = (line.Length - line.TrimStart(' ').Length) / 2;
				line = line.Trim();
				int colon = line.IndexOf(':');
				string head = colon >= 0 ? line.Substring(0, colon).Trim() : line;
				string[] types = colon >= 0 ? line.Substring(colon + 1).Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries) : new string[0];
				bool inactive = head.StartsWith("-");
				if (inactive)
					head = head.Substring(1);
				Vector3 pos = Vector3.zero;
				int at = head.IndexOf('@');
				if (at >= 0)
				{
					string[] p = head.Substring(at + 1).Split(',');
					pos = new Vector3(float.Parse(p[0], CultureInfo.InvariantCulture), float.Parse(p[1], CultureInfo.InvariantCulture), float.Parse(p[2], CultureInfo.InvariantCulture));
					head = head.Substring(0, at).Trim();
				}
				GameObject go = new GameObject(head, false);
				go.transform.localPosition = pos;
				go.SetActive(!inactive);
				foreach (string typeName in types)
					go.AddComponent(FindComponentType(typeName));
				if (level == 0)
					root = go;
				else
					go.transform.parent = levels[level - 1].transform;
				if (levels.Count > level)
					levels.RemoveRange(level, levels.Count - level);
				levels.Add(go);
			}
			return root;
		}

		private static Type FindComponentType(string typeName)
		{
			Type found;
			if (componentTypes.TryGetValue(typeName, out found))
				return found;
			foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] all;
				try { all = asm.GetTypes(); }
				catch (ReflectionTypeLoadException e) { all = e.Types; }
				foreach (Type t in all)
				{
					if (t != null && t.Name == typeName && typeof(Component).IsAssignableFrom(t) && (t.Namespace == null || t.Namespace == "UnityEngine"))
						found = t;
				}
			}
			if (found == null)
				throw new InvalidOperationException("Unknown component type in layout: " + typeName);
			componentTypes[typeName] = found;
			return found;
		}
	}
}
