/*
 * Increments a public tutorial counter once when the object starts.
 */
using UnityEngine;

public class firstTutorial : MonoBehaviour
{
    public int countTutorial;
    void Start()
    {
        countTutorial += 1;
    }
    void Update()
    {

    }
}
