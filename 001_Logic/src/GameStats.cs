/*
 * Keeps gameplay statistics for weapons, perks, enemies, character classes and whole games, both
 * as counters held in memory and saved to an XML file. Each change is also sent to StatManager as
 * an increment for GameManager.MainPlayerIndex, while loading and saving use the playerIndex given
 * to InitInstance. InitInstance creates the single instance, and its constructor posts a storage
 * job that loads the file or starts empty, then marks the instance initialized. The static Add and
 * Get methods reach that instance through Instance, find or create the record for an id, and let
 * the record update its own counters. Save writes every record through its ToXml, and ClearStats
 * empties memory and deletes the file.
 */
using System.IO;
using System.Xml;
using Lorrevia;
using Lorrevia.Game.Storage;
using Lorrevia.Utils;
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Lorrevia.GameUtils;
using Lorrevia.GameUtils.Mode;
using Lorrevia.Game.Stats;

public class GameStats
{
	/// <summary>
	/// Per-weapon counters, mirrored to StatManager under keys built from the weapon id plus a
	/// suffix.
	/// </summary>
	private class WeaponStat
	{
		private string id;
		private string damageStatId;
		private string hitsStatId;
		private string shotsStatId;
		private string killsStatId;

		/// <summary>
		/// shotsFired counts every AddShot call, while manaUsage keeps the fractional running total
		/// that decides when the shots stat key is bumped.
		/// </summary>
		private int shotsFired;
		private float manaUsage;
		private int hits;
		private float damage;
		private int kills;

		public WeaponStat( string id )
		{
			this.id = id;
			damageStatId = id + "_damage";
			hitsStatId = id + "_hits";
			shotsStatId = id + "_shots";
			killsStatId = id + "_kills";
		}

		public string Id
		{
			get
			{
				return id;
			}
		}

		public int Shots
		{
			get
			{
				return shotsFired;
			}
		}

		public int Hits
		{
			get
			{
				return hits;
			}
		}

		public float Damage
		{
			get
			{
				return damage;
			}
		}

		public int Kills
		{
			get
			{
				return kills;
			}
		}

		/// <summary>
		/// Bumps the shots stat only when the running mana total reaches a new whole number, and
		/// calls IncStatValue without an amount even if several whole numbers were crossed at once.
		/// </summary>
		public void AddShot( float manaUsage )
		{
			shotsFired++;

			var oldMana = this.manaUsage;
			this.manaUsage += manaUsage;
			// Example: mana 0.7 plus 0.5 gives floor(1.2) − floor(0.7) = 1 − 0 = 1, so the stat is
			// bumped; a later 0.3 gives floor(1.5) − 1 = 0, so it is not.
			var delta = (int)Math.Floor( this.manaUsage ) - (int)Math.Floor( oldMana );
			if( delta > 0 )
			{
				StatManager.Instance.IncStatValue( GameManager.MainPlayerIndex.Value, shotsStatId );
			}
		}

		public void AddHit( float damage )
		{
			AddHit();
			AddDamage( damage );
		}

		/// <summary>
		/// Accumulates fractional damage and sends StatManager only whole units. Example: 0.6 then
		/// 0.6 sends nothing, then 1, because floor(1.2) − floor(0.6) = 1; a single 2.5 from 0
		/// sends 2.
		/// </summary>
		public void AddDamage( float damage )
		{
			var oldDamage = this.damage;
			this.damage += damage;
			var delta = (int)Math.Floor( this.damage ) - (int)Math.Floor( oldDamage );
			if( delta > 0 )
			{
				StatManager.Instance.IncStatValue( GameManager.MainPlayerIndex.Value, damageStatId, delta );
			}
		}

		/// <summary>
		/// Counts a hit without adding damage; the damage overload above calls this and then
		/// AddDamage.
		/// </summary>
		public void AddHit()
		{
			hits++;
			StatManager.Instance.IncStatValue( GameManager.MainPlayerIndex.Value, hitsStatId );
		}

		public void AddKill()
		{
			kills++;
			StatManager.Instance.IncStatValue( GameManager.MainPlayerIndex.Value, killsStatId );
		}

		/// <summary>
		/// The XML element's local name becomes the id, so the stat keys are rebuilt from it, and
		/// the counters are read from the attributes written by ToXml.
		/// </summary>
		public static WeaponStat ParseXml( XElement xe )
		{
			return new WeaponStat( xe.Name.LocalName )
			{
				shotsFired = xe.ParseIntAttribute( "shots" ),
				manaUsage = xe.ParseFloatAttribute( "mana" ),
				hits = xe.ParseIntAttribute( "hits" ),
				damage = xe.ParseFloatAttribute( "damage" ),
				kills = xe.ParseIntAttribute( "kills" )
			};
		}

		/// <summary>
		/// The attribute names here must stay identical to the ones read in ParseXml, or saved
		/// values come back under the wrong field.
		/// </summary>
		public void ToXml( XElement xe )
		{
			xe.SetIntAttribute( "shots", shotsFired );
			xe.SetFloatAttribute( "mana", manaUsage );
			xe.SetIntAttribute( "hits", hits );
			xe.SetFloatAttribute( "damage", damage );
			xe.SetIntAttribute( "kills", kills );
		}
	}

	/// <summary>
	/// Counts how often a perk was offered and how often it was taken, mirrored to StatManager
	/// under the id with "_count" and "_select".
	/// </summary>
	private class PerkStat
	{
		private string id;
		private string countStatId;
		private string selectedStatId;
		private int count;
		private int selected;

		public PerkStat( string id )
		{
			this.id = id;
			this.countStatId = id + "_count";
			this.selectedStatId = id + "_select";
		}

		public string Id
		{
			get
			{
				return id;
			}
		}

		public int Count
		{
			get
			{
				return count;
			}
		}

		public int Selected
		{
			get
			{
				return selected;
			}
		}

		/// <summary>
		/// Every appearance bumps count; only a selected one also bumps selected, so selected never
		/// exceeds count for values built through this method.
		/// </summary>
		public void AddAppearance( bool selected )
		{
			this.count++;
			StatManager.Instance.IncStatValue( GameManager.MainPlayerIndex.Value, countStatId );
			if ( selected )
			{
				this.selected++;
				StatManager.Instance.IncStatValue( GameManager.MainPlayerIndex.Value, selectedStatId );
			}
		}

		public static PerkStat ParseXml( XElement xe )
		{
			return new PerkStat( xe.Name.LocalName )
			{
				count = xe.ParseIntAttribute( "count" ),
				selected = xe.ParseIntAttribute( "selected" )
			};
		}

		public void ToXml( XElement xe )
		{
			xe.SetIntAttribute( "count", count );
			xe.SetIntAttribute( "selected", selected );
		}
	}

	/// <summary>
	/// Per-enemy counters, public because GetEnemy returns it. Spawns, deaths and both damage
	/// totals are mirrored to StatManager, while playerHits stays only in memory and the file.
	/// </summary>
	public class EnemyStat
	{
		private string id;
		private string damageStatId;
		private string spawnDamageStatId;
		private string deathsStatId;
		private string spawnsStatId;

		private int spawns;
		private int deaths;
		/// <summary>
		/// damageCaused collects damage from the enemy's own hits on the player; spawnDamageCaused
		/// collects damage reported through AddSpawnHit, each with its own stat key.
		/// </summary>
		private float damageCaused;
		private float spawnDamageCaused;
		private int playerHits;

		public EnemyStat( string id )
		{
			this.id = id;
			damageStatId = id + "_damage";
			deathsStatId = id + "_deaths";
			spawnsStatId = id + "_spawns";
			spawnDamageStatId = id + "_spawndamage";
		}

		public string Id
		{
			get
			{
				return id;
			}
		}

		public int Spawns
		{
			get
			{
				return spawns;
			}
		}

		public int Deaths
		{
			get
			{
				return deaths;
			}
		}

		public float DamageCaused
		{
			get
			{
				return damageCaused;
			}
		}

		public float SpawnDamageCaused
		{
			get
			{
				return spawnDamageCaused;
			}
		}

		public int PlayerHits
		{
			get
			{
				return playerHits;
			}
		}

		public void Spawn()
		{
			spawns++;
			StatManager.Instance.IncStatValue( GameManager.MainPlayerIndex.Value, spawnsStatId );
		}

		public void Die()
		{
			deaths++;
			StatManager.Instance.IncStatValue( GameManager.MainPlayerIndex.Value, deathsStatId );
		}

		/// <summary>
		/// Counts the hit and feeds the damage into the same whole-unit accumulator as
		/// AddPlayerDamage.
		/// </summary>
		public void AddPlayerHit( float damage )
		{
			playerHits++;
			AddPlayerDamage( damage );
		}

		/// <summary>
		/// Same floor-difference scheme as AddPlayerDamage, but on spawnDamageCaused and the
		/// "_spawndamage" key. Example: 1.4 then 0.8 sends 1, then 1 more at 2.2.
		/// </summary>
		public void AddSpawnHit( float damage )
		{
			var oldDamageCaused = spawnDamageCaused;
			spawnDamageCaused += damage;
			var delta = (int)Math.Floor( spawnDamageCaused ) - (int)Math.Floor( oldDamageCaused );
			if ( delta > 0 )
			{
				StatManager.Instance.IncStatValue( GameManager.MainPlayerIndex.Value, spawnDamageStatId, delta );
			}
		}

		/// <summary>
		/// Only the local hit count changes; nothing is sent to StatManager.
		/// </summary>
		public void AddPlayerHit()
		{
			playerHits++;
		}

		public void AddPlayerDamage( float damage )
		{
			var oldDamageCaused = damageCaused;
			damageCaused += damage;
			var delta = (int)Math.Floor( damageCaused ) - (int)Math.Floor( oldDamageCaused );
			if( delta > 0 )
			{
				StatManager.Instance.IncStatValue( GameManager.MainPlayerIndex.Value, damageStatId, delta );
			}
		}

		public static EnemyStat ParseXml( XElement xe )
		{
			return new EnemyStat( xe.Name.LocalName )
			{
				spawns = xe.ParseIntAttribute( "spawns" ),
				deaths = xe.ParseIntAttribute( "deaths" ),
				damageCaused = xe.ParseFloatAttribute( "damage" ),
				playerHits = xe.ParseIntAttribute( "hits" ),
				spawnDamageCaused = xe.ParseFloatAttribute( "spawndamage" )
			};
		}

		/// <summary>
		/// playerHits is written as "hits" and damageCaused as "damage", matching the names
		/// ParseXml reads.
		/// </summary>
		public void ToXml( XElement xe )
		{
			xe.SetFloatAttribute( "spawndamage", spawnDamageCaused );
			xe.SetIntAttribute( "spawns", spawns );
			xe.SetIntAttribute( "deaths", deaths );
			xe.SetFloatAttribute( "damage", damageCaused );
			xe.SetIntAttribute( "hits", playerHits );
		}
	}

	/// <summary>
	/// Totals for the whole game, kept in the "Global" element and sent to StatManager under fixed
	/// keys.
	/// </summary>
	private class GlobalStats
	{
		private int treasuresOpen;
		private int gamesWon;
		private int gamesPlayed;

		public int TreasuresOpen
		{
			get { return this.treasuresOpen; }
		}
		public int GamesWon
		{
			get { return this.gamesWon; }
		}
		public int GamesPlayed
		{
			get { return this.gamesPlayed; }
		}

		public void TreasureOpened()
		{
			treasuresOpen++;
			StatManager.Instance.IncStatValue( GameManager.MainPlayerIndex.Value, "treasures_opened" );
		}

		/// <summary>
		/// Every finished game counts as played; only a won game also increments the won counter
		/// and its stat.
		/// </summary>
		public void GamePlayed( bool won )
		{
			gamesPlayed++;

			StatManager.Instance.IncStatValue( GameManager.MainPlayerIndex.Value, "games_played" );

			if ( won )
			{
				gamesWon++;

				StatManager.Instance.IncStatValue( GameManager.MainPlayerIndex.Value, "games_won" );
			}
		}

		public static GlobalStats ParseXml( XElement xe )
		{
			return new GlobalStats()
			{
				treasuresOpen = xe.ParseIntAttribute( "treasuresOpen" ),
				gamesWon = xe.ParseIntAttribute( "gamesWon" ),
				gamesPlayed = xe.ParseIntAttribute( "gamesPlayed" )
			};
		}

		public void ToXml( XElement xe )
		{
			xe.SetIntAttribute( "treasuresOpen", treasuresOpen );
			xe.SetIntAttribute( "gamesWon", gamesWon );
			xe.SetIntAttribute( "gamesPlayed", gamesPlayed );
		}
	}

	/// <summary>
	/// Per-class played and won counts split by difficulty, keyed by the class id.
	/// </summary>
	private class ClassStats
	{
		private int gamesWonEasy;
		private int gamesWonNormal;
		private int gamesWonHard;
		private int gamesWonEndless;
		private int gamesPlayedEasy;
		private int gamesPlayedNormal;
		private int gamesPlayedHard;
		private int gamesPlayedEndless;
		private string characterClassId;

		public ClassStats( string id )
		{
			this.characterClassId = id;
		}

		/// <summary>
		/// DailyChallenge always reads 0 because GamePlayed never records it; Normal and any
		/// difficulty not listed read the normal counter.
		/// </summary>
		public int GamesWon( GameDifficulty difficulty )
		{
			switch( difficulty )
			{
				case GameDifficulty.Easy:
					return gamesWonEasy;
				case GameDifficulty.Endless:
					return gamesWonEndless;
				case GameDifficulty.Hard:
					return gamesWonHard;
				case GameDifficulty.DailyChallenge:
					return 0;
				default:
					return gamesWonNormal;
			}
		}

		/// <summary>
		/// Total wins over the four stored difficulties.
		/// </summary>
		public int GamesWon()
		{
			return gamesWonEasy + gamesWonNormal + gamesWonHard + gamesWonEndless;
		}

		public int GamesPlayed( GameDifficulty difficulty )
		{
			switch( difficulty )
			{
				case GameDifficulty.Easy:
					return gamesPlayedEasy;
				case GameDifficulty.Endless:
					return gamesPlayedEndless;
				case GameDifficulty.Hard:
					return gamesPlayedHard;
				case GameDifficulty.DailyChallenge:
					return 0;
				default:
					return gamesPlayedNormal;
			}
		}

		public string Id
		{
			get
			{
				return characterClassId;
			}
		}

		/// <summary>
		/// Picks the counter pair and the stat keys for the difficulty, updates the counters, then
		/// sends the stat increments below. Example: class id "x" winning on Hard bumps
		/// gamesPlayedHard and gamesWonHard and sends "games_played_x_hard" and "games_won_x_hard".
		/// </summary>
		public void GamePlayed( bool won, GameDifficulty difficulty )
		{
			string statPlayedId;
			string statWonId;
			switch( difficulty )
			{
				case GameDifficulty.Easy:
				{
					statPlayedId = "games_played_" + characterClassId + "_easy";
					statWonId = "games_won_" + characterClassId + "_easy";

					gamesPlayedEasy++;

					if ( won )
					{
						gamesWonEasy++;
					}
					break;
				}

				case GameDifficulty.Endless:
				{
					statPlayedId = "games_played_" + characterClassId + "_endless";
					statWonId = "games_won_" + characterClassId + "_endless";

					gamesPlayedEndless++;

					if ( won )
					{
						gamesWonEndless++;
					}
					break;
				}

				case GameDifficulty.Hard:
				{
					statPlayedId = "games_played_" + characterClassId + "_hard";
					statWonId = "games_won_" + characterClassId + "_hard";

					gamesPlayedHard++;

					if ( won )
					{
						gamesWonHard++;
					}
					break;
				}
				// Daily challenge games are left out entirely: no counter changes and no
				// StatManager call.
				case GameDifficulty.DailyChallenge:
					return;
				// Normal and any other difficulty use stat keys with no difficulty suffix.
				default:
				{
					statPlayedId = "games_played_" + characterClassId;
					statWonId = "games_won_" + characterClassId;

					gamesPlayedNormal++;

					if ( won )
					{
						gamesWonNormal++;
					}
					break;
				}
			}

			// Reached only after a case has set both key strings, so both are always assigned
			// here.
			StatManager.Instance.IncStatValue( GameManager.MainPlayerIndex.Value, statPlayedId );

			if ( won )
			{
				StatManager.Instance.IncStatValue( GameManager.MainPlayerIndex.Value, statWonId );
			}
		}

		/// <summary>
		/// The element name is the class id; each difficulty's counters come from their own
		/// attribute.
		/// </summary>
		public static ClassStats ParseXml( XElement xe )
		{
			return new ClassStats( xe.Name.LocalName )
			{
				gamesWonEasy = xe.ParseIntAttribute( "gamesWonEasy" ),
				gamesPlayedEasy = xe.ParseIntAttribute( "gamesPlayedEasy" ),
				gamesWonNormal = xe.ParseIntAttribute( "gamesWonNormal" ),
				gamesPlayedNormal = xe.ParseIntAttribute( "gamesPlayedNormal" ),
				gamesWonHard = xe.ParseIntAttribute( "gamesWonHard" ),
				gamesPlayedHard = xe.ParseIntAttribute( "gamesPlayedHard" ),
				gamesPlayedEndless = xe.ParseIntAttribute( "gamesPlayedEndless" ),
				gamesWonEndless = xe.ParseIntAttribute( "gamesWonEndless" )
			};
		}

		public void ToXml( XElement xe )
		{
			xe.SetIntAttribute( "gamesWonEasy", gamesWonEasy );
			xe.SetIntAttribute( "gamesPlayedEasy", gamesPlayedEasy );
			xe.SetIntAttribute( "gamesWonNormal", gamesWonNormal );
			xe.SetIntAttribute( "gamesPlayedNormal", gamesPlayedNormal );
			xe.SetIntAttribute( "gamesWonHard", gamesWonHard );
			xe.SetIntAttribute( "gamesPlayedHard", gamesPlayedHard );
			xe.SetIntAttribute( "gamesWonEndless", gamesWonEndless );
			xe.SetIntAttribute( "gamesPlayedEndless", gamesPlayedEndless );
		}
	}

	/// <summary>
	/// One file holds every category, not only weapons.
	/// </summary>
	public const string SAVE_FILE = "weapon_stats.xml";

	private static GameStats instance;

	/// <summary>
	/// Logs an error but still returns null when InitInstance has not run, so the static methods
	/// that dereference it then throw NullReferenceException.
	/// </summary>
	public static GameStats Instance
	{
		get
		{
			if( instance == null )
			{
				UnityEngine.Debug.LogError( "Gamestats instance is null!" );
			}
			return instance;
		}
	}

	/// <summary>
	/// False until the storage job posted by the constructor has run its OnInitEnded callback, even
	/// though Instance is already set.
	/// </summary>
	public static bool Initialized
	{
		get { return instance != null && instance.initialized; }
	}

	/// <summary>
	/// Only the first call creates the instance; later calls are ignored, including their player
	/// index, until ClearInstance.
	/// </summary>
	public static void InitInstance( PlayerIndex playerIndex )
	{
		if ( instance == null )
		{
			instance = new GameStats( playerIndex );
		}
	}

	/// <summary>
	/// Posts a save before dropping the reference. The save callback is bound to the old object, so
	/// it still writes that object's data after instance becomes null.
	/// </summary>
	public static void ClearInstance()
	{
		if( instance != null )
		{
			instance.Save();
		}
		instance = null;
	}

	private PlayerIndex playerIndex;

	/// <summary>
	/// Each dictionary is keyed by the record's Id, which is also its XML element name when saved.
	/// </summary>
	private Dictionary<string, WeaponStat> weaponStats = new Dictionary<string, WeaponStat>();
	private Dictionary<string, EnemyStat> enemyStats = new Dictionary<string, EnemyStat>();
	private Dictionary<string, PerkStat> perkStats = new Dictionary<string, PerkStat>();
	private Dictionary<string, ClassStats> classStats = new Dictionary<string, ClassStats>();
	private GlobalStats globalStats = new GlobalStats();

	private bool initialized;

	private void OnInitEnded( object parameters )
	{
		initialized = true;
	}

	/// <summary>
	/// Storage work runs through StorageManager.Post: Init fills the data and OnInitEnded sets
	/// initialized.
	/// </summary>
	private GameStats(PlayerIndex playerIndex)
	{
		this.playerIndex = playerIndex;
		StorageManager.Instance.Post( playerIndex, Init, null, OnInitEnded );
	}

	/// <summary>
	/// A null container or a failed load both end with empty stats, so the instance always starts
	/// in a usable state.
	/// </summary>
	private void Init( IStorageFile container, object parameters )
	{
		if( container != null )
		{
			bool gameStatsLoaded = TryLoad( container, SAVE_FILE );

			if( !gameStatsLoaded )
			{
				Init();
			}
		}
		else
		{
			Init();
		}
	}

	/// <summary>
	/// Returns true only when the file exists and parses fully. A missing file returns false
	/// without touching the data; any exception is logged and returns false.
	/// </summary>
	private bool TryLoad( IStorageFile container, string fileName )
	{
		try
		{
			if( container.FileExists( fileName ) )
			{
				// Clearing first keeps records from an earlier load out of the result; on a later
				// failure the caller clears again, which also drops anything added before the
				// exception.
				Init();

				using( Stream stream = container.OpenFile( fileName, FileMode.Open ) )
				{
					var doc = XDocument.Load( XmlReader.Create( stream ) );

					var weapons = doc.Root.Element( "Weapons" );
					if ( weapons != null )
					{
						foreach ( var wpn in weapons.Elements() )
						{
							WeaponStat stat = WeaponStat.ParseXml( wpn );
							// Two elements with the same name make Dictionary.Add throw, which
							// fails the whole load and resets all stats.
							weaponStats.Add( stat.Id, stat );
						}
					}
					var perks = doc.Root.Element( "Perks" );
					if ( perks != null )
					{
						foreach ( var prk in perks.Elements() )
						{
							PerkStat stat = PerkStat.ParseXml( prk );
							perkStats.Add( stat.Id, stat );
						}
					}

					var enemies = doc.Root.Element( "Enemies" );
					if ( enemies != null )
					{
						foreach ( var enm in enemies.Elements() )
						{
							EnemyStat stat = EnemyStat.ParseXml( enm );
							enemyStats.Add( stat.Id, stat );
						}
					}

					var classes = doc.Root.Element( "Classes" );
					if ( classes != null )
					{
						foreach ( var cls in classes.Elements() )
						{
							ClassStats stat = ClassStats.ParseXml( cls );
							classStats.Add( stat.Id, stat );
						}
					}

					// A file without a Global element starts the global counters at zero rather
					// than keeping old values.
					var global = doc.Root.Element( "Global" );
					if ( global != null )
					{
						globalStats = GlobalStats.ParseXml( global );
					}
					else
					{
						globalStats = new GlobalStats();
					}

					return true;
				}
			}
		}
		catch( Exception ex )
		{
			// Any read or parse error is only logged; the caller then resets to empty stats.
			UnityEngine.Debug.LogError( ex );
			return false;
		}

		return false;
	}

	/// <summary>
	/// Posts the write through StorageManager for the stored playerIndex.
	/// </summary>
	public void Save()
	{
		StorageManager.Instance.Post( playerIndex, Save, null );
	}

	/// <summary>
	/// With no container nothing is written. Sections are always written, even when empty, in the
	/// order Weapons, Perks, Enemies, Classes, Global.
	/// </summary>
	private void Save( IStorageFile container, object parameters )
	{
		if( container != null )
		{
			string fileName = SAVE_FILE;

			try
			{
				var doc = new XDocument();
				var root = new XElement( "Stats" );
				doc.Add( root );

				var weapons = new XElement( "Weapons" );
				foreach( var wpn in weaponStats )
				{
					// Ids are used as element names, so an id that is not a valid XML name makes
					// the XElement constructor throw, the catch below logs it, and no file is
					// written.
					var node = new XElement( wpn.Value.Id );
					wpn.Value.ToXml( node );
					weapons.Add( node );
				}
				root.Add( weapons );

				var perks = new XElement( "Perks" );
				foreach ( var prk in perkStats )
				{
					var node = new XElement( prk.Value.Id );
					prk.Value.ToXml( node );
					perks.Add( node );
				}
				root.Add( perks );

				var enemies = new XElement( "Enemies" );
				foreach ( var enm in enemyStats )
				{
					var node = new XElement( enm.Value.Id );
					enm.Value.ToXml( node );
					enemies.Add( node );
				}
				root.Add( enemies );

				var classes = new XElement( "Classes" );
				foreach ( var cls in classStats )
				{
					var node = new XElement( cls.Value.Id );
					cls.Value.ToXml( node );
					classes.Add( node );
				}
				root.Add( classes );

				var global = new XElement( "Global" );
				globalStats.ToXml( global );
				root.Add( global );

				// FileMode.Create replaces any existing file with the full current snapshot.
				using( Stream stream = container.OpenFile( fileName, FileMode.Create ) )
				{
					var xws = new XmlWriterSettings
					{
						OmitXmlDeclaration = true,
						Indent = true,
					};
					using( var writer = XmlWriter.Create( stream, xws ) )
					{
						doc.Save( writer );
						writer.Close();
					}

					stream.Close();
				}
			}
			catch( Exception ex )
			{
				UnityEngine.Debug.LogError( ex );
			}
		}
	}

	/// <summary>
	/// classStats is cleared here too, so per-class counts are reset by both a failed load and
	/// ClearStats.
	/// </summary>
	private void Init()
	{
		weaponStats.Clear();
		classStats.Clear();
		enemyStats.Clear();
		perkStats.Clear();
		globalStats = new GlobalStats();
	}

	/// <summary>
	/// The static Add methods all go through the Get helpers, so an unknown id creates a new zeroed
	/// record first.
	/// </summary>
	public static void AddWeaponHit( string weaponId, float damage )
	{
		var weapon = GetWeapon( weaponId );
		weapon.AddHit( damage );
	}

	public static void AddWeaponHit( string weaponId )
	{
		var weapon = GetWeapon( weaponId );
		weapon.AddHit();
	}

	public static void AddWeaponDamage( string weaponId, float damage )
	{
		var weapon = GetWeapon( weaponId );
		weapon.AddDamage( damage );
	}

	public static void AddWeaponKill( string weaponId )
	{
		var weapon = GetWeapon( weaponId );
		weapon.AddKill();
	}

	public static void AddWeaponShot( string weaponId, float manaUsed )
	{
		var weapon = GetWeapon( weaponId );
		weapon.AddShot( manaUsed );
	}

	public static void AddPerkAppearance(string perkId, bool selected)
	{
		var perk = GetPerk( perkId );
		perk.AddAppearance( selected );
	}

	/// <summary>
	/// Sums damage of weapons whose definition has the given category; ids with no definition are
	/// skipped.
	/// </summary>
	public static float GetWeaponCategoryDamage( WeaponCategories weaponCategory )
	{
		var result = 0.0f;
		foreach (var wpn in Instance.weaponStats)
		{
			var wdef = WeaponDefinitionManager.GetWeapon( wpn.Key );
			if ( wdef == null )
				continue;
			if ( wdef.WeaponCategory == weaponCategory )
			{
				result += wpn.Value.Damage;
			}
		}
		return result;
	}

	/// <summary>
	/// GetWeapon creates an empty record for an unknown id, so this read also adds an entry that
	/// Save will write.
	/// </summary>
	public static int GetWeaponKills( string weaponId )
	{
		var weapon = GetWeapon( weaponId );
		if( weapon == null )
		{
			return 0;
		}
		return weapon.Kills;
	}

	public static float GetWeaponAccuracy( string weaponId )
	{
		var weapon = GetWeapon( weaponId );
		if( weapon == null )
		{
			return 0.0f;
		}
		// Example: 3 hits from 4 shots gives 0.75. With 0 shots the divisor is 1, so the result
		// equals the hit count.
		return (float)weapon.Hits / Math.Max( 1, weapon.Shots );
	}

	/// <summary>
	/// Only weapons that still have a definition are counted, like in GetWeaponCategoryDamage.
	/// </summary>
	public static int GetTotalShots()
	{
		int result = 0;
		foreach( var wpn in Instance.weaponStats )
		{
			var wdef = WeaponDefinitionManager.GetWeapon(wpn.Key);
			if (wdef == null)
				continue;
			result += wpn.Value.Shots;
		}
		return result;
	}

	/// <summary>
	/// Sums deaths over every enemy record, including ids with no current definition.
	/// </summary>
	public static int GetTotalKills()
	{
		int result = 0;
		foreach( var enm in Instance.enemyStats )
		{
			result += enm.Value.Deaths;
		}
		return result;
	}

	public static int GetEnemyDeaths( string enemyId )
	{
		var enemy = GetEnemy( enemyId );
		if( enemy == null )
		{
			return 0;
		}
		return enemy.Deaths;
	}

	public static void GetPerkStats( string perkId, out int count, out int selected )
	{
		var perk = GetPerk( perkId );
		if( perk == null )
		{
			count = 0;
			selected = 0;
			return;
		}
		count = perk.Count;
		selected = perk.Selected;
	}

	/// <summary>
	/// Tops up recorded deaths for every defined enemy below its unlock count. Each added death
	/// also goes to StatManager, and it works on the shared Instance through the static helpers
	/// rather than on this object.
	/// </summary>
	public void UnlockBestiary()
	{
		bool shouldSave = false;
		foreach ( var enemy in EnemyDefinitionManager.EnemyList )
		{
			var deaths = GetEnemyDeaths( enemy.Id );
			if ( deaths < enemy.BestiaryUnlockKills )
			{
				shouldSave = true;
				// The loop runs from deaths through BestiaryUnlockKills inclusive. Example: 2
				// deaths and an unlock count of 5 adds 4 deaths, ending at 6.
				for ( var i = deaths; i <= enemy.BestiaryUnlockKills; i++ )
				{
					AddEnemyDeath( enemy.Id );
				}
			}
		}
		// Saves only when at least one enemy was changed.
		if ( shouldSave )
			Save();
	}

	public static void AddEnemySpawn( string enemyId )
	{
		var enemy = GetEnemy( enemyId );
		enemy.Spawn();
	}

	public static void AddEnemyDeath( string enemyId )
	{
		var enemy = GetEnemy( enemyId );
		enemy.Die();
	}

	public static void AddEnemyPlayerHit(string enemyId, float damage)
	{
		var enemy = GetEnemy( enemyId );
		enemy.AddPlayerHit( damage );
	}

	public static void AddEnemySpawnPlayerDamage( string enemyId, float damage )
	{
		var enemy = GetEnemy( enemyId );
		enemy.AddSpawnHit( damage );
	}

	public static void AddEnemyPlayerHit(string enemyId)
	{
		var enemy = GetEnemy(enemyId);
		enemy.AddPlayerHit();
	}

	public static void AddEnemyPlayerDamage(string enemyId, float damage)
	{
		var enemy = GetEnemy(enemyId);
		enemy.AddPlayerDamage(damage);
	}

	public static void TreasureOpened()
	{
		Instance.globalStats.TreasureOpened();
	}

	public static int GetTreasuresOpened()
	{
		return Instance.globalStats.TreasuresOpen;
	}

	/// <summary>
	/// Updates the global counters and the class counters. A DailyChallenge game still counts in
	/// the global totals but not in the class totals.
	/// </summary>
	public static void GameFinished( bool won, Logic.CharacterClasses.CharacterClass characterClass, GameDifficulty difficulty )
	{
		Instance.globalStats.GamePlayed( won );
		GetCharacterClass( characterClass.Id ).GamePlayed( won, difficulty );
	}

	public static int GetGamesWon()
	{
		return Instance.globalStats.GamesWon;
	}

	public static int GetGamesWon( Logic.CharacterClasses.CharacterClass characterClass, GameDifficulty difficulty )
	{
		return GetCharacterClass( characterClass.Id ).GamesWon( difficulty );
	}

	public static int GetGamesWon( Logic.CharacterClasses.CharacterClass characterClass)
	{
		return GetCharacterClass( characterClass.Id ).GamesWon();
	}

	public static int GetGamesPlayed()
	{
		return Instance.globalStats.GamesPlayed;
	}

	/// <summary>
	/// Find-or-create: never returns null, and the new record stays in the dictionary.
	/// </summary>
	private static WeaponStat GetWeapon( string weaponId )
	{
		WeaponStat weapon;
		if( !Instance.weaponStats.TryGetValue( weaponId, out weapon ) )
		{
			weapon = new WeaponStat( weaponId );
			Instance.weaponStats.Add( weapon.Id, weapon );
		}
		return weapon;
	}

	private static ClassStats GetCharacterClass( string characterId )
	{
		ClassStats characterClass;
		if( !Instance.classStats.TryGetValue( characterId, out characterClass ) )
		{
			characterClass = new ClassStats( characterId );
			Instance.classStats.Add( characterClass.Id, characterClass );
		}
		return characterClass;
	}

	private static PerkStat GetPerk( string perkId )
	{
		PerkStat perk;
		if( !Instance.perkStats.TryGetValue( perkId, out perk ) )
		{
			perk = new PerkStat( perkId );
			Instance.perkStats.Add( perk.Id, perk );
		}
		return perk;
	}

	/// <summary>
	/// Public find-or-create with the same rule as the other helpers, so callers always get a
	/// record.
	/// </summary>
	public static EnemyStat GetEnemy( string enemyId )
	{
		EnemyStat enemy;
		if( !Instance.enemyStats.TryGetValue( enemyId, out enemy ) )
		{
			enemy = new EnemyStat( enemyId );
			Instance.enemyStats.Add( enemy.Id, enemy );
		}
		return enemy;
	}

	/// <summary>
	/// Resets the current instance's memory whatever player index is passed, then posts deletion of
	/// that player's file. Values already sent to StatManager are not touched.
	/// </summary>
	public static void ClearStats( PlayerIndex playerIndex )
	{
		if( instance != null )
		{
			instance.Init();
		}
		StorageManager.Instance.Post( playerIndex, ClearStats, null );
	}

	/// <summary>
	/// With no container nothing is deleted; otherwise the file is removed only if it exists.
	/// </summary>
	private static void ClearStats( IStorageFile container, object parameters )
	{
		if( container == null )
		{
			return;
		}

		if( container.FileExists( SAVE_FILE ) )
		{
			container.DeleteFile( SAVE_FILE );
		}
	}
}
