/*
 * Spawns obstacles along increasing Z from a coroutine that runs every 0.05 seconds, capping how
 * many are alive and shifting toward bigger obstacles as more are spawned. Obstacles call
 * ObstacleDestoyed when they remove themselves, freeing room under the cap.
 */
using UnityEngine;
using System.Collections;

public class ObstaclesGenerator : MonoBehaviour {

	public Transform genTransform;
	/// <summary>
	/// Needs at least four entries, since indexes 0 to 3 are drawn.
	/// </summary>
	public GameObject[] obstaclesPrefab;
	private float generationInteval = 0.05f;
	private float currentSpawnerZPosition = 10f;
	private int nbObstaclesInLevel = 0, nbObstaclesSpawned = 0, gamePlaySequence = 1;

	private void OnEnable()
	{
		StartCoroutine(Generate());
	}

	IEnumerator Generate()
	{
		GenerateObstacles();
		yield return new WaitForSeconds(generationInteval);
		StartCoroutine(Generate());
	}

	public void ObstacleDestoyed()
	{
		if(nbObstaclesInLevel > 0)
		{
			nbObstaclesInLevel--;
		}
	}


	int GetPrefabToInstanciate()
	{
		int prefabIndex = 0;
		float rand = Random.Range(0f,100f);
		// rand lies in [0, 100), so the thresholds are percentages; sequence 2 gives 40% index 0,
		// 40% index 1, 10% index 2 and 10% index 3.
		switch (GetGamePlaySequence())
		{
			case 1:	
				if(rand < 70)
				{
					prefabIndex = 0;
				}
				else if (rand < 80)
				{
					prefabIndex = 1;
				}
				else if (rand < 90)
				{
					prefabIndex = 2;
				}
				else
				{
					prefabIndex = 3;
					//moving obstacle
				}
				break;
			case 2:
				if(rand < 40)
				{
					prefabIndex = 0;
				}
				else if (rand < 80)
				{
					prefabIndex = 1;
				}
				else if (rand < 90)
				{
					prefabIndex = 2;
				}
				else
				{
					prefabIndex = 3;
					//moving obstacle
				}
				break;
			case 3:
				if(rand < 20)
				{
					prefabIndex = 0;
				}
				else if (rand < 50)
				{
					prefabIndex = 1;
				}
				else if (rand < 90)
				{
					prefabIndex = 2;
				}
				else
				{
					prefabIndex = 3;
					//moving obstacle
				}
				break;
			default:
				if(rand < 15)
				{
					prefabIndex = 0;
				}
				else if (rand < 30)
				{
					prefabIndex = 1;
				}
				else if (rand < 80)
				{
					prefabIndex = 2;
				}
				else
				{
					prefabIndex = 3;
					//moving obstacle
				}
				
				break;
		}

		return prefabIndex;
	}

	public int GetGamePlaySequence()
	{
		// Clamps to the range 1 to 4; a value of 4 falls to the default table.
		if(gamePlaySequence < 1)
		{
			return 1;
		}
		else if(gamePlaySequence >= 1 && gamePlaySequence <= 4)
		{
			return gamePlaySequence;
		}
		else
		{
			return 4;
		}
	}

	void GenerateObstacles()
	{
		// A spawn still passes at a count of 60, so up to 61 can be alive.
		if(nbObstaclesInLevel > 60)
		{return;}

		nbObstaclesInLevel++;
		nbObstaclesSpawned++;

		// Every 50th spawn advances the sequence: spawn 50 moves it to 2, spawn 100 to 3 and spawn
		// 150 to 4.
		if(nbObstaclesSpawned % 50 == 0)
		{
			gamePlaySequence++;
		}

		int prefabIndex = GetPrefabToInstanciate();
		Vector3 genPos = genTransform.position;
		float rand = Random.Range(-3f,3f);
		genPos += genTransform.right * rand;

		// Big obstacles take 8 units of depth and all others take 4, so each spawn lies further
		// along Z than the last.
		if(prefabIndex == 2)
		{
			genPos.z = currentSpawnerZPosition + 8f;
			currentSpawnerZPosition += 8;
		}
		else
		{
			genPos.z = currentSpawnerZPosition + 4f;
			currentSpawnerZPosition += 4;
		}
		
		if(prefabIndex == 3)
		{
			genPos.x = 0;
			genPos.y = 0;
		}

		GameObject obstacleGO = Instantiate(obstaclesPrefab[prefabIndex], genPos, genTransform.localRotation);
		
		// The moving obstacle's Move child needs this depth; without it, Move keeps its z at 0.
		if(prefabIndex == 3)
		{
			obstacleGO.GetComponentInChildren<Move>().SetStartZPosition(genPos.z);
		}
		
		switch (prefabIndex)
		{
			case 0: obstacleGO.name = "Obstacle Mini" + nbObstaclesSpawned;
			break;
			case 1:	obstacleGO.name = "Obstacle Normal" + nbObstaclesSpawned;
			break;
			case 2:	obstacleGO.name = "Obstacle Big" + nbObstaclesSpawned;
			break;
			case 3:	obstacleGO.name = "Obstacle Moving" + nbObstaclesSpawned;
			break;
		}
	}
}
