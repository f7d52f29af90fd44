/*
 * Loads saved settings and upgrade levels from PlayerPrefs into GameManager's static fields, runs
 * the upgrade shop UI, and handles the two mute buttons. Awake first calls LoadAllInfos, which
 * fills the GameManager values and treats a stored 0 as unset by falling back to each table's
 * first tier. It then sets both mute icons from the loaded volume and calls CheckActualValues,
 * which finds each loaded value in its values table to get a tier index and redraws every shop
 * row. Each button-driven Upgrade method reads and advances one tier index, charges coins from the
 * matching cost table, saves to PlayerPrefs, and refreshes only its own row.
 */
using UnityEngine;
using UnityEngine.UI;

public class SaveGameManager : MonoBehaviour
{
    // ACESSAR INFORMAÇÕES DO GAMEMANAGER
    [HideInInspector]
    public GameObject gameManager;

    // //////////////////////////////
    // OPÇÕES
    [HideInInspector]
    public Sprite[] muteSprites; //0 = Sound, 1 = Mute
    /// <summary>
    /// muteImg is switched only by MuteBtn and muteImg2 only by MuteBtnTelaInicial. Awake sets both
    /// from the loaded volume.
    /// </summary>
    [HideInInspector]
    public Image muteImg, muteImg2;
    /// <summary>
    /// Mirrors the saved "Mute" key: 0 means sound on (volume 1) and 1 means muted (volume 0).
    /// </summary>
    private int volumeSound;

    // //////////////////////////////
    // UPGRADES
    [HideInInspector]
    public GameObject popUpUpgrades;
    /// <summary>
    /// Indexed by upgrade slot: 0 vagalumeRaro chance, 1 abelha chance, 2 vagalumeRaro heal, 3
    /// vagalume points, 4 max energy. The three text arrays below use the same slots.
    /// </summary>
    [HideInInspector]
    public Button[] buyUpgradesBtns;
    [HideInInspector]
    public Text[] buyUpgradesTxts, actualValueTxts, nextValueTxts;
    /// <summary>
    /// These extra labels repeat the current tier of slots 2, 3 and 4. coinsValue shows
    /// GameManager.coins.
    /// </summary>
    [HideInInspector]
    public Text vagalumeRaroHealTxtAnim, vagalumePointsTxtAnim, maxEnergyTxtAnim, coinsValue;
    [HideInInspector]
    public GameObject coinObj;

    /// <summary>
    /// Both buttons need an Animator and an Image. CheckActualValues resets them to
    /// upgradeBtnNormal and turns the Animator back on only when some upgrade is affordable.
    /// </summary>
    [HideInInspector]
    public GameObject upgradeBtnIntro, upgradeBtnPopUpfinal;
    [HideInInspector]
    public Sprite upgradeBtnNormal;
    /// <summary>
    /// Set to true by CheckActualValues when at least one row's next tier costs no more than the
    /// current coins.
    /// </summary>
    private bool haveUpgradeToBuy;

    // VALORES DAS CHANCES
    private float[]
        chanceToVagalumeRaroValues = new float[6] { 5, 6, 7, 8, 9, 10 };
    /// <summary>
    /// Each values table has one more entry than its cost table: cost[i] buys the step from
    /// values[i] to values[i + 1]. Here there are 6 values and 5 costs. The hazard chance falls as
    /// tiers rise, from 20 down to 10.
    /// </summary>
    private float[] chanceToAbelhaValues = new float[6] { 20, 18, 16, 14, 12, 10 };
    /// <summary>
    /// These are tier indices into the values tables. An index equal to its cost table's length
    /// means the upgrade is maxed, and otherwise entry index + 1 is the next tier.
    /// </summary>
    private int actualChanceToVagalumeRaro, actualChanceToAbelha;

    // VALORES VAGALUME RARO
    private int[] vagalumeRaroHealValues =
        new int[9] { 20, 30, 40, 50, 60, 70, 80, 90, 100 };

    // VALORES VAGALUME PONTOS
    private int[] vagalumePointsValues = new int[7]
    { 50, 75, 100, 125, 150, 175, 200 };

    // VALORES MAX ENERGY
    private int[]
        maxEnergyValues =
            new int[19] {
                100,
                150,
                200,
                250,
                300,
                350,
                400,
                450,
                500,
                550,
                600,
                650,
                700,
                750,
                800,
                850,
                900,
                950,
                1000
            };
    /// <summary>
    /// These follow the same tier-index rule. For example, actualMaxEnergy 18 equals
    /// maxEnergyCost.Length and selects the MAX display of 1000.
    /// </summary>
    private int actualVagalumeRaroHeal, actualVagalumePoints, actualMaxEnergy;

    // CUSTO UPGRADES

    private int[] chanceToVagalumeRaroCost =
        new int[5] { 100, 1500, 3500, 6_000, 8_000 };
    private int[] chanceToAbelhaCost =
        new int[5] { 100, 800, 2000, 3500, 5000 };
    /// <summary>
    /// 8 costs cover the 9 heal values from 20 to 100.
    /// </summary>
    private int[] vagalumeRaroHealCost =
        new int[8] {
            100,
            1_000,
            2_500,
            4_000,
            6_000,
            8_000,
            10_250,
            12_500
        };
    /// <summary>
    /// 6 costs cover the 7 point values from 50 to 200.
    /// </summary>
    private int[] vagalumePointsCost =
        new int[6] { 100, 1_000, 2_500, 4_000, 6_000, 8_000 };
    /// <summary>
    /// 18 costs cover the 19 energy values from 100 to 1000. The gaps between prices grow: 400,
    /// 700, 900, 1100, 1300 and so on, each 200 more after the first.
    /// </summary>
    private int[] maxEnergyCost =
        new int[18] {
            100,
            500,
            1_200,
            2_100,
            3_200,
            4_500,
            6_000,
            7_700,
            9_600,
            11_700,
            14_000,
            16_500,
            19_200,
            22_100,
            25_200,
            28_500,
            32_000,
            35_700
        };

    /// <summary>
    /// Order matters here. LoadAllInfos must fill AudioListener.volume and the GameManager statics
    /// before the icons read the volume and before CheckActualValues looks those values up in the
    /// tables.
    /// </summary>
    void Awake()
    {
        LoadAllInfos();

        // This class only ever sets volume to exactly 1 or 0, so an exact comparison picks the
        // icon. Any other value leaves both sprites unchanged.
        if (AudioListener.volume == 1)
        {
            muteImg.sprite = muteSprites[0];
            muteImg2.sprite = muteSprites[0];
        }
        else if (AudioListener.volume == 0)
        {
            muteImg.sprite = muteSprites[1];
            muteImg2.sprite = muteSprites[1];
        }

        CheckActualValues();
    }

    void LoadAllInfos()
    {
        // The frame-rate cap is applied each time this component awakes.
        Application.targetFrameRate = 60;
        // VOLUME E MÚSICA
        volumeSound = PlayerPrefs.GetInt("Mute");
        // PlayerPrefs.GetInt returns 0 for a missing key, so a fresh install starts with sound on.
        if (volumeSound == 0)
        {
            AudioListener.volume = 1;
        }
        else
        {
            AudioListener.volume = 0;
        }

        // HIGH SCORE
        gameManager.GetComponent<GameManager>().highScore =
            PlayerPrefs.GetInt("HighScore");

        // CHANCE TO VAGALUME RARO
        GameManager.chanceToVagalumeRaro =
            PlayerPrefs.GetFloat("chanceToVagalumeRaro");
        // A stored 0 is read as "never saved" and replaced by the first tier, 5, which is
        // chanceToVagalumeRaroValues[0]. The same fallback is used for each value below, and it
        // works because no tier in any table is 0.
        if (GameManager.chanceToVagalumeRaro == 0)
        {
            GameManager.chanceToVagalumeRaro = 5;
        }

        // CHANCE TO ABELHA
        GameManager.chanceToAbelha = PlayerPrefs.GetFloat("chanceToAbelha");
        if (GameManager.chanceToAbelha == 0)
        {
            GameManager.chanceToAbelha = 20;
        }

        //VAGALUME RARO HEAL
        GameManager.vagalumeRaroHealValue =
            PlayerPrefs.GetInt("vagalumeRaroHealValue");
        if (GameManager.vagalumeRaroHealValue == 0)
        {
            GameManager.vagalumeRaroHealValue = 20;
        }

        //VAGALUME POINTS
        GameManager.vagalumePoints = PlayerPrefs.GetInt("vagalumePoints");
        if (GameManager.vagalumePoints == 0)
        {
            GameManager.vagalumePoints = 50;
        }

        //MAX ENERGY
        GameManager.maxEnergy = PlayerPrefs.GetInt("maxEnergy");
        if (GameManager.maxEnergy == 0)
        {
            GameManager.maxEnergy = 100;
        }

        //COINS
        GameManager.coins = PlayerPrefs.GetInt("coins");
        // Coins get no fallback, because 0 is a valid balance.
        coinsValue.text = GameManager.coins + "";
    }

    /// <summary>
    /// Buys the next tier for slot 0. The new value and the price both use the index before it is
    /// incremented, so values[i+1] becomes current and cost[i] is paid. The method itself checks
    /// neither coins nor the max; it relies on buyUpgradesBtns[0] being interactable only when the
    /// index is below the cost length and the coins suffice. Example: at index 0 with 150 coins,
    /// the chance becomes 6, coins drop to 50, the index becomes 1, and the button shows 1500 and
    /// is turned off.
    /// </summary>
    public void UpgradeChanceVagalumeRaro()
    {
        GetComponent<AudioSource>().Play();

        // SETA NOVOS VALORES
        GameManager.chanceToVagalumeRaro =
            chanceToVagalumeRaroValues[actualChanceToVagalumeRaro + 1];
        PlayerPrefs.SetFloat(
            "chanceToVagalumeRaro",
            GameManager.chanceToVagalumeRaro
        );

        // SETA NOVOS COINS
        GameManager.coins -= chanceToVagalumeRaroCost[actualChanceToVagalumeRaro];
        PlayerPrefs.SetInt("coins", GameManager.coins);
        coinsValue.text = "" + GameManager.coins;

        // SOMA MAIS UM EM ACTUAL
        actualChanceToVagalumeRaro++;

        // PEGA O PREÇO TODO
        if (
            actualChanceToVagalumeRaro <
            (chanceToVagalumeRaroCost.Length)
        )
        {
            // FAZ AS ALTERAÇÕES NECESSÁRIAS
            buyUpgradesTxts[0].text =
                "" + chanceToVagalumeRaroCost[actualChanceToVagalumeRaro];
            actualValueTxts[0].text =
                "" +
                chanceToVagalumeRaroValues[actualChanceToVagalumeRaro] +
                "%";
            // values[index + 1] exists here, because values has one more entry than cost and index
            // is below the cost length.
            nextValueTxts[0].text =
                "" +
                chanceToVagalumeRaroValues[actualChanceToVagalumeRaro + 1] +
                "%";

            // CHECA SE TEM COIN
            if (
                GameManager.coins >=
                chanceToVagalumeRaroCost[actualChanceToVagalumeRaro]
            )
            {
                buyUpgradesBtns[0].interactable = true;
            }
            else
            {
                buyUpgradesBtns[0].interactable = false;
            }
        }
        else
        {
            // Maxed: the index equals the cost length, the row shows the last values entry (10%),
            // and no next tier exists.
            actualValueTxts[0].text =
                "" +
                chanceToVagalumeRaroValues[actualChanceToVagalumeRaro] +
                "%";
            nextValueTxts[0].text = "MAX";
            buyUpgradesTxts[0].text = "MAX";
            buyUpgradesBtns[0].interactable = false;
        }
    }

    /// <summary>
    /// Same flow as UpgradeChanceVagalumeRaro, for slot 1. Each tier lowers chanceToAbelha by 2;
    /// for example, index 0 moves to 18 for 100 coins.
    /// </summary>
    public void UpgradeChanceToAbelha()
    {
        GetComponent<AudioSource>().Play();

        // SETA NOVOS VALORES
        GameManager.chanceToAbelha =
            chanceToAbelhaValues[actualChanceToAbelha + 1];
        PlayerPrefs.SetFloat("chanceToAbelha", GameManager.chanceToAbelha);

        // SETA NOVOS COINS
        GameManager.coins -= chanceToAbelhaCost[actualChanceToAbelha];
        PlayerPrefs.SetInt("coins", GameManager.coins);
        coinsValue.text = "" + GameManager.coins;

        // SOMA MAIS UM EM ACTUAL
        actualChanceToAbelha++;

        if (
            actualChanceToAbelha <
            (chanceToAbelhaCost.Length)
        )
        {
            // FAZ AS ALTERAÇÕES NECESSÁRIAS
            buyUpgradesTxts[1].text =
                "" + chanceToAbelhaCost[actualChanceToAbelha];
            actualValueTxts[1].text =
                "" + chanceToAbelhaValues[actualChanceToAbelha] + "%";
            nextValueTxts[1].text =
                "" + chanceToAbelhaValues[actualChanceToAbelha + 1] + "%";

            if (
                GameManager.coins >= chanceToAbelhaCost[actualChanceToAbelha]
            )
            {
                buyUpgradesBtns[1].interactable = true;
            }
            else
            {
                buyUpgradesBtns[1].interactable = false;
            }
        }
        else
        {
            actualValueTxts[1].text =
                chanceToAbelhaValues[actualChanceToAbelha] + "%";
            nextValueTxts[1].text = "MAX";
            buyUpgradesTxts[1].text = "MAX";
            buyUpgradesBtns[1].interactable = false;
        }
    }

    /// <summary>
    /// Slot 2 flow, which also refreshes vagalumeRaroHealTxtAnim with a "+" prefix. Example: at
    /// index 7 (90) with 12,500 coins, it buys 100 and leaves 0 coins, and index 8 reaches the MAX
    /// branch.
    /// </summary>
    public void UpgradeVagalumeRaroHeal()
    {
        GetComponent<AudioSource>().Play();

        // SETA NOVOS VALORES
        GameManager.vagalumeRaroHealValue =
            vagalumeRaroHealValues[actualVagalumeRaroHeal + 1];
        PlayerPrefs
            .SetInt(
                "vagalumeRaroHealValue",
                GameManager.vagalumeRaroHealValue
            );

        // SETA NOVOS COINS
        GameManager.coins -= vagalumeRaroHealCost[actualVagalumeRaroHeal];
        PlayerPrefs.SetInt("coins", GameManager.coins);
        coinsValue.text = "" + GameManager.coins;

        // SOMA MAIS UM EM ACTUAL
        actualVagalumeRaroHeal++;

        if (
            actualVagalumeRaroHeal <
            (vagalumeRaroHealCost.Length)
        )
        {
            //FAZ AS ALTERAÇÕES NECESSÁRIAS
            buyUpgradesTxts[2].text =
                "" + vagalumeRaroHealCost[actualVagalumeRaroHeal];
            actualValueTxts[2].text =
                "" + vagalumeRaroHealValues[actualVagalumeRaroHeal];
            nextValueTxts[2].text =
                "" + vagalumeRaroHealValues[actualVagalumeRaroHeal + 1];
            vagalumeRaroHealTxtAnim.text =
                "+" + vagalumeRaroHealValues[actualVagalumeRaroHeal];

            if (
                GameManager.coins >=
                vagalumeRaroHealCost[actualVagalumeRaroHeal]
            )
            {
                buyUpgradesBtns[2].interactable = true;
            }
            else
            {
                buyUpgradesBtns[2].interactable = false;
            }
        }
        else
        {
            vagalumeRaroHealTxtAnim.text =
                "+" + vagalumeRaroHealValues[actualVagalumeRaroHeal];
            actualValueTxts[2].text =
                "" + vagalumeRaroHealValues[actualVagalumeRaroHeal];
            nextValueTxts[2].text = "MAX";
            buyUpgradesTxts[2].text = "MAX";
            buyUpgradesBtns[2].interactable = false;
        }
    }

    /// <summary>
    /// Slot 3 flow, which also updates vagalumePointsTxtAnim. Each tier adds 25 to vagalumePoints.
    /// </summary>
    public void UpgradeVagalumePoints()
    {
        GetComponent<AudioSource>().Play();

        // SETA NOVOS VALORES
        GameManager.vagalumePoints =
            vagalumePointsValues[actualVagalumePoints + 1];
        PlayerPrefs.SetInt("vagalumePoints", GameManager.vagalumePoints);

        // SETA NOVOS COINS
        GameManager.coins -= vagalumePointsCost[actualVagalumePoints];
        PlayerPrefs.SetInt("coins", GameManager.coins);
        coinsValue.text = "" + GameManager.coins;

        // SOMA MAIS UM EM ACTUAL
        actualVagalumePoints++;

        if (
            actualVagalumePoints <
            (vagalumePointsCost.Length)
        )
        {
            // FAZ AS ALTERAÇÕES NECESSÁRIAS
            buyUpgradesTxts[3].text =
                "" + vagalumePointsCost[actualVagalumePoints];
            actualValueTxts[3].text =
                "" + vagalumePointsValues[actualVagalumePoints];
            nextValueTxts[3].text =
                "" + vagalumePointsValues[actualVagalumePoints + 1];
            vagalumePointsTxtAnim.text =
                "+" + vagalumePointsValues[actualVagalumePoints];

            if (
                GameManager.coins >= vagalumePointsCost[actualVagalumePoints]
            )
            {
                buyUpgradesBtns[3].interactable = true;
            }
            else
            {
                buyUpgradesBtns[3].interactable = false;
            }
        }
        else
        {
            vagalumePointsTxtAnim.text =
                "+" + vagalumePointsValues[actualVagalumePoints];
            actualValueTxts[3].text =
                "" + vagalumePointsValues[actualVagalumePoints];
            nextValueTxts[3].text = "MAX";
            buyUpgradesTxts[3].text = "MAX";
            buyUpgradesBtns[3].interactable = false;
        }
    }

    /// <summary>
    /// Slot 4 flow. Example: at index 0 with 600 coins, maxEnergy becomes 150, coins drop to 500
    /// and the index becomes 1. The row then shows 500 / 150 / 200, and the button stays on since
    /// 500 &gt;= 500. maxEnergyTxtAnim shows the value with no "+".
    /// </summary>
    public void UpgradeMaxEnergy()
    {
        GetComponent<AudioSource>().Play();

        // SETA NOVOS VALORES
        GameManager.maxEnergy = maxEnergyValues[actualMaxEnergy + 1];
        PlayerPrefs.SetInt("maxEnergy", GameManager.maxEnergy);

        // SETA NOVOS COINS
        GameManager.coins -= maxEnergyCost[actualMaxEnergy];
        PlayerPrefs.SetInt("coins", GameManager.coins);
        coinsValue.text = "" + GameManager.coins;

        // SOMA MAIS UM EM ACTUAL
        actualMaxEnergy++;

        if (actualMaxEnergy < (maxEnergyCost.Length))
        {
            // FAZ AS ALTERAÇÕES NECESSÁRIAS
            buyUpgradesTxts[4].text =
                "" + maxEnergyCost[actualMaxEnergy];
            actualValueTxts[4].text =
                "" + maxEnergyValues[actualMaxEnergy];
            maxEnergyTxtAnim.text =
                "" + maxEnergyValues[actualMaxEnergy];
            nextValueTxts[4].text =
                "" + maxEnergyValues[actualMaxEnergy + 1];

            if (GameManager.coins >= maxEnergyCost[actualMaxEnergy])
            {
                buyUpgradesBtns[4].interactable = true;
            }
            else
            {
                buyUpgradesBtns[4].interactable = false;
            }
        }
        else
        {
            maxEnergyTxtAnim.text =
                "" + maxEnergyValues[actualMaxEnergy];
            actualValueTxts[4].text =
                "" + maxEnergyValues[actualMaxEnergy];
            nextValueTxts[4].text = "MAX";
            buyUpgradesTxts[4].text = "MAX";
            buyUpgradesBtns[4].interactable = false;
        }
    }

    /// <summary>
    /// Opens the shop and moves coinObj onto the object tagged CoinPos. The Vector2 converts to a
    /// Vector3 with z 0. An active CoinPos object must exist, since FindWithTag returns null
    /// otherwise and .transform would throw.
    /// </summary>
    public void UpgradesScreenBtn()
    {
        popUpUpgrades.SetActive(true);
        coinObj
            .transform
            .position =
            new Vector2 (
                GameObject.FindWithTag("CoinPos").transform.position.x,
                GameObject.FindWithTag("CoinPos").transform.position.y
            );
    }

    public void BackUpgradesScreenBtn()
    {
        popUpUpgrades.SetActive(false);
    }

    /// <summary>
    /// Rebuilds every tier index from the GameManager values and redraws all five rows. Each loop
    /// takes the first values entry equal to the current value; if none matches, the index keeps
    /// its previous value, which is 0 on the first run. Exact float equality works because the
    /// chance tables hold whole numbers saved and reloaded as-is. Example: a saved chanceToAbelha
    /// of 14 gives index 3, a price of 3500, and the display "14% -&gt; 12%".
    /// </summary>
    public void CheckActualValues()
    {
        // CHECAR CHANCE DE VAGALUME RARO
        for (int vagalumeValue = 0;
            vagalumeValue < chanceToVagalumeRaroValues.Length;
            vagalumeValue++)
        {
            if (
                GameManager.chanceToVagalumeRaro ==
                chanceToVagalumeRaroValues[vagalumeValue]
            )
            {
                actualChanceToVagalumeRaro = vagalumeValue;
                break;
            }
        }

        // CHECAR CHANCE DE ABELHA
        for (int abelhaValue = 0;
            abelhaValue < chanceToAbelhaValues.Length;
            abelhaValue++)
        {
            if (
                GameManager.chanceToAbelha == chanceToAbelhaValues[abelhaValue]
            )
            {
                actualChanceToAbelha = abelhaValue;
                break;
            }
        }

        // CHECAR VAGALUME RARO HEAL
        for (int vagalumeRaroHeal = 0;
            vagalumeRaroHeal < vagalumeRaroHealValues.Length;
            vagalumeRaroHeal++)
        {
            if (
                GameManager.vagalumeRaroHealValue ==
                vagalumeRaroHealValues[vagalumeRaroHeal]
            )
            {
                actualVagalumeRaroHeal = vagalumeRaroHeal;
                break;
            }
        }

        // CHECAR VAGALUME POINTS
        for (int vagalumePoints = 0;
            vagalumePoints < vagalumePointsValues.Length;
            vagalumePoints++)
        {
            if (
                GameManager.vagalumePoints ==
                vagalumePointsValues[vagalumePoints]
            )
            {
                actualVagalumePoints = vagalumePoints;
                break;
            }
        }

        // CHECAR MAX ENERGY
        for (int maxEnergy = 0;
            maxEnergy < maxEnergyValues.Length;
            maxEnergy++)
        {
            if (
                GameManager.maxEnergy == maxEnergyValues[maxEnergy]
            )
            {
                actualMaxEnergy = maxEnergy;
                break;
            }
        }

        //COINS

        haveUpgradeToBuy = false;

        // Both buttons are reset to idle before the checks, so a highlight from an earlier call
        // does not remain once nothing is affordable. The Upgrade methods do not touch these
        // animators; only this method does.
        upgradeBtnIntro.GetComponent<Animator>().enabled = false;
        upgradeBtnPopUpfinal.GetComponent<Animator>().enabled = false;

        upgradeBtnIntro.GetComponent<Image>().sprite = upgradeBtnNormal;
        upgradeBtnPopUpfinal.GetComponent<Image>().sprite = upgradeBtnNormal;

        ///////FAZER O INTERATABLE
        if (
            actualChanceToVagalumeRaro <
            (chanceToVagalumeRaroCost.Length)
        )
        {
            // FAZ AS ALTERAÇÕES NECESSÁRIAS
            buyUpgradesTxts[0].text =
                "" + chanceToVagalumeRaroCost[actualChanceToVagalumeRaro];
            actualValueTxts[0].text =
                "" +
                chanceToVagalumeRaroValues[actualChanceToVagalumeRaro] +
                "%";
            nextValueTxts[0].text =
                "" +
                chanceToVagalumeRaroValues[actualChanceToVagalumeRaro + 1] +
                "%";

            // Any one affordable row is enough to animate both shop buttons at the end.
            if (
                GameManager.coins >=
                chanceToVagalumeRaroCost[actualChanceToVagalumeRaro]
            )
            {
                haveUpgradeToBuy = true;
                buyUpgradesBtns[0].interactable = true;
            }
            else
            {
                buyUpgradesBtns[0].interactable = false;
            }
        }
        else
        {
            actualValueTxts[0].text =
                "" +
                chanceToVagalumeRaroValues[actualChanceToVagalumeRaro] +
                "%";
            nextValueTxts[0].text = "MAX";
            buyUpgradesTxts[0].text = "MAX";
            buyUpgradesBtns[0].interactable = false;
        }

        /////// FAZER O INTERATIVO
        if (
            actualChanceToAbelha <
            (chanceToAbelhaCost.Length)
        )
        {
            // FAZ AS ALTERAÇÕES NECESSÁRIAS
            buyUpgradesTxts[1].text =
                "" + chanceToAbelhaCost[actualChanceToAbelha];
            actualValueTxts[1].text =
                "" + chanceToAbelhaValues[actualChanceToAbelha] + "%";
            nextValueTxts[1].text =
                "" + chanceToAbelhaValues[actualChanceToAbelha + 1] + "%";

            if (
                GameManager.coins >= chanceToAbelhaCost[actualChanceToAbelha]
            )
            {
                haveUpgradeToBuy = true;
                buyUpgradesBtns[1].interactable = true;
            }
            else
            {
                buyUpgradesBtns[1].interactable = false;
            }
        }
        else
        {
            actualValueTxts[1].text =
                "" + chanceToAbelhaValues[actualChanceToAbelha] + "%";
            nextValueTxts[1].text = "MAX";
            buyUpgradesTxts[1].text = "MAX";
            buyUpgradesBtns[1].interactable = false;
        }

        /////// FAZER O INTERATIVO
        if (
            actualVagalumeRaroHeal <
            (vagalumeRaroHealCost.Length)
        )
        {
            //FAZ AS ALTERAÇÕES NECESSÁRIAS
            buyUpgradesTxts[2].text =
                "" + vagalumeRaroHealCost[actualVagalumeRaroHeal];
            actualValueTxts[2].text =
                "" + vagalumeRaroHealValues[actualVagalumeRaroHeal];
            nextValueTxts[2].text =
                "" + vagalumeRaroHealValues[actualVagalumeRaroHeal + 1];
            vagalumeRaroHealTxtAnim.text =
                "+" + vagalumeRaroHealValues[actualVagalumeRaroHeal];

            if (
                GameManager.coins >=
                vagalumeRaroHealCost[actualVagalumeRaroHeal]
            )
            {
                haveUpgradeToBuy = true;
                buyUpgradesBtns[2].interactable = true;
            }
            else
            {
                buyUpgradesBtns[2].interactable = false;
            }
        }
        else
        {
            vagalumeRaroHealTxtAnim.text =
                "+" + vagalumeRaroHealValues[actualVagalumeRaroHeal];
            actualValueTxts[2].text =
                "" + vagalumeRaroHealValues[actualVagalumeRaroHeal];
            nextValueTxts[2].text = "MAX";
            buyUpgradesTxts[2].text = "MAX";
            buyUpgradesBtns[2].interactable = false;
        }

        /////// FAZER O INTERATIVO
        if (
            actualVagalumePoints < (vagalumePointsCost.Length)
        )
        {
            // FAZ AS ALTERAÇÕES NECESSÁRIAS
            buyUpgradesTxts[3].text =
                "" + vagalumePointsCost[actualVagalumePoints];
            actualValueTxts[3].text =
                "" + vagalumePointsValues[actualVagalumePoints];
            nextValueTxts[3].text =
                "" + vagalumePointsValues[actualVagalumePoints + 1];
            vagalumePointsTxtAnim.text =
                "+" + vagalumePointsValues[actualVagalumePoints];

            if (
                GameManager.coins >= vagalumePointsCost[actualVagalumePoints]
            )
            {
                haveUpgradeToBuy = true;
                buyUpgradesBtns[3].interactable = true;
            }
            else
            {
                buyUpgradesBtns[3].interactable = false;
            }
        }
        else
        {
            vagalumePointsTxtAnim.text =
                "+" + vagalumePointsValues[actualVagalumePoints];
            actualValueTxts[3].text =
                "" + vagalumePointsValues[actualVagalumePoints];
            nextValueTxts[3].text = "MAX";
            buyUpgradesTxts[3].text = "MAX";
            buyUpgradesBtns[3].interactable = false;
        }

        /////// FAZER O INTERATIVO
        if (actualMaxEnergy < (maxEnergyCost.Length))
        {
            // FAZ AS ALTERAÇÕES NECESSÁRIAS
            buyUpgradesTxts[4].text =
                "" + maxEnergyCost[actualMaxEnergy];
            actualValueTxts[4].text =
                "" + maxEnergyValues[actualMaxEnergy];
            maxEnergyTxtAnim.text =
                "" + maxEnergyValues[actualMaxEnergy];
            nextValueTxts[4].text =
                "" + maxEnergyValues[actualMaxEnergy + 1];

            if (GameManager.coins >= maxEnergyCost[actualMaxEnergy])
            {
                haveUpgradeToBuy = true;
                buyUpgradesBtns[4].interactable = true;
            }
            else
            {
                buyUpgradesBtns[4].interactable = false;
            }
        }
        else
        {
            maxEnergyTxtAnim.text =
                "" + maxEnergyValues[actualMaxEnergy];
            actualValueTxts[4].text =
                "" + maxEnergyValues[actualMaxEnergy];
            nextValueTxts[4].text = "MAX";
            buyUpgradesTxts[4].text = "MAX";
            buyUpgradesBtns[4].interactable = false;
        }

        if (haveUpgradeToBuy)
        {
            upgradeBtnIntro.GetComponent<Animator>().enabled = true;
            upgradeBtnPopUpfinal.GetComponent<Animator>().enabled = true;
        }
    }

    /// <summary>
    /// Toggles the global volume between 1 and 0, updates only muteImg, and saves the state under
    /// "Mute" (1 = muted). If the volume were neither 1 nor 0, volumeSound keeps its last value,
    /// and that is what gets saved.
    /// </summary>
    public void MuteBtn()
    {
        if (AudioListener.volume == 1)
        {
            muteImg.sprite = muteSprites[1];
            AudioListener.volume = 0;
            volumeSound = 1;
        }
        else if (AudioListener.volume == 0)
        {
            muteImg.sprite = muteSprites[0];
            AudioListener.volume = 1;
            volumeSound = 0;
        }
        PlayerPrefs.SetInt("Mute", volumeSound);
    }

    /// <summary>
    /// Same toggle for the start screen, updating muteImg2 instead. Both buttons share volumeSound
    /// and the "Mute" key, so the other icon is only resynced on the next Awake.
    /// </summary>
    public void MuteBtnTelaInicial()
    {
        if (AudioListener.volume == 1)
        {
            muteImg2.sprite = muteSprites[1];
            AudioListener.volume = 0;
            volumeSound = 1;
        }
        else if (AudioListener.volume == 0)
        {
            muteImg2.sprite = muteSprites[0];
            AudioListener.volume = 1;
            volumeSound = 0;
        }
        PlayerPrefs.SetInt("Mute", volumeSound);
    }
}
