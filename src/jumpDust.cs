using UnityEngine;

public class jumpDust : MonoBehaviour
{
    public GameObject jumpEffect;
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
        // Spawns dust each time this trigger meets an object tagged Ground.
        if(other.gameObject.tag == "Ground")
        {
            Debug.Log("jumpeffect");
            Instantiate(jumpEffect, transform.position, Quaternion.identity);
        }
    }
}
