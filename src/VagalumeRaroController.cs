/*
 * Drives a vagalumeRaro. Start is a coroutine that removes it after one second unless it is tapped
 * first. A tap while playing and not paused calls GameManager's AddVagalumeRaro,
 * ChangeCharacterAnimation(1) and StartReset(0.8f), and adds 250 times comboValue to points and
 * vagalumeRaroHealValue to energy. It then spawns a floating text and an effect before destroying
 * itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VagalumeRaroController : MonoBehaviour
{
    [HideInInspector]
    public GameObject pointsPrefab, vagalumeRaroEffectPrefab;

    IEnumerator Start()
    {
        yield return new WaitForSeconds(1f);
        Destroy(this.gameObject);
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void VagalumeRaroInteract()
    {
        if (!GameObject.FindWithTag("GameManager").GetComponent<GameManager>().gamePaused &&
            GameObject.FindWithTag("GameManager").GetComponent<GameManager>().gamePlaying)
        {
            GameObject.FindWithTag("GameManager").GetComponent<GameManager>().AddVagalumeRaro();

            GameObject.FindWithTag("GameManager").GetComponent<GameManager>().ChangeCharacterAnimation(1);

            GameObject.FindWithTag("GameManager").GetComponent<GameManager>().StartReset(0.8f);

            // Points are a fixed 250 per combo step and are not affected by the vagalumePoints
            // upgrade; for example, combo 2 adds 500.
            GameManager.points += 250 * GameManager.comboValue;

            GameManager.energy += GameManager.vagalumeRaroHealValue;

            GameObject.FindWithTag("GameManager").GetComponent<GameManager>().HitEnemyCorrect();

            GameObject newPointsTxt =
                Instantiate(
                    pointsPrefab,
                    transform.position,
                    Quaternion.identity
                );
            // The floating text shows the energy gained, not the points.
            newPointsTxt.GetComponent<UnityEngine.UI.Text>().text =
                "+" + GameManager.vagalumeRaroHealValue;
            newPointsTxt.transform.parent =
                GameObject.FindWithTag("GameScreen").transform;
            newPointsTxt.transform.localScale = new Vector3(1, 1, 1);

            // The effect spawns at the tap's x and y but takes its z from the object tagged
            // EnergyTxt, so that object must exist.
            GameObject newVagalumeRaroEffect =
                Instantiate(
                    vagalumeRaroEffectPrefab,
                    new Vector3(
                        transform.position.x,
                        transform.position.y,
                        GameObject.FindWithTag("EnergyTxt").transform.position.z
                    ),
                    Quaternion.identity
                );

            newVagalumeRaroEffect
                .GetComponent<ParticleEffectController>()
                .vagalumeRaro = true;

            Destroy(this.gameObject);
        }
    }
}
