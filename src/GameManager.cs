/*
 * Runs a tap game's round loop. Start shows the intro and StartGame resets the round. While a
 * round plays, each Update drains energy for every live basic enemy, spawns enemies on a timer and
 * calls GameFinished once energy is zero or below. HitEnemyCorrect, AddVagalumeRaro and
 * HitBackground drive the combo multiplier and the spawn pace. GameFinished credits coins and high
 * score to PlayerPrefs and opens the final popup, where ContinueBtn grants one restart per round
 * and MenuBtn returns to the intro.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{

	[HideInInspector]
	public int consecutiveHits = 0;

	[HideInInspector]
	public bool gamePlaying = false;

	/// <summary>
	/// Spawn chances are percentage bands compared in CreateNextEnemy against an integer roll from
	/// 0 to 99; static, so they are shared without a reference to this component.
	/// </summary>
	static public float chanceToVagalumeRaro = 0f;
	static public float chanceToBorboletaMoney;
	static public float chanceToAbelha;
	static public int vagalumePoints;
	static public int vagalumeRaroHealValue;
	static public int maxEnergy;

	/// <summary>
	/// Total coins across rounds, written to PlayerPrefs under "coins" by GameFinished and
	/// OnApplicationQuit.
	/// </summary>
	static public int coins = 0;

	[HideInInspector]
	public int numberOfVagalumesRaros = 0;


	[HideInInspector]
	public GameObject enemyVagalume1;
	[HideInInspector]
	public GameObject enemyVagalumeRaro;
	[HideInInspector]
	public GameObject enemyAbelha;
	[HideInInspector]
	public GameObject enemyBorboletaMoney;

	float timeToNextEnemy;
	static public float energy = 0;

	[HideInInspector]
	public Image energyBar;
	[HideInInspector]
	public Text energyTxt;

	[HideInInspector]
	public Text pointsTxt;

	[HideInInspector]
	public Transform minXY, maxXY;

	[HideInInspector]
	public GameObject gameScreen, popUpFinal;

	[HideInInspector]
	public Button continueBtn;

	bool canClickOnContinue;

	[HideInInspector]
	public GameObject intro;

	[HideInInspector]
	public Transform enemiesPack;

	/// <summary>
	/// Spawn-speed term in seconds; actualTimeToNextEnemy is 3 minus this value, and
	/// CaculateNextEnemy pins it at 2.75 once it gets there.
	/// </summary>
	float calculateTimeToNextEnemy = 0f;

	public static int numberOfVagalumesAlived = 0;

	[HideInInspector]
	public Text vagalumesRarosTxt;

	public static int points = 0;

	[HideInInspector]
	public Text comboTxt;

	public static int comboValue = 1;

	[HideInInspector]
	public GameObject canvasGameBackground;

	[HideInInspector]
	public int highScore = 0;

	[HideInInspector]
	public bool menininhoPicado = false;

	[HideInInspector]
	public GameObject[] menininho;

	[HideInInspector]
	public float timeToRespawnEnemy;

	int lastAlteratedPointInGame = 0;

	[HideInInspector]
	public GameObject pausePopUp;

	[HideInInspector]
	public bool gamePaused = false;

	[HideInInspector]
	public GameObject canvasBackgroundFront;

	[HideInInspector]
	public Text highscoreValueTxt, highscoreValuePopUpFinal;

	[HideInInspector]
	public GameObject newScore;

	[HideInInspector]
	public AudioClip[] gamesSound;

	[HideInInspector]
	public AudioClip[] comboSound;

	[HideInInspector]
	public GameObject anim1TelaInicial, anim2TelaInicial;

	float timeToNextAnimTelaInicial;

	int animValue = 0;

	[HideInInspector]
	public Text coinsTxt;

	[HideInInspector]
	public Button popUpFinalMenuBtn, popUpFinalUpgradeBtn;

	[HideInInspector]
	public int actualCoins = 0;

	[HideInInspector]
	public GameObject saveObj;

	public Admob ad;

	public AudioClip winSound;
	public AudioClip loseSound;
	public AudioClip buttonsSound;

	int contadorDePartidas = 0;

	public void ButtonsSound()
	{
		GetComponent<AudioSource>().PlayOneShot(buttonsSound);
	}

	/// <summary>
	/// Coins already credited at a round's first finish; a later finish after a continue subtracts
	/// this so those coins are not added twice.
	/// </summary>
	int coinsSaved = 0;

	// Use this for initialization
	void Start()
	{
		Screen.orientation = ScreenOrientation.Landscape;

		if (highScore > 0)
		{
			highscoreValueTxt.text = highScore + "";
		}

		popUpFinal.SetActive(false);
		gameScreen.SetActive(false);
		canvasGameBackground.SetActive(false);
		canvasBackgroundFront.SetActive(false);

		intro.SetActive(true);

		// Gives the money butterfly a 2-number band above the rare and bee bands in
		// CreateNextEnemy.
		chanceToBorboletaMoney = 2;

		menininho[0].SetActive(true);
		for (int i = 1; i < menininho.Length; i++)
		{
			menininho[i].SetActive(false);
		}
	}

	// Update is called once per frame
	void Update()
	{
		if (intro.activeInHierarchy)
		{
			MenininhoTelaInicialController();
		}
		// Paused or finished rounds skip OnGamePlaying, and Escape on the final popup then goes to
		// the menu.
		if (gamePlaying && !gamePaused)
		{
			OnGamePlaying();
		}
		else if (popUpFinal.activeInHierarchy && Input.GetKeyDown(KeyCode.Escape))
		{
			MenuBtn();
		}
	}

	void MenininhoTelaInicialController()
	{
		// animValue starts at 0, so anim1 spawns at 1 s and anim2 at 8 s. The timer is then set to
		// -5, so anim1 returns 6 s later. animValue keeps either branch from firing twice in a
		// row.
		timeToNextAnimTelaInicial += Time.deltaTime;

		if (timeToNextAnimTelaInicial >= 8 && animValue != 0)
		{
			animValue = 0;
			GameObject newAnim = Instantiate(anim2TelaInicial);
			newAnim.transform.parent = intro.transform;
			newAnim.transform.localScale = new Vector3(100, 100, 1);
			newAnim.transform.localPosition = new Vector3(-23f, -88f, 0);
			Destroy(newAnim, 5);
			timeToNextAnimTelaInicial = -5;

		}
		else if (timeToNextAnimTelaInicial >= 1 && animValue != 1)
		{
			animValue = 1;
			GameObject newAnim = Instantiate(anim1TelaInicial);
			newAnim.transform.parent = intro.transform;
			newAnim.transform.localScale = new Vector3(100, 100, 1);
			newAnim.transform.localPosition = new Vector3(27f, -88f, 0);
			Destroy(newAnim, 8);
		}
	}

	/// <summary>
	/// Re-enables the popup's menu, continue and upgrade actions 0.5 s after GameFinished turned
	/// them off.
	/// </summary>
	IEnumerator LigarBotoes()
	{
		yield return new WaitForSeconds(0.5f);
		popUpFinalMenuBtn.interactable = true;
		canClickOnContinue = true;
		popUpFinalUpgradeBtn.interactable = true;
	}

	void OnGamePlaying()
	{
		if (popUpFinal.activeInHierarchy && Input.GetKeyDown(KeyCode.Escape))
		{
			MenuBtn();

		}
		else if (!popUpFinal.activeInHierarchy && Input.GetKeyDown(KeyCode.Escape))
		{
			PauseBtn();
		}

		if (energy <= 0)
		{
			GameFinished();
		}

		timeToNextEnemy += Time.deltaTime;

		if (numberOfVagalumesAlived >= 1)
		{
			// Drain is 5 energy per second per live basic enemy; with 3 alive, one second costs 15
			// energy.
			energy -= (Time.deltaTime * (numberOfVagalumesAlived * 5));
		}

		if (energy > maxEnergy)
		{
			energy = maxEnergy;
		}
		if (energy < 0)
		{
			energy = 0;
		}

		energyBar.fillAmount = energy / maxEnergy;

		// The "000" format pads and rounds, so 7.6 shows as "008".
		energyTxt.text = energy.ToString("000");

		if (timeToNextEnemy >= actualTimeToNextEnemy)
		{
			CreateNextEnemy();
		}
	}

	void GameFinished()
	{
		contadorDePartidas++;

		// An interstitial is requested on every second finished round; ContinueBtn resets this
		// count.
		if (contadorDePartidas >= 2)
		{
			contadorDePartidas = 0;
			ad.RequestInterstitial();
		}

		canClickOnContinue = false;
		popUpFinalMenuBtn.interactable = false;


		//Play sound of lose/win
		if (points > highScore)
		{
			GetComponent<AudioSource>().PlayOneShot(winSound);
			newScore.SetActive(true);
			highScore = points;
			PlayerPrefs.SetInt("HighScore", highScore);
		}
		else
		{
			GetComponent<AudioSource>().PlayOneShot(loseSound);
			newScore.SetActive(false);

		}

		// continueBtn stays interactable until ContinueBtn is used, so this branch is a round's
		// first finish. Coins pay 1 per 100 points plus actualCoins: 250 points gives (int)(251 *
		// 0.01) = 2.
		if (continueBtn.interactable == true)
		{
			coinsSaved = (int)((points + 1) * 0.01f) + actualCoins;
			coins += coinsSaved;

		}
		else
		{
			// After a continue, the whole round total is credited minus what the first finish
			// added: 2 saved at 250 points and 12 due at 1200 points adds 10 more.
			coins += (int)((points + 1) * 0.01f) + actualCoins - coinsSaved;
			coinsSaved = 0;
		}

		PlayerPrefs.SetInt("coins", coins);
		coinsTxt.text = "" + coins;
		gamePlaying = false;

		highscoreValuePopUpFinal.text = highScore + "";

		StartCoroutine(LigarBotoes());

		saveObj.GetComponent<SaveGameManager>().CheckActualValues();

		popUpFinal.SetActive(true);
	}

	void CaculateNextEnemy()
	{
		// Recomputed from points while the previous value is under 2.75. 0 points gives 1, a 2 s
		// interval; 5000 gives 1.5 s; 30000 gives 0.95 s; 60000 gives 0.59 s. Past 2.75 it is
		// pinned there, a 0.25 s interval, until StartGame or MenuBtn zero it.
		if (calculateTimeToNextEnemy < 2.75f)
		{
			if (points > 50000)
			{
				calculateTimeToNextEnemy = points / 1000000f + 2.35f;
			}
			else if (points <= 50000 && points > 25000)
			{
				calculateTimeToNextEnemy = points / 200000f + 1.9f;
			}
			else if (points <= 10000)
			{
				calculateTimeToNextEnemy = points / 10000f + 1;
			}
		}
		else
		{
			calculateTimeToNextEnemy = 2.75f;
		}

		actualTimeToNextEnemy = 3 - calculateTimeToNextEnemy;
	}

	void CreateNextEnemy()
	{

		timeToNextEnemy = 0;

		// Both arguments are ints, so the integer overload returns 0 to 99 inclusive.
		float randomNumber = Random.Range(0, 100);

		// Position is random inside minXY..maxXY, inset on each side by the basic enemy prefab's
		// local scale.
		float randomX = Random.Range(minXY.position.x + enemyVagalume1.transform.localScale.x, maxXY.position.x - enemyVagalume1.transform.localScale.x);
		float randomY = Random.Range(minXY.position.y + enemyVagalume1.transform.localScale.y, maxXY.position.y - enemyVagalume1.transform.localScale.y);

		// The roll is split into bands: rare first, then bee, then money butterfly, and the rest
		// give a basic enemy. With rare 0, bee 5 and butterfly 2, rolls 0-4 give a bee, 5-6 a
		// butterfly and 7-99 a basic enemy.
		if (randomNumber < chanceToVagalumeRaro)
		{

			GameObject newEnemy = Instantiate(enemyVagalumeRaro, new Vector3(randomX, randomY, enemiesPack.transform.position.z), Quaternion.identity);
			newEnemy.transform.parent = enemiesPack;

		}
		else if (randomNumber >= chanceToVagalumeRaro && randomNumber < chanceToVagalumeRaro + chanceToAbelha)
		{
			GameObject newEnemy = Instantiate(enemyAbelha, new Vector3(randomX, randomY, enemiesPack.transform.position.z), Quaternion.identity);
			newEnemy.transform.parent = enemiesPack;

		}
		else if (randomNumber >= chanceToVagalumeRaro && randomNumber < chanceToVagalumeRaro + chanceToAbelha + chanceToBorboletaMoney)
		{
			GameObject newEnemy = Instantiate(enemyBorboletaMoney, new Vector3(randomX, randomY, enemiesPack.transform.position.z), Quaternion.identity);
			newEnemy.transform.parent = enemiesPack;

		}
		else
		{
			GameObject newEnemy = Instantiate(enemyVagalume1, new Vector3(randomX, randomY, enemiesPack.transform.position.z), Quaternion.identity);
			newEnemy.transform.parent = enemiesPack;

			// Only basic enemies count toward numberOfVagalumesAlived, which sets the energy
			// drain.
			numberOfVagalumesAlived++;
		}
	}

	/// <summary>
	/// Seconds between spawns; it is 3 from round start until the first correct hit recomputes it.
	/// </summary>
	float actualTimeToNextEnemy;

	/// <summary>
	/// Clears leftover enemies, counters, combo and coins, refills energy and re-enables the one
	/// continue before the round screens are shown.
	/// </summary>
	public void StartGame()
	{
		GetComponent<AudioSource>().PlayOneShot(buttonsSound);
		timeToNextAnimTelaInicial = 0;
		points = 0;
		canvasGameBackground.GetComponent<BackgroundController>().distanceWalked = 0;
		lastAlteratedPointInGame = 0;

		calculateTimeToNextEnemy = 0;
		coinsSaved = 0;

		DestroyEnemiesAlived();

		intro.SetActive(false);

		comboTxt.text = "";

		actualCoins = 0;

		vagalumesRarosTxt.text = "0";

		gamePlaying = true;

		energy = maxEnergy;

		numberOfVagalumesAlived = 0;
		numberOfVagalumesRaros = 0;

		continueBtn.interactable = true;

		comboValue = 1;
		consecutiveHits = 0;

		// Music restarts at pitch 0.85 with a random track; HitEnemyCorrect raises the pitch with
		// points.
		gameScreen.GetComponent<AudioSource>().pitch = 0.85f;

		int sound = Random.Range(0, gamesSound.Length);

		gameScreen.GetComponent<AudioSource>().clip = gamesSound[sound];

		canvasGameBackground.SetActive(true);
		canvasBackgroundFront.SetActive(true);

		gameScreen.SetActive(true);

		actualTimeToNextEnemy = 3;
	}

	public void ContinueBtn()
	{
		// Opened by LigarBotoes. Clears enemies, refills energy and resumes play, then disables
		// continueBtn so a round gets one continue.
		if (canClickOnContinue)
		{

			GetComponent<AudioSource>().PlayOneShot(buttonsSound);

			DestroyEnemiesAlived();

			ad.RequestRewardBasedVideo();
			contadorDePartidas = 0;
			popUpFinal.SetActive(false);

			energy = maxEnergy;

			gamePlaying = true;

			continueBtn.interactable = false;
		}
	}

	void DestroyEnemiesAlived()
	{
		foreach (Transform child in enemiesPack.transform)
		{
			Destroy(child.gameObject);
		}

		// Destroy takes effect at frame end, so the counter is zeroed directly and the drain stops
		// at once.
		numberOfVagalumesAlived = 0;
	}

	public void HitBackground()
	{
		comboValue = 1;
		consecutiveHits = 0;
		comboTxt.text = "";
	}

	public void HitEnemyCorrect()
	{
		AddCoins();
		CaculateNextEnemy();
		consecutiveHits++;

		// Hit counts 4, 8, 12, 18 and 26 give multipliers 2, 3, 4, 6 and 8. The comboValue guards
		// fire each step at most once, and the multiplier drops only through HitBackground or a
		// new round.
		if (consecutiveHits >= 26 && comboValue < 8)
		{
			comboValue = 8;
			comboTxt.color = new Color(0, 255, 255);
			comboTxt.gameObject.GetComponent<Animator>().SetTrigger("BIG");
		}
		if (consecutiveHits >= 18 && comboValue < 6)
		{
			comboValue = 6;
			comboTxt.color = new Color(0, 255, 0);
			comboTxt.gameObject.GetComponent<Animator>().SetTrigger("AddVagalumeRaro");
		}

		else if (consecutiveHits >= 12 && comboValue < 4)
		{
			comboValue = 4;
			comboTxt.color = new Color(0, 255, 0);
			comboTxt.gameObject.GetComponent<Animator>().SetTrigger("AddVagalumeRaro");
		}

		else if (consecutiveHits >= 8 && comboValue < 3)
		{
			comboValue = 3;

			comboTxt.gameObject.GetComponent<Animator>().SetTrigger("AddVagalumeRaro");
			comboTxt.color = new Color(0, 255, 0);
		}

		else if (consecutiveHits >= 4 && comboValue < 2)
		{
			comboValue = 2;

			comboTxt.gameObject.GetComponent<Animator>().SetTrigger("AddVagalumeRaro");
			comboTxt.color = new Color(0, 255, 0);


		}
		if (comboValue >= 2)
		{
			comboTxt.text = "x" + comboValue;
		}

		// Pitch follows 0.85 + points/1,000,000 and stops updating once it reaches 1.4, which
		// happens at 550000 points.
		if (gameScreen.GetComponent<AudioSource>().pitch < 1.4f)
		{
			gameScreen.GetComponent<AudioSource>().pitch = 0.85f + (points / 1000000f);
		}

		pointsTxt.text = "" + points;
	}

	public void AddCoins()
	{
		// Shows what this round would pay: 1 coin per 100 points plus actualCoins, the same
		// formula GameFinished uses.
		vagalumesRarosTxt.text = "" + (actualCoins + (int)((points + 1) * 0.01f));
	}

	public void AddVagalumeRaro()
	{
		numberOfVagalumesRaros++;
		// A rare enemy adds 6 hits here and 1 more in HitEnemyCorrect, so it counts as 7. The
		// extra trigger is skipped once the count is 36 or more.
		consecutiveHits += 6;

		if (consecutiveHits < 36)
		{
			comboTxt.gameObject.GetComponent<Animator>().SetTrigger("AddVagalumeRaro");
		}

		HitEnemyCorrect();
	}

	public void ChangeCharacterAnimation(int value)
	{
		// value must index menininho; that pose is shown and all others are hidden.
		menininho[value].SetActive(true);
		for (int i = 0; i < menininho.Length; i++)
		{
			if (i != value)
			{
				menininho[i].SetActive(false);
			}

		}
	}

	/// <summary>
	/// Stops every pending reset, so a new sting lasts its full time.
	/// </summary>
	public void StopReset()
	{
		StopCoroutine("ResetCharacterAnimation");
	}

	public void StartReset(float time)
	{
		// Started by name because Unity's StopCoroutine by name, used in StopReset, stops only
		// coroutines started that way.
		StartCoroutine("ResetCharacterAnimation", time);
	}

	public IEnumerator ResetCharacterAnimation(float time)
	{
		// After time seconds, restores the idle pose at index 0 and clears menininhoPicado.
		yield return new WaitForSeconds(time);
		menininho[0].SetActive(true);
		for (int i = 1; i < menininho.Length; i++)
		{
			menininho[i].SetActive(false);

		}
		menininhoPicado = false;
	}

	void OnApplicationQuit()
	{
		// Quitting mid-round credits coins as a post-continue finish would, and saves points as
		// the high score only when they beat it.
		if (gamePlaying)
		{
			coins += (int)((points + 1) * 0.01f) + actualCoins - coinsSaved;
			PlayerPrefs.SetInt("coins", coins);
			if (points > highScore)
			{
				PlayerPrefs.SetInt("HighScore", points);
			}
		}
	}

	public void PauseBtn()
	{
		GetComponent<AudioSource>().PlayOneShot(buttonsSound);
		// timeScale 0 freezes deltaTime, and gamePaused also skips OnGamePlaying. ResumeBtn and
		// MenuBtn set it back to 1.
		Time.timeScale = 0;
		gamePaused = true;
		pausePopUp.SetActive(true);
	}

	public void ResumeBtn()
	{
		GetComponent<AudioSource>().PlayOneShot(buttonsSound);
		Time.timeScale = 1;
		gamePaused = false;
		pausePopUp.SetActive(false);
	}

	public void MenuBtn()
	{
		GetComponent<AudioSource>().PlayOneShot(buttonsSound);
		Time.timeScale = 1;

		// Zeroed so the next round's spawn pace starts over. Enemies still present are destroyed
		// by the next StartGame.
		calculateTimeToNextEnemy = 0;

		gamePlaying = false;
		gamePaused = false;

		if (highScore > 0)
		{
			highscoreValueTxt.text = highScore + "";
		}

		points = 0;

		intro.SetActive(true);

		canvasGameBackground.SetActive(false);
		canvasBackgroundFront.SetActive(false);

		gameScreen.SetActive(false);
		popUpFinal.SetActive(false);
		pausePopUp.SetActive(false);
	}

	public void ExitGame()
	{
		Application.Quit();
	}
}
