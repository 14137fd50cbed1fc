using UnityEngine;

public class SpawnItems : MonoBehaviour {

	public GameObject[] itemsPrefab;
	int itemCount;
	Vector3 spawnPosShield;
	float longDistance = 37;
	int shieldAmount = 1;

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
			spawnPosShield = new Vector3(0,playerTransform.position.y+7f, playerTransform.position.z+ longDistance+3);
			if (spawnTimer >= timeSpawn)
			{
				shieldAmount=1;
				for (int i = 0; i < shieldAmount; i++)
				{
					spawnShield(shieldAmount);
				}
				spawnTimer = 0;
				timeSpawn = Random.Range(minTimeSpawn, maxTimeSpawn);
			}
		}

	}

	public void spawnShield(int amount)
	{
		if (gmScript.dificultLevel < 5 || gmScript.dificultLevel > 20)
		{
			itemCount = Random.Range(0, 2);
		}

		if (gmScript.dificultLevel > 4 && gmScript.dificultLevel < 20)
		{
			itemCount = Random.Range(0, itemsPrefab.Length);
		}

		Instantiate(itemsPrefab[itemCount], spawnPosShield, Quaternion.identity);

	}
}
