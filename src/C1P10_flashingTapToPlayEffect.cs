/*
 * Pulses the orange text's alpha with a sine of period about 2.1 seconds, between 0.5 and 1.2.
 */
using UnityEngine;
using UnityEngine.UI;

public class C1P10_flashingTapToPlayEffect : MonoBehaviour {

	public Text thisText;
	private float pingPongScale;
	
	void Update () 
	{
		pingPongScale = 0.5f + ( 0.35f + Mathf.Sin(3f * Time.time) * 0.175f * 2 );
		thisText.color = new Color(1, 0.7f, 0f, pingPongScale);
	}
}
