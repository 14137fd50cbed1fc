/*
 * When an object tagged Player enters the trigger, this pickup adds fillPower to that player's
 * PlayerMotor.coolDownUltimate and spawns two effects at its position, then destroys itself.
 */
using UnityEngine;

public class ItemThunder : MonoBehaviour
{
    public GameObject thunderEffect;
    public GameObject thunderEffect2;
    public float fillPower = 0.1f;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            other.gameObject.GetComponent<PlayerMotor>().coolDownUltimate += fillPower;

            GameObject fireEffect = Instantiate(thunderEffect, transform.position, Quaternion.identity);
            // Only the first effect gets a random pitch from 0.8 to 1.5 and is destroyed after one
            // second; this script never destroys the second.
            fireEffect.gameObject.GetComponent<AudioSource>().pitch = Random.Range(0.8f, 1.5f);

            Instantiate(thunderEffect2, transform.position, transform.rotation);

            Destroy(fireEffect, 1f);
            Destroy(gameObject);
        }

    }
}
