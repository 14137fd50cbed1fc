/*
 * Moves an enemy bird toward the player along -z. Until it comes within 13 units, it keeps a
 * distance label and an on-screen red marker up to date. Start borrows the first entry of a
 * horizontal notification list and spawns the marker under the GamePlay object; both are destroyed
 * when the bird gets close or hits a Shield. Touching the player instead sets flags on PlayerMotor
 * and plays a hit sound.
 */
using UnityEngine;
using TMPro;
public class BirdMotor : MonoBehaviour
{
    Transform playerTransform;

    CharacterController controller;
    Vector3 moveVector;
    public float speed;

    GameManager gameManager;
    GameObject obj;
    public GameObject sparkEffect;
    int pointHelmet;

    public GameObject bublePoint;
    Vector3 bublePointOffsetPos;

    public AudioSource audioSource;
    public GameObject deadEffect;

    PlayerMotor _player;

    float swordPos, calculatePos, maxValue, t;
    string swordPosText;
    GameObject parentNotifEnemies;
    ListNotifiationsHorizontal getNotif;
    public GameObject getNotifObj;

    GameObject parentRedTarget;
    public GameObject redTarget;
    GameObject newRedTarget;
    void Start()
    {
        obj = GameObject.Find("GameManager");
        gameManager = obj.GetComponent<GameManager>();
        controller = GetComponent<CharacterController>();

        playerTransform = GameObject.FindGameObjectWithTag("Player").transform;

        _player = playerTransform.gameObject.GetComponent<PlayerMotor>();

        audioSource = GetComponent<AudioSource>();
        bublePointOffsetPos = new Vector3(2, 0, 1f);
        pointHelmet = 1;


        parentNotifEnemies = GameObject.FindWithTag("NotifEnemies");
        getNotif = parentNotifEnemies.GetComponent<ListNotifiationsHorizontal>();
        // The clone call runs before listNotif[0] is read, and the check skips the notification
        // setup when that slot holds no live object.
        getNotif.CloneUiInformation();

        if (getNotif.listNotif[0])
        {
            getNotifObj = getNotif.listNotif[0].gameObject;

            // On the borrowed entry child 2 is hidden and child 3 shown; Update writes the
            // distance text into child 1.
            getNotifObj.transform.GetChild(2).gameObject.SetActive(false);
            getNotifObj.transform.GetChild(3).gameObject.SetActive(true);
        }
        parentRedTarget = GameObject.FindWithTag("GamePlay");
        newRedTarget = Instantiate(redTarget, redTarget.transform.position, Quaternion.identity);
        // Passing false keeps the prefab's local values relative to the new parent; Update then
        // overwrites its position with screen pixels.
        newRedTarget.transform.SetParent(parentRedTarget.transform, false);

    }


    void Update()
    {
        // speed is in units per second; only z of moveVector is ever set, so the bird moves
        // straight along -z.
        moveVector.z = -speed;
        controller.Move(moveVector * Time.deltaTime);

        swordPos = (transform.position.z - playerTransform.position.z);
        calculatePos = (swordPos / 20);
        // t and maxValue are never assigned, so SmoothStep at t = 0 returns calculatePos
        // unchanged: a bird 60 units ahead gives 60 / 20 = 3, shown as "3.0m".
        swordPosText = (Mathf.SmoothStep(calculatePos, maxValue, t)).ToString("0.0") + "m";


        if (transform.position.z < playerTransform.position.z){
            // Once the bird is behind the player, it is scheduled for destruction two seconds
            // later.
            Destroy(gameObject, 2);
        }
        if(transform.position.z < playerTransform.position.z + 13)
        {
            Destroy(newRedTarget);
            Destroy(getNotifObj);
        }
        else
        {
            if(getNotifObj != null)
            {
                getNotifObj.transform.GetChild(1).gameObject.GetComponent<TextMeshProUGUI>().text = swordPosText;
            }


            // The marker's x is pinned to 0, so it shows the bird's height at the bird's depth. The
            // result is in screen pixels.
            Vector3 redTargetPos = new Vector3(0, transform.position.y, transform.position.z);

            newRedTarget.transform.position = Camera.main.WorldToScreenPoint(redTargetPos);
           
           


        }
    }

    /// <summary>
    /// Marks the player as hit and starts a flying state with getFlyTimer 5, then plays the hit
    /// sound at a random pitch between 1.2 and 1.4 unless it is already playing.
    /// </summary>
    public void getPoint()
    {
        _player.died = true;
        _player.attackFly = true;
        _player.getFlyTimer = 5;
        audioSource.playOnAwake = true;
        audioSource.loop = false;
        audioSource.pitch = Random.Range(1.2f, 1.4f);
        if (!audioSource.isPlaying)
        {
            audioSource.Play();
        }

    }
    public void OnTriggerEnter(Collider other)
    {
        
        if(other.gameObject.tag == "Shield")
        {           
             Instantiate(deadEffect, transform.position, Quaternion.identity);
            Destroy(newRedTarget);
            Destroy(getNotifObj);
            Destroy(gameObject);
        }

        if (other.gameObject.tag == "Player")
        {

            Instantiate(sparkEffect, transform.position, Quaternion.identity);

           getPoint();

            Instantiate(deadEffect, transform.position, Quaternion.identity);
            Destroy(gameObject);
        }
    }
}
