/*
 * Wings pickup that spins in place and grants the fly skill when the player touches it. On
 * contact, getNotifSpell runs first. Only if the skill is not yet active does it clone a
 * notification, name it, store it in the player's wings list and call flySpeedActive. The trigger
 * then sets FlySkillItem, sets the timer to 5, shows an effect and destroys the pickup.
 */
using UnityEngine;

public class wingsItem : MonoBehaviour
{
	Transform playerTransform;
	private PlayerMotor _player;
	GameObject player;
	Vector3 offsetPos;

	private GameObject parentNotifEnemies;
	private ListNotifiationsHorizontal getNotif;
	public GameObject getNotifObj;
	public int getListCountNotif;

	private string itemName;

	// Use this for initialization
	void Start()
	{
		player = GameObject.FindGameObjectWithTag("Player");
		_player = player.GetComponent<PlayerMotor>();
		parentNotifEnemies = GameObject.FindWithTag("NotifSpell");
		getNotif = parentNotifEnemies.GetComponent<ListNotifiationsHorizontal>();
		itemName = "Wings";
	}

	// Update is called once per frame
	void Update()
	{
		transform.Rotate(0, 5, 0, Space.World);
	}

	void getNotifSpell()
	{
		// Checked before OnTriggerEnter sets FlySkillItem, so a repeat pickup only resets the
		// timer.
		if (_player.FlySkillItem == false)
		{
			getNotif.CloneUiInformation();
			getListCountNotif = getNotif.listCount;
			
			if (getNotif.listNotif[0])
			{
				getNotifObj = getNotif.listNotif[0].gameObject;
				getNotifObj.transform.name = itemName;
				_player.listWingslNotif.Insert(0,getNotifObj);
				// Enables child 4 of the notification and that child's first child; these indices
				// have to match the notification object's layout.
				getNotifObj.transform.GetChild(4).gameObject.SetActive(true);
				getNotifObj.transform.GetChild(4).transform.GetChild(0).gameObject.SetActive(true);
			}
			_player.flySpeedActive();
		}
	}

	public void OnTriggerEnter(Collider other)
	{

		if (other.gameObject.tag == "Player")
		{
			getNotifSpell();
			_player.FlySkillItem = true;
			// A fixed 5 is written here rather than a duration field on the player.
			_player.itemFlyTimer = 5;
			var clone = Instantiate(_player.shieldEffect, player.transform.position, Quaternion.identity);
			// The effect is moved to y -2 under the player and removed after 3 seconds.
			clone.transform.position = new Vector3(player.transform.position.x, -2f, player.transform.position.z);
			Destroy(clone, 3);
			Destroy(gameObject);
		}
	}

}
