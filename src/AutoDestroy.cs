/*
 * Removes this object once the player is past it: while the player is alive, it is destroyed when
 * it lies behind the player's facing and over 10 units from the player's visual.
 */
using UnityEngine;

public class AutoDestroy : MonoBehaviour {

	private PlayerController playerController;
	private Transform playerTransform, playerVisualTransform;
	private float curDistance, dot;

	private void OnEnable()
	{
		playerController = GameObject.FindWithTag("Player").GetComponent<PlayerController>();
		playerTransform = GameObject.FindWithTag("Player").GetComponent<Transform>();
		playerVisualTransform = GameObject.FindWithTag("CrayonVisual").GetComponent<Transform>();
	}
	
	private void LateUpdate()
	{
		if(playerController.alive)
		{
			Vector3 playerPosition = playerVisualTransform.position;
			Vector3 objectPosition = transform.position;
			// Copying the player's height keeps the distance test on the horizontal plane.
			objectPosition.y = playerPosition.y;
			Vector3 diff = objectPosition-playerPosition;
			curDistance = diff.magnitude;
			dot = Vector3.Dot(diff.normalized,playerTransform.forward);
			if(dot < 0 && curDistance > 10)
				Destroy(gameObject);
		}
	}
}
