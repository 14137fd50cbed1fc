/*
 * Spawns random item prefabs ahead of the player at random intervals while the player is alive and
 * the difficulty level is at most 30. Update advances a timer and recomputes the spawn point every
 * frame. When the timer passes the drawn interval, spawnItem instantiates one prefab, the timer
 * resets and a new interval is drawn between minTimeSpawn and maxTimeSpawn.
 */
using UnityEngine;

public class SpawnItems : MonoBehaviour {

	public GameObject[] itemsPrefab;
	int itemCount;
	Vector3 spawnPosItem;
	float longDistance = 37;
	int itemAmount = 1;

	Transform playerTransform;
	GameObject player;
	private PlayerMotor _player;

	public float spawnTimer;
	float timeSpawn;
	public float minTimeSpawn;
	public float maxTimeSpawn;
	float newposItemZ;
	GameManager gmScript;

	// Use this for initialization
	void Start () {
		player = GameObject.FindGameObjectWithTag("Player");
		_player = player.GetComponent<PlayerMotor>();
		playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
		// GameManager must sit on the same GameObject as this spawner.
		gmScript = GetComponent<GameManager>();
		timeSpawn = Random.Range(minTimeSpawn, maxTimeSpawn);
	}
	
	// Update is called once per frame
	void Update () {
        if (_player.died)
        {
            return;
        }
        if (gmScript.dificultLevel <= 30)
        {
			spawnTimer += Time.deltaTime;
			// The spawn point is at x 0, 7 units above the player and 40 units ahead (37 + 3); a
			// player at z 100 gives z 140.
			spawnPosItem = new Vector3(0,playerTransform.position.y+7f, playerTransform.position.z+ longDistance+3);
			if (spawnTimer >= timeSpawn)
			{
				itemAmount=1;
				for (int i = 0; i < itemAmount; i++)
				{
					spawnItem(itemAmount);
				}
				spawnTimer = 0;
				timeSpawn = Random.Range(minTimeSpawn, maxTimeSpawn);
			}
		}

	}

	public void spawnItem(int amount)
	{
		// Levels below 5 or above 20 choose prefab 0 or 1, and levels 5 to 19 choose any prefab.
		// At exactly 20 neither branch runs, so the previous itemCount is reused, starting at 0.
		if (gmScript.dificultLevel < 5 || gmScript.dificultLevel > 20)
		{
			itemCount = Random.Range(0, 2);
		}

		if (gmScript.dificultLevel > 4 && gmScript.dificultLevel < 20)
		{
			itemCount = Random.Range(0, itemsPrefab.Length);
		}

		Instantiate(itemsPrefab[itemCount], spawnPosItem, Quaternion.identity);

	}
}
