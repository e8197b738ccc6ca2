/*
 * Grows the ring toward scale 2 while fading its white sprite to transparent; alpha falls by 2 per
 * second, so it is gone after half a second.
 */
using UnityEngine;

public class C1P10_deathRingEffect : MonoBehaviour {

	public Transform _transform;
	public SpriteRenderer sprRend;
	private float colorScale = 1, effectSpeed = 2;

	void Update () 
	{
		_transform.localScale = Vector3.MoveTowards(_transform.localScale, Vector3.one * 2, effectSpeed * Time.deltaTime);
		colorScale = Mathf.MoveTowards(colorScale, 0, effectSpeed * Time.deltaTime);
		sprRend.color = new Color(1f, 1f, 1f, colorScale);
	}
}
