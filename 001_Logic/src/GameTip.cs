/*
 * Fills its label with either a random player statistic or the next localized game tip. Tips are
 * counted once from consecutive GameTip0, GameTip1, ... keys. They are dealt from a shuffled
 * shared list, so every tip appears once before any repeats. Awake rolls a half chance for a
 * statistic and falls back to a tip when the chosen statistic has nothing to show.
 */
using Logic.CharacterClasses;
using Logic.Perks;
using Lorrevia;
using Lorrevia.Utils;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UILabel))]
class GameTip : MonoBehaviour {

  enum LoadStats {
    TotalKills,
    GamesPlayed,
    WeaponAccuracy,
    WeaponKills,
    TotalShots,
    EnemyKills,
    PerkRatio,
    TreasuresOpen,
    /// <summary>
    /// Count only sizes the random pick and is never chosen itself, because Next(Count) returns
    /// values below it.
    /// </summary>
    Count,
  }

  private static int totalTips;
  private static List<int> remainingTips;

  static GameTip() {
    totalTips = 0;

    // Counting stops at the first missing key, so a gap in the numbering hides every later tip.
    while (Localization.Exists("GameTip" + totalTips.ToString())) {
      totalTips++;
    }

    remainingTips = new List<int>(totalTips);
    
    for (int i = 0; i < totalTips; i++) {
      remainingTips.Add(i);
    }

    GameMath.Shuffle(remainingTips);
  }

  private static int GetNextTip() {
    // Refills with all indices and reshuffles once the list is empty, which starts a new round.
    if (remainingTips.Count == 0) {
      for (int i = 0; i < totalTips; i++) {
        remainingTips.Add(i);
      }

      GameMath.Shuffle(remainingTips);
    }

    // Takes from the end so removal does not shift the remaining items.
    var tip = remainingTips[remainingTips.Count - 1];
    remainingTips.RemoveAt(remainingTips.Count - 1);

    return tip;
  }

  private string GetTip() {
    return Localization.Get("GameTip" + GetNextTip().ToString());
  }

  bool CheckStat(out string text) {
    text = string.Empty;

    // Each statistic is equally likely. When the chosen one is empty the caller shows a tip
    // instead of trying another statistic.
    var stat = (LoadStats)GameMath.Random.Next((int)LoadStats.Count);
    switch (stat) {
      case LoadStats.GamesPlayed:
        if (GameStats.GetGamesPlayed() > 1) {
          text = string.Format(Localization.Get("StatGamesPlayed"), GameStats.GetGamesPlayed());
          return true;
        }
        return false;

      case LoadStats.TotalKills:
        var kills = GameStats.GetTotalKills();
        if (kills > 1) {
          text = string.Format(Localization.Get("StatTotalKills"), kills);
          return true;
        }
        return false;

      case LoadStats.TotalShots:
        var shots = GameStats.GetTotalShots();
        if (shots > 1) {
          text = string.Format(Localization.Get("StatTotalShots"), shots);
          return true;
        }
        return false;

      case LoadStats.WeaponAccuracy:
        // Next(4) picks one of the first four weapon category values.
        var weaponCategory = (WeaponCategories)GameMath.Random.Next(4);
        var weapon = WeaponDefinitionManager.GetWeapon(weaponCategory, UnlockManager.Instance, false);

        var accuracy = GameStats.GetWeaponAccuracy(weapon.Id);
        if (accuracy > 0f) {
          text = string.Format(
            Localization.Get("StatWeaponAccuracy"),
            Localization.Get(weapon.Id),
            GameMath.FloatToString(accuracy * 100f, "0.##"));
          return true;
        }
        return false;

      case LoadStats.WeaponKills:
        var weaponCategory2 = (WeaponCategories)GameMath.Random.Next(4);
        var weapon2 = WeaponDefinitionManager.GetWeapon(weaponCategory2, UnlockManager.Instance, false);

        var weaponKills = GameStats.GetWeaponKills(weapon2.Id);
        if (weaponKills > 0) {
          text = string.Format(
            Localization.Get("StatWeaponKills"),
            Localization.Get(weapon2.Id),
            GameMath.IntToString(weaponKills, "#,0"));
          return true;
        }
        return false;

      case LoadStats.EnemyKills:
        var enemy = GameMath.PickOne(EnemyDefinitionManager.EnemyList);
        // Enemies in the NoSpawn category give no statistic, so a tip is shown instead.
        if (enemy.Category == EnemyCategories.NoSpawn) {
          return false;
        }

        var enemyKills = GameStats.GetEnemyDeaths(enemy.Id);
        if (enemyKills > 0) {
          text = string.Format(
            Localization.Get("StatEnemyDeaths"),
            Localization.Get("Enemy" + enemy.Id),
            GameMath.IntToString(enemyKills, "#,0"));
          return true;
        }
        return false;

      case LoadStats.PerkRatio:
        var perk = GameMath.PickOne(PerkManager.Perks);

        int offeredCount, selectedCount;
        GameStats.GetPerkStats(perk.Id, out offeredCount, out selectedCount);

        // Both counts must be above zero; for example, 3 picks out of 8 offers shows 37.5.
        if (selectedCount > 0 && offeredCount > 0) {
          text = string.Format(
            Localization.Get("StatPerk"),
            Localization.Get(perk.Id),
            GameMath.FloatToString((float)selectedCount / (float)offeredCount * 100f, "0.##"));
          return true;
        }
        return false;

      case LoadStats.TreasuresOpen:
        var treasures = GameStats.GetTreasuresOpened();
        if (treasures > 0) {
          text = string.Format(
            Localization.Get("StatTreasuresOpened"),
            GameMath.IntToString(treasures, "#,0"));
          return true;
        }
        return false;

      default:
        return false;
    }
  }

  void Awake() {
    bool stat = GameMath.Random.RollDice(.5f);
    string tip;

    if (stat) {
      if (!CheckStat(out tip)) {
        tip = GetTip();
      }
    }
    else {
      tip = GetTip();
    }

    GetComponent<UILabel>().text = tip;
  }
}
