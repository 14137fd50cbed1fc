/*
 * A giant enemy that walks toward the player along -z at a random speed between 2 and 3. On spawn
 * it creates a notification entry that shows its distance. Each frame, Moving updates the
 * position, divides the gap to the player by 20 and writes the result into the entry. The entry is
 * destroyed once the giant is within 13 units. Touching a Shield, or setting die, calls Died,
 * which awards 2 coins, spawns a "+2" bubble and removes both the giant and its entry.
 */
using UnityEngine;
using TMPro;

public class EnemyGiant : MonoBehaviour
{
    public bool die;

    private CharacterController controller;
    private Vector3 moveVector;
    private float speed;
    public GameObject deadEffect;
    public GameObject deadSound;
    private Transform playerTransform;
    private GameManager gameManager;
    private GameObject obj;
    
    private PlayerMotor _player;
    private GameObject player;

    private Collider targetChildCol;

    public float giantPos;
    private float smoothCount;
    [SerializeField]
    public GameObject giantPosObj;

    string giantPosText;
    private float maxValue;
    private float t;
    
    private float calculatePos;

    private Animator animatorDistance;
    
    private int pointHelmet;
    public GameObject bublePoint;
    Vector3 bublePointOffsetPos;

    private GameObject parentNotifEnemies;
    private ListNotifiationsHorizontal getNotif;
    public GameObject getNotifObj;
    public int getListCountNotif;
    void Awake()
    {
        
    }

    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        _player = player.GetComponent<PlayerMotor>();
        controller = GetComponent<CharacterController>();
        speed = Random.Range(2.0f, 3.0f);
        playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
        
        die = false;

        giantPosObj = GameObject.Find("distanceGiantText");
        animatorDistance = giantPosObj.GetComponent<Animator>();

        obj = GameObject.Find("GameManager");
        gameManager = obj.GetComponent<GameManager>();
        
        parentNotifEnemies = GameObject.FindWithTag("NotifEnemies");
        getNotif = parentNotifEnemies.GetComponent<ListNotifiationsHorizontal>();
        pointHelmet = 2;
        bublePointOffsetPos = new Vector3(2,1.5f, 0);

        // The entry at listNotif[0] after cloning is taken as this giant's; its child 2 is shown
        // and child 3 hidden.
        getNotif.CloneUiInformation();
        getListCountNotif = getNotif.listCount;
        if (getNotif.listNotif[0])
        {
            getNotifObj = getNotif.listNotif[0].gameObject;
            getNotifObj.transform.GetChild(2).gameObject.SetActive(true);
            getNotifObj.transform.GetChild(3).gameObject.SetActive(false);
        }
    }

    void Update()
    {
        Moving();
    }

    void Moving()
    {
        if (die)
        {
            Died();
        }
        else
        {
            moveVector.z = -speed;
        }
        // moveVector only ever gets a z value, so the giant moves straight along z with no
        // gravity.
        controller.Move(moveVector * Time.deltaTime);

        giantPos = transform.position.z - playerTransform.position.z;
        // t is never assigned here and stays 0, so SmoothStep returns calculatePos unchanged; for
        // example, a gap of 50 units shows as "2.5m".
        calculatePos = giantPos / 20f;
        giantPosText = Mathf.SmoothStep(calculatePos, maxValue, t).ToString("0.0") + "m";

        // Once past the player, giantPos reads 0 and the giant is scheduled for removal after two
        // seconds.
        if (transform.position.z < playerTransform.position.z)
        {
            giantPos = 0;
            Destroy(gameObject, 2);
        }

        // Falling below y = -2 removes the giant and its entry immediately.
        if (transform.position.y <= -2f)
        {
            Destroy(getNotifObj);
            Destroy(gameObject);
        }

        // The label is updated only while the giant is more than 13 units ahead of the player.
        if (transform.position.z < playerTransform.position.z + 13)
        {
            Destroy(getNotifObj);
        }
        else
        {
            // Guard needed because the entry may already be destroyed or may never have been
            // found.
            if (getNotifObj != null)
            {
                getNotifObj.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = giantPosText;
            }
        }
    }

    public void Died()
    {
        Instantiate(deadEffect, transform.position, Quaternion.identity);
        gameManager.countCoin += pointHelmet;
        var pointEffect = Instantiate(bublePoint, transform.position + bublePointOffsetPos, Quaternion.identity);
        pointEffect.transform.GetChild(0).transform.GetChild(0).transform.gameObject.GetComponent<TextMeshPro>().text = "+" + pointHelmet.ToString();
        Destroy(pointEffect, 2f);
        Destroy(getNotifObj);
        Destroy(gameObject);
    }
    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Shield")
        {
            Died();
        }
    }
}
