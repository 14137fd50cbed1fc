/*
 * A black cloud obstacle that waits for the player to touch it. On contact it shows a "Black
 * Cloud" notification if the player is not already in attackFly. It then starts the coin-burn
 * effect on the player's StormCloudEffect child, sets the player's fly state and timer, spawns a
 * black effect at ground level and removes itself. Once it has fallen behind the player on z, it
 * is scheduled for removal after five seconds.
 */
using UnityEngine;

public class CloudMotor : MonoBehaviour
{
    public GameObject blackEffect;
    
    private PlayerMotor _player;
    private GameObject player;
    private Transform playerTransform;

    private GameObject parentNotifEnemies;
    private ListNotifiationsHorizontal getNotif;
    public GameObject getNotifObj;
    
    string itemName;

    private int countHit;

    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        _player = player.GetComponent<PlayerMotor>();
        playerTransform = GameObject.FindGameObjectWithTag("Player").transform;

        parentNotifEnemies = GameObject.FindWithTag("NotifSpell");
        getNotif = parentNotifEnemies.GetComponent<ListNotifiationsHorizontal>();

        itemName = "Black Cloud";
    }

    void Update()
    {
        if (transform.position.z < playerTransform.position.z)
        {
            Destroy(gameObject, 5f);
        }
    }
    void getNotifSpell()
    {
        // The notification and slowdown are skipped while attackFly is already true, so
        // overlapping clouds do not stack them.
        if (!_player.attackFly)
        {
            getNotif.CloneUiInformation();
            // The entry at listNotif[0] right after cloning is treated as the new one; it is
            // renamed and pushed to the front of the player's cloud list.
            if (getNotif.listNotif[0])
            {
                getNotifObj = getNotif.listNotif[0].gameObject;
                getNotifObj.transform.name = itemName;
                _player.listCloudlNotif.Insert(0, getNotifObj);
                getNotifObj.transform.GetChild(3).gameObject.SetActive(true);
            }
            _player.decreaseSpeedActive();
        }
    }
    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            // getNotifSpell runs before attackFly is set below, so the first cloud always sees
            // attackFly as false.
            getNotifSpell();
            playerTransform.Find("StormCloudEffect").gameObject.SetActive(true);
            playerTransform.Find("StormCloudEffect").gameObject.GetComponent<CloudBurnPoint>().burningPoint = true;
            // Each hit restarts the 5-second burn and raises the per-tick coin penalty by one.
            playerTransform.Find("StormCloudEffect").gameObject.GetComponent<CloudBurnPoint>().timeBurn = 5;
            playerTransform.Find("StormCloudEffect").gameObject.GetComponent<CloudBurnPoint>().cloudCountHit++;
            
            // getFlyTimer is overwritten with 5 a few lines below, so the value that remains is 5
            // seconds.
            _player.getFlyTimer = _player.attackDuration;
            _player.countCloud++;
            other.gameObject.GetComponent<PlayerMotor>().attackFly = true;
            other.gameObject.GetComponent<PlayerMotor>().getFlyTimer = 5f;
            var boom = Instantiate(blackEffect, playerTransform.position, Quaternion.identity);
            // The effect is placed at y = -2, directly under the player.
            boom.transform.position = new Vector3(playerTransform.position.x, -2f, playerTransform.position.z);
            Destroy(boom, 3f);
            Destroy(gameObject);
        }
    }
}
