/*
 * Adds currentScoreToAdd to the game manager's score every 0.1 seconds and shows a "+N" label
 * reset to its start position for each new increment; Update starts the self-restarting scoring
 * coroutine once.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class C1P10_plusOneScript : MonoBehaviour {

	public RectTransform _transform;
	private PlayerController playerController;
	private SIREN_gameManager_V1 gameManager;
	public Text scoreText;
	public int currentScoreToAdd = 1;
	private bool startScoring = true;
	private Vector3 startPos = new Vector3(-16, 0, 0);

	private void Start()
	{
		gameManager = GameObject.FindWithTag("Game Manager").GetComponent<SIREN_gameManager_V1>();
		playerController = GameObject.FindWithTag("Player").GetComponent<PlayerController>();
	}

	public void AddScore(int scoreToAdd = 1)
	{
		currentScoreToAdd = scoreToAdd;
		PlusOneEffect();
	}

	public void PlusOneEffect() 
	{ 
		// An increment of 1 shows a blank label; AddScore(3) shows "+3".
		if(currentScoreToAdd > 1)
		{
			scoreText.text = "+" + currentScoreToAdd.ToString();
		}
		else
		{
			scoreText.text = " ";
		}
		
		_transform.localPosition = startPos;
	}

	void Update () 
	{
		if(startScoring)
		{
			startScoring = false;
			StartCoroutine(Scoring());
		}
	}

	IEnumerator Scoring()
	{
		// Points are skipped while the tap prompt is up or the player is dead or paused, but the
		// loop keeps ticking.
		if(!gameManager.startTap && playerController.alive && !playerController.IsPause())
		{
			gameManager.AddToScore(currentScoreToAdd);
		}
		yield return new WaitForSeconds(0.1f);
		StartCoroutine(Scoring());
	}
}
