using UnityEngine;
using System.Collections.Generic;

// Spawn takes a recycled copy of the prefab, or a new one; Recycle puts an object away for its prefab's next Spawn.
public static class ObjectPool {

	static Dictionary<GameObject, List<GameObject>> recycled = new Dictionary<GameObject, List<GameObject>>();
	static Dictionary<GameObject, GameObject> prefabs = new Dictionary<GameObject, GameObject>();

	public static GameObject Spawn(this GameObject prefab)
	{
		return prefab.Spawn(prefab.transform.position);
	}

	public static GameObject Spawn(this GameObject prefab, Vector3 position)
	{
		List<GameObject> list;
		if (!recycled.TryGetValue(prefab, out list))
			recycled[prefab] = list = new List<GameObject>();
		GameObject obj = null;
		while (obj == null && list.Count > 0)
		{
			obj = list[0];
			list.RemoveAt(0);
		}
		if (obj == null)
		{
			obj = Object.Instantiate(prefab);
			prefabs[obj] = prefab;
		}
		obj.transform.position = position;
		obj.SetActive(true);
		return obj;
	}

	public static void Recycle(this GameObject obj)
	{
		GameObject prefab;
		if (prefabs.TryGetValue(obj, out prefab) && !recycled[prefab].Contains(obj))
			recycled[prefab].Add(obj);
		obj.SetActive(false);
	}
}
