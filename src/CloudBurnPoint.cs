/*
 * Drains coins from the player while a storm-cloud effect is active. CloudMotor enables this
 * object and, on each cloud hit, sets burningPoint, resets timeBurn to 5 and increments
 * cloudCountHit. Update counts timeBurn down every frame. While burning, burnPoint runs every half
 * second, subtracts cloudCountHit coins from the GameManager and spawns a floating "-N" bubble.
 * When the timer runs out, the counters reset and this object and the parent's "Speed" child are
 * hidden, so the next hit starts fresh.
 */
using UnityEngine;
using TMPro;

public class CloudBurnPoint : MonoBehaviour
{
    private GameManager gameManager;
    private GameObject obj;
    private int pointHelmet;

    public GameObject bublePoint;
    Vector3 bublePointOffsetPos;

    private float timeDelayBurn;
    public bool burningPoint;
    public float timeBurn;
    
    private PlayerMotor _player;
    float decreaseSpeed;

    public AudioClip[] soundClips;
    private AudioClip clip;
    private int countSoundClips;
    AudioSource audioSource;

    public int cloudCountHit;
    
    // Start is called before the first frame update============================================
    void Start()
    {
        obj = GameObject.Find("GameManager");
        gameManager = obj.GetComponent<GameManager>();
        bublePointOffsetPos = new Vector3(2, 0, 1);

        pointHelmet = 1;
        timeBurn = 5f;

        // The script must sit on a child of the player, because the PlayerMotor is read from the
        // parent transform.
        _player = transform.parent.GetComponent<PlayerMotor>();
        
        audioSource = transform.GetComponent<AudioSource>();
        // soundClips must hold at least one clip; the first one loops for as long as the effect
        // object is active.
        audioSource.clip = soundClips[0];
        
        // settingSound
        audioSource.playOnAwake = true;
        audioSource.loop = true;
        if (!audioSource.isPlaying)
        {
            audioSource.Play();
        }
    }

    // Update is called once per frame=========================================================
    void Update()
    {
        timeBurn -= Time.deltaTime;
        // cloudCountHit is reset only here, so hits stack only while a burn is still running; a
        // hit after the timer expires starts again at 1.
        if (timeBurn <= 0)
        {
            burningPoint = false;
            decreaseSpeed = 0;
            cloudCountHit = 0;
            transform.gameObject.SetActive(false);
            transform.parent.Find("Speed").gameObject.SetActive(false);
            timeBurn = 0;
        }

        if (burningPoint)
        {
            if (gameManager.dificultLevel >= 10 && gameManager.dificultLevel <= 19)
            {
                decreaseSpeed = 6;
            }
            if (gameManager.dificultLevel >= 20 && gameManager.dificultLevel <= 29)
            {
                decreaseSpeed = 7;
            }
            // Example: at 60 fps timeDelayBurn passes 0.5 after about 31 frames, so a 5 second
            // burn calls burnPoint about 9 times.
            timeDelayBurn += Time.deltaTime;
            if (timeDelayBurn > 0.5f)
            {
                burnPoint();
                timeDelayBurn = 0;
            }
        }
    }
    
    public void burnPoint()
    {
        // The penalty per tick equals the number of clouds hit during this burn; two hits cost 2
        // coins every half second.
        pointHelmet = cloudCountHit;
        gameManager.countCoin -= pointHelmet;
        var boom = Instantiate(bublePoint, transform.position + bublePointOffsetPos, Quaternion.identity);
        boom.transform.parent = transform.parent;
        
        // Alpha is 0, so the bubble sprite is tinted fully transparent.
        Color burnColor = new Color(0.7735849f, 0.2079922f, 0.2079922f, 0f);
        boom.transform.GetChild(0).GetChild(1).transform.gameObject.GetComponent<SpriteRenderer>().color = burnColor;
        boom.transform.GetChild(0).GetChild(0).gameObject.GetComponent<TextMeshPro>().text = "-" + pointHelmet.ToString();
        
        Destroy(boom, 2f);
        
        // Clamps the coin count so the penalty never leaves it negative.
        if (gameManager.countCoin <= 0)
        {
            gameManager.countCoin = 0;
        }
    }
}
