// Stand-in for UnityEngine.Resources (engine): assets from a folder on disk (images) and prefabs that the start program adds.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
	public static class Resources {
		// Settings of the stand-in: the folder that stands for the Resources folders, and the objects added by code.
		public static string folder = Path.Combine(Directory.GetCurrentDirectory(), "Resources");
		static readonly Dictionary<string, Object> added = new Dictionary<string, Object>();
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		static readonly string[] imageExtensions = { ".png", ".jpg", ".jpeg" };

		// Adds an asset under a Resources path. A GameObject leaves the scene and becomes a prefab that gets no
		// messages; build it under an inactive holder so that its scripts are not woken before.
		public static void Add(string path, Object asset) {
			if (asset is GameObject go) {
				go.transform.SetParentRaw(null);
				go.MakeAsset();
			}
			added[path] = asset;
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type systemTypeInstance) {
			if (path == null) return null;
			if (added.TryGetValue(path, out var a) && !Object.IsNull(a) && systemTypeInstance.IsInstanceOfType(a)) return a;
			if (!systemTypeInstance.IsAssignableFrom(typeof(Texture2D))) return null;
			if (loaded.TryGetValue(path, out var l) && !Object.IsNull(l)) return l;
			foreach (var ext in imageExtensions) {
				var file = Path.Combine(folder, path + ext);
				if (!File.Exists(file)) continue;
				var tex = new Texture2D(2, 2);
				if (!tex.LoadImage(File.ReadAllBytes(file))) continue;
				tex.name = Path.GetFileName(path);
				loaded[path] = tex;
				return tex;
			}
			return null;
		}
	}
}
