using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using Logic.Amulets;
using Logic.CharacterClasses;
using Logic.Lore;
using Logic.Perks;
using Lorrevia.Game.Storage;
using Lorrevia.Utils;

/// <summary>
/// What a player has unlocked, kept in the player's "unlocks.xml". Lore unlocks when picked up.
/// A class is unlocked while its CheckUnlock passes on the player's stats; CheckClassUnlocks
/// records the classes and reports those that are new. The gallery lists the perks, weapons and
/// amulets, all of which are available.
/// </summary>
public class UnlockManager
{
	public enum UnlockType
	{
		Perk,
		Weapon,
		Amulet
	}

	public class UnlockItem
	{
		private string id;
		private UnlockType unlockType;

		public UnlockItem(string id, UnlockType unlockType)
		{
			this.id = id;
			this.unlockType = unlockType;
		}

		public string Id
		{
			get { return id; }
		}

		public UnlockType UnlockType
		{
			get { return unlockType; }
		}

		public bool IsHidden
		{
			get { return false; }
		}

		public bool IsUnlocked
		{
			get { return true; }
		}
	}

	private const string SAVE_FILE = "unlocks.xml";

	private static UnlockManager instance;

	private PlayerIndex playerIndex;
	private HashSet<string> unlocked = new HashSet<string>();
	private List<UnlockItem> unlockItemList = new List<UnlockItem>();

	public static UnlockManager Instance
	{
		get { return instance; }
	}

	public static bool Initialized
	{
		get { return instance != null; }
	}

	/// <summary>
	/// Loads the player's unlocks and records the classes the stats already unlock. A second call
	/// is ignored until ClearInstance.
	/// </summary>
	public static void InitInstance(PlayerIndex playerIndex)
	{
		if (instance == null)
		{
			instance = new UnlockManager(playerIndex);
			StorageManager.Instance.Post(playerIndex, instance.Load, null);
			instance.CheckClassUnlocks();
		}
	}

	public static void ClearInstance()
	{
		instance = null;
	}

	private UnlockManager(PlayerIndex playerIndex)
	{
		this.playerIndex = playerIndex;
		foreach (Perk perk in PerkManager.Perks)
		{
			unlockItemList.Add(new UnlockItem(perk.Id, UnlockType.Perk));
		}
		foreach (WeaponDefinition weapon in WeaponDefinitionManager.Weapons.Values)
		{
			unlockItemList.Add(new UnlockItem(weapon.Id, UnlockType.Weapon));
		}
		foreach (Amulet amulet in AmuletManager.Amulets)
		{
			unlockItemList.Add(new UnlockItem(amulet.Id, UnlockType.Amulet));
		}
	}

	public List<UnlockItem> UnlockItemList
	{
		get { return unlockItemList; }
	}

	public bool AllLoreUnlocked
	{
		get
		{
			foreach (Lore lore in LoreManager.LoreList)
			{
				if (!unlocked.Contains(lore.Id))
				{
					return false;
				}
			}
			return true;
		}
	}

	public UnlockItem GetUnlockItem(string id)
	{
		return unlockItemList.Find(item => item.Id == id);
	}

	public bool IsUnlocked(string id)
	{
		if (unlocked.Contains(id))
		{
			return true;
		}
		UnlockItem item = GetUnlockItem(id);
		if (item != null)
		{
			return item.IsUnlocked;
		}
		CharacterClass characterClass = CharacterClassManager.GetClass(id);
		return characterClass != null && GameStats.Initialized && characterClass.CheckUnlock();
	}

	public void UnlockLore(string loreId)
	{
		if (unlocked.Add(loreId))
		{
			Save();
		}
	}

	/// <summary>
	/// Records every class whose unlock condition is now met and returns those not recorded
	/// before.
	/// </summary>
	public List<CharacterClass> CheckClassUnlocks()
	{
		List<CharacterClass> newClasses = new List<CharacterClass>();
		if (!GameStats.Initialized)
		{
			return newClasses;
		}
		foreach (CharacterClass characterClass in CharacterClassManager.Classes)
		{
			if (!unlocked.Contains(characterClass.Id) && characterClass.CheckUnlock())
			{
				unlocked.Add(characterClass.Id);
				newClasses.Add(characterClass);
			}
		}
		if (newClasses.Count > 0)
		{
			Save();
		}
		return newClasses;
	}

	/// <summary>
	/// Forgets every unlock and deletes the file.
	/// </summary>
	public void ClearGameData()
	{
		unlocked.Clear();
		StorageManager.Instance.Post(playerIndex, DeleteFile, null);
	}

	private void Load(IStorageFile container, object parameters)
	{
		try
		{
			if (!container.FileExists(SAVE_FILE))
			{
				return;
			}
			using (Stream stream = container.OpenFile(SAVE_FILE, FileMode.Open))
			{
				XDocument doc = XDocument.Load(stream);
				foreach (XElement xe in doc.Root.Elements("Unlock"))
				{
					unlocked.Add(xe.GetAttribute("id"));
				}
			}
		}
		catch (Exception ex)
		{
			UnityEngine.Debug.LogError(ex);
			unlocked.Clear();
		}
	}

	private void Save()
	{
		StorageManager.Instance.Post(playerIndex, Save, null);
	}

	private void Save(IStorageFile container, object parameters)
	{
		try
		{
			XElement root = new XElement("Unlocks");
			foreach (string id in unlocked)
			{
				XElement xe = new XElement("Unlock");
				xe.SetAttribute("id", id);
				root.Add(xe);
			}
			using (Stream stream = container.OpenFile(SAVE_FILE, FileMode.Create))
			{
				XmlWriterSettings xws = new XmlWriterSettings
				{
					OmitXmlDeclaration = true,
					Indent = true,
				};
				using (XmlWriter writer = XmlWriter.Create(stream, xws))
				{
					new XDocument(root).Save(writer);
				}
			}
		}
		catch (Exception ex)
		{
			UnityEngine.Debug.LogError(ex);
		}
	}

	private void DeleteFile(IStorageFile container, object parameters)
	{
		if (container.FileExists(SAVE_FILE))
		{
			container.DeleteFile(SAVE_FILE);
		}
	}
}
