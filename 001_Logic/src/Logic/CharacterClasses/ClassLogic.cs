/*
 * Six character classes, each a CharacterClass with a fixed Id, an unlock test against GameStats
 * counters, a localized progress text and an ApplyClass step. ApplyClass sets up the player's
 * starting wand, initial perks and stat changes. Each unlock test and its progress text use the
 * same counter and threshold written out separately, so changing a threshold means editing both.
 * ClassId is static so other code can name a class without an instance.
 */
using Lorrevia.Utils;
using Logic.Buffs;
using Logic.Perks;

namespace Logic.CharacterClasses
{
	class Shaman : CharacterClass
	{
		public Shaman(int index) : base(index) { }

		public static readonly string ClassId = "ClassShaman";
		public override string Id
		{
			get
			{
				return ClassId;
			}
		}

		public override bool CheckUnlock()
		{
			return GameStats.GetEnemyDeaths("Shaman") >= 40;
		}

		public override string GetUnlockProgressText()
		{
			// The localized string receives the current Shaman kill count and the threshold of 40
			// as format arguments 0 and 1.
			return string.Format(Localization.Get("ClassShamanUnlockText"), GameStats.GetEnemyDeaths("Shaman"), 40);
		}

		/// <summary>
		/// MulValue scales the pickup multipliers to a quarter of their current value, and *=
		/// halves the level-up multipliers. Any earlier change to these values therefore compounds
		/// instead of being overwritten.
		/// </summary>
		public override void ApplyClass(PlayerLogicScript player)
		{
			player.EquipWeapon(WeaponDefinitionManager.Weapons["WandShaman"], false);
			player.PlayerPerks.SetInitialPerk(Warcry.PerkId, 5);
			player.PlayerPerks.SetInitialPerk(Vigilant.PerkId, 5);
			player.ManaFree.MaxValue = 25;
			player.Mana1.MaxValue = 50;
			player.Mana2.MaxValue = 50;
			player.Mana3.MaxValue = 50;
			player.PickupHealthMultiplier.MulValue(0.25f);
			player.PickupManaMultiplier.MulValue(0.25f);
			player.LevelUpManaMultiplier *= 0.5f;
			player.LevelUpFreeManaMultiplier *= 0.5f;
		}
	}

	class Sorcerer : CharacterClass
	{
		public Sorcerer(int index) : base(index) { }

		public static readonly string ClassId = "ClassSorcerer";
		public override string Id
		{
			get
			{
				return ClassId;
			}
		}

		public override bool CheckUnlock()
		{
			return GameStats.GetGamesWon() >= 1;
		}

		public override string GetUnlockProgressText()
		{
			// Unlike the other classes, this text takes no count arguments.
			return Localization.Get("ClassSorcererUnlockText");
		}

		public override void ApplyClass(PlayerLogicScript player)
		{
			player.EquipWeapon(WeaponDefinitionManager.Weapons["WandSorcerer"], false);
			player.PlayerPerks.SetInitialPerk(AlchemyMastery.PerkId, 4);
			player.PlayerPerks.SetInitialPerk(SpellMastery.PerkId, 4);
			player.PlayerPerks.SetInitialPerk(StaffMastery.PerkId, 4);
			player.PlayerPerks.SetInitialPerk(WandMastery.PerkId, 4);
			player.PlayerPerks.SetInitialPerk(TalentedAlchemist.PerkId, 1);
			player.PlayerPerks.SetInitialPerk(TalentedSpellcaster.PerkId, 1);
			player.PlayerPerks.SetInitialPerk(TalentedStaffWielder.PerkId, 1);
			player.PlayerPerks.SetInitialPerk(ManaSteal.PerkId, 2);
			player.PlayerPerks.SetInitialPerk(Equalizer.PerkId, 1);
			player.PlayerPerks.SetInitialPerk("PerkWarlock", 2);

			// SetValue replaces the value outright, so any earlier change to these multipliers is
			// discarded.
			player.PickupExpMultiplier.SetValue(0.3f);

			player.Health.MaxValue = 50;
			player.PickupHealthMultiplier.SetValue(0.5f);
		}
	}

	class Templar : CharacterClass
	{
		public Templar(int index) : base(index) { }

		public static readonly string ClassId = "ClassTemplar";
		public override string Id
		{
			get
			{
				return ClassId;
			}
		}

		public override bool CheckUnlock()
		{
			return GameStats.GetEnemyDeaths("Demon") >= 25;
		}

		public override string GetUnlockProgressText()
		{
			return string.Format(Localization.Get("ClassTemplarUnlockText"), GameStats.GetEnemyDeaths("Demon"), 25);
		}

		public override void ApplyClass(PlayerLogicScript player)
		{
			player.EquipWeapon(WeaponDefinitionManager.Weapons["WandTemplar"], false);
			player.PlayerPerks.SetInitialPerk(ManaSteal.PerkId, 4);
			player.PlayerPerks.SetInitialPerk(Brawler.PerkId, 1);
			// Both drop values are set outright rather than scaled from their current values.
			player.HealthDropRate.SetValue(10f);
			player.EnemyDropAmountFactor.SetValue(0.1f);
			player.Health.MaxValue = 150;
		}
	}

	class Vagabond : CharacterClass
	{
		public Vagabond(int index) : base(index) { }

		public static readonly string ClassId = "ClassVagabond";
		public override string Id
		{
			get
			{
				return ClassId;
			}
		}

		public override bool CheckUnlock()
		{
			return GameStats.GetGamesPlayed() >= 20;
		}
		public override string GetUnlockProgressText()
		{
			return string.Format(Localization.Get("ClassVagabondUnlockText"), GameStats.GetGamesPlayed(), 20);
		}

		public override void ApplyClass(PlayerLogicScript player)
		{
			// Apart from PerkSelection and the starting wand, this class changes no player value.
			player.PerkSelection = 1;
			player.EquipWeapon(WeaponDefinitionManager.Weapons["WandVagabond"], false);
		}
	}

	class Vampire : CharacterClass
	{
		public Vampire(int index) : base(index) { }

		public static readonly string ClassId = "ClassVampire";
		public override string Id
		{
			get
			{
				return ClassId;
			}
		}

		public override bool CheckUnlock()
		{
			return GameStats.GetTotalKills() >= 5000;
		}

		public override string GetUnlockProgressText()
		{
			return string.Format(Localization.Get("ClassVampireUnlockText"), GameStats.GetTotalKills(), 5000);
		}

		public override void ApplyClass(PlayerLogicScript player)
		{
			player.EquipWeapon(WeaponDefinitionManager.Weapons["WandVampire"], false);
			player.PlayerPerks.SetInitialPerk(Bloodlust.PerkId, 5);
			// Value is set along with MaxValue, so the run starts at 200 health. The other classes
			// here change only the maximum.
			player.Health.MaxValue = 200;
			player.Health.Value = 200;
			player.PickupHealthMultiplier.MulValue(0.25f);
			// Health regeneration is set to a negative value, -0.5, replacing whatever it was
			// before.
			player.HealthRegeneration.SetValue(-0.5f);
		}
	}

	class Witch : CharacterClass
	{
		public Witch(int index) : base(index) { }

		public static readonly string ClassId = "ClassWitch";
		public override string Id
		{
			get
			{
				return ClassId;
			}
		}

		public override bool CheckUnlock()
		{
			return GameStats.GetEnemyDeaths("Slime") >= 200;
		}

		public override string GetUnlockProgressText()
		{
			return string.Format(Localization.Get("ClassWitchUnlockText"), GameStats.GetEnemyDeaths("Slime"), 200);
		}

		public override void ApplyClass(PlayerLogicScript player)
		{
			player.EquipWeapon(WeaponDefinitionManager.Weapons["WandWitch"], false);
			// Free weapons get a fire rate factor of 0.85, while the three mana categories get
			// 0.75.
			player.SetFireRateFactor(WeaponCategories.Free, 0.85f);
			player.SetFireRateFactor(WeaponCategories.Mana1, 0.75f);
			player.SetFireRateFactor(WeaponCategories.Mana2, 0.75f);
			player.SetFireRateFactor(WeaponCategories.Mana3, 0.75f);
			player.MulSpeed(0.85f);
			player.LevelUpHealthMultiplier = 0.8f;
			player.Health.MaxValue = 80;
			player.PickupHealthMultiplier.SetValue(0.8f);
			player.PlayerPerks.SetInitialPerk("PerkRevenge", 5);
		}

		/// <summary>
		/// The only class here that overrides SoundBankPrefix.
		/// </summary>
		public override string SoundBankPrefix
		{
			get
			{
				return "Female";
			}
		}
	}
}
