/*
 * Tests of the player's logic and movement on a player that StageScript builds, standing on a
 * floor placed at a fixed point far from the dungeon. Input comes from simulated pad presses, and
 * Frames pumps a frame and then reads the pads as the platform does. Damage arrives as "Hurt"
 * messages, and pickups are prefabs instantiated near the player and then moved onto him by Grab.
 * The constructor sets up the platform, the stage and the floor. Dispose resets the pad, the
 * singletons, the menu start panel and the save folder.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml.Linq;
using Logic;
using Logic.Amulets;
using Lorrevia.GameUtils.Mode;
using Lorrevia.Input;
using UnityEngine;
using Xunit;

// The player's jobs: weapons and mana, pickups, experience and perks, the amulet and damage taken,
// each through the player that the stage creates from its prefab.
public class PlayerTests : IDisposable
{
	/// <summary>
	/// All placements are offsets from this point: the floor's top is level with it, and pickups
	/// and enemies are set out along +z.
	/// </summary>
	private static readonly Vector3 Spot = new Vector3(0f, 500f, 0f);

	private readonly string saveFolder = Path.Combine(Path.GetTempPath(), "player-tests-" + Guid.NewGuid().ToString("N"));

	/// <summary>
	/// The perk save test replaces stage with a new one, while logic and move keep pointing at the
	/// first stage's player.
	/// </summary>
	private StageScript stage;
	private PlayerLogicScript logic;
	private PlayerMoveScript move;

	public PlayerTests()
	{
		// The console's platform and pad, and the player signed in as the start screen does it.
		EngineLoop.Reset();
		EngineLoop.PersistentDataPath = saveFolder;
		// The first scene's GameInit does it, once a process, so again here.
		typeof(GameInit).GetField("initialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		new GameObject("GameInit").AddComponent<GameInit>();
		GameManager.SetMainPlayer(PlayerIndex.One);
		GameStats.InitInstance(PlayerIndex.One);
		UnlockManager.InitInstance(PlayerIndex.One);

		stage = new GameObject("Stage").AddComponent<StageScript>();
		logic = stage.PlayerLogic;
		move = stage.PlayerMove;

		// A floor of its own, away from the dungeon; the player faces +z.
		GameObject floor = new GameObject("Floor");
		floor.layer = GameGlobals.LayerLevel;
		// The box is one unit tall and centred half a unit below Spot, so its top is at y = 500,
		// exactly where the player is placed.
		floor.transform.position = Spot - new Vector3(0f, 0.5f, 0f);
		floor.AddComponent<BoxCollider>().size = new Vector3(40f, 1f, 40f);
		logic.transform.position = Spot;
		logic.transform.rotation = Quaternion.identity;
		Frames(2);
	}

	public void Dispose()
	{
		// Buttons left held by a test, such as ZR in the mana test, are released here so the next
		// test starts with an idle pad.
		WiiUGamePad.ResetAll();
		UnlockManager.ClearInstance();
		GameStats.ClearInstance();
		GameManager.Clear();
		// A death sends the menu to the score screen next time.
		MenuScreenScript.StartPanel = MenuScreenScript.MainMenuStartPanels.Default;
		EngineLoop.Reset();
		if (Directory.Exists(saveFolder))
			Directory.Delete(saveFolder, true);
	}

	// A frame, then the pads and input groups as the platform reads them each frame.
	private static void Frames(int n)
	{
		for (int i = 0; i < n; i++)
		{
			EngineLoop.Frame();
			Gamepad.UpdateStatus();
			InputManager.Instance.Update();
		}
	}

	private WeaponScript Equip(string id)
	{
		WeaponScript weapon = logic.EquipWeapon(WeaponDefinitionManager.GetWeapon(id), false);
		// Forty frames give the weapon switch time to finish before the test checks that it is the
		// held weapon.
		Frames(40);
		Assert.Same(weapon, move.CurrentWeapon);
		return weapon;
	}

	private GameObject Place(string prefab, float distance)
	{
		// The pickup or enemy starts half a unit above the floor, `distance` units in front of the
		// player.
		return UnityEngine.Object.Instantiate(Resources.Load<GameObject>(prefab), Spot + new Vector3(0f, 0.5f, distance), Quaternion.identity) as GameObject;
	}

	// Dropped out of grab range, then brought to the player.
	private void Grab(GameObject pickup)
	{
		// Two frames with the pickup where it landed, before it is moved onto the player. Passing
		// null skips the move and only runs the frames.
		Frames(2);
		if (pickup != null)
		{
			pickup.transform.position = Spot + new Vector3(0f, 0.9f, 0f);
		}
		// Ten frames at the player's position, 0.9 above the floor, are enough for the pickup to
		// be taken.
		Frames(10);
	}

	[Fact]
	public void WeaponFiresAtItsRateSpendsManaAndItsBoltHurts()
	{
		WeaponScript weapon = Equip("SpellBolt");
		EnemyBehaviour enemy = Place("Enemies/Kobold", 8f).GetComponent<EnemyBehaviour>();
		Frames(1);
		float mana = logic.Mana1.Value;

		WiiUGamePad.Press(GamePadButton.ZR);
		Frames(60);
		WiiUGamePad.Release(GamePadButton.ZR);
		// Thirty frames after the release let the last bolts fly the eight units to the kobold.
		Frames(30);

		// 6 shots a second, the first at once.
		Assert.InRange(weapon.TotalShots, 6, 7);
		// The mana spent is exactly the shots fired times each shot's cost, compared to three
		// decimal places.
		Assert.Equal(mana - weapon.TotalShots * weapon.ManaUsage, logic.Mana1.Value, 3);
		Assert.True(enemy.Health < enemy.MaxHealth);
	}

	[Fact]
	public void ManaRunningOutFallsBackToTheFreeWeapon()
	{
		WeaponScript weapon = Equip("SpellBolt");
		// One and a half shots' worth of mana pays for one shot. The half left over is not enough
		// for a second, so the player falls back to the free weapon while still keeping the bolt
		// in its Mana1 slot.
		logic.Mana1.Value = weapon.ManaUsage * 1.5f;

		WiiUGamePad.Press(GamePadButton.ZR);
		Frames(60);

		Assert.Equal(1, weapon.TotalShots);
		Assert.Equal(WeaponCategories.Free, move.CurrentWeaponCategory);
		Assert.True(move.HasWeapon(WeaponCategories.Mana1));
	}

	[Fact]
	public void EachPickupKindChangesWhatItsRulesSay()
	{
		IPickupScript picked = null;
		logic.OnPickup += p => picked = p;

		// A full pool refuses its drop.
		GameObject refused = Place("Pickups/Health", 3f);
		Grab(null);
		// Unity's overloaded == treats a destroyed object as null, which Assert.NotNull would not,
		// so the comparison is written out.
		Assert.True(refused != null);

		logic.Health.Value = 50f;
		Grab(refused);
		Assert.Equal(50f + 10f, logic.Health.Value);
		Assert.True(refused == null);

		logic.Mana2.Value = 0f;
		// With the pickup multiplier doubled, the Mana2 pickup fills the empty pool to 40.
		logic.PickupManaMultiplier.MulValue(2f);
		Grab(Place("Pickups/Mana2", 3f));
		Assert.Equal(40f, logic.Mana2.Value);

		Grab(Place("Pickups/Experience", 3f));
		Assert.Equal(10, logic.Experience.Value);

		Grab(Place("Pickups/Score", 3f));
		Assert.Equal(1, logic.Scoring.TotalPickups);

		logic.Mana3.Value = 0f;
		Grab(WeaponDefinitionManager.GetWeapon("AlchemyFlask").CreatePick(Spot + new Vector3(0f, 0.5f, 3f), false));
		Assert.Equal("AlchemyFlask", move.GetWeapon(WeaponCategories.Mana3).Id);
		Assert.Equal(GameGlobals.WeaponPickAmmo, logic.Mana3.Value);

		GameObject amulet = Place("Pickups/Amulet", 3f);
		amulet.GetComponent<AmuletPickupScript>().AmuletId = "AmuletHealing";
		amulet.GetComponent<AmuletPickupScript>().Init(false, 100);
		Grab(amulet);
		Assert.Equal("AmuletHealing", logic.CurrentAmulet.Amulet.Id);
		Assert.Equal(100, logic.CurrentAmuletCharge);

		Grab(Place("Pickups/Key", 3f));
		Assert.True(logic.HasKey);
		Assert.IsType<KeyPickupScript>(picked);

		Grab(Place("Pickups/Lore", 3f));
		// The lore pickup adds its experience on top of the 10 from the experience pickup earlier
		// in this test.
		Assert.Equal(10 + GameGlobals.LoreExperience(0), logic.Experience.Value);

		PlayerPerks.PlayerPerk found = null;
		logic.PlayerPerks.OnSinglePerkUpgraded += p => found = p;
		Grab(Place("Pickups/Perk", 3f));
		Assert.Equal(1, found.Level);
	}

	[Fact]
	public void ExperienceLevelsUpAndAChosenPerkAppliesAndIsKeptBySaveAndLoad()
	{
		int maxHealth = logic.Health.MaxValue;
		// The maximum plus 5 gives exactly one level, and the 5 over are carried into the new
		// level's experience.
		logic.IncExperience(logic.Experience.MaxValue + 5);

		Assert.Equal(1, logic.Level.Value);
		Assert.Equal(5, logic.Experience.Value);
		Assert.Equal(maxHealth + GameGlobals.LevelUpMaxHealthIncrease, logic.Health.MaxValue);
		Assert.Equal(1f, logic.PlayerPerks.PerkUpgradesAvailable);

		PlayerPerks.PlayerPerk thickSkin = logic.PlayerPerks.AddPerkToDeck("PerkThickSkin");
		logic.PlayerPerks.UpgradePerk(thickSkin);
		// One level of this perk raises armour effectiveness from 1 to 1.1, compared to four
		// decimal places.
		Assert.Equal(1.1f, logic.ArmorEffectiveness.Value, 4);

		XElement saved = new XElement("Perks");
		logic.PlayerPerks.Save(saved);

		// A new run's player gets the perk back from the save.
		stage = new GameObject("Stage").AddComponent<StageScript>();
		Frames(1);
		PlayerPerks loaded = new PlayerPerks();
		loaded.Load(saved, GameDifficulty.Normal);
		Assert.Equal(1, loaded.GetPerk("PerkThickSkin").Level);
		// The check is made on the new stage's player, after the saved perks are loaded.
		Assert.Equal(1.1f, stage.PlayerLogic.ArmorEffectiveness.Value, 4);
	}

	[Fact]
	public void WreckingBallHealsWhenAThingIsBroken()
	{
		logic.PlayerPerks.UpgradePerk(logic.PlayerPerks.AddPerkToDeck("PerkWreckingBall"));
		GameObject thing = new GameObject("Thing");
		thing.AddComponent<BreakableScript>();
		Frames(1);
		logic.Health.Value = 50f;

		// Breaking the thing heals the player by one point with this perk: 50 becomes 51.
		thing.SendMessage("Hurt", new DamageStruct(Teams.Player, 20f, Vector3.forward, thing.transform.position, 0f, null, EnemyStateEffects.None));

		Assert.Equal(51f, logic.Health.Value);
	}

	[Fact]
	public void AmuletChargesFromHitsAndItsUseTakesEffect()
	{
		Amulet healing = AmuletManager.GetAmulet("AmuletHealing");
		logic.EquipAmulet(healing, 0, false);
		AttackBehaviour attack = move.CurrentWeapon.GetComponent<AttackBehaviour>();
		GameObject target = new GameObject("Target");

		// One 300-damage hit does not fill the charge, and a second one does, so between 300 and
		// 600 points of damage charge it.
		attack.DidHurt(target, new DamageStruct(Teams.Player, 300f, Vector3.forward, Vector3.zero, 0f, attack, EnemyStateEffects.None));
		Assert.False(logic.CurrentAmulet.IsCharged);
		attack.DidHurt(target, new DamageStruct(Teams.Player, 300f, Vector3.forward, Vector3.zero, 0f, attack, EnemyStateEffects.None));
		Assert.True(logic.CurrentAmulet.IsCharged);

		PlayerAmulet used = null;
		logic.OnUseAmulet += a => used = a;
		logic.Health.Value = 50f;
		WiiUGamePad.Tap(GamePadButton.X);
		Frames(3);

		Assert.Same(logic.CurrentAmulet, used);
		// Using the healing amulet restores a fifth of maximum health and spends the whole charge.
		Assert.Equal(50f + logic.Health.MaxValue / 5, logic.Health.Value, 3);
		Assert.Equal(0, logic.CurrentAmuletCharge);
	}

	[Fact]
	public void DamageGoesThroughArmourAndManaShieldAndDeathRaisesOnDie()
	{
		bool died = false;
		logic.OnDie += () => died = true;
		logic.ArmorEffectiveness.IncValue(1f);
		float health = logic.Health.Value;

		// With armour effectiveness raised by 1, the 20 damage is halved to 10.
		move.hitbox.SendMessageUpwards("Hurt", new DamageStruct(Teams.Enemy, 20f, Vector3.forward, Vector3.zero, 0f, null, EnemyStateEffects.None));
		Assert.Equal(health - 10f, logic.Health.Value, 3);

		// Half of it taken from the held weapon's pool, two mana a point.
		logic.ManaShieldFactor.IncValue(0.5f);
		float mana = logic.ManaFree.Value;
		// Armour halves this hit to 10. The shield takes half of that, 5 points, as 10 mana, and
		// health loses the other 5, making 15 in all.
		move.hitbox.SendMessageUpwards("Hurt", new DamageStruct(Teams.Enemy, 20f, Vector3.forward, Vector3.zero, 0f, null, EnemyStateEffects.None));
		Assert.Equal(health - 15f, logic.Health.Value, 3);
		Assert.Equal(mana - 10f, logic.ManaFree.Value, 3);

		// Damage from the player's own team is ignored, however large.
		move.hitbox.SendMessageUpwards("Hurt", new DamageStruct(Teams.Player, 500f, Vector3.forward, Vector3.zero, 0f, null, EnemyStateEffects.None));
		Assert.True(logic.IsAlive);

		move.hitbox.SendMessageUpwards("Hurt", new DamageStruct(Teams.Enemy, 500f, Vector3.forward, Vector3.zero, 0f, null, EnemyStateEffects.None));
		Assert.False(logic.IsAlive);
		Assert.True(died);
	}

	[Fact]
	public void HitRumblesTheGamepadUnlessVibrationIsOff()
	{
		DamageStruct hit = new DamageStruct(Teams.Enemy, 5f, Vector3.forward, Vector3.zero, 0f, null, EnemyStateEffects.None);
		Gamepad.VibrationEnabled = false;
		// No frame is run between the hit and the check, so the rumble starts during the "Hurt"
		// message itself.
		move.hitbox.SendMessageUpwards("Hurt", hit);
		Assert.False(WiiUGamePad.Vibrating);

		Gamepad.VibrationEnabled = true;
		move.hitbox.SendMessageUpwards("Hurt", hit);
		Assert.True(WiiUGamePad.Vibrating);
	}
}
