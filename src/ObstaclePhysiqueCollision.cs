/*
 * Hurts the player on each physics step the player's visual stays in this obstacle's trigger and
 * stops on exit, only while the player is alive. LateUpdate destroys the obstacle once it is
 * behind the player and over 10 units away, telling the generator.
 */
using UnityEngine;

public class ObstaclePhysiqueCollision : MonoBehaviour {

	private PlayerController playerController;
	private Transform playerTransform, playerVisualTransform;
	public int hurtType = 1;
	private float curDistance, dot;
	private ObstaclesGenerator obstaclesGenerator;

	private void OnEnable()
	{
		playerController = GameObject.FindWithTag("Player").GetComponent<PlayerController>();
		playerTransform = GameObject.FindWithTag("Player").GetComponent<Transform>();
		playerVisualTransform = GameObject.FindWithTag("CrayonVisual").GetComponent<Transform>();
		obstaclesGenerator = GameObject.FindWithTag("Generator").GetComponent<ObstaclesGenerator>();
	}

	/// <summary>
	/// Entry alone does nothing; damage comes only from OnTriggerStay.
	/// </summary>
	private void OnTriggerEnter(Collider other)
	{
	}

	private void OnTriggerStay(Collider other)
	{
		if(other.tag == "CrayonVisual" && playerController.alive)
		{
			playerController.Hurt(gameObject, hurtType);
		}
	}

	private void OnTriggerExit(Collider other)
	{
		if(other.tag == "CrayonVisual" && playerController.alive)
		{
			playerController.StopHurting();
		}
	}

	private void LateUpdate()
	{
		if(playerController.alive)
		{
			Vector3 playerPosition = playerVisualTransform.position;
			Vector3 objectPosition = transform.position;
			// Copying the player's height keeps the removal test on the horizontal plane.
			objectPosition.y = playerPosition.y;
			Vector3 diff = objectPosition-playerPosition;
			curDistance = diff.magnitude;
			dot = Vector3.Dot(diff.normalized,playerTransform.forward);
			if(dot < 0 && curDistance > 10)
			{
				Destroy(gameObject);
				obstaclesGenerator.ObstacleDestoyed();
			}
		}
	}
}
