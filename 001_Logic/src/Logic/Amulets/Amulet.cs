/*
 * Base for amulets: each gives an id, type, energy cost and use action, and Duration is 1 unless
 * overridden.
 */
using Logic.Buffs;
using Lorrevia;
using UnityEngine;

namespace Logic.Amulets
{
	public abstract class Amulet
	{
		public virtual float Duration
		{
			get
			{
				return 1f;
			}
		}

		public abstract AmuletTypes AmuletType { get; }

		public abstract string Id { get; }

		public abstract int RequiredEnergy { get; }

		public abstract void UseAmulet();
	}
}
