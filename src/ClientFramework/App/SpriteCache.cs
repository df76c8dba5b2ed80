using System.Collections.Generic;
using UnityEngine;

namespace ClientFramework.App
{
	/// <summary>
	/// Singleton cache for loaded sprites
	/// </summary>
	public class SpriteCache
	{
		/// <summary>
		/// A missing resource is cached as null, so later calls return null without trying to load
		/// again.
		/// </summary>
		private Dictionary<string, Sprite> _sprites = new Dictionary<string, Sprite> ();

		private static SpriteCache _instance;

		/// <summary>
		/// Gets singleton instance of SpriteCache
		/// </summary>
		public static SpriteCache Instance
		{
			get
			{
				if (_instance == null)
				{
					// Created on first access and kept for the rest of the app's lifetime. Cached
					// sprites are never released.
					_instance = new SpriteCache ();
				}
				return _instance;
			}
		}

		private SpriteCache ()
		{
		}
	
		/// <summary>
		/// Gets sprite from cache or loads it from resources and puts into cache
		/// </summary>
		/// <returns>Sprite.</returns>
		/// <param name="path">Path to sprite in project resources folder in format Folder/Sprite</param>
		public Sprite GetSprite (string path)
		{
			// Keys are case-sensitive paths, and a null path throws ArgumentNullException.
			if (_sprites.ContainsKey (path))
			{
				return _sprites [path];
			}
			Sprite result = Resources.Load<Sprite> (path);
			_sprites [path] = result;
			return result;
		}
	}
}
