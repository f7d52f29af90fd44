/*
 * Scrolls four UI image layers as parallax, driven by how far the point total is ahead of the
 * distance already walked. Start caches each Image's material. It also crops three layers
 * horizontally to one of numberOfBackgrounds sections and shows the sky texture at half height.
 * Each frame in which the character is not stung and the game is playing unpaused, distanceWalked
 * eases toward the points. The remaining gap sets the scroll speed, and a directional light is
 * rotated from the sky's vertical offset.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackgroundController : MonoBehaviour
{
    [HideInInspector]
    public GameObject backgroundTras, backgroundFront, backgroundCeu, backgroundCaminho;
    [HideInInspector]
    public Sprite[] backgroundSprites;
    [HideInInspector]
    public float pointsToMove, distanceWalked;
    Material materialTras;
    Vector2 offset;
    Vector2 inverseOffset;
    Material materialFront;
    Material materialCeu;
    Material materialCaminho;
    [HideInInspector]
    public float xVel, yVel, numberOfBackgrounds;
    float mainTextureScaleX;
    [HideInInspector]
    public GameObject gameManager;
    [HideInInspector]
    public GameObject direcionalLight;

    void Start ()
    {
        materialTras = backgroundTras.GetComponent<Image>().material;
        materialFront = backgroundFront.GetComponent<Image>().material;
        materialCeu = backgroundCeu.GetComponent<Image>().material;
        materialCaminho = backgroundCaminho.GetComponent<Image>().material;

        // For example, 4 backgrounds give a scale of 0.25, so a quarter of the texture width is
        // visible.
        mainTextureScaleX = 1f / numberOfBackgrounds;

        materialTras.mainTextureScale = new Vector2(mainTextureScaleX, 1);
        materialFront.mainTextureScale = new Vector2(mainTextureScaleX, 1);
        materialCeu.mainTextureScale = new Vector2(1f, 0.5f);
        materialCaminho.mainTextureScale = new Vector2(mainTextureScaleX, 1);

        materialCeu.mainTextureOffset = new Vector2(0f, 0.5f);
    }
	
	void Update ()
    {
        if (!gameManager.GetComponent<GameManager>().menininhoPicado && !gameManager.GetComponent<GameManager>().gamePaused && gameManager.GetComponent<GameManager>().gamePlaying)
        {
            // distanceWalked closes a fifth of the gap per second. For example, with points at
            // 1000 and distanceWalked at 0 it first grows at 200 per second, and it slows as the
            // gap shrinks.
            pointsToMove = GameManager.points - distanceWalked;

            if (pointsToMove > 0)
            {
                distanceWalked += (Time.deltaTime * pointsToMove / 5);
            }
            else
            {
                // A negative gap is clamped to 0, so the layers never scroll backwards.
                pointsToMove = 0;
            }

            // A gap of 1000 gives xVel 0.02 texture units per second for the path layer.
            xVel = pointsToMove / 50000;
            offset = new Vector2(xVel, yVel);
            inverseOffset = new Vector2(xVel, xVel);

            // The back layer moves at 1/1.25 of the path speed and the front layer at 1.25 times
            // it. The sky moves a tenth as fast, on both axes.
            materialTras.mainTextureOffset += offset * Time.deltaTime / 1.25f;
            materialFront.mainTextureOffset += offset * Time.deltaTime * 1.25f;
            materialCeu.mainTextureOffset += inverseOffset * Time.deltaTime / 10;
            materialCaminho.mainTextureOffset += offset * Time.deltaTime;

            // One full texture unit of vertical sky offset turns the light through 360 degrees.
            // The starting offset of 0.5 gives 0.5*360+180 = 360 degrees.
            direcionalLight.transform.rotation = Quaternion.Euler(materialCeu.mainTextureOffset.y * 360 + 180, 0, 0);
        }
    }
}
