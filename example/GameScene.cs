// The game's scene, built in code in the engine's place: every object with its tag, starting
// state, components and the fields that the scripts read. Art and sound are blank placeholders
// with names. The host program and the tests load this same scene.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Load fills these public fields, which the host reads to route typed commands and to draw the
/// screen; they are null until Build has run.
/// </summary>
public class GameScene
{
    public GameManager gameManager;
    public SaveGameManager save;
    public BackgroundController background;
    public GameObject prefabs;

    /// <summary>Each button command, with the buttons that give it and what a tap on each calls.</summary>
    public readonly Dictionary<string, List<(Button button, Action tap)>> buttons = new Dictionary<string, List<(Button, Action)>>();

    /// <summary>Builds the scene anew and sends Awake to it, as the engine loads a scene.</summary>
    public static GameScene Load()
    {
        // Reset comes before any object is made, since each new GameObject adds itself to
        // Engine.objects in its constructor.
        Engine.Reset();
        GameScene scene = new GameScene();
        scene.Build();
        // Awake goes out only after Build, so every script wakes with all its fields already
        // wired.
        Engine.Load();
        return scene;
    }

    static GameObject Obj(string name, GameObject parent, string tag = "Untagged", float x = 0, float y = 0)
    {
        GameObject o = new GameObject(name) { tag = tag };
        // A null parent leaves the object at the scene's root.
        o.transform.parent = parent?.transform;
        // The local position is set after parenting, so x and y count from the parent: MinXY at
        // (-8, -4) under Background at the origin sits at world (-8, -4).
        o.transform.localPosition = new Vector3(x, y, 0);
        return o;
    }

    static Text Label(string name, GameObject parent, string text = "", string tag = "Untagged")
    {
        Text label = Obj(name, parent, tag).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// Clips are empty; only their names show, in the recorded sound events and in the host's
    /// playing lines.
    /// </summary>
    static AudioClip Clip(string name) => new AudioClip { name = name };

    /// <summary>
    /// A new source plays on awake unless told otherwise, so a source given a clip here sounds as
    /// soon as its object is enabled; one without a clip stays silent.
    /// </summary>
    static AudioSource Sound(GameObject o, AudioClip clip = null)
    {
        AudioSource source = o.AddComponent<AudioSource>();
        source.clip = clip;
        return source;
    }

    Button Btn(string command, string name, GameObject parent, Action tap)
    {
        Button button = Obj(name, parent).AddComponent<Button>();
        // Several buttons may share a command, as the two Menu and the two Upgrades buttons do;
        // the host picks the one that is open when the command is typed.
        if (!buttons.ContainsKey(command))
        {
            buttons[command] = new List<(Button, Action)>();
        }
        buttons[command].Add((button, tap));
        return button;
    }

    /// <summary>The handlers that play no sound of their own also play the buttons' click.</summary>
    Action Clicked(Action handler) => () => { gameManager.ButtonsSound(); handler(); };

    static GameObject Effect(string name, GameObject parent)
    {
        GameObject effect = Obj(name, parent);
        effect.AddComponent<ParticleSystem>();
        effect.AddComponent<ParticleEffectController>();
        return effect;
    }

    /// <summary>
    /// kind sets the PointsTxt flag for the creature the text belongs to; the text for Vagalume
    /// sets none.
    /// </summary>
    static GameObject Points(string name, GameObject parent, Action<PointsTxt> kind)
    {
        GameObject points = Obj(name, parent);
        points.AddComponent<Text>();
        points.AddComponent<Outline>();
        kind(points.AddComponent<PointsTxt>());
        Sound(points, Clip("points"));
        return points;
    }

    static GameObject Creature(string name, GameObject parent, string tag)
    {
        GameObject creature = Obj(name, parent, tag);
        creature.AddComponent<Collider>();
        return creature;
    }

    void Build()
    {
        // Tagged GameManager, which FindWithTag can look up.
        GameObject managerObj = Obj("GameManager", null, "GameManager");
        // The manager's source has no clip, so nothing sounds on awake.
        Sound(managerObj);
        gameManager = managerObj.AddComponent<GameManager>();
        GameManager gm = gameManager;
        GameObject saveObj = Obj("SaveGame", null);
        // playOnAwake is off so that the upgrade clip does not sound when the scene loads.
        Sound(saveObj, Clip("upgrade")).playOnAwake = false;
        save = saveObj.AddComponent<SaveGameManager>();
        GameObject ads = Obj("Ads", null);

        // Prefabs are kept under an inactive object, so that they neither run nor are found by tag.
        prefabs = Obj("Prefabs", null);
        prefabs.SetActive(false);
        // Instantiate copies only a prefab's own active flag and puts the clone at the root, so
        // clones are live while these originals stay hidden under Prefabs.
        GameObject clickEffect = Obj("ClickEffect", prefabs);
        clickEffect.AddComponent<ParticleSystem>();
        Sound(clickEffect, Clip("click"));
        GameObject telaQuebrada = Obj("CrackedScreen", prefabs);
        telaQuebrada.AddComponent<Image>().sprite = new Sprite { name = "crackedScreen" };

        VagalumeNormalController vagalume = Creature("Vagalume", prefabs, "Vagalume").AddComponent<VagalumeNormalController>();
        vagalume.pointsPrefab = Points("PointsVagalume", prefabs, p => { });
        // Only this creature is given the shared ClickEffect, which carries the click sound.
        vagalume.clickEffect = clickEffect;
        VagalumeRaroController raro = Creature("VagalumeRaro", prefabs, "VagalumeRaro").AddComponent<VagalumeRaroController>();
        raro.pointsPrefab = Points("PointsRaro", prefabs, p => p.raro = true);
        // VagalumeRaro, Abelha and BorboletaMoney each get their own effect prefab from Effect.
        raro.vagalumeRaroEffectPrefab = Effect("VagalumeRaroEffect", prefabs);
        AbelhaController abelha = Creature("Abelha", prefabs, "Abelha").AddComponent<AbelhaController>();
        abelha.telaQuebradaPrefab = telaQuebrada;
        abelha.pointsPrefab = Points("PointsAbelha", prefabs, p => p.abelha = true);
        abelha.abelhaEffectPrefab = Effect("AbelhaEffect", prefabs);
        BorboletaMoneyController borboleta = Creature("BorboletaMoney", prefabs, "Untagged").AddComponent<BorboletaMoneyController>();
        borboleta.pointsPrefab = Points("PointsBorboleta", prefabs, p => p.borboletaMoney = true);
        borboleta.borboletaEffectPrefab = Effect("BorboletaEffect", prefabs);
        // The manager receives the prefabs themselves, which stay under the inactive Prefabs
        // object.
        gm.enemyVagalume1 = vagalume.gameObject;
        gm.enemyVagalumeRaro = raro.gameObject;
        gm.enemyAbelha = abelha.gameObject;
        gm.enemyBorboletaMoney = borboleta.gameObject;
        gm.anim1TelaInicial = Obj("TitleAnim1", prefabs);
        gm.anim1TelaInicial.AddComponent<Animator>();
        gm.anim2TelaInicial = Obj("TitleAnim2", prefabs);
        gm.anim2TelaInicial.AddComponent<Animator>();

        Sprite sound = new Sprite { name = "sound" }, mute = new Sprite { name = "mute" };
        save.gameManager = managerObj;
        save.muteSprites = new[] { sound, mute };
        save.upgradeBtnNormal = new Sprite { name = "upgradeNormal" };

        // Background: the scrolling layers, the spawn bounds and the creatures between them.
        GameObject canvasBackground = Obj("Background", null);
        background = canvasBackground.AddComponent<BackgroundController>();
        gm.canvasGameBackground = canvasBackground;
        // Each layer is an Image on its own object, which the host finds through the
        // BackgroundController fields to print its texture offset.
        Image Layer(string name, GameObject parent) => Obj(name, parent).AddComponent<Image>();
        background.backgroundCeu = Layer("Sky", canvasBackground).gameObject;
        background.backgroundTras = Layer("BackLayer", canvasBackground).gameObject;
        background.backgroundCaminho = Layer("Path", canvasBackground).gameObject;
        // With Background at the origin, the bounds sit at world (-8, -4) and (8, 4), a 16 by 8
        // area.
        gm.minXY = Obj("MinXY", canvasBackground, x: -8, y: -4).transform;
        gm.maxXY = Obj("MaxXY", canvasBackground, x: 8, y: 4).transform;
        // The host treats the live direct children of this transform as the tappable creatures,
        // numbered in its list order.
        gm.enemiesPack = Obj("Creatures", canvasBackground).transform;
        // The TapArea answers the miss command; HitBackground is passed bare, with no click sound
        // added.
        Btn("miss", "TapArea", canvasBackground, gm.HitBackground);
        // The front layer lives under its own root object, not under Background, so the two can be
        // shown or hidden apart.
        gm.canvasBackgroundFront = Obj("BackgroundFront", null);
        background.backgroundFront = Layer("FrontLayer", gm.canvasBackgroundFront).gameObject;
        background.numberOfBackgrounds = 4;
        background.gameManager = managerObj;
        background.direcionalLight = Obj("Light", null);

        GameObject boy = Obj("Boy", null);
        gm.menininho = new[] { Obj("Idle", boy), Obj("Happy", boy), Obj("Stung", boy) };

        // Title screen.
        gm.intro = Obj("Title", null);
        gm.highscoreValueTxt = Label("HighScore", gm.intro, "0");
        // StartGame, like the other GameManager handlers here, is passed without Clicked.
        Btn("play", "Play", gm.intro, gm.StartGame);
        save.upgradeBtnIntro = Btn("upgrades", "Upgrades", gm.intro, Clicked(save.UpgradesScreenBtn)).gameObject;
        // A separate command from the game screen's mute, since this button calls
        // MuteBtnTelaInicial and drives muteImg2.
        Button muteTitle = Btn("mute-title", "Sound", gm.intro, Clicked(save.MuteBtnTelaInicial));
        save.muteImg2 = muteTitle.gameObject.AddComponent<Image>();

        // Game screen, with the pause and final popups on it.
        gm.gameScreen = Obj("Game", null, "GameScreen");
        Sound(gm.gameScreen);
        gm.gamesSound = new[] { Clip("song1"), Clip("song2"), Clip("song3") };
        gm.comboSound = new[] { Clip("combo") };
        gm.pointsTxt = Label("Points", gm.gameScreen, "0");
        gm.comboTxt = Label("Combo", gm.gameScreen);
        gm.comboTxt.gameObject.AddComponent<Animator>();
        // Placed at (-6, 4.5); the host prints its fillAmount beside it.
        gm.energyBar = Obj("EnergyBar", gm.gameScreen, x: -6, y: 4.5f).AddComponent<Image>();
        // The energy label is a child of the bar, so it sits at the same world point, and it is
        // tagged EnergyTxt.
        gm.energyTxt = Label("Energy", gm.energyBar.gameObject, "100", "EnergyTxt");
        gm.vagalumesRarosTxt = Label("RunCoins", gm.gameScreen, "0");
        Btn("pause", "Pause", gm.gameScreen, gm.PauseBtn);
        Button muteGame = Btn("mute", "Sound", gm.gameScreen, Clicked(save.MuteBtn));
        save.muteImg = muteGame.gameObject.AddComponent<Image>();
        // Only the pause popup is hidden at build time; the final popup is left active here.
        gm.pausePopUp = Obj("Paused", gm.gameScreen);
        gm.pausePopUp.SetActive(false);
        Btn("resume", "Resume", gm.pausePopUp, gm.ResumeBtn);
        Btn("menu", "Menu", gm.pausePopUp, gm.MenuBtn);
        gm.popUpFinal = Obj("FinalPopup", gm.gameScreen);
        gm.highscoreValuePopUpFinal = Label("HighScore", gm.popUpFinal);
        gm.newScore = Obj("NewScore", gm.popUpFinal);
        gm.newScore.SetActive(false);
        // On this popup, menu is shared with the pause popup and upgrades with the title screen.
        gm.continueBtn = Btn("continue", "Continue", gm.popUpFinal, gm.ContinueBtn);
        gm.popUpFinalMenuBtn = Btn("menu", "Menu", gm.popUpFinal, gm.MenuBtn);
        gm.popUpFinalUpgradeBtn = Btn("upgrades", "Upgrades", gm.popUpFinal, Clicked(save.UpgradesScreenBtn));
        save.upgradeBtnPopUpfinal = gm.popUpFinalUpgradeBtn.gameObject;
        // Each upgrade button gets an Animator, which the host reads as highlighted while enabled,
        // and an Image.
        foreach (GameObject upgradeButton in new[] { save.upgradeBtnIntro, save.upgradeBtnPopUpfinal })
        {
            upgradeButton.AddComponent<Animator>();
            upgradeButton.AddComponent<Image>();
        }
        gm.winSound = Clip("win");
        gm.loseSound = Clip("lose");
        gm.buttonsSound = Clip("button");
        gm.saveObj = saveObj;
        gm.ad = ads.AddComponent<Admob>();

        // The coin counter, which the upgrades screen moves to its CoinPos.
        save.coinObj = Obj("Coins", null, "CoinsTxt", 7, 4.5f);
        // One Text serves both scripts: the manager's coinsTxt and the save's coinsValue write to
        // the same label at (7, 4.5).
        save.coinsValue = gm.coinsTxt = save.coinObj.AddComponent<Text>();

        // Upgrades screen: slot i is 0 rare chance, 1 bee chance, 2 heal, 3 points, 4 max energy.
        save.popUpUpgrades = Obj("UpgradesPopup", null);
        save.popUpUpgrades.SetActive(false);
        // CoinPos sits at local (5, 3) under the popup at the origin, so at world (5, 3); its tag
        // lets FindWithTag reach it.
        Obj("CoinPos", save.popUpUpgrades, "CoinPos", 5, 3);
        Btn("back", "Back", save.popUpUpgrades, Clicked(save.BackUpgradesScreenBtn));
        string[] slots = { "RareChance", "BeeChance", "Heal", "Points", "MaxEnergy" };
        // Index i here must match slots[i] and the slot order given above.
        Action[] upgrades = { save.UpgradeChanceVagalumeRaro, save.UpgradeChanceToAbelha, save.UpgradeVagalumeRaroHeal, save.UpgradeVagalumePoints, save.UpgradeMaxEnergy };
        save.buyUpgradesBtns = new Button[5];
        save.buyUpgradesTxts = new Text[5];
        save.actualValueTxts = new Text[5];
        save.nextValueTxts = new Text[5];
        for (int i = 0; i < 5; i++)
        {
            GameObject slot = Obj(slots[i], save.popUpUpgrades);
            save.actualValueTxts[i] = Label("Now", slot);
            save.nextValueTxts[i] = Label("Next", slot);
            // A purchase also refreshes every slot, so only the upgrades still affordable stay enabled.
            save.buyUpgradesBtns[i] = Btn("buy " + i, "Buy", slot, upgrades[i] + save.CheckActualValues);
            save.buyUpgradesTxts[i] = Label("Cost", save.buyUpgradesBtns[i].gameObject);
        }
        save.vagalumeRaroHealTxtAnim = Label("HealAnim", save.popUpUpgrades);
        save.vagalumePointsTxtAnim = Label("PointsAnim", save.popUpUpgrades);
        save.maxEnergyTxtAnim = Label("MaxEnergyAnim", save.popUpUpgrades);

        // A root object with only a script and no children, so the host's tree leaves it out.
        Obj("FPS", null).AddComponent<FPSDisplay>();
    }
}
