/*
 * Checks the numeric rules the jobs rest on: spawn bands, the spawn interval, combo steps, energy
 * limits, payouts after a continue, ad pacing, upgrade costs, and what saved values restore. Where
 * no command reaches a rule, the tests call GameManager's private CreateNextEnemy or read
 * actualTimeToNextEnemy by reflection, or call HitEnemyCorrect directly. Renaming those members
 * therefore breaks these tests at run time, not at compile time.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The rules that the jobs rest on.</summary>
public class RuleTests : GameTest
{
    /// <summary>
    /// Flags for the private instance members reached by reflection below.
    /// </summary>
    const BindingFlags hidden = BindingFlags.Instance | BindingFlags.NonPublic;

    [Fact]
    public void Spawns_follow_the_cumulative_chance_bands()
    {
        Launch();
        Run("play");
        // Calls the spawn method 2000 times directly, without waiting on the spawn timer, with the
        // random generator seeded at 7 by Launch.
        MethodInfo create = typeof(GameManager).GetMethod("CreateNextEnemy", hidden);
        for (int i = 0; i < 2000; i++)
        {
            create.Invoke(gm, null);
        }
        int Count(string name) => host.Creatures().Count(c => c.name == name + "(Clone)");
        // Rolls 0 to 99: 0-4 rare, 5-24 bee, 25-26 butterfly, the rest fireflies.
        Assert.InRange(Count("VagalumeRaro"), 80, 160);
        Assert.InRange(Count("Abelha"), 340, 460);
        Assert.InRange(Count("BorboletaMoney"), 20, 65);
        Assert.InRange(Count("Vagalume"), 1340, 1540);
        // Each firefly made raises numberOfVagalumesAlived, so the two counts match.
        Assert.Equal(Count("Vagalume"), GameManager.numberOfVagalumesAlived);
    }

    [Fact]
    public void The_spawn_interval_shortens_in_steps_as_points_rise_and_stays_pinned()
    {
        Launch();
        Run("play");
        FieldInfo interval = typeof(GameManager).GetField("actualTimeToNextEnemy", hidden);
        // Sets the points, runs one correct hit, which recomputes the interval, and reads the
        // private field.
        float After(int points)
        {
            GameManager.points = points;
            gm.HitEnemyCorrect();
            return (float)interval.GetValue(gm);
        }
        // The interval is 1.5 seconds up to at least 15000 points and shortens in steps to 0.15 by
        // 500000. Dropping back to 0 points then gives 0.25 rather than 1.5.
        Assert.Equal(1.5f, After(5000), 4);
        Assert.Equal(1.5f, After(15000), 4);
        Assert.Equal(0.95f, After(30000), 4);
        Assert.Equal(0.55f, After(100000), 4);
        Assert.Equal(0.15f, After(500000), 4);
        Assert.Equal(0.25f, After(0), 4);
    }

    [Fact]
    public void The_combo_steps_up_at_4_8_12_18_and_26_hits()
    {
        Launch();
        Run("play");
        // Each call counts one hit, and the array holds the combo after hits 1 to 26: 4 hits give
        // 2, 8 give 3, 12 give 4, 18 give 6 and 26 give 8.
        int[] combos = Enumerable.Range(0, 26).Select(_ =>
        {
            gm.HitEnemyCorrect();
            return GameManager.comboValue;
        }).ToArray();
        Assert.Equal(new[] { 1, 1, 1, 2, 2, 2, 2, 3, 3, 3, 3, 4, 4, 4, 4, 4, 4, 6, 6, 6, 6, 6, 6, 6, 6, 8 }, combos);
        Assert.Equal("x8", gm.comboTxt.text);
    }

    [Fact]
    public void Energy_is_kept_within_zero_and_its_maximum_and_the_run_ends_at_zero()
    {
        Launch("maxEnergy 150");
        Run("play");
        // 500 is clamped to the saved maximum of 150, and the bar is full.
        GameManager.energy = 500;
        Run("wait 0.02");
        Assert.Equal((150f, 1f), (GameManager.energy, gm.energyBar.fillAmount));
        Spawn(gm.enemyVagalume1);
        // One firefly drains 5 a second, so 0.1 over 0.02 seconds takes 0.01 below zero. Energy is
        // clamped to 0 in that frame, and the run ends only in the next one.
        GameManager.energy = 0.01f;
        Run("wait 0.02");
        Assert.Equal((0f, "000"), (GameManager.energy, gm.energyTxt.text));
        Assert.True(gm.gamePlaying);
        Run("wait 0.02");
        Assert.True(gm.popUpFinal.activeSelf && !gm.gamePlaying);
    }

    [Fact]
    public void Quitting_after_a_continue_pays_only_the_difference()
    {
        Launch();
        Run("play");
        GameManager.points = 1234;
        GameManager.energy = 0;
        // The first end pays 1234 / 100 = 12 coins; quitting at 2000 points pays the other 8, for
        // 20 in all.
        Run("wait 0.6", "continue");
        GameManager.points = 2000;
        Run("quit");
        Assert.Equal(20, PlayerPrefs.GetInt("coins"));
    }

    [Fact]
    public void An_interstitial_is_asked_for_every_second_finished_run_and_a_continue_restarts_the_count()
    {
        Launch();
        string End()
        {
            GameManager.energy = 0;
            return host.Do("wait 0.6");
        }
        Run("play");
        // The first finished run requests no interstitial, the second does and the third does not.
        // A run ended again after a continue does not request one either.
        Assert.DoesNotContain("interstitial", End());
        Run("menu", "play");
        Assert.Contains("> ad: interstitial requested", End());
        Run("menu", "play");
        Assert.DoesNotContain("interstitial", End());
        Run("continue");
        Assert.DoesNotContain("interstitial", End());
    }

    [Fact]
    public void Each_upgrade_is_walked_to_max_at_its_shown_costs()
    {
        Launch("coins 1000000");
        Run("upgrades");
        // tiers is the number of buys that takes each slot to MAX, and spent is their total cost.
        // Each buy must take exactly the cost shown in the slot's text.
        int[] tiers = { 5, 5, 8, 6, 18 }, spent = { 19100, 11400, 44350, 21600, 239800 };
        for (int slot = 0; slot < 5; slot++)
        {
            int before = GameManager.coins;
            for (int tier = 0; tier < tiers[slot]; tier++)
            {
                int coins = GameManager.coins, cost = int.Parse(save.buyUpgradesTxts[slot].text);
                Run("buy " + slot);
                Assert.Equal(coins - cost, GameManager.coins);
            }
            Assert.Equal(spent[slot], before - GameManager.coins);
            Assert.Equal(("MAX", "MAX", false), (save.buyUpgradesTxts[slot].text, save.nextValueTxts[slot].text, save.buyUpgradesBtns[slot].interactable));
        }
        // At MAX both chances are 10%, the heal is 100, the points are 200 and the maximum energy
        // is 1000, and all are saved.
        Assert.Equal(("10%", "10%", "100", "200", "1000"), (save.actualValueTxts[0].text, save.actualValueTxts[1].text, save.actualValueTxts[2].text, save.actualValueTxts[3].text, save.actualValueTxts[4].text));
        Assert.Equal((10f, 10f, 100, 200, 1000), (PlayerPrefs.GetFloat("chanceToVagalumeRaro"), PlayerPrefs.GetFloat("chanceToAbelha"), PlayerPrefs.GetInt("vagalumeRaroHealValue"), PlayerPrefs.GetInt("vagalumePoints"), PlayerPrefs.GetInt("maxEnergy")));
        Assert.False(save.upgradeBtnIntro.GetComponent<Animator>().enabled);
    }

    [Fact]
    public void Saved_values_rebuild_the_upgrade_tiers_and_enable_only_what_is_affordable()
    {
        // 3500 coins buy only slot 1, whose next tier costs exactly 3500. Slots 2 and 3 cost 4000,
        // and slots 0 and 4 are at MAX.
        Launch("chanceToVagalumeRaro 10", "chanceToAbelha 14", "vagalumeRaroHealValue 50", "vagalumePoints 125", "maxEnergy 1000", "coins 3500");
        string[] Slot(int i) => new[] { save.actualValueTxts[i].text, save.nextValueTxts[i].text, save.buyUpgradesTxts[i].text };
        Assert.Equal(new[] { "10%", "MAX", "MAX" }, Slot(0));
        Assert.Equal(new[] { "14%", "12%", "3500" }, Slot(1));
        Assert.Equal(new[] { "50", "60", "4000" }, Slot(2));
        Assert.Equal(new[] { "125", "150", "4000" }, Slot(3));
        Assert.Equal(new[] { "1000", "MAX", "MAX" }, Slot(4));
        Assert.Equal(new[] { false, true, false, false, false }, save.buyUpgradesBtns.Select(b => b.interactable));
        Assert.Equal(("+50", "+125", "1000"), (save.vagalumeRaroHealTxtAnim.text, save.vagalumePointsTxtAnim.text, save.maxEnergyTxtAnim.text));
        Assert.True(save.upgradeBtnIntro.GetComponent<Animator>().enabled);
    }

    [Fact]
    public void Taps_while_paused_or_after_the_run_do_nothing()
    {
        Launch();
        Run("play");
        GameObject firefly = Spawn(gm.enemyVagalume1), bee = Spawn(gm.enemyAbelha);
        Run("pause");
        float energy = GameManager.energy;
        // Taps during pause change neither points nor energy nor the sting state, and both
        // creatures stay.
        Tap(firefly);
        Tap(bee);
        Assert.Equal((0, energy, false), (GameManager.points, GameManager.energy, gm.menininhoPicado));
        Assert.Contains(firefly, host.Creatures());
        Assert.Contains(bee, host.Creatures());
        Run("resume");
        // Once the run ends at zero energy, a tap on the firefly scores nothing and leaves it in
        // place.
        GameManager.energy = 0;
        Run("wait 0.02");
        Tap(firefly);
        Assert.Equal(0, GameManager.points);
        Assert.Contains(firefly, host.Creatures());
    }
}
