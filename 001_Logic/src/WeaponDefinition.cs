/*
 * Asset snapshot of one weapon taken from a WeaponScript: ids, category, resource path and the
 * path of its pickup prefab, which is Pickups/Weapons/ followed by the weapon id. CreatePick
 * spawns that pickup in the world and passes it the weapon id.
 */
using System;
using Lorrevia.Utils;
using UnityEngine;

[Serializable]
public class WeaponDefinition : ScriptableObject
{
	[SerializeField]
	private string id;
	[SerializeField]
	private string iconId;
	[SerializeField]
	private string resourcePath;
	[SerializeField]
	private string pickObjectPath;
	[SerializeField]
	private WeaponCategories weaponCategory;

	[SerializeField]
	private bool chineseTaboo;

	public WeaponDefinition(WeaponScript ws, string resourcePath)
	{
		this.resourcePath = resourcePath;
		this.weaponCategory = ws.weaponCategory;

		id = ws.Id;
		iconId = ws.IconId;

		this.pickObjectPath = "Pickups/Weapons/" + ws.Id;

		this.chineseTaboo = ws.ChineseTaboo;
	}

	public string Id
	{
		get
		{
			return id;
		}
	}

	/// <summary>
	/// Name and Description are derived from Id rather than stored. Description appends "Desc" to
	/// the id.
	/// </summary>
	public string Name
	{
		get
		{
			return Id;
		}
	}

	public string Description
	{
		get
		{
			return Id + "Desc";
		}
	}

	public string IconId
	{
		get
		{
			return iconId;
		}
	}

	public string ResourcePath
	{
		get
		{
			return resourcePath;
		}
	}

	public string PickObjectPath
	{
		get
		{
			return pickObjectPath;
		}
	}

	public WeaponCategories WeaponCategory
	{
		get
		{
			return weaponCategory;
		}
	}

	public bool ChineseTaboo
	{
		get
		{
			return chineseTaboo;
		}
	}

	/// <summary>
	/// Returns null when the pickup prefab cannot be loaded. A loaded prefab must carry a
	/// WeaponPickupScript, or Init is called on null. The pickup spawns with no rotation.
	/// </summary>
	public GameObject CreatePick(Vector3 position, bool isPlayerDrop)
	{
		GameObject go = AssetCache.Load<GameObject>(pickObjectPath);

		if(go != null)
		{
			GameObject result = GameObject.Instantiate(go, position, Quaternion.identity) as GameObject;
			WeaponPickupScript wps = result.GetComponent<WeaponPickupScript>();
			wps.Init(Id, isPlayerDrop);
			return result;
		}

		return null;
	}

	public override string ToString()
	{
		return id;
	}
}
