/*
 * Handles a tap on a regular vagalume. While the game is playing and not paused, it adds
 * vagalumePoints times comboValue to the score, lowers the live-vagalume count, reports the hit to
 * GameManager, spawns a floating score text and a click effect, then destroys itself. For example,
 * 50 points at combo 3 adds 150.
 */
using UnityEngine;

public class VagalumeNormalController : MonoBehaviour
{
    [HideInInspector]
    public GameObject pointsPrefab, clickEffect;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void VagalumeInteract()
    {
        // Both flags are read from the object tagged GameManager. A tap while paused or outside
        // play does nothing and leaves the vagalume alive.
        if (!GameObject.FindWithTag("GameManager").GetComponent<GameManager>().gamePaused &&
            GameObject.FindWithTag("GameManager").GetComponent<GameManager>().gamePlaying)
        {
            // ADICIONAR PONTOS
            GameManager.points +=
                GameManager.vagalumePoints * GameManager.comboValue;

            // QUANTIDADE DE VAGALUMES NA TELA
            GameManager.numberOfVagalumesAlived--;

            GameObject.FindWithTag("GameManager").GetComponent<GameManager>().HitEnemyCorrect();

            GameObject newPointsTxt =
                Instantiate(
                    pointsPrefab,
                    transform.position,
                    Quaternion.identity
                );

            newPointsTxt.GetComponent<UnityEngine.UI.Text>().text =
                "+" + GameManager.vagalumePoints * GameManager.comboValue;

            // Assigning the parent keeps the world scale, so localScale is set back to 1
            // afterwards.
            newPointsTxt.transform.parent =
                GameObject.FindWithTag("GameScreen").transform;
            newPointsTxt.transform.localScale = new Vector3(1, 1, 1);

            GameObject newClickEffect =
                Instantiate(
                    clickEffect,
                    transform.position,
                    Quaternion.identity
                );

            // COMBOEFFECTS

            if (GameManager.comboValue > 1)
            {
                // Pitch rises with the combo: combo 6 gives 1 + 6/12 = 1.5. At combo 1 the
                // prefab's own pitch is kept.
                newClickEffect.GetComponent<AudioSource>().pitch =
                    1 + GameManager.comboValue / 12f;
            }

            Destroy(newClickEffect, 1f);

            Destroy(this.gameObject);
        }
    }
}
