using UnityEngine;

/// <summary>
/// Object that may come from GameObjectPool: Destroy hands it back to the pool when it was grabbed
/// from one, and destroys it otherwise.
/// </summary>
public class PooledObject : MonoBehaviour
{
	public virtual void Awake()
	{
	}

	public virtual void Update()
	{
	}

	public void Destroy()
	{
		if (GameObjectPool.Instance == null || !GameObjectPool.Instance.Release(gameObject))
		{
			Object.Destroy(gameObject);
		}
	}
}
