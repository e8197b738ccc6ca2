/*
 * Hurts the player while the player's visual touches this obstacle, through trigger events and a
 * per-frame horizontal distance test, each calling Hurt with hurtType and StopHurting on
 * separation. Once behind the player and over 10 units away, the obstacle destroys itself and
 * tells the generator.
 */
using UnityEngine;

public class ObstacleHit : MonoBehaviour {

	private PlayerController playerController;
	private Transform playerTransform, playerVisualTransform;
	public float collisionRadius = 1f;
	private float curDistance, dot, radiusSum;
	public int hurtType = 1;
	private bool isHurting = false;
	private ObstaclesGenerator obstaclesGenerator;
	
	private void OnEnable()
	{
		playerController = GameObject.FindWithTag("Player").GetComponent<PlayerController>();
		playerTransform = GameObject.FindWithTag("Player").GetComponent<Transform>();
		playerVisualTransform = GameObject.FindWithTag("CrayonVisual").GetComponent<Transform>();
		obstaclesGenerator = GameObject.FindWithTag("Generator").GetComponent<ObstaclesGenerator>();
	}

	private void OnTriggerEnter(Collider other)
	{
		if(other.tag == "CrayonVisual" && playerController.alive)
		{
			isHurting = true;
			playerController.Hurt(gameObject, hurtType);
		}
	}

	private void OnTriggerExit(Collider other)
	{
		if(other.tag == "CrayonVisual" && playerController.alive)
		{
			isHurting = false;
			playerController.StopHurting();
		}
	}

	private void LateUpdate()
	{
		if(playerController.alive)
		{
			Vector3 playerPosition = playerVisualTransform.position;
			Vector3 objectPosition = transform.position;
			objectPosition.y = playerPosition.y;
			Vector3 diff = objectPosition-playerPosition;
			curDistance = diff.magnitude;
			// Subtracting 0.25 makes a hit slightly tighter than touching radii: with radii 1 and
			// 0.5, hits start under 1.25 units.
			radiusSum = collisionRadius + playerController.collisionRadius - 0.25f;
			dot = Vector3.Dot(diff.normalized,playerTransform.forward);
			// The order matters: overlap hurts on every frame it lasts, the first frame out of
			// range after a hit sends StopHurting once, and only then can the obstacle be removed.
			if(curDistance < radiusSum)
			{
				isHurting = true;
				playerController.Hurt(gameObject, hurtType);
			}
			else if(isHurting)
			{
				isHurting = false;
				playerController.StopHurting();
			}
			else if(dot < 0 && curDistance > 10)
			{
				Destroy(gameObject);
				obstaclesGenerator.ObstacleDestoyed();
			}
		}
	}
}
