/*
 * Ping-pongs the object along its right axis between -2.7 and 2.7 units from the world origin, at
 * the depth given by SetStartZPosition, and freezes while the player is paused.
 */
using UnityEngine;

public class Move : MonoBehaviour {

	public Vector3 startPos;
	public Vector3 endPos;
	[Range(0f, 1f)]
	public float speed = 1f;
	public float zPosition;
	private PlayerController playerController;

	void Start () 
	{
		playerController = GameObject.FindWithTag("Player").GetComponent<PlayerController>();
		startPos = transform.position;
		endPos = startPos;
		
		startPos = transform.right  * -2.7f;
		endPos = transform.right  * 2.7f;
	}

	public void SetStartZPosition(float _startZPos)
	{
		zPosition = _startZPos;
	}

	void Update () 
	{
		if(playerController.IsPause())
		{ 
			return;
		}

		startPos.z = zPosition;
		endPos.z = zPosition;
		// PingPong runs from 0 to 1 and back, so at speed 1 each sweep takes one second.
		float step = Mathf.PingPong(Time.time * speed, 1f);
		transform.position = Vector3.Lerp(startPos, endPos, step);
	}
}
