/*
 * Room modifiers: each subclass of RoomModifier supplies an Id and a WaveThreatModifier, some also
 * an EnemyThreatModifier, and sets up its whole effect in Start, which receives the FightScript of
 * the room. Start takes one of three routes. It adds wave buffs to the player through
 * StageScript.Instance.PlayerLogic.AddWaveBuff, or it subscribes to fightScript.OnEnemySpawned and
 * alters each enemy as it appears, or it builds scene objects and removes or disables them from an
 * OnClear handler. On that last route, fields carry the created objects from Start to the handler.
 * StageScript.Instance must exist before any Start runs.
 */
using Logic.Buffs;
using UnityEngine;


namespace Logic.RoomModifier
{
    /// <summary>
    /// Puts an instance of the AttackOnlyOnJump prefab on the player for the fight and destroys it
    /// when the fight clears; its behaviour comes from the prefab, not from this class.
    /// </summary>
    public class AttackOnlyOnJump : RoomModifier
    {
        /// <summary>
        /// Set in Start and read by the OnClear handler; null until Start has run.
        /// </summary>
        GameObject attackOnlyOnJumpObject;


        public override string Id => "ModifierAttackOnlyOnJump";


        public override float WaveThreatModifier => 1.0f;


        public override void Start(FightScript fightScript)
        {
            // If no asset exists at this Resources path, Load returns null and Object.Instantiate
            // throws, so the prefab must sit under a Resources folder.
            attackOnlyOnJumpObject = Object.Instantiate(Resources.Load<GameObject>("Modifiers/AttackOnlyOnJump")) as GameObject;
            // Parenting to the player's movement transform makes the object follow the player, and
            // zeroing the local position and rotation then puts it exactly at the player's origin,
            // whatever world pose Instantiate gave it.
            attackOnlyOnJumpObject.transform.parent = StageScript.Instance.PlayerMove.transform;
            attackOnlyOnJumpObject.transform.localPosition = Vector3.zero;
            attackOnlyOnJumpObject.transform.localRotation = Quaternion.identity;

            // Without this subscription the object would stay attached to the player after the
            // room is cleared.
            fightScript.OnClear += fightScript_OnClear;
        }


        void fightScript_OnClear(FightScript obj)
        {
            // Unity's overloaded null check is also true for an object that has already been
            // destroyed, so Destroy is skipped in that case too.
            if (attackOnlyOnJumpObject != null)
            {
                Object.Destroy(attackOnlyOnJumpObject);
            }
        }
    }
    /// <summary>
    /// Applies to every spawn, extra enemies included, because isExtraEnemy is never read.
    /// </summary>
    public class BigEnemies : RoomModifier
    {
        public override string Id => "ModifierBigEnemies";


        public override float WaveThreatModifier => 1.0f;


        public override void Start(FightScript fightScript)
        {
            fightScript.OnEnemySpawned += OnEnemySpawned;
        }


        void OnEnemySpawned(EnemyBehaviour enemy, bool isExtraEnemy)
        {
            // These factors multiply whatever values the enemy already has. An enemy at scale 1.0
            // and health multiplier 1.0 ends at 1.25 and 1.15, and with GiantEnemies also active
            // its scale becomes 1.25 × 1.8 = 2.25.
            enemy.Scale *= 1.25f;

            enemy.HealthMultiplier *= 1.15f;

            enemy.SpeedMultiplier.MulValue(0.85f);
        }
    }
    /// <summary>
    /// Shifts damage between the three mana categories: Mana3 is boosted and Mana2 and Mana1 are
    /// cut. BoostDamageSpell and BoostDamageStaff below use the same pattern with Mana1 and Mana2
    /// as the favoured category.
    /// </summary>
    public class BoostDamageAlchemy : RoomModifier
    {
        public override string Id => "ModifierDamageAlchemy";


        public override float WaveThreatModifier => 1.2f;


        public override void Start(FightScript fightScript)
        {
            // With each category's damage boost at 1.0 beforehand and multiplicative buffs
            // multiplying the stat, Mana3 ends at 1.5 and the other two at 0.5. The Free category
            // is not touched.
            StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.CategoryDamageBoost(WeaponCategories.Mana3),
                                                         new BuffFloat(BuffTypes.Multiplicative, 1.5f));

            StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.CategoryDamageBoost(WeaponCategories.Mana2),
                                                         new BuffFloat(BuffTypes.Multiplicative, 0.5f));

            StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.CategoryDamageBoost(WeaponCategories.Mana1),
                                                         new BuffFloat(BuffTypes.Multiplicative, 0.5f));
        }
    }
    public class BoostDamageSpell : RoomModifier
    {
        public override string Id => "ModifierDamageSpell";


        public override float WaveThreatModifier => 1.2f;


        public override void Start(FightScript fightScript)
        {
            StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.CategoryDamageBoost(WeaponCategories.Mana1),
                                                         new BuffFloat(BuffTypes.Multiplicative, 1.5f));

            StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.CategoryDamageBoost(WeaponCategories.Mana2),
                                                         new BuffFloat(BuffTypes.Multiplicative, 0.5f));

            StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.CategoryDamageBoost(WeaponCategories.Mana3),
                                                         new BuffFloat(BuffTypes.Multiplicative, 0.5f));
        }
    }
    public class BoostDamageStaff : RoomModifier
    {
        public override string Id => "ModifierDamageStaff";


        public override float WaveThreatModifier => 1.2f;


        public override void Start(FightScript fightScript)
        {
            StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.CategoryDamageBoost(WeaponCategories.Mana2),
                                                         new BuffFloat(BuffTypes.Multiplicative, 1.5f));

            StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.CategoryDamageBoost(WeaponCategories.Mana3),
                                                         new BuffFloat(BuffTypes.Multiplicative, 0.5f));

            StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.CategoryDamageBoost(WeaponCategories.Mana1),
                                                         new BuffFloat(BuffTypes.Multiplicative, 0.5f));
        }
    }
    /// <summary>
    /// Only EnemyDropAmountFactor is doubled here; EnemyDropRateFactor, which ExtraExperience sets,
    /// is left alone.
    /// </summary>
    public class BoostDropRate : RoomModifier
    {
        public override string Id => "ModifierDropRate";


        public override float WaveThreatModifier => 1.2f;


        public override void Start(FightScript fightScript)
        {
            StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.EnemyDropAmountFactor,
                                                         new BuffFloat(BuffTypes.Multiplicative, 2.0f));
        }
    }
    public class BoostPlayerAttackRate : RoomModifier
    {
        public override string Id => "ModifierBoostPlayerAttackRate";


        /// <summary>
        /// 1.5 is the highest wave threat in this file, shared with BoostPlayerAttackRate2 and
        /// Juggernaut.
        /// </summary>
        public override float WaveThreatModifier => 1.5f;


        public override void Start(FightScript fightScript)
        {
            // The same 1.5 fire-rate factor goes to all four categories, Free included, which the
            // damage and mana modifiers above leave out.
            StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.GetFireRateFactor(WeaponCategories.Mana1),
                                                         new BuffFloat(BuffTypes.Multiplicative, 1.5f));

            StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.GetFireRateFactor(WeaponCategories.Mana2),
                                                         new BuffFloat(BuffTypes.Multiplicative, 1.5f));

            StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.GetFireRateFactor(WeaponCategories.Mana3),
                                                         new BuffFloat(BuffTypes.Multiplicative, 1.5f));

            StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.GetFireRateFactor(WeaponCategories.Free),
                                                         new BuffFloat(BuffTypes.Multiplicative, 1.5f));
        }
    }
    /// <summary>
    /// Multiplies fire rate by 5 in every category and offsets that with mana usage ×0.2 and damage
    /// ×0.22 in the same four categories.
    /// </summary>
    public class BoostPlayerAttackRate2 : RoomModifier
    {
        public override string Id => "ModifierBoostPlayerAttackRate2";


        public override float WaveThreatModifier => 1.5f;


        public override void Start(FightScript fightScript)
        {
            StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.GetFireRateFactor(WeaponCategories.Mana1),
                                                         new BuffFloat(BuffTypes.Multiplicative, 5.0f));

            StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.GetFireRateFactor(WeaponCategories.Mana2),
                                                         new BuffFloat(BuffTypes.Multiplicative, 5.0f));

            StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.GetFireRateFactor(WeaponCategories.Mana3),
                                                         new BuffFloat(BuffTypes.Multiplicative, 5.0f));

            StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.GetFireRateFactor(WeaponCategories.Free),
                                                         new BuffFloat(BuffTypes.Multiplicative, 5.0f));


            // 5 × 0.2 = 1.0, so if mana usage is charged per shot, mana spent per second stays
            // where it was.
            StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.CategoryManaUsageFactor(WeaponCategories.Mana1),
                                                         new BuffFloat(BuffTypes.Multiplicative, 0.2f));

            StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.CategoryManaUsageFactor(WeaponCategories.Mana2),
                                                         new BuffFloat(BuffTypes.Multiplicative, 0.2f));

            StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.CategoryManaUsageFactor(WeaponCategories.Mana3),
                                                         new BuffFloat(BuffTypes.Multiplicative, 0.2f));

            StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.CategoryManaUsageFactor(WeaponCategories.Free),
                                                         new BuffFloat(BuffTypes.Multiplicative, 0.2f));


            // 5 × 0.22 = 1.1, so under the same per-shot reading, damage over time rises by about
            // 10% while each shot does under a quarter of its damage.
            StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.CategoryDamageBoost(WeaponCategories.Mana1),
                                                         new BuffFloat(BuffTypes.Multiplicative, 0.22f));

            StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.CategoryDamageBoost(WeaponCategories.Mana2),
                                                         new BuffFloat(BuffTypes.Multiplicative, 0.22f));

            StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.CategoryDamageBoost(WeaponCategories.Mana3),
                                                         new BuffFloat(BuffTypes.Multiplicative, 0.22f));

            StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.CategoryDamageBoost(WeaponCategories.Free),
                                                         new BuffFloat(BuffTypes.Multiplicative, 0.22f));
        }
    }
    public class ChampionEnemies : RoomModifier
    {
        public override string Id => "ModifierChampionEnemies";


        public override float WaveThreatModifier => 1.0f;
        

        /// <summary>
        /// Besides the wave threat, this also overrides EnemyThreatModifier, as FastEnemies,
        /// GiantEnemies and InvisibleEnemies do.
        /// </summary>
        public override float EnemyThreatModifier => 1.2f;


        public override void Start(FightScript fightScript)
        {
            fightScript.OnEnemySpawned += OnEnemySpawned;
        }


        void OnEnemySpawned(EnemyBehaviour enemy, bool isExtraEnemy)
        {
            // Extra enemies are skipped, and an enemy that is already a champion keeps its type,
            // so only regular, non-champion spawns are promoted.
            if (!isExtraEnemy)
            {
                if (!enemy.IsChampion)
                {
                    // The enemy's DisallowFastChampion flag is handed to the random pick, so the
                    // choice can depend on that enemy.
                    enemy.SetChampion(GameGlobals.RandomChampionType(enemy.DisallowFastChampion));
                }
            }
        }
    }
    /// <summary>
    /// Halves mana usage for Mana3 and doubles it for Mana2 and Mana1; with a factor of 1.0
    /// beforehand, that gives 0.5 against 2.0. CheapManaSpell and CheapManaStaff below do the same
    /// with Mana1 and Mana2 as the cheap category.
    /// </summary>
    public class CheapManaAlchemy : RoomModifier
    {
        public override string Id => "ModifierManaAlchemy";


        public override float WaveThreatModifier => 1.2f;


        public override void Start(FightScript fightScript)
        {
            StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.CategoryManaUsageFactor(WeaponCategories.Mana3),
                                                         new BuffFloat(BuffTypes.Multiplicative, 0.5f));

            StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.CategoryManaUsageFactor(WeaponCategories.Mana2),
                                                         new BuffFloat(BuffTypes.Multiplicative, 2.0f));

            StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.CategoryManaUsageFactor(WeaponCategories.Mana1),
                                                         new BuffFloat(BuffTypes.Multiplicative, 2.0f));
        }
    }
    public class CheapManaSpell : RoomModifier
    {
        public override string Id => "ModifierManaSpell";


        public override float WaveThreatModifier => 1.2f;


        public override void Start(FightScript fightScript)
        {
            StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.CategoryManaUsageFactor(WeaponCategories.Mana1),
                                                         new BuffFloat(BuffTypes.Multiplicative, 0.5f));

            StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.CategoryManaUsageFactor(WeaponCategories.Mana2),
                                                         new BuffFloat(BuffTypes.Multiplicative, 2.0f));

            StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.CategoryManaUsageFactor(WeaponCategories.Mana3),
                                                         new BuffFloat(BuffTypes.Multiplicative, 2.0f));
        }
    }
    public class CheapManaStaff : RoomModifier
    {
        public override string Id => "ModifierManaStaff";


        public override float WaveThreatModifier => 1.2f;


        public override void Start(FightScript fightScript)
        {
            StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.CategoryManaUsageFactor(WeaponCategories.Mana2),
                                                         new BuffFloat(BuffTypes.Multiplicative, 0.5f));

            StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.CategoryManaUsageFactor(WeaponCategories.Mana1),
                                                         new BuffFloat(BuffTypes.Multiplicative, 2.0f));

            StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.CategoryManaUsageFactor(WeaponCategories.Mana3),
                                                         new BuffFloat(BuffTypes.Multiplicative, 2.0f));
        }
    }
    /// <summary>
    /// Doubles pickup experience and halves the overall DamageBoost, not a single category's boost
    /// as the damage modifiers above do.
    /// </summary>
    public class ExperienceLowDamage : RoomModifier
    {
        public override string Id => "ModifierExperienceLowDamage";


        public override float WaveThreatModifier => 1.0f;


        public override void Start(FightScript fightScript)
        {
            StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.PickupExpMultiplier,
                                                         new BuffFloat(BuffTypes.Multiplicative, 2.0f));

            StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.DamageBoost,
                                                         new BuffFloat(BuffTypes.Multiplicative, 0.5f));
        }
    }
    public class ExtraExperience : RoomModifier
    {
        public override string Id => "ModifierExtraExperience";


        public override float WaveThreatModifier => 1.0f;


        public override void Start(FightScript fightScript)
        {
            StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.PickupExpMultiplier,
                                                         new BuffFloat(BuffTypes.Multiplicative, 1.5f));

            // Unlike every other buff in this file, this one uses SetValue, with 0 as its value,
            // instead of a multiplicative factor.
            StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.EnemyDropRateFactor,
                                                         new BuffFloat(BuffTypes.SetValue, 0.0f));
        }
    }
    public class FastEnemies : RoomModifier
    {
        public override string Id => "ModifierFastEnemies";


        public override float WaveThreatModifier => 1.0f;


        public override float EnemyThreatModifier => 1.2f;


        public override void Start(FightScript fightScript)
        {
            fightScript.OnEnemySpawned += OnEnemySpawned;
        }


        void OnEnemySpawned(EnemyBehaviour enemy, bool isExtraEnemy)
        {
            // Applies to every spawn, extra enemies included, and goes through the same MulValue
            // call that BigEnemies uses with 0.85.
            enemy.SpeedMultiplier.MulValue(1.5f);
        }
    }
    public class Fireworks : RoomModifier
    {
        public override string Id => "ModifierFireworks";


        public override float WaveThreatModifier => 1.0f;


        public override void Start(FightScript fightScript)
        {
            fightScript.OnEnemySpawned += OnEnemySpawned;
        }


        void OnEnemySpawned(EnemyBehaviour enemy, bool isExtraEnemy)
        {
            // Each spawned enemy, extra ones included, gets a new ExplodeOnDie set to the
            // FireworksExplosion prefab. The prefab is loaded again on every spawn.
            var explode = enemy.gameObject.AddComponent<ExplodeOnDie>();
            explode.ExplosionPrefab = Resources.Load<GameObject>("Projectiles/FireworksExplosion");
            explode.DamageSource = Teams.None;
        }
    }
    public class Fragile : RoomModifier
    {
        public override string Id => "ModifierFragile";

        public override float WaveThreatModifier => 1.0f;


        public override void Start(FightScript fightScript)
        {
            // With both stats at 1.0 beforehand, the damage boost becomes 4.0 and armor
            // effectiveness 0.25.
            StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.DamageBoost,
                                                         new BuffFloat(BuffTypes.Multiplicative, 4.0f));

            StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.ArmorEffectiveness,
                                                         new BuffFloat(BuffTypes.Multiplicative, 0.25f));
        }
    }
    public class GiantEnemies : RoomModifier
    {
        public override string Id => "ModifierGiantEnemies";


        public override float WaveThreatModifier => 1.0f;


        /// <summary>
        /// 1.6 is the highest EnemyThreatModifier in this file; the other enemy modifiers use 1.2.
        /// </summary>
        public override float EnemyThreatModifier => 1.6f;


        public override void Start(FightScript fightScript)
        {
            fightScript.OnEnemySpawned += OnEnemySpawned;
        }


        void OnEnemySpawned(EnemyBehaviour enemy, bool isExtraEnemy)
        {
            // Works like BigEnemies on a larger scale: size ×1.8, health ×2.5 and damage ×2.
            // BigEnemies changes speed but not damage; this changes damage but not speed.
            enemy.Scale *= 1.8f;

            enemy.HealthMultiplier *= 2.5f;

            enemy.DamageMultiplier *= 2f;
        }
    }
    /// <summary>
    /// Same lifecycle as AttackOnlyOnJump with the Hiccups prefab: it is created on the player in
    /// Start and destroyed when the fight clears.
    /// </summary>
    public class Hiccups : RoomModifier
    {
        GameObject hiccupsObject;


        public override string Id => "ModifierHiccups";


        public override float WaveThreatModifier => 1.0f;


        public override void Start(FightScript fightScript)
        {
            hiccupsObject = Object.Instantiate(Resources.Load<GameObject>("Modifiers/Hiccups")) as GameObject;
            hiccupsObject.transform.parent = StageScript.Instance.PlayerMove.transform;
            hiccupsObject.transform.localPosition = Vector3.zero;
            hiccupsObject.transform.localRotation = Quaternion.identity;

            fightScript.OnClear += fightScript_OnClear;
        }


        void fightScript_OnClear(FightScript obj)
        {
            if (hiccupsObject != null)
            {
                Object.Destroy(hiccupsObject);
            }
        }
    }
    public class IncreasePerksPerLevelUp : RoomModifier
    {
        GameObject attackOnlyOnJumpObject;


        public override string Id => "ModifierAttackOnlyOnJump";


        public override float WaveThreatModifier => 1.0f;


        public override void Start(FightScript fightScript)
        {
            attackOnlyOnJumpObject = Object.Instantiate(Resources.Load<GameObject>("Modifiers/AttackOnlyOnJump")) as GameObject;
            attackOnlyOnJumpObject.transform.parent = StageScript.Instance.PlayerMove.transform;
            attackOnlyOnJumpObject.transform.localPosition = Vector3.zero;
            attackOnlyOnJumpObject.transform.localRotation = Quaternion.identity;

            fightScript.OnClear += fightScript_OnClear;
        }


        void fightScript_OnClear(FightScript obj)
        {
            if (attackOnlyOnJumpObject != null)
            {
                Object.Destroy(attackOnlyOnJumpObject);
            }
        }
    }
    public class InvisibleEnemies : RoomModifier
    {
        public override string Id => "ModifierInvisibleEnemies";


        public override float WaveThreatModifier => 1.0f;


        public override float EnemyThreatModifier => 1.2f;


        public override void Start(FightScript fightScript)
        {
            fightScript.OnEnemySpawned += OnEnemySpawned;
        }


        void OnEnemySpawned(EnemyBehaviour enemy, bool isExtraEnemy)
        {
            // Extra enemies are skipped. Unlike ChampionEnemies, SetChampion is called even on
            // enemies that are already champions.
            if (!isExtraEnemy)
            {
                enemy.SetChampion(EnemyChampionTypes.Invisible);
            }
        }
    }
    public class Juggernaut : RoomModifier
    {
        public override string Id => "ModifierJuggernaut";


        public override float WaveThreatModifier => 1.5f;


        public override void Start(FightScript fightScript)
        {
            // Damage ×2, move speed ×0.6 and armor effectiveness ×1.25; for example, a move speed
            // of 10 becomes 6.
            StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.DamageBoost,
                                                         new BuffFloat(BuffTypes.Multiplicative, 2.0f));

            StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.MoveSpeed,
                                                         new BuffFloat(BuffTypes.Multiplicative, 0.6f));

            StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.ArmorEffectiveness,
                                                         new BuffFloat(BuffTypes.Multiplicative, 1.25f));
        }
    }
    /// <summary>
    /// Darkens the room by disabling its existing ambience and adding a black one, then on clear
    /// adds another ambience that uses the old light settings.
    /// </summary>
    public class LightsOut : RoomModifier
    {
        StageLightingSettings previousLightSettings;
        /// <summary>
        /// The room's own ambience found in Start, kept so its LightSettings can be copied on
        /// clear; it stays null if the room had none.
        /// </summary>
        RoomAmbience previousAmbience;
        /// <summary>
        /// The black ambience created in Start. OnClear sets it back to null, which also marks that
        /// the cleanup has run.
        /// </summary>
        RoomAmbience ambience;


        public override string Id => "ModifierLightsOut";

        public override float WaveThreatModifier => 1.0f;


        public override void Start(FightScript fightScript)
        {
            // GetComponentInChildren checks the room object itself and then its children, and it
            // returns only the first active match, so at most one existing ambience is disabled.
            var previous = fightScript.Room.transform.GetComponentInChildren<RoomAmbience>();

            if (previous != null)
            {
                previousAmbience = previous;
                // It is disabled rather than destroyed, so its LightSettings can still be read
                // when the room is restored.
                previousAmbience.EnableLightConditions = false;
                previousAmbience.EnableAmbience = false;
            }

            var blackAmbienceObject = new GameObject("Ambience");

            blackAmbienceObject.transform.parent = fightScript.Room.transform;
            blackAmbienceObject.transform.localPosition = Vector3.zero;
            blackAmbienceObject.transform.localRotation = Quaternion.identity;
            blackAmbienceObject.layer = GameGlobals.LayerTrigger;

            ambience = blackAmbienceObject.AddComponent<RoomAmbience>();
            // If the Black asset is missing, Resources.Load returns null and the new ambience has
            // no light settings.
            ambience.LightSettings = Resources.Load<StageLightingSettings>("LightSettings/Black");
            ambience.EnableAmbience = true;
            ambience.EnableLightConditions = true;

            fightScript.OnClear += fightScript_OnClear;
        }


        void fightScript_OnClear(FightScript obj)
        {
            // Because the end of this handler sets ambience to null, a second OnClear call returns
            // here and does nothing.
            if (ambience == null)
            {
                return;
            }

            // Restoring builds another new ambience object under the room instead of re-enabling
            // the old one, which stays disabled.
            var restoredAmbienceObject = new GameObject("Ambience");

            restoredAmbienceObject.transform.parent = obj.Room.transform;
            restoredAmbienceObject.transform.localPosition = Vector3.zero;
            restoredAmbienceObject.transform.localRotation = Quaternion.identity;

            var restoredAmbience = restoredAmbienceObject.AddComponent<RoomAmbience>();

            // When the room had no ambience of its own, the level-wide light settings from
            // StageScript are used.
            if (previousAmbience != null)
            {
                restoredAmbience.LightSettings = previousAmbience.LightSettings;
            }
            else
            {
                restoredAmbience.LightSettings = StageScript.Instance.LevelLightSettings;
            }

            restoredAmbience.EnableAmbience = true;
            restoredAmbience.EnableLightConditions = true;


            // The black ambience is only switched off, not destroyed, and both references are
            // dropped.
            ambience.EnableLightConditions = false;
            ambience.EnableAmbience = false;
            ambience = null;
            previousAmbience = null;
        }
    }
}
