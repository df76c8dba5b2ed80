using System.Collections.Generic;
using UnityEngine;

namespace ClientFramework.App
{
	/// <summary>
	/// Singleton cache for loaded prefabs
	/// </summary>
	public class PrefabCache
	{
		/// <summary>
		/// A missing resource is cached as null, so later calls return null without trying to load
		/// again.
		/// </summary>
		private Dictionary<string, GameObject> _prefabs = new Dictionary<string, GameObject> ();

		private static PrefabCache _instance;

		/// <summary>
		/// Gets singleton instance of PrefabCache
		/// </summary>
		public static PrefabCache Instance
		{
			get
			{
				if (_instance == null)
				{
					// Created on first access and kept for the rest of the app's lifetime. Cached
					// prefabs are never released.
					_instance = new PrefabCache ();
				}
				return _instance;
			}
		}

		private PrefabCache ()
		{
		}
	
		/// <summary>
		/// Gets prefab from cache or loads it from resources and puts into cache
		/// </summary>
		/// <returns>Prefab.</returns>
		/// <param name="path">Path to prefab in project resources folder in format Folder/Prefab</param>
		public GameObject GetPrefab (string path)
		{
			// Keys are case-sensitive paths, and a null path throws ArgumentNullException.
			if (_prefabs.ContainsKey (path))
			{
				return _prefabs [path];
			}
			GameObject result = Resources.Load<GameObject> (path);
			_prefabs [path] = result;
			return result;
		}
	}
}
