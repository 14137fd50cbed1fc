/*
 * Pickup that spins in place and gives the player a shield on contact. On a trigger by the
 * "Player" tag, it first posts a notification entry if no shield is active yet. It then turns the
 * shield on with a full timer, spawns a short-lived effect under the player and destroys itself.
 */
using UnityEngine;

public class ShieldItemMotor : MonoBehaviour
{
    private Transform playerTransform;
    private PlayerMotor _player;
    private GameObject player;
    private Vector3 offsetPos;

    private GameObject parentNotifEnemies;
    private ListNotifiationsHorizontal getNotif;
    public GameObject getNotifObj;
    public int getListCountNotif;
    private string itemName;

    private void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        _player = player.GetComponent<PlayerMotor>();

        parentNotifEnemies = GameObject.FindWithTag("NotifSpell");
        getNotif = parentNotifEnemies.GetComponent<ListNotifiationsHorizontal>();
        itemName = "Shield";
    }

    private void Update()
    {
        // Spins 5 degrees about Y every frame, so the speed depends on frame rate.
        transform.Rotate(0, 5, 0);
    }

    void getNotifSpell()
    {
        // Reads shieldActive before OnTriggerEnter sets it, so the notification is added only when
        // the shield was not already active.
        if(_player.shieldActive == false)
        {
            getNotif.CloneUiInformation();
            getListCountNotif = getNotif.listCount;

            // After the clone call, the entry at index 0 is renamed, put at the front of the
            // player's shield list and has its second child shown.
            if (getNotif.listNotif[0] != null)
            {
                getNotifObj = getNotif.listNotif[0].gameObject;

                getNotifObj.transform.name = itemName;

                _player.listShieldlNotif.Insert(0, getNotifObj);

                getNotifObj.transform.GetChild(1).gameObject.SetActive(true);
            }
        }

        
    }

    public void OnTriggerEnter(Collider other)
    {
        

        if (other.gameObject.tag == "Player")
        {
            // Must run before shieldActive is set to true. Otherwise the check inside would always
            // skip the notification.
            getNotifSpell();

            _player.shieldActive = true;
            _player.timeShield = _player.durationShield;

             GameObject dashInstance;
            dashInstance = Instantiate(_player.shieldEffect, player.transform.position, Quaternion.identity);

            // Keeps the player's x and z but fixes the effect's height at -2, and removes it after
            // 3 seconds.
            dashInstance.transform.position = new Vector3(player.transform.position.x, -2, player.transform.position.z);
            
            Destroy(dashInstance, 3f);
           
            Destroy(gameObject);
        }
        
       
    }


}
