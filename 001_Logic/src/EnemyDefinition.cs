/*
 * Asset holding a snapshot of one enemy's settings, copied from an EnemyBehaviour together with
 * the resource path the enemy was found at, and exposed through read-only properties. The values
 * are fixed when the object is constructed and are serialized with the asset, so later changes to
 * the behaviour do not show up here.
 */
using System;
using UnityEngine;
using Lorrevia.Utils;

[Serializable]
public class EnemyDefinition : ScriptableObject
{
	[SerializeField]
	private string id;
	[SerializeField]
	private string resourcePath;
	[SerializeField]
	private int minLevel;
	[SerializeField]
	private int threat;
	[SerializeField]
	private EnemyCategories category;
	[SerializeField]
	private float spawnYOffset;
	[SerializeField]
	private int bestiaryUnlockKills;
	[SerializeField]
	private Vector3 colliderSize;
	[SerializeField]
	private bool chineseTaboo;

	public EnemyDefinition(EnemyBehaviour behavior, string resourcePath)
	{
		id = behavior.Id;
		this.resourcePath = resourcePath;
		minLevel = behavior.MinLevel;
		threat = behavior.Threat;
		category = behavior.EnemyCategory;
		spawnYOffset = behavior.SpawnOffset;
		bestiaryUnlockKills = behavior.BestiaryUnlockKills;
		// The behaviour's collider must be a BoxCollider: any other type makes the cast null, and
		// reading size then throws.
		colliderSize = (behavior.collider as BoxCollider).size;
		chineseTaboo = behavior.ChineseTaboo;
	}

	public string Id
	{
		get
		{
			return id;
		}
	}

	public string ResourcePath
	{
		get
		{
			return resourcePath;
		}
	}

	public int MinLevel
	{
		get
		{
			return minLevel;
		}
	}

	public int Threat
	{
		get
		{
			return threat;
		}
	}

	public EnemyCategories Category
	{
		get
		{
			return category;
		}
	}

	public float SpawnYOffset
	{
		get
		{
			return spawnYOffset;
		}
	}

	public int BestiaryUnlockKills
	{
		get
		{
			return bestiaryUnlockKills;
		}
	}

	public Vector3 ColliderSize
	{
		get
		{
			return colliderSize;
		}
	}

	public bool ChineseTaboo
	{
		get
		{
			return chineseTaboo;
		}
	}
}
