/*
 * An enemy worth one coin. Touching the player or a Shield sets a flag, and the next Update awards
 * the coin, spawns the death effect, sound and a "+1" bubble, and destroys the object.
 */
using UnityEngine;
using TMPro;

public class EnemyPoint : MonoBehaviour
{
    private GameManager gameManager;
    private GameObject obj;
    public GameObject deadEffect;
    public GameObject deadSound;

    private int timeAnim;

    private bool Died;
    
    private int pointHelmet;
    public GameObject bublePoint;
    Vector3 bublePointOffsetPos;
    // Start is called before the first frame update
    void Start()
    {
        obj = GameObject.Find("GameManager");
        gameManager = obj.GetComponent<GameManager>();
        Died = false;
        bublePointOffsetPos = new Vector3(2f,1f,0);
        pointHelmet = 1;
    }

    // Update is called once per frame
    void Update()
    {
        // The reward is handled here instead of in the trigger, so several triggers in one frame
        // only set the flag, and the coin is added once before the object is destroyed.
        if (Died)
        {
            gameManager.countCoin += pointHelmet;
            Instantiate(deadEffect, transform.position, Quaternion.identity);
            Instantiate(deadSound, transform.position, Quaternion.identity);
            var pointEffect = Instantiate(bublePoint, transform.position + bublePointOffsetPos, Quaternion.identity);
            // The bubble prefab must have a TextMeshPro on its first child's first child.
            pointEffect.transform.GetChild(0).transform.GetChild(0).transform.gameObject.GetComponent<TextMeshPro>().text = "+" + pointHelmet.ToString();
            Destroy(pointEffect, 2f);
            Destroy(gameObject);
        }
    }
    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            Died = true;
        }

        if (other.gameObject.tag == "Shield")
        {
            Died = true;
        }
        
    }
}
