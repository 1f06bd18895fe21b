/*
 * Tracks a run's perks in three pools (starting perks, accumulative perks, and one-shot or
 * reusable perks) and the shrine effects applied. It offers random upgrade choices that favour
 * higher-level accumulative perks. SetInitialPerk calls must come before Init, because Init builds
 * the pools from initialPerks and PerkManager. GetRandomPerks and UpgradeSinglePerk pick
 * candidates, and UpgradePerk applies a level. Each upgrade request and each shrine effect is
 * appended to orderedPerks, so Save can write the order in which they were applied. Load can then
 * rebuild levels by replaying that order with isLoading set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Logic.Perks;
using Logic.Shrine;
using Lorrevia.Utils;
using UnityEngine;
using System.Xml.Linq;

public class PlayerPerks
{
    /// <summary>
    /// GetRandomPerks lowers this on every call, and the public setter can only raise it. Load
    /// assigns the saved value directly.
    /// </summary>
    private float perkUpgradesAvailable;
    /// <summary>
    /// Set only by Init or Load. PlayerPerk.CanUpgrade reads it through GameGlobals.MaxPerkLevel to
    /// cap accumulative levels.
    /// </summary>
    private GameDifficulty difficulty;
    /// <summary>
    /// All random perk choices in this class come from this generator, which is seeded in the
    /// constructor.
    /// </summary>
    private FastRandom random;

    /// <summary>
    /// Scratch list of (weight, perk) pairs shared by GetRandomPerks and UpgradeSinglePerk. Each
    /// use clears it before filling it.
    /// </summary>
    private List<KeyValuePair<float, PlayerPerk>> tempList = new List<KeyValuePair<float, PlayerPerk>>();

    /// <summary>
    /// Init also puts accumulative starting perks into accumulativePerks, so the same object can
    /// sit in two lists.
    /// </summary>
    private List<PlayerPerk> initialPerks = new List<PlayerPerk>(); // Initial player perk
    private List<PlayerPerk> accumulativePerks = new List<PlayerPerk>();
    private List<PlayerPerk> oneShotReusablePerks = new List<PlayerPerk>();

    private List<ShrineEffect> shrineEffects = new List<ShrineEffect>();

    // Objeto para guardar los perks y sus modificadores aplicados por el jugador en el orden en el que los va obteniendo
    // Sin esta lista no se puede calcular el valor de perks que se basan en los modificadores de otros, debido al orden de aplicación
    private List<OrderedModifier> orderedPerks = new List<OrderedModifier>();

    /// <summary>
    /// Seeds from the stage generator's current seed, then advances the stage generator by one
    /// call. StageScript.Instance must exist at construction.
    /// </summary>
    public PlayerPerks()
    {
        this.random = new FastRandom(StageScript.Instance.Random.CurrentSeed);
        StageScript.Instance.Random.Next();
    }

    /// <summary>
    /// Raised by UpgradePerk for each upgrade, except while loading.
    /// </summary>
    public event Action<PlayerPerk> OnPerkUpgraded;
    /// <summary>
    /// Raised only by UpgradeSinglePerk, after OnPerkUpgraded has already fired for the same perk.
    /// </summary>
    public event Action<PlayerPerk> OnSinglePerkUpgraded;

    public float PerkUpgradesAvailable
    {
        get { return this.perkUpgradesAvailable; }
        // A lower value is ignored: setting 3 while holding 5 leaves 5.
        set // So that perkUpgradesAvailable never decreases through the setter
        { if (value > this.perkUpgradesAvailable) this.perkUpgradesAvailable = value; }
    }

    /// <summary>
    /// Builds up to count choices without applying any of them, and uses up one available upgrade
    /// even when count is zero or less. Slots are split between accumulative perks and one-shot or
    /// reusable perks, and the latter fill whatever the accumulative picks leave unfilled.
    /// </summary>
    public List<PlayerPerk> GetRandomPerks(int count)
    {
        this.perkUpgradesAvailable--;
        List<PlayerPerk> list = new List<PlayerPerk>();
        if(count <= 0)
        {
            return list;
        }

        // A single slot goes straight to Pick over every accumulative perk, with no CanUpgrade
        // filter and no weights.
        if (count < 2)
        {
            random.Pick<PlayerPerk>(accumulativePerks, 1, list);
            return list;
        }

        // Chooses how many of the count slots are offered to accumulative perks.
        int accumulatedCount = random.Next(1,count+1);

        tempList.Clear();
        // When more than one accumulative slot is chosen, there is an even chance that one slot is
        // reserved for a perk the player already owns (level 1 or more).
        if(accumulatedCount > 1 && random.RollDice(0.5f))
        {
            foreach(PlayerPerk pp in accumulativePerks)
            {
                if(pp.CanUpgrade && pp.Level >= 1)
                {
                    // Weight is 1 + level/2: level 0 weighs 1, level 2 weighs 2, level 4 weighs 3.
                    tempList.Add(new KeyValuePair<float, PlayerPerk>(1f + (pp.Level / 2f), pp));
                }
            }
            if(tempList.Count > 0)
            {
                random.RandomSelect<PlayerPerk>(tempList, 1, false, list);
                accumulatedCount--;
                tempList.Clear();
            }
        }

        // Fills the remaining accumulative slots from every upgradable accumulative perk, using
        // the same weights.
        foreach (PlayerPerk pp in accumulativePerks)
        {
            if (pp.CanUpgrade)
            {
                tempList.Add(new KeyValuePair<float, PlayerPerk>(1f + (pp.Level / 2f), pp));
            }
        }

        random.RandomSelect<PlayerPerk>(tempList, accumulatedCount, false, list);

        // Counts what was actually picked, so shortfalls go to one-shot or reusable perks. For
        // example, count 3 with only one upgradable accumulative perk leaves 2 slots here.
        int remainingSlots = count - list.Count;

        tempList.Clear();
        foreach (PlayerPerk pp in oneShotReusablePerks)
        {
            if(pp.CanUpgrade)
            {
                // One-shot and reusable perks all weigh 1.
                tempList.Add(new KeyValuePair<float, PlayerPerk>(1f, pp));
            }
        }

        random.RandomSelect<PlayerPerk>(tempList, remainingSlots, false, list);

        return list;
    }

    /// <summary>
    /// Applies one upgrade at once and returns the perk. With limitChoices, it picks a weighted
    /// perk from the accumulative pool; otherwise it picks uniformly from every unlocked
    /// accumulative perk in PerkManager, adding it to the deck if missing. If the chosen branch
    /// finds nothing, it falls back to the one-shot and reusable perks.
    /// </summary>
    public PlayerPerk UpgradeSinglePerk(bool limitChoices)
    {
        tempList.Clear();
        if (limitChoices)
        {
            foreach (PlayerPerk pp in accumulativePerks)
            {
                if (pp.CanUpgrade)
                {
                    tempList.Add(new KeyValuePair<float, PlayerPerk>(1f + (pp.Level / 2f), pp));
                }
            }
            if (tempList.Count > 0)
            {
                PlayerPerk pp = random.RandomSelect<PlayerPerk>(tempList);
                UpgradePerk(pp);
                if (null != OnSinglePerkUpgraded)
                {
                    OnSinglePerkUpgraded(pp);
                }
                return pp;
            }
        }
        else
        {
            List<Perk> availablePerks = new List<Perk>();
            foreach(Perk p in PerkManager.Perks)
            {
                // Keeps accumulative, unlocked perks that are either not owned yet or still below
                // their cap.
                if(p.PerkCategory != PerkCategories.Accumulative) continue;
                if(!UnlockManager.Instance.IsUnlocked(p.Id)) continue;

                PlayerPerk pp = GetPerk(p.Id);
                if (pp != null && !pp.CanUpgrade) continue;

                availablePerks.Add(p);
            }

            if(availablePerks.Count > 0)
            {
                Perk p = random.PickOne<Perk>(availablePerks);
                // Returns the owned instance if there is one, so an existing level is kept and
                // raised.
                PlayerPerk pp = AddPerkToDeck(p.Id);

                UpgradePerk(pp);
                if(null != OnSinglePerkUpgraded)
                {
                    OnSinglePerkUpgraded(pp);
                }
                return pp;
            }
        }

        // Reached only when the chosen accumulative branch had no candidate.
        tempList.Clear();
        foreach (PlayerPerk pp in oneShotReusablePerks)
        {
            if (pp.CanUpgrade)
            {
                tempList.Add(new KeyValuePair<float, PlayerPerk>(1f, pp));
            }
        }

        // When tempList is empty this fallback has nothing to upgrade and returns null.
        if (tempList.Count == 0) return null;
        PlayerPerk ppselected = random.RandomSelect<PlayerPerk>(tempList);
        UpgradePerk(ppselected);
        if (null != OnSinglePerkUpgraded)
        {
            OnSinglePerkUpgraded(ppselected);
        }
        return ppselected;
    }

    /// <summary>
    /// Devuelve todas las habilidades acumulables del jugador.
    /// </summary>
    /// <returns></returns>
    public List<PlayerPerk> GetAccumulativePerks()
    {
        // Returns the live list, so changes made by the caller affect this object.
        return this.accumulativePerks;
    }

    /// <summary>
    /// Devuelve todas las habilidades pasivas del jugador.
    /// </summary>
    /// <returns></returns>
    public List<PlayerPerk> GetPassivePerks()
    {
        // Perks at level 0 are left out. Contains removes duplicates, because an accumulative
        // starting perk appears in both initialPerks and accumulativePerks.
        List<PlayerPerk> list = new List<PlayerPerk>();
        foreach (PlayerPerk pp in this.initialPerks)
        {
            if (pp.Level == 0) continue;
            if (!pp.Perk.IsPassive) continue;
            if (list.Contains(pp)) continue;
            list.Add(pp);
        }

        foreach (PlayerPerk pp in this.accumulativePerks)
        {
            if (pp.Level == 0) continue;
            if (!pp.Perk.IsPassive) continue;
            if (list.Contains(pp)) continue;
            list.Add(pp);
        }

        foreach (PlayerPerk pp in this.oneShotReusablePerks)
        {
            if (pp.Level == 0) continue;
            if (!pp.Perk.IsPassive) continue;
            if (list.Contains(pp)) continue;
            list.Add(pp);
        }

        return list;
    }

    /// <summary>
    /// Devuelve todos los efectos de santuario pasivos aplicados
    /// </summary>
    /// <returns></returns>
    public List<ShrineEffect> GetPassiveShrineEffects()
    {
        List<ShrineEffect> list = new List<ShrineEffect>();
        foreach (ShrineEffect se in this.shrineEffects)
        {
            if(se.IsPassive)
                list.Add(se);
        }

        return list;
    }

    /// <summary>
    /// Añade un perk a la baraja del jugador. Esto permite que un perk pueda ser cogido siendo que es un "Accumulative"
    /// </summary>
    /// <returns></returns>
    public PlayerPerk AddPerkToDeck(string perkId)
    {
        // Returns an already owned perk unchanged, looking in initialPerks first. An unknown id
        // gives null. A category other than the three handled is created and returned but stored
        // in no list.
        PlayerPerk finalPerk = GetPerk(perkId);
        if (finalPerk != null) return finalPerk;

        Perk p = PerkManager.GetPerk(perkId);
        if (p == null) return null;

        finalPerk = new PlayerPerk(p, this);

        switch (p.PerkCategory)
        {
            case PerkCategories.Accumulative:
                this.accumulativePerks.Add(finalPerk);
                break;
            case PerkCategories.OneShot:
            case PerkCategories.Reusable:
                this.oneShotReusablePerks.Add(finalPerk);
                break;
        }
        

        return finalPerk;
    }
    
    /// <summary>
    /// The perk goes only into initialPerks; Init later moves it into the accumulative pool if its
    /// category matches. These levels are not recorded in orderedPerks and raise no event.
    /// CanUpgrade uses whatever difficulty is stored when this runs.
    /// </summary>
    public void SetInitialPerk(string perkId, int initialLevel)
    {
        UnlockManager unlockManager = UnlockManager.Instance;
        Perk p = PerkManager.GetPerk(perkId);
        if (p == null) return;

        PlayerPerk pp = new PlayerPerk(p, this);
        this.initialPerks.Add(pp);
        for (int i = 0; i < initialLevel; i++)
            pp._Upgrade(false);
    }

    public void UpgradePerk(PlayerPerk pp)
    {
        this.UpgradePerk(pp, false);
    }

    /// <summary>
    /// The entry is appended before _Upgrade runs, whether or not the level then rises. Save writes
    /// every entry and Load replays each one.
    /// </summary>
    public void UpgradePerk(PlayerPerk pp, bool isLoading)
    {
        this.orderedPerks.Add(new OrderedModifier(pp));
        pp._Upgrade(isLoading);
        if (!isLoading && null != OnPerkUpgraded)
        {
            OnPerkUpgraded(pp);
        }
    }

    /// <summary>
    /// Only records the effect; it is not applied here. Load, by contrast, calls ApplyEffect(true)
    /// while replaying.
    /// </summary>
    public void AddShrineEffect(ShrineEffect effect)
    {
        this.shrineEffects.Add(effect);
        this.orderedPerks.Add(new OrderedModifier(effect));
    }

    /// <summary>
    /// Linear search through initial, then accumulative, then one-shot and reusable perks; the
    /// first id match wins.
    /// </summary>
    public PlayerPerk GetPerk(string id)
    {
        foreach (PlayerPerk pp in this.initialPerks)
        {
            if (pp.Id == id)
            {
                return pp;
            }
        }

        foreach (PlayerPerk pp in this.accumulativePerks)
        {
            if (pp.Id == id)
            {
                return pp;
            }
        }

        foreach (PlayerPerk pp in this.oneShotReusablePerks)
        {
            if (pp.Id == id)
            {
                return pp;
            }
        }

        return null;
    }

    /// <summary>
    /// initialPerkList is passed to each PickPerks call. Starting accumulative perks are appended
    /// after the picked ones, so their existing levels can keep being upgraded. Starting perks of
    /// other categories are not added to any pool.
    /// </summary>
    public void Init(GameDifficulty difficulty)
    {
        this.difficulty = difficulty;
        UnlockManager unlockManager = UnlockManager.Instance;
        List<Perk> initialPerkList = new List<Perk>();
        foreach (PlayerPerk pp in this.initialPerks)
        {
            initialPerkList.Add(pp.Perk);
        }

        List<Perk> finalList = new List<Perk>();
        PerkManager.PickPerks(PerkCategories.Accumulative, unlockManager, StageScript.Instance.IgnoreUnlockManager, initialPerkList, finalList);
        foreach (var p in finalList)
        {
            this.accumulativePerks.Add(new PlayerPerk(p, this));
        }
        foreach (PlayerPerk pp in this.initialPerks)
        {
            if (pp.PerkCategory == PerkCategories.Accumulative)
            {
                this.accumulativePerks.Add(pp);
            }
        }

        finalList.Clear();
        PerkManager.PickPerks(PerkCategories.OneShot, unlockManager, StageScript.Instance.IgnoreUnlockManager, initialPerkList, finalList);
        foreach (var p in finalList)
        {
            this.oneShotReusablePerks.Add(new PlayerPerk(p, this));
        }

        finalList.Clear();
        PerkManager.PickPerks(PerkCategories.Reusable, unlockManager, StageScript.Instance.IgnoreUnlockManager, initialPerkList, finalList);
        foreach (var p in finalList)
        {
            this.oneShotReusablePerks.Add(new PlayerPerk(p, this));
        }
    }
    
    /// <summary>
    /// Each perk id becomes an XML element name, so ids must be valid XML names. Levels are not
    /// stored; they are rebuilt from the Ordered list, whose "type" attribute holds the
    /// ModifierTypes integer.
    /// </summary>
    public void Save(XElement xe)
    {
        XElement xenode = new XElement("Accumulative");
        foreach (PlayerPerk pp in this.accumulativePerks)
        {
            XElement xchild = new XElement(pp.Id);
            xenode.Add(xchild);
        }
        xe.Add(xenode);

        xenode = new XElement("OneShotReusable");
        foreach (PlayerPerk pp in this.oneShotReusablePerks)
        {
            XElement xchild = new XElement(pp.Id);
            xenode.Add(xchild);
        }
        xe.Add(xenode);

        xenode = new XElement("Ordered");
        foreach(OrderedModifier om in this.orderedPerks)
        {
            string perkId;
            switch(om.Type)
            {
                case OrderedModifier.ModifierTypes.Perk:
                    perkId = om.Perk.Id;
                    break;
                case OrderedModifier.ModifierTypes.Shrine:
                    perkId = om.Effect.Id;
                    break;
                default:
                    perkId = om.Perk.Id;
                    break;
            }

            XElement xChild = new XElement(perkId);
            xChild.SetIntAttribute("type", (int)om.Type);
            xenode.Add(xChild);
        }
        xe.Add(xenode);

        xe.SetFloatAttribute("upgrades", this.perkUpgradesAvailable);
    }

    /// <summary>
    /// Rebuilds the pools from the saved ids, then replays the Ordered entries one level at a time
    /// with isLoading set, so no upgrade events fire. Entries in "Accumulative" reuse the starting
    /// perk with the same id, so its starting levels carry over.
    /// </summary>
    public void Load(XElement xe, GameDifficulty difficulty)
    {
        this.difficulty = difficulty;
        XElement xenode = xe.Element("Accumulative");
        foreach (var node in xenode.Elements())
        {
            string id = node.Name.LocalName;
            PlayerPerk pp = null;

            // FIX PERKS
            foreach (PlayerPerk p in this.initialPerks)
            {
                if (p.Id == id)
                {
                    pp = p;
                    break;
                }
            }

            if (pp == null)
            {
                pp = new PlayerPerk(PerkManager.GetPerk(id), this);
            }

            this.accumulativePerks.Add(pp);
        }

        xenode = xe.Element("OneShotReusable");
        foreach (var node in xenode.Elements())
        {
            string id = node.Name.LocalName;

            this.oneShotReusablePerks.Add(new PlayerPerk(PerkManager.GetPerk(id), this));
        }

        xenode = xe.Element("Ordered");
        foreach(var node in xenode.Elements())
        {
            // A node without a "type" attribute is treated as a perk.
            OrderedModifier.ModifierTypes modifierType = (OrderedModifier.ModifierTypes) node.ParseIntAttribute("type", (int) OrderedModifier.ModifierTypes.Perk);
            string id = node.Name.LocalName;
            switch (modifierType)
            {
                case OrderedModifier.ModifierTypes.Perk:
                    PlayerPerk pp = this.GetPerk(id);
                    // The perk must already be in a pool or in initialPerks, because GetPerk
                    // returns null otherwise.
                    pp._Upgrade(true);
                    this.orderedPerks.Add(new OrderedModifier(pp));
                    break;
                case OrderedModifier.ModifierTypes.Shrine:
                    ShrineEffect se = ShrineManager.GetEffect(id);
                    se.ApplyEffect(true);
                    this.shrineEffects.Add(se);
                    this.orderedPerks.Add(new OrderedModifier(se));
                    break;
                default:
                    break;
            }
        }

        // Assigned directly, so a saved value lower than the current one is still restored.
        this.perkUpgradesAvailable = xe.ParseFloatAttribute("upgrades");
    }

    /// <summary>
    /// Pairs a Perk definition with the level reached. It keeps a reference to its owner so
    /// CanUpgrade can read the difficulty.
    /// </summary>
    public class PlayerPerk
    {
        Perk perk;
        PlayerPerks playerPerks;
        int level;

        public PlayerPerk(Perk perk, PlayerPerks playerPerks)
        {
            this.level = 0;
            this.perk = perk;
            this.playerPerks = playerPerks;
        }

        public Perk Perk { get { return this.perk; } }
        public int Level { get { return this.level; } }

        public string Id { get { return this.perk.Id; } }

        /// <summary>
        /// OneShot can rise only from level 0. Accumulative can rise while below MaxPerkLevel: with
        /// a cap of 5, levels 0 to 4 can upgrade. Every other category has no limit.
        /// </summary>
        public bool CanUpgrade
        {
            get
            {
                switch (PerkCategory)
                {
                    case PerkCategories.OneShot:
                        return this.level <= 0; // If the perk can only be activated once
                    case PerkCategories.Accumulative:
                        return this.level < GameGlobals.MaxPerkLevel(playerPerks.difficulty); // So that we don't go over MaxLevel
                    default:
                        return true;
                }
            }
        }

        public PerkCategories PerkCategory
        {
            get { return perk.PerkCategory; }
        }

        /// <summary>
        /// Does nothing at the cap. Otherwise it passes the new level, so the first upgrade applies
        /// level 1.
        /// </summary>
        public void _Upgrade(bool isLoading)
        {
            if (!CanUpgrade) return;

            level++;
            perk.ApplyPerk(isLoading, level);
        }

    }

    /// <summary>
    /// Clase que se utiliza para guardar los perks y sus modificadores aplicados por el jugador en el orden en el que los va obteniendo.
    /// Sin esta lista no se puede calcular el valor de perks que se basan en los modificadores de otros,
    /// debido al orden de aplicación.
    /// </summary>
    private struct OrderedModifier
    {
        /// <summary>
        /// Exactly one of Effect or Perk is set, depending on Type.
        /// </summary>
        public ModifierTypes Type;
        public ShrineEffect Effect;
        public PlayerPerk Perk;

        public OrderedModifier(PlayerPerk perk)
        {
            this.Type = ModifierTypes.Perk;
            this.Perk = perk;
            this.Effect = null;
        }

        public OrderedModifier(ShrineEffect effect)
        {
            this.Type = ModifierTypes.Shrine;
            this.Effect = effect;
            this.Perk = null;
        }

        /// <summary>
        /// These integer values (Perk 0, Shrine 1) are written to and read from the saved "type"
        /// attribute, so reordering them changes what old saves mean.
        /// </summary>
        public enum ModifierTypes { 
            Perk,
            Shrine
        }
    }
}
