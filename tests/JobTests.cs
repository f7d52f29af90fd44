/*
 * Drives the game end to end through the host's text commands, with one test for each job. Every
 * test starts from a fresh Launch, optionally with saved PlayerPrefs lines. It forces the next
 * creature with Spawn and acts through Tap, named buttons and timed waits. It then checks
 * GameManager's statics, fields of the scene's managers, and clones found by name. A command's
 * output comes back as text, so side effects the host reports, such as "> vibrate" or "> sound
 * win", are checked with Contains.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a job of shared/jobs.md, in its order, through the host's commands.</summary>
public class JobTests : GameTest
{
    [Fact]
    public void Launch_loads_saved_settings_and_alternates_the_title_animations()
    {
        // Each saved line is a key and a value, giving a muted start, a high score of 1200, two
        // spawn chances, two upgrade values, a maximum energy of 200 and 321 coins.
        Launch("Mute 1", "HighScore 1200", "chanceToVagalumeRaro 7", "chanceToAbelha 16", "vagalumeRaroHealValue 40", "vagalumePoints 75", "maxEnergy 200", "coins 321");
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal(save.muteSprites[1], save.muteImg2.sprite);
        Assert.Equal((7f, 16f, 40, 75, 200, 321), (GameManager.chanceToVagalumeRaro, GameManager.chanceToAbelha, GameManager.vagalumeRaroHealValue, GameManager.vagalumePoints, GameManager.maxEnergy, GameManager.coins));
        Assert.Equal(("1200", "321"), (gm.highscoreValueTxt.text, save.coinsValue.text));
        Assert.True(gm.intro.activeSelf && gm.menininho[0].activeSelf && !gm.menininho[1].activeSelf && !gm.gameScreen.activeSelf);
        // The first title animation is expected after about a second. The later waits land at 8.1
        // and 14.1 seconds, by which time the second animation has replaced the first and the
        // first has then come back.
        Run("wait 1.1");
        Assert.Single(Named("TitleAnim1(Clone)"));
        Run("wait 7");
        Assert.Single(Named("TitleAnim2(Clone)"));
        Run("wait 6");
        Assert.Single(Named("TitleAnim1(Clone)"));
        Assert.Empty(Named("TitleAnim2(Clone)"));
    }

    [Fact]
    public void StartGame_resets_the_run_and_shows_the_game()
    {
        Launch();
        Run("play");
        // A rare tap and a live firefly push points, combo, hits and the firefly count above their
        // start values, so the reset after pause, menu and play is really exercised.
        Tap(Spawn(gm.enemyVagalumeRaro));
        Spawn(gm.enemyVagalume1);
        Run("pause", "menu", "play");
        Assert.True(gm.gamePlaying && gm.gameScreen.activeSelf && gm.canvasGameBackground.activeSelf && gm.canvasBackgroundFront.activeSelf && !gm.intro.activeSelf);
        Assert.Equal((0, 1, 0, 0, 100f), (GameManager.points, GameManager.comboValue, gm.consecutiveHits, GameManager.numberOfVagalumesAlived, GameManager.energy));
        Assert.Empty(host.Creatures());
        Assert.Equal("0", gm.vagalumesRarosTxt.text);
        AudioSource music = gm.gameScreen.GetComponent<AudioSource>();
        // The run's music is one of the game sounds and starts at pitch 0.85; the tapping test
        // shows it rising with the points.
        Assert.Contains(music.clip, gm.gamesSound);
        Assert.Equal(0.85f, music.pitch);
    }

    [Fact]
    public void Fireflies_appear_within_the_bounds_and_each_drains_five_energy_a_second()
    {
        Launch();
        Run("play");
        Vector3 at = Spawn(gm.enemyVagalume1).transform.position;
        // Spawn makes this second creature a firefly too, so two fireflies drain together: 2 × 5 a
        // second over one second is the 10 expected below.
        Spawn(gm.enemyVagalume1);
        Assert.InRange(at.x, -7, 7);
        Assert.InRange(at.y, -3, 3);
        float energy = GameManager.energy;
        Run("wait 1");
        Assert.Equal(energy - 10, GameManager.energy, 2);
        // With the default maximum of 100, the bar fill is energy / 100. The text shows energy
        // with three digits, so 90 reads "090".
        Assert.Equal(GameManager.energy / 100, gm.energyBar.fillAmount, 4);
        Assert.Equal(GameManager.energy.ToString("000"), gm.energyTxt.text);
    }

    [Fact]
    public void Tapping_a_firefly_scores_its_points_times_the_combo()
    {
        Launch();
        Run("play");
        // Four taps at combo 1 give 4 × 50 = 200. The fourth hit raises the combo to 2, so the
        // fifth tap scores 50 × 2 = 100, which the "+100" text shows.
        for (int i = 0; i < 4; i++)
        {
            Tap(Spawn(gm.enemyVagalume1));
        }
        Assert.Equal((200, 2, "x2"), (GameManager.points, GameManager.comboValue, gm.comboTxt.text));
        Tap(Spawn(gm.enemyVagalume1));
        Assert.Equal((300, "300", 0), (GameManager.points, gm.pointsTxt.text, GameManager.numberOfVagalumesAlived));
        GameObject floating = Named("PointsVagalume(Clone)").Single();
        Assert.Equal("+100", floating.GetComponent<Text>().text);
        Assert.Equal(gm.gameScreen.transform, floating.transform.parent);
        // After the fifth tap, the click pitch is expected at 1 + 2/12, and the music at its 0.85
        // start plus 300 points / 1,000,000.
        Assert.Equal(1 + 2 / 12f, Named("ClickEffect(Clone)").Single().GetComponent<AudioSource>().pitch, 4);
        Assert.Equal(0.85f + 300 / 1000000f, gm.gameScreen.GetComponent<AudioSource>().pitch, 5);
    }

    [Fact]
    public void Tapping_a_rare_firefly_heals_and_cheers_the_boy_and_untapped_it_leaves()
    {
        Launch();
        Run("play");
        GameObject rare = Spawn(gm.enemyVagalumeRaro);
        // Energy is lowered first so that the heal is visible: 50 plus the default heal of 20
        // gives 70, matching the "+20" text.
        GameManager.energy = 50;
        Tap(rare);
        // The rare hit counts 7 toward the combo, so its 250 points are doubled.
        Assert.Equal((500, 70f, 1), (GameManager.points, GameManager.energy, gm.numberOfVagalumesRaros));
        Assert.True(gm.menininho[1].activeSelf && !gm.menininho[0].activeSelf);
        Assert.True(Named("VagalumeRaroEffect(Clone)").Single().GetComponent<ParticleEffectController>().vagalumeRaro);
        Text floating = Named("PointsRaro(Clone)").Single().GetComponent<Text>();
        Assert.Equal(("+20", 0f, 1f, 1f), (floating.text, floating.color.r, floating.color.g, floating.color.b));
        // The cheering boy frame replaces the idle one and switches back within 0.8 seconds.
        Run("wait 0.8");
        Assert.True(gm.menininho[0].activeSelf && !gm.menininho[1].activeSelf);
        // A rare firefly left alone is expected to be gone about a second after it appears.
        GameObject untapped = Spawn(gm.enemyVagalumeRaro);
        Run("wait 1.05");
        Assert.DoesNotContain(untapped, host.Creatures());
    }

    [Fact]
    public void Tapping_a_bee_stings_the_boy_for_two_seconds_from_the_last_bee()
    {
        Launch();
        Run("play");
        // Starting at 9950, the firefly's 50 points bring the score to 10000 before the bees come.
        GameManager.points = 9950;
        Tap(Spawn(gm.enemyVagalume1));
        // 10000 points: a creature a second from now on.
        GameObject first = Spawn(gm.enemyAbelha);
        float energy = GameManager.energy;
        // The host reports the phone vibration as a line of the tap's output.
        Assert.Contains("> vibrate", Tap(first));
        // A bee costs 30 energy, breaks the combo and shows the stung boy frame.
        Assert.Equal((energy - 30, 1, 0), (GameManager.energy, GameManager.comboValue, gm.consecutiveHits));
        Assert.True(gm.menininho[2].activeSelf && gm.menininhoPicado);
        Assert.Single(Named("CrackedScreen(Clone)"));
        GameObject sting = Named("PointsAbelha(Clone)").Single();
        Text text = sting.GetComponent<Text>();
        Assert.Equal(("-30", 1f, 0f, 0f), (text.text, text.color.r, text.color.g, text.color.b));
        // The first sting text's height and the path layer's offset are kept for comparison after
        // the second bee.
        float y = sting.transform.position.y;
        Vector2 path = host.scene.background.backgroundCaminho.GetComponent<Image>().material.mainTextureOffset;

        // A second sting is expected to leave the first "-30" text lower and to restart the
        // two-second sting. At 1.5 seconds the boy is still stung and the path has not scrolled;
        // only by 2.05 seconds is he back.
        Tap(Spawn(gm.enemyAbelha));
        Assert.True(sting.transform.position.y < y);
        Run("wait 1.5");
        Assert.True(gm.menininho[2].activeSelf && gm.menininhoPicado);
        Assert.Equal(path.x, host.scene.background.backgroundCaminho.GetComponent<Image>().material.mainTextureOffset.x);
        Run("wait 0.55");
        Assert.True(gm.menininho[0].activeSelf && !gm.menininho[2].activeSelf && !gm.menininhoPicado);

        // An untapped bee is expected to leave within about three seconds.
        GameObject untapped = Spawn(gm.enemyAbelha);
        Run("wait 3.05");
        Assert.DoesNotContain(untapped, host.Creatures());
    }

    [Fact]
    public void Tapping_a_butterfly_pays_ten_coins_a_tap_and_its_effect_flies_when_it_ends()
    {
        Launch();
        Run("play");
        GameObject butterfly = Spawn(gm.enemyBorboletaMoney);
        // Each tap adds 10 to actualCoins, which vagalumesRarosTxt shows, and leaves its own
        // yellow "+10" text, so two taps give 20 and two texts.
        Tap(butterfly);
        Tap(butterfly);
        Assert.Equal((20, "20"), (gm.actualCoins, gm.vagalumesRarosTxt.text));
        GameObject[] texts = Named("PointsBorboleta(Clone)");
        Assert.Equal(2, texts.Length);
        Assert.All(texts.Select(t => t.GetComponent<Text>()), t => Assert.Equal(("+10", 1f, 1f, 0f), (t.text, t.color.r, t.color.g, t.color.b)));
        // The butterfly's effect appears only when the butterfly leaves, about five seconds after
        // spawning, and then moves toward coinObj.
        Assert.Empty(Named("BorboletaEffect(Clone)"));
        Run("wait 5");
        Assert.DoesNotContain(butterfly, host.Creatures());
        GameObject effect = Named("BorboletaEffect(Clone)").Single();
        Assert.True(effect.GetComponent<ParticleEffectController>().borboleta);
        float distance = Distance(effect.transform.position, save.coinObj.transform.position);
        Run("wait 0.8");
        Assert.True(Distance(effect.transform.position, save.coinObj.transform.position) < distance);
    }

    [Fact]
    public void A_miss_breaks_the_combo()
    {
        Launch();
        Run("play");
        Tap(Spawn(gm.enemyVagalumeRaro));
        Assert.Equal((3, "x3"), (GameManager.comboValue, gm.comboTxt.text));
        Run("miss");
        Assert.Equal((1, 0, ""), (GameManager.comboValue, gm.consecutiveHits, gm.comboTxt.text));
    }

    /// <summary>
    /// Moves mover onto target and lets 0.05 seconds pass so their contact is handled; mover is
    /// returned for the later checks.
    /// </summary>
    GameObject Touch(GameObject mover, GameObject target)
    {
        mover.transform.position = target.transform.position;
        Run("wait 0.05");
        return mover;
    }

    [Fact]
    public void A_butterfly_eats_fireflies_and_a_firefly_drives_a_bee_away()
    {
        Launch();
        Run("play");
        // Reaching 10000 points first gives the faster spawns, as in the bee test.
        GameManager.points = 9950;
        Tap(Spawn(gm.enemyVagalume1));
        GameObject butterfly = Spawn(gm.enemyBorboletaMoney);
        // A rare firefly eaten by the butterfly counts as caught: one rare, and consecutiveHits
        // rises from 1 after the first firefly to 9.
        GameObject rare = Touch(Spawn(gm.enemyVagalumeRaro), butterfly);
        Assert.Equal((1, 9), (gm.numberOfVagalumesRaros, gm.consecutiveHits));
        GameObject firefly = Touch(Spawn(gm.enemyVagalume1), butterfly);
        Assert.Equal(0, GameManager.numberOfVagalumesAlived);
        GameObject bee = Spawn(gm.enemyAbelha);
        // A firefly touching the bee is expected to remove the bee, while the butterfly that ate
        // two fireflies stays.
        Touch(Spawn(gm.enemyVagalume1), bee);
        Assert.Contains(butterfly, host.Creatures());
        Assert.DoesNotContain(rare, host.Creatures());
        Assert.DoesNotContain(firefly, host.Creatures());
        Assert.DoesNotContain(bee, host.Creatures());
    }

    [Fact]
    public void The_run_ends_at_zero_energy_with_the_score_the_coins_and_the_final_popup()
    {
        // 1234 points pay 1234 / 100 = 12 coins, so 90 becomes 102, and 1234 beats the saved high
        // score of 1000.
        Launch("HighScore 1000", "coins 90");
        Run("play");
        GameManager.points = 1234;
        GameManager.energy = 0;
        Assert.Contains("> sound win", host.Do("wait 0.02"));
        Assert.True(gm.popUpFinal.activeSelf && gm.newScore.activeSelf && !gm.gamePlaying);
        Assert.Equal((1234, 102), (PlayerPrefs.GetInt("HighScore"), PlayerPrefs.GetInt("coins")));
        Assert.Equal(("102", "1234"), (gm.coinsTxt.text, gm.highscoreValuePopUpFinal.text));
        Assert.True(save.upgradeBtnPopUpfinal.GetComponent<Animator>().enabled);
        // The host answers "no such button" at first, so the popup's menu button only becomes
        // available after a short delay.
        Assert.Contains("no such button", host.Do("menu"));
        Run("wait 0.5", "menu");
        Assert.True(gm.intro.activeSelf);
    }

    [Fact]
    public void Continue_once_refills_the_energy_and_the_next_end_pays_only_the_difference()
    {
        Launch();
        Run("play");
        Spawn(gm.enemyVagalume1);
        GameManager.points = 1234;
        GameManager.energy = 0;
        // Waiting 0.6 seconds ends the run, and 1234 points pay 12 coins.
        Run("wait 0.6");
        Assert.Equal(12, GameManager.coins);
        // Continue requests a rewarded video and resumes the run at full energy with no creatures.
        Assert.Contains("> ad: rewarded video requested", host.Do("continue"));
        Assert.True(gm.gamePlaying && !gm.popUpFinal.activeSelf);
        Assert.Equal(100, GameManager.energy);
        Assert.Empty(host.Creatures());
        // 2000 points are worth 20 coins, but only 8 more are added because 12 were paid at the
        // first end. A second continue is not offered.
        GameManager.points = 2000;
        GameManager.energy = 0;
        Run("wait 0.6");
        Assert.Equal(20, GameManager.coins);
        Assert.Contains("no such button", host.Do("continue"));
    }

    [Fact]
    public void Escape_pauses_and_resume_starts_time_again()
    {
        Launch();
        Run("play");
        Spawn(gm.enemyVagalume1);
        Run("esc");
        Assert.True(gm.gamePaused && gm.pausePopUp.activeSelf);
        // Escape sets the time scale to 0, so a one-second wait drains nothing. Resume restores 1,
        // and draining starts again.
        Assert.Equal(0, Time.timeScale);
        float energy = GameManager.energy;
        Run("wait 1");
        Assert.Equal(energy, GameManager.energy);
        Run("resume");
        Assert.False(gm.gamePaused || gm.pausePopUp.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.True(GameManager.energy < energy);
        // The pause button gives the same paused state as escape.
        Run("pause");
        Assert.True(gm.gamePaused);
    }

    [Fact]
    public void Menu_goes_back_to_the_title_from_pause_and_from_the_final_popup()
    {
        Launch();
        // Going to the menu from the pause popup also sets the time scale back to 1.
        Run("play", "pause", "menu");
        Assert.True(gm.intro.activeSelf && !gm.gameScreen.activeSelf && !gm.gamePlaying && !gm.gamePaused);
        Assert.Equal(1, Time.timeScale);
        Run("play");
        GameManager.points = 300;
        GameManager.energy = 0;
        // A run ended with 300 points puts 300 on the title's high score, since the fresh file
        // holds none.
        Run("wait 0.6", "menu");
        Assert.True(gm.intro.activeSelf && !gm.popUpFinal.activeSelf && !gm.gameScreen.activeSelf);
        Assert.Equal("300", gm.highscoreValueTxt.text);
    }

    [Fact]
    public void An_upgrade_is_bought_saved_and_the_screen_refreshed()
    {
        // With 150 coins, slot 4 (maximum energy) costs 100, raising 100 to 150 and leaving 50
        // coins. Its next tier costs 500 for 200. Fifty coins afford no slot, so every buy button
        // and the title's upgrade animation switch off.
        Launch("coins 150");
        Run("upgrades");
        Assert.True(save.popUpUpgrades.activeSelf);
        // Opening the upgrades moves the coin counter to the x of the object tagged CoinPos.
        Assert.Equal(GameObject.FindWithTag("CoinPos").transform.position.x, save.coinObj.transform.position.x);
        Assert.True(save.upgradeBtnIntro.GetComponent<Animator>().enabled);
        Assert.Equal(("100", "5%", "6%"), (save.buyUpgradesTxts[0].text, save.actualValueTxts[0].text, save.nextValueTxts[0].text));
        Run("buy 4");
        Assert.Equal((150, 50, "50"), (GameManager.maxEnergy, GameManager.coins, save.coinsValue.text));
        Assert.Equal((150, 50), (PlayerPrefs.GetInt("maxEnergy"), PlayerPrefs.GetInt("coins")));
        Assert.Equal(("500", "150", "200", "150"), (save.buyUpgradesTxts[4].text, save.actualValueTxts[4].text, save.nextValueTxts[4].text, save.maxEnergyTxtAnim.text));
        Assert.All(save.buyUpgradesBtns, b => Assert.False(b.interactable));
        Assert.False(save.upgradeBtnIntro.GetComponent<Animator>().enabled);
        // The host finds no button for a buy that is not interactable.
        Assert.Contains("no such button", host.Do("buy 0"));
        Run("back");
        Assert.False(save.popUpUpgrades.activeSelf);
    }

    [Fact]
    public void Sound_is_switched_from_the_title_and_from_the_game_and_saved()
    {
        Launch();
        // The title's mute sets the volume to 0, saves Mute 1 and shows the second sprite; the
        // in-game mute then undoes all three.
        Run("mute-title");
        Assert.Equal((0f, 1, save.muteSprites[1]), (AudioListener.volume, PlayerPrefs.GetInt("Mute"), save.muteImg2.sprite));
        Run("play", "mute");
        Assert.Equal((1f, 0, save.muteSprites[0]), (AudioListener.volume, PlayerPrefs.GetInt("Mute"), save.muteImg.sprite));
    }

    [Fact]
    public void The_background_scrolls_toward_the_points_with_parallax_and_stops_when_paused()
    {
        Launch();
        Run("play");
        // After one second the path layer has scrolled. The front layer moves 1.25 times as far
        // and the back layer 1 / 1.25 as far.
        GameManager.points = 1000;
        Run("wait 1");
        BackgroundController background = host.scene.background;
        Vector2 Offset(GameObject layer) => layer.GetComponent<Image>().material.mainTextureOffset;
        float path = Offset(background.backgroundCaminho).x;
        Assert.True(path > 0);
        Assert.Equal(path * 1.25f, Offset(background.backgroundFront).x, 5);
        Assert.Equal(path / 1.25f, Offset(background.backgroundTras).x, 5);
        // The walked distance moves toward the 1000 points but does not reach them in one second.
        Assert.True(background.distanceWalked > 0 && background.distanceWalked < 1000);
        float sky = Offset(background.backgroundCeu).y;
        Assert.True(sky > 0.5f);
        // The light's x angle follows the sky offset at 360 degrees per unit, shifted by 180 and
        // wrapped: an offset of 0.6 gives (216 + 180) % 360 = 36.
        Assert.Equal((sky * 360 + 180) % 360, background.direcionalLight.transform.rotation.eulerAngles.x, 2);
        // While the game is paused, the path offset does not move.
        Run("pause", "wait 1");
        Assert.Equal(path, Offset(background.backgroundCaminho).x, 6);
    }

    [Fact]
    public void A_floating_score_text_rises_fades_and_goes()
    {
        Launch();
        Run("play");
        Tap(Spawn(gm.enemyVagalume1));
        GameObject floating = Named("PointsVagalume(Clone)").Single();
        // The text rises and fades: after 0.5 seconds it is green with alpha between 0.5 and 0.65,
        // and after 1.4 seconds in all it is gone.
        float y = floating.transform.position.y;
        Run("wait 0.5");
        Color color = floating.GetComponent<Text>().color;
        Assert.Equal((0f, 1f, 0f), (color.r, color.g, color.b));
        Assert.InRange(color.a, 0.5f, 0.65f);
        Assert.True(floating.transform.position.y > y);
        Run("wait 0.9");
        Assert.Empty(Named("PointsVagalume(Clone)"));
    }

    [Fact]
    public void An_effect_waits_then_flies_to_the_energy_counter_and_goes_after_one_and_a_half_seconds()
    {
        Launch();
        Run("play");
        Tap(Spawn(gm.enemyVagalumeRaro));
        GameObject effect = Named("VagalumeRaroEffect(Clone)").Single();
        // The effect holds still for at least 0.25 seconds, then moves toward the energy text, and
        // is gone by 1.55 seconds.
        Vector3 target = gm.energyTxt.transform.position;
        float distance = Distance(effect.transform.position, target);
        Run("wait 0.25");
        Assert.Equal(distance, Distance(effect.transform.position, target), 4);
        Run("wait 0.5");
        Assert.True(Distance(effect.transform.position, target) < distance);
        Run("wait 0.8");
        Assert.Empty(Named("VagalumeRaroEffect(Clone)"));
    }

    [Fact]
    public void The_frame_time_is_shown()
    {
        Launch();
        // The expected 16.7 ms is 1000 / 60, the length of one frame at 60 fps.
        Run("wait 2");
        Assert.Equal("16.7 ms (60 fps)", Engine.labels.Single());
    }

    [Fact]
    public void Quitting_during_a_run_saves_its_coins_and_high_score_for_the_next_start()
    {
        Launch("coins 5");
        Run("play");
        // Quitting pays 1500 / 100 = 15 coins on top of the saved 5 and saves 1500 as the high
        // score; a new Host reading the same file then shows both values.
        GameManager.points = 1500;
        Run("quit");
        Assert.Equal((20, 1500), (PlayerPrefs.GetInt("coins"), PlayerPrefs.GetInt("HighScore")));
        PlayerPrefs.path = PlayerPrefs.path;
        host = new Host();
        Assert.Equal(("1500", "20"), (gm.highscoreValueTxt.text, save.coinsValue.text));
    }

    [Fact]
    public void Buttons_without_a_sound_of_their_own_click()
    {
        Launch();
        // Upgrades and back have no sound of their own, so each plays the button click.
        Assert.Contains("> sound button", host.Do("upgrades"));
        Assert.Contains("> sound button", host.Do("back"));
    }
}
