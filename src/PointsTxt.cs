/*
 * Floating score label. It fades from alpha 255 at 200 per second, about 1.3 s, recolors by its
 * flags each frame and destroys its object once transparent.
 */
using UnityEngine;
using UnityEngine.UI;

public class PointsTxt : MonoBehaviour
{

	Text pointsText;
	Outline pointsOutline;
	float alphaValue;
	public bool raro, borboletaMoney, abelha;
	// Use this for initialization
	void Start()
	{
		pointsText = GetComponent<Text>();
		alphaValue = 255;
		pointsOutline = GetComponent<Outline>();
	}

	// Update is called once per frame
	void Update()
	{
		alphaValue -= Time.deltaTime * 200;

		// With no flag the label is green; raro gives cyan, borboletaMoney yellow and abelha red,
		// and raro wins when several are set.
		if (!raro && !borboletaMoney && !abelha)
		{
			pointsText.color = new Color32(0, 255, 0, (byte)alphaValue);
		}
		else if (raro)
		{
			pointsText.color = new Color32(0, 255, 255, (byte)alphaValue);
		}

		else if (borboletaMoney)
		{
			pointsText.color = new Color32(255, 255, 0, (byte)alphaValue);
		}

		else if (abelha)
		{
			pointsText.color = new Color32(255, 0, 0, (byte)alphaValue);
		}

		pointsOutline.effectColor = new Color32(0, 0, 0, (byte)alphaValue);


		// Bee labels sink and all others rise, by deltaTime/1.5 world units per frame.
		if (!abelha)
		{
			transform.position = new Vector2(transform.position.x, transform.position.y + (Time.deltaTime / 1.5f));
		}
		else
		{
			transform.position = new Vector2(transform.position.x, transform.position.y - (Time.deltaTime / 1.5f));
		}

		if (alphaValue <= 0)
		{
			Destroy(this.gameObject);
		}
	}
}
