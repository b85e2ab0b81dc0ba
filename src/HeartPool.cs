/*
 * Pools UI drop objects per concrete type. Awake registers only UIHeart and UICoin, each with a
 * list of active objects and a list of inactive ones. Spawn takes the first inactive object or
 * instantiates the prefab, moves it to the active list and calls Init. Despawn hides an object and
 * moves it back to the inactive list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class HeartPool : MonoBehaviour
{
	Dictionary<Type, GameObject> prefabs = new Dictionary<Type, GameObject>();
	Dictionary<Type, List<UIDropObject>> objects = new Dictionary<Type, List<UIDropObject>>();
	Dictionary<Type, List<UIDropObject>> pools = new Dictionary<Type, List<UIDropObject>>();

	public static HeartPool Instance { get; private set; }

	void Awake()
	{
		Instance = this;

		prefabs.Add(typeof(UIHeart), (GameObject)Resources.Load("Prefabs/UI/UIHeart"));
		objects.Add(typeof(UIHeart), new List<UIDropObject>());
		pools.Add(typeof(UIHeart), new List<UIDropObject>());

		prefabs.Add(typeof(UICoin), (GameObject)Resources.Load("Prefabs/UI/UICoin"));
		objects.Add(typeof(UICoin), new List<UIDropObject>());
		pools.Add(typeof(UICoin), new List<UIDropObject>());
	}

	public UIDropObject Spawn(Type type)
	{
		UIDropObject drop;

		// A type that Awake did not register has no entry, and this lookup throws.
		List<UIDropObject> activeList = objects[type];
		List<UIDropObject> disableList =  pools[type];

		if (disableList.Count > 0)
		{
			drop = disableList[0];
			activeList.Add(drop);
			disableList.RemoveAt(0);
		}
		else
		{
			drop = Instantiate(prefabs[type]).GetComponent<UIDropObject>();
			drop.transform.SetParent(transform);
			activeList.Add(drop);
		}

		drop.Init();
		return drop;
	}

	/// <summary>
	/// Spawns a heart that carries the given date point.
	/// </summary>
	public void Spawn(double datepoint)
	{
		UIHeart heart = (UIHeart)Spawn(typeof(UIHeart));
		heart.DatePoint = datepoint;
	}

	public void Despawn(UIDropObject obj)
	{
		obj.gameObject.SetActive(false);

		// The lookup uses the object's runtime type, so only objects whose exact type is a
		// registered key can be returned.
		objects[obj.GetType()].Remove(obj);
		pools[obj.GetType()].Add(obj);
	}

	/// <summary>
	/// Only hearts are recalled here; active coins are left as they are.
	/// </summary>
	public void DespawnAll()
	{
		List<UIDropObject> activeList = objects[typeof(UIHeart)];
		List<UIDropObject> disableList = pools[typeof(UIHeart)];

		while (activeList.Count > 0)
		{
			UIHeart heart = (UIHeart)activeList[0];
			activeList.Remove(heart);
			disableList.Add(heart);
			heart.gameObject.SetActive(false);
		}
	}
}
