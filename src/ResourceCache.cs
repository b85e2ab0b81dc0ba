using UnityEngine;
using System.Collections.Generic;

public static class ResourceCache
{
	static Dictionary<string, Object> resourceCache = new Dictionary<string, Object>();

	public static T Load<T>(string path) where T : Object
	{
		// A null result from Resources.Load is cached as well, so a missing path is loaded only
		// once.
		if (!resourceCache.ContainsKey(path))
		{
			resourceCache[path] = Resources.Load<T>(path);
		}
		if (!resourceCache.ContainsKey(path))
		{
			Debug.LogWarning(path);
			return null;
		}
		return (T)resourceCache[path];
	}

	public static T Load<T>(string path, string name) where T : Object
	{
		string combin = string.Format("{0}/{1}", path, name);
		if (!resourceCache.ContainsKey(combin))
		{
			// Every asset under path is cached as "path/name". For example, path "Sprites/Girls"
			// and an asset named "a" give the key "Sprites/Girls/a", so one call fills the cache
			// for all sibling assets.
			var assets = Resources.LoadAll<T>(path);
			foreach (var asset in assets)
			{
				resourceCache[string.Format("{0}/{1}", path, asset.name)] = asset;
			}
		}
		if (!resourceCache.ContainsKey(combin))
		{
			Debug.LogWarning(combin);
			return null;
		}
		return (T)resourceCache[combin];
	}

	public delegate void OnDownloadComplete(Sprite sprite);
	public static void DownloadSprite(string url, MonoBehaviour owner, OnDownloadComplete callback)
	{
		// On a cache miss the download runs as a coroutine on owner and the callback fires later. On
		// a hit the callback fires at once. Two calls made before the first download finishes will
		// both download.
		if (!resourceCache.ContainsKey(url))
		{
			owner.StartCoroutine(AsyncDownload(url, callback));
		}
		else
		{
			if (callback != null)
			{
				callback(resourceCache[url] as Sprite);
			}
		}
	}
	public static void SetBundle(AssetBundle bundle)
	{
		string key = string.Empty;
		string name = string.Empty;
		var sprites = bundle.LoadAllAssets<Sprite>();
		for (int loop = sprites.Length, idx = 0; idx < loop; idx++)
		{
			name = sprites[idx].name;
			// "Real" is checked first, so a name containing both words goes under Real. Other
			// "Girl" names go in a folder named after the sprite with underscores removed, e.g.
			// "Girl_03" → "Sprites/Girls/Girl03/Girl_03". All remaining sprites are skipped.
			if (name.Contains("Real"))
			{
				key = string.Format("Sprites/Girls/Real/{0}", name);
				resourceCache[key] = sprites[idx] as Sprite;
			}
			else if(name.Contains("Girl"))
			{
				key = string.Format("Sprites/Girls/{0}/{1}", name.Replace("_", string.Empty), name);
				resourceCache[key] = sprites[idx] as Sprite;
			}
		}
	}

	static System.Collections.IEnumerator AsyncDownload(string url, OnDownloadComplete callback)
	{
		WWW www = new WWW(url);
		yield return www;

		// The sprite covers the whole texture with its pivot at the center.
		Sprite sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), Vector2.one * 0.5f);
		// A failed download is not cached, so a later call tries again.
		if (string.IsNullOrEmpty(www.error))
			resourceCache[url] = sprite;
		www.Dispose();
		www = null;

		if (callback != null)
		{
			callback(sprite);
		}
	}
}
