/*
 * A butterfly that pays 10 coins for each tap during its five-second life. Taps only count while
 * the game is running and not paused. Each tap adds to the GameManager's coins, calls AddCoins and
 * shows a "+10" label. When the five seconds end, the butterfly spawns its particle effect only if
 * it was tapped at least once, then destroys itself. Its trigger also removes fireflies and bees
 * it touches, and a rare firefly counts as a correct hit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BorboletaMoneyController : MonoBehaviour
{

    [HideInInspector]
    public GameObject pointsPrefab, borboletaEffectPrefab;

    bool borboletaClicked = false;

    IEnumerator Start()
    {
        // Start is a coroutine, so this delay is the butterfly's lifetime.
        yield return new WaitForSeconds(5f);

        if(borboletaClicked == true)
        {
            // The effect keeps the butterfly's x and y but takes its z from the coins text.
            GameObject borboletaEffect = Instantiate(borboletaEffectPrefab, new Vector3(transform.position.x, transform.position.y, GameObject.FindWithTag("CoinsTxt").transform.position.z), Quaternion.identity);
            borboletaEffect.GetComponent<ParticleEffectController>().borboleta = true;
        }

        Destroy (gameObject);
    }

	void Update ()
    {
    }

    public void BorboletaMoneyInteract()
    {
        if (!GameObject.FindWithTag("GameManager").GetComponent<GameManager>().gamePaused && GameObject.FindWithTag("GameManager").GetComponent<GameManager>().gamePlaying)
        {
            // There is no single-tap limit. Every valid tap adds another 10, and borboletaClicked
            // only records that at least one happened.
            GameObject.FindWithTag("GameManager").GetComponent<GameManager>().actualCoins += 10;
            GameObject.FindWithTag("GameManager").GetComponent<GameManager>().AddCoins();

            float pointsX, pointsY;

            // The label is offset by up to 0.75 units on each axis.
            pointsX = (transform.position.x) + (UnityEngine.Random.Range(-0.75f, 0.75f));
            pointsY = (transform.position.y) + (UnityEngine.Random.Range(-0.75f, 0.75f));

            GameObject pointsFloat = Instantiate(pointsPrefab, new Vector2(pointsX, pointsY), Quaternion.identity);
            pointsFloat.GetComponent<Text>().text = "+" + 10;
            pointsFloat.transform.parent = GameObject.FindWithTag("GameScreen").transform;
            pointsFloat.transform.localScale = new Vector3(1f, 1f, 1f);
            // A slight pitch change so repeated taps do not sound identical.
            pointsFloat.GetComponent<AudioSource>().pitch = UnityEngine.Random.Range(0.99f, 1.01f);

            borboletaClicked = true;
        }
    }

    private void OnTriggerEnter(Collider hit)
    {
        if (hit.gameObject.tag == "Vagalume")
        {
            // A plain firefly removed here also lowers the static count of fireflies alive.
            GameManager.numberOfVagalumesAlived--;
            Destroy(hit.gameObject);
        }

        if (hit.gameObject.tag == "VagalumeRaro")
        {
            GameObject.FindWithTag("GameManager").GetComponent<GameManager>().HitEnemyCorrect();
            GameObject.FindWithTag("GameManager").GetComponent<GameManager>().AddVagalumeRaro();
            Destroy(hit.gameObject);
        }

        if (hit.gameObject.tag == "Abelha")
        {
            Destroy(hit.gameObject);
        }
    }
}
