/*
 * Loads a Resources prefab named after this GameObject in Awake and spawns it with this object's
 * position, rotation, scale and parent. It then removes only this component.
 */
using UnityEngine;
using Lorrevia.Utils;

class InstancePrefab : MonoBehaviour {
	void Awake()
	{
		var resource = Resources.Load<GameObject>(gameObject.name);
        var go = Instantiate(resource, transform.position, transform.rotation) as GameObject;
		go.transform.localScale = this.transform.localScale;
		go.transform.parent = this.transform.parent;
		
		Destroy(this);
	}
}
