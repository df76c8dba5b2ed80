// Stand-in for Unity's engine (UnityEngine): Resources.Load, reading the folder Resources/ next to the running program.
//
// Layout file format (Resources/<path>.prefab, the prefab that Load<GameObject>(path) returns), one line per object:
//   PATH: ITEM, ITEM, ...
// PATH is the object's path under the prefab's root ("Timer/ProgressBar"), or "." for the root itself; parents that
// have no line of their own are made as plain objects. An ITEM is an engine component by its type name (Text, Image,
// Button, Outline, MeshRenderer, Renderer, BoxCollider, Canvas, Camera...; RectTransform is always there), or
// `layer N`, `inactive`, `position X Y Z` (local) or `scale X Y Z` (local). A line may be just `PATH` (a plain object).
// Blank lines and lines starting with # are ignored. Example:
//   Obj: MeshRenderer, BoxCollider, layer 10
//   Name: Text
//   GoBattleButton: Button
//   Timer/ProgressBar: Image
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		private static readonly Dictionary<string, GameObject> _prefabs = new Dictionary<string, GameObject>();

		private static string Folder
		{
			get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
		}

		public static T Load<T>(string path) where T : Object
		{
			if (typeof(T) == typeof(GameObject))
			{
				return (T)(Object)LoadPrefab(path);
			}
			if (typeof(T) == typeof(Sprite))
			{
				// Missing art: a blank placeholder.
				return (T)(Object)new Sprite { name = LastPart(path) };
			}
			if (typeof(T) == typeof(TextAsset))
			{
				string file = FindFile(path);
				return file == null ? null : (T)(Object)new TextAsset(File.ReadAllText(file)) { name = LastPart(path) };
			}
			return null;
		}

		private static string FindFile(string path)
		{
			string dir = Path.GetDirectoryName(Path.Combine(Folder, path));
			if (!Directory.Exists(dir))
			{
				return null;
			}
			string[] files = Directory.GetFiles(dir, LastPart(path) + ".*");
			Array.Sort(files, StringComparer.Ordinal);
			foreach (string file in files)
			{
				if (!file.EndsWith(".prefab", StringComparison.Ordinal) && !file.EndsWith(".meta", StringComparison.Ordinal))
				{
					return file;
				}
			}
			return null;
		}

		private static string LastPart(string path)
		{
			int slash = path.LastIndexOf('/');
			return slash < 0 ? path : path.Substring(slash + 1);
		}

		private static GameObject LoadPrefab(string path)
		{
			GameObject prefab;
			if (_prefabs.TryGetValue(path, out prefab) && prefab != null)
			{
				return prefab;
			}
			// Not in the scene: no life cycle, not found, not shown.
			prefab = new GameObject(LastPart(path), false);
			string file = Path.Combine(Folder, path + ".prefab");
			if (File.Exists(file))
			{
				string[] lines = File.ReadAllLines(file);
				for (int i = 0; i < lines.Length; i++)
				{
					string line = lines[i].Trim();
					if (line.Length == 0 || line.StartsWith("#", StringComparison.Ordinal))
					{
						continue;
					}
					try
					{
						ReadLine(prefab, line);
					}
					catch (Exception e)
					{
						throw new FormatException(file + " line " + (i + 1) + ": " + e.Message, e);
					}
				}
			}
			_prefabs[path] = prefab;
			return prefab;
		}

		private static void ReadLine(GameObject root, string line)
		{
			int colon = line.IndexOf(':');
			string path = (colon < 0 ? line : line.Substring(0, colon)).Trim();
			GameObject go = root;
			if (path != ".")
			{
				foreach (string part in path.Split('/'))
				{
					Transform child = go.transform.Find(part);
					if (child == null)
					{
						child = new GameObject(part, false).transform;
						child.AttachTo(go.transform);
					}
					go = child.gameObject;
				}
			}
			if (colon < 0)
			{
				return;
			}
			foreach (string raw in line.Substring(colon + 1).Split(','))
			{
				string[] words = raw.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				if (words.Length == 0)
				{
					continue;
				}
				switch (words[0])
				{
					case "layer":
						go.layer = int.Parse(words[1], CultureInfo.InvariantCulture);
						break;
					case "inactive":
						go.activeSelf = false;
						break;
					case "position":
						go.transform.localPosition = ReadVector(words);
						break;
					case "scale":
						go.transform.localScale = ReadVector(words);
						break;
					case "RectTransform":
					case "Transform":
						break;
					default:
						Type type = ComponentType(words[0]);
						if (HasComponent(go, type))
						{
							break;
						}
						go.Attach((Component)Activator.CreateInstance(type, true));
						break;
				}
			}
		}

		private static bool HasComponent(GameObject go, Type type)
		{
			foreach (Component c in go.components)
			{
				if (c.GetType() == type)
				{
					return true;
				}
			}
			return false;
		}

		private static Vector3 ReadVector(string[] words)
		{
			return new Vector3(
				float.Parse(words[1], CultureInfo.InvariantCulture),
				float.Parse(words[2], CultureInfo.InvariantCulture),
				float.Parse(words[3], CultureInfo.InvariantCulture));
		}

		private static Type ComponentType(string name)
		{
			foreach (string ns in new[] { "UnityEngine.", "UnityEngine.UI." })
			{
				Type type = typeof(Object).Assembly.GetType(ns + name);
				if (type != null && typeof(Component).IsAssignableFrom(type))
				{
					return type;
				}
			}
			throw new FormatException("no engine component named " + name);
		}
	}
}
