/*
 * Stacks notification clones under this object. A key press or a CloneUiInformation call puts a
 * copy of notificationEnemies at the front of listNotif and shifts it down by a growing offset.
 * Update drops destroyed entries, resets the counters when the list empties and trims the list to
 * maxList. CloneUiInformationSpell fills listSpell instead and shifts its copies upward, sharing
 * newPos with the first method.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ListNotifiationsHorizontal : MonoBehaviour
{

    private PlayerMotor _player;
    private GameObject player;

    public List<GameObject> listNotif = new List<GameObject>();
    public int listCount;
    public float newPos;
    float increasePos;
    public Vector3 newPosY;
    public GameObject notificationEnemies;
    private GameObject newNotif;
    public int maxList;
    public string ButtonKey;
    public string GameObjectName;
    public bool forItem;
    public int ID_ITEM;
    public List<GameObject> listSpell = new List<GameObject>();

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        _player = player.GetComponent<PlayerMotor>();
        increasePos = 70f;
    }

    // Update is called once per frame
    void Update()
    {

        // Remove returns true while a null or destroyed entry is still found, so the empty loop
        // clears all of them.
        while (listNotif.Remove(null))
        { }

        if (listNotif.Count == 0)
        {
            newPos = 0;
            listCount = 0;
        }

        if (listNotif.Count > maxList)
        {
            // Drops only the list reference, not the object, and at most one entry per frame.
            listNotif.RemoveAt(maxList);
        }

        if (Input.GetKeyDown(ButtonKey))
        {
            CloneUiInformation();
        }
    }

    public void CloneUiInformation()
    {
        newNotif = Instantiate(notificationEnemies, notificationEnemies.transform.position, Quaternion.identity);
        newNotif.transform.SetParent(transform, false);
        listNotif.Insert(0, newNotif);

        newNotif.transform.name = GameObjectName + listCount;

        listCount++;

    
            // Example, starting from an empty list: the first clone sits at the template position,
            // the second 70 below, the third 140 below; once listCount passes maxList, both
            // counters reset and that clone gets no offset.
            if (listCount > maxList)
            {
                newPos = 0;
                listCount = 0;
            }
            else if (listNotif.Count == 1)
            {
                newPos = 0;
                increasePos = 0;
            }
            else
            {
                increasePos = 70;
                newPos = newPos + increasePos;
                newPosY = new Vector3(0, newPos, 0);
                newNotif.transform.position = newNotif.transform.position - newPosY;
        }
    }

    public void CloneUiInformationSpell()
    {
        newNotif = Instantiate(notificationEnemies, notificationEnemies.transform.position, Quaternion.identity);
        newNotif.transform.SetParent(transform, false);
        listSpell.Insert(0, newNotif);

        increasePos = 70;
        newPos = newPos + increasePos;
        newPosY = new Vector3(0, newPos, 0);
        newNotif.transform.position = newNotif.transform.position + newPosY;
    }
}
