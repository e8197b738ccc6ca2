/*
 * Flash effect for a text: on enable it starts at size 0 at full opacity and grows toward size
 * 512. Once past 192 it fades out, and it deactivates its object when the alpha drops to 0.05.
 */
using UnityEngine;
using UnityEngine.UI;

public class SIREN_textFlashAnimation_V1 : MonoBehaviour
{
    public Text flashText;
    float colorScale = 1, speed = 1;
    void OnEnable()
    {
        colorScale = 1;
        flashText.fontSize = 0;
        flashText.color = new Color(0.1f, 0.1f, 0.2f, 1);
    }
    void Update()
    {
        flashText.fontSize = Mathf.RoundToInt(Mathf.Lerp(flashText.fontSize, 512, (speed / 2) * Time.deltaTime));

        if (flashText.fontSize > 192)
        {
            colorScale = Mathf.Lerp(colorScale, 0, speed * 4 * Time.deltaTime);
            flashText.color = new Color(0.1f, 0.1f, 0.2f, colorScale);
            if (colorScale <= 0.05f)
            {
                gameObject.SetActive(false);
            }

        }
    }
}
