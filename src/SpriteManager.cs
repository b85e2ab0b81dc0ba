/*
 * Gives keyed access to sprites while storing them in a form Unity can serialize. Sprites is the
 * serialized array and dict the runtime lookup. Before serialization the dictionary is flattened
 * into the array, and after deserialization the array is rebuilt into the dictionary, with keys
 * repaired so that each is unique.
 */
using UnityEngine;
using System.Collections.Generic;
using SoldeFen;

public class SpriteManager : SSingleton<SpriteManager>, ISerializationCallbackReceiver 
{ 
	public SpriteData[] Sprites = new SpriteData[0];
	Dictionary<string, UnityEngine.Sprite> dict = new Dictionary<string, Sprite>();
	/// <summary>
	/// Returns null for an unknown key instead of throwing.
	/// </summary>
	public UnityEngine.Sprite this[string key]
	{ 
		get
		{ 
			if( dict.ContainsKey(key) == false )
				return null;
			return dict[key];
		} 
	}

	/// <summary>
	/// Rebuilds the array from the dictionary, so array entries added in the Inspector without a
	/// pass through OnAfterDeserialize are not kept.
	/// </summary>
	public void OnBeforeSerialize() 
	{
		Sprites = new SpriteData[dict.Count];
		int i = 0;
		foreach( KeyValuePair<string, UnityEngine.Sprite> kv in dict )
		{
			Sprites[i ++] = new SpriteData(kv.Key, kv.Value);
		}
	}

	public void OnAfterDeserialize() 
	{
		dict.Clear();

		for( int i = 0; i < Sprites.Length; i ++ )
		{
			// An empty or duplicate key is renamed by position, e.g. a second "hero" at index 3
			// becomes "key3", so dict.Add never sees it twice.
			if( string.IsNullOrEmpty(Sprites[i].key) || dict.ContainsKey(Sprites[i].key) )
				Sprites[i].key = string.Format("key{0}", i);

			dict.Add(Sprites[i].key, Sprites[i].sprite);
		}
	}

	[System.Serializable]
	public class SpriteData
	{
		public string key;
		public UnityEngine.Sprite sprite;

		public SpriteData(string key, UnityEngine.Sprite sprite)
		{
			this.key = key;
			this.sprite = sprite;
		}
	}

} 
