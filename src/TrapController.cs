/*
 * Trap that marks the player as dead on contact, and is replaced by an effect and destroyed when a
 * Shield-tagged collider touches it.
 */
using UnityEngine;

public class TrapController : MonoBehaviour
{

	PlayerMotor _player;
	GameObject player;

	public GameObject deadEffect;
	// Use this for initialization
	void Start()
	{
		player = GameObject.FindGameObjectWithTag("Player");
  	}

	// Update is called once per frame
	void Update()
	{
		
	}

	public void OnTriggerEnter(Collider other)
	{

		if (other.gameObject.tag == "Player")
		{
			// PlayerMotor is fetched on each hit from the player found in Start.
			_player = player.GetComponent<PlayerMotor>();
			_player.died = true;
		}

		// Both tag checks run independently; this branch spawns deadEffect at the trap's position.
		if(other.gameObject.tag == "Shield")
		{
			Instantiate(deadEffect,transform.position, Quaternion.identity);
			Destroy(gameObject);
		}
	}

}
