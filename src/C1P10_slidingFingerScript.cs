/*
 * Slides the finger sideways toward random targets from -528 to 528 at 256 units per second; a new
 * target comes every 1 to 2.5 seconds, or at once on arrival, which also restarts that timer.
 */
using UnityEngine;
using System.Collections;

public class C1P10_slidingFingerScript : MonoBehaviour {

	private float nextPos = 528;
	public RectTransform _finger;

	void Start () 
	{
		StartCoroutine(RandomNextPos());
	}

	void Update () 
	{
		_finger.localPosition = Vector3.MoveTowards(_finger.localPosition, new Vector3(nextPos, _finger.localPosition.y, 0f), 256f*Time.deltaTime);
		if(_finger.localPosition.x == nextPos)
		{
			StopAllCoroutines();
			StartCoroutine(RandomNextPos());
		}
	}

	IEnumerator RandomNextPos()
	{
		nextPos = Random.Range(-528, 529);
		yield return new WaitForSeconds(Random.Range(1f, 2.5f));
		StartCoroutine(RandomNextPos());
	}


}
