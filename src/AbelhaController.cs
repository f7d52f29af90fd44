/*
 * A bee that the player taps to lose energy. It destroys itself after three seconds if it is left
 * alone, and it also disappears without penalty when it touches a firefly. A tap made while the
 * game is running and not paused stings the character through the GameManager. It then takes 30
 * energy, vibrates the device, shows a "-30" label and spawns a bee particle effect, all before
 * the bee is removed.
 */
using UnityEngine;
using UnityEngine.UI;

public sealed class MonoPInvokeCallbackAttribute : System.Attribute { public MonoPInvokeCallbackAttribute(System.Type type) {}}

public class AbelhaController : MonoBehaviour {

    public GameObject telaQuebradaPrefab;
    public GameObject pointsPrefab;
    public GameObject abelhaEffectPrefab;

    void Start () {
        Destroy(gameObject, 3f);
    }

    void Update () {
    }

    public void AbelhaInteract() {
        // Taps are ignored while the game is paused or not playing.
        if (!GameObject.FindWithTag("GameManager").GetComponent<GameManager>().gamePaused && GameObject.FindWithTag("GameManager").GetComponent<GameManager>().gamePlaying)
        {
            GameObject.FindWithTag("GameManager").GetComponent<GameManager>().HitBackground();

            GameObject telaQuebrada = Instantiate(telaQuebradaPrefab, transform.position, Quaternion.identity);
            Destroy(telaQuebrada, 2f);

            // StopReset runs before the sting flag and animation 2 are set, and StartReset(2f)
            // runs only after them.
            GameObject.FindWithTag("GameManager").GetComponent<GameManager>().StopReset();
            GameObject.FindWithTag("GameManager").GetComponent<GameManager>().menininhoPicado = true;
            GameObject.FindWithTag("GameManager").GetComponent<GameManager>().ChangeCharacterAnimation(2);
            GameObject.FindWithTag("GameManager").GetComponent<GameManager>().StartReset(2f);
            // The 30 taken here is the same amount shown in the "-30" label below.
            GameManager.energy -= 30f;

            Handheld.Vibrate();

            GameObject pointsFloat = Instantiate(pointsPrefab, transform.position, Quaternion.identity);
            pointsFloat.GetComponent<Text>().text = "-" + 30;
            // Assigning transform.parent keeps the world scale, so localScale is set back to 1 to
            // make the label match the GameScreen's scale.
            pointsFloat.transform.parent = GameObject.FindWithTag("GameScreen").transform;
            pointsFloat.transform.localScale = new Vector3(1f, 1f, 1f);

            GameObject abelhaEffect = Instantiate(abelhaEffectPrefab, transform.position, Quaternion.identity);
            abelhaEffect.GetComponent<ParticleEffectController>().abelha = true;

            Destroy(gameObject);
        }
    }

    void OnMouseDown()  {
        AbelhaInteract();
    }

    private void OnTriggerEnter(Collider hit) {
        // Touching a firefly of either tag removes the bee without any energy loss.
        if (hit.gameObject.tag == "Vagalume" || hit.gameObject.tag == "VagalumeRaro") { 
            Destroy(gameObject);
        }
    }
}
