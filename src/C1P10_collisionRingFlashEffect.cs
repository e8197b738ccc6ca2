/*
 * Plays a single pulse on a ring: CollisionFlash resets it to startSize, then Update grows it
 * toward endSize and shrinks it back before stopping.
 */
using UnityEngine;

public class C1P10_collisionRingFlashEffect : MonoBehaviour {

	public Transform _transform;
	public SpriteRenderer sprRend;
	public Color[] ringColor;
	private Vector3 startSize = new Vector3(0.09f, 0.09f, 1f), endSize = new Vector3(0.2f, 0.2f, 1f);
	private float scaleSpeed = 1f;
	private bool alreadyEnlarged = false, flash;

	public void CollisionFlash() 
	{ 
		flash = true;
		_transform.localScale = startSize;
		alreadyEnlarged = false;
	}

	void Update () 
	{
		if(flash)
		{
			if(_transform.localScale.x < endSize.x && !alreadyEnlarged)
			{
				_transform.localScale = Vector3.MoveTowards(_transform.localScale, endSize, scaleSpeed * Time.deltaTime);
			}
			else if(_transform.localScale.x >= endSize.x || alreadyEnlarged)
			{
				// Once shrinking starts, alreadyEnlarged keeps this branch chosen even though the
				// scale is below endSize again; flash clears on the frame the scale is back at
				// startSize.
				if(_transform.localScale.x > startSize.x)
				{
					alreadyEnlarged = true;
				}
				else 
				{
					flash = false;
				}
				_transform.localScale = Vector3.MoveTowards(_transform.localScale, startSize, scaleSpeed * Time.deltaTime);
			}
		}
	}
}
