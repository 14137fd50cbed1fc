/*
 * Downloads the leaderboard every five seconds and rebuilds the on-screen rows. It posts the
 * player's stored best distance to the update script on wake and whenever the panel is opened. The
 * server reply is a ';'-separated list of records, whose fields are read by key ("username:",
 * "bestdistance:") up to the next '|'. Each fetch also sets Create_Account.connection and the
 * online/offline badge. refresh destroys the existing rows and shows a spinner, which
 * cloneListUser hides when the next successful fetch rebuilds the rows.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using TMPro;

public class LeaderboardManager : MonoBehaviour
{
    public string domain;
    
    public string[] userData;
    public List<GameObject> listUser = new List<GameObject>();
    
    public GameObject LeaderboardsPanel;
    public GameObject ListUsers;
    GameObject newListUsersClone;
    private int number;
    private float newPos;
    
    public int userCount;

    public GameObject LeaderboardPanel;

    public int inputDistance;
    public string inputUsername;
    public string inputWhereField;
    public string inputWhereCondition;

    string GetUsername;
    public TextMeshProUGUI NameUser;
    private string URLBaseGet;
    private string URLBaseUpdate;
    
    private int GetBestDistance;
    private int bestDistanceUpdate;

    private int listUserCount;
    public bool refreshList;
    private float timerRefresh;

    public string userId;
    public string usernameUpdate;
    public string besdistanceUpdate;

    public GameObject listLeaderboard;
    
    public GameObject loadingImage;

    public Create_Account createaccount;

    public GameObject internetStatusUi;
    private void Awake()
    {
        // The username comes from PlayerPrefs and is empty until Create_Account saves one.
        NameUser.text = PlayerPrefs.GetString("USERNAME");
        inputWhereField = "username";
        
        LeaderboardPanel.SetActive(false);
        URLBaseGet = domain + "/leaderboard.php";
        URLBaseUpdate = domain + "/update_leaderboard.php";
        GetBestDistance = PlayerPrefs.GetInt("BEST_DISTANCE");

        // The username is sent both as the new value and as the match condition for the "username"
        // field, together with the stored best distance.
        UpdateLeaderboard(NameUser.text, GetBestDistance, inputWhereField, NameUser.text);
    }
    void Start()
    {
        StartCoroutine(GetDataLeaderboard(5f));
        
    }

    void Update()
    {
        NameUser.text = PlayerPrefs.GetString("USERNAME");
        // listUserCount keeps the previous count before userCount is refreshed from the array
        // length.
        listUserCount = userCount;
        userCount = userData.Length;
        while(listUser.Remove(null));

        if (refreshList)
        {
            // Turns the spinner's first child 3 degrees per frame around -z while a refresh is
            // pending.
            loadingImage.transform.GetChild(0).Rotate(Vector3.back * Mathf.Abs(3));
        }
    }

    /// <summary>
    /// Returns the text after the first occurrence of index, up to the next '|'. For example,
    /// "username:bob|bestdistance:42" gives "42" for "bestdistance:" and "bob" for "username:". If
    /// index is missing, IndexOf returns -1, so the substring starts at index.Length - 1.
    /// </summary>
    string GetValueData(string data, string index)
    {
        string value = data.Substring(data.IndexOf(index) + index.Length);
        if (value.Contains("|"))
        {
            value = value.Remove(value.IndexOf("|"));
        }
        return value;
    }
    
    IEnumerator GetDataLeaderboard(float waitTime)
    {
        while (true)
        {
            WWW users = new WWW(URLBaseGet);
            yield return users;
            
            string userDataString = users.text;
            // Rows are built only for the first userCount - 1 elements, so an element after a
            // trailing ';' gets no row.
            userData = userDataString.Split(';');
            userCount = userData.Length;

            // On error the existing rows are left alone and the offline text is written into the
            // loading panel.
            if(users.error != null)
            {
                refreshList = false;
                createaccount.connection =  false;
                loadingImage.transform.GetChild(1).gameObject.GetComponent<TextMeshProUGUI>().text = "No internet connection.";
                internetStatusUi.transform.GetChild(0).GetComponent<Image>().color = new Color(0.4811321f, 0.4811321f, 0.4811321f, 1f);
                internetStatusUi.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = "Offline";
            }
            else
            {
                createaccount.connection =  true;
                // Rows are rebuilt on every successful fetch; cloneListUser discards clones beyond
                // userCount - 1 so repeated fetches do not duplicate them.
                cloneListUser(userCount);
                internetStatusUi.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = "Online";
                internetStatusUi.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 0.9400504f, 0.4764151f, 1f);
            }
            // The wait follows each request, so the period is five seconds plus the request time.
            yield return new WaitForSeconds(waitTime);
        }
    }

    //UpdateClone List
    public void cloneListUser(int amount)
    {
        refreshList = false;
        loadingImage.SetActive(false);
        refreshList = false;
        // Rank numbers are one-based, and ranks 1, 2 and 3 turn on children 0, 1 and 2 of the
        // row's child 4.
        for (int i = 0; i < userCount - 1; i++)
        {
            number = i + 1;
            
                newListUsersClone = Instantiate(ListUsers, LeaderboardsPanel.transform);
            
                newListUsersClone.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = number.ToString();
                newListUsersClone.transform.GetChild(2).GetComponent<TextMeshProUGUI>().text = GetValueData(userData[i], "username:");
                newListUsersClone.transform.GetChild(3).GetComponent<TextMeshProUGUI>().text = GetValueData(userData[i], "bestdistance:") + "m";

                if (number == 1)
                {
                    newListUsersClone.transform.GetChild(4).transform.GetChild(0).gameObject.SetActive(true);
                }

                if (number == 2)
                {
                    newListUsersClone.transform.GetChild(4).transform.GetChild(1).gameObject.SetActive(true);
                }

                if (number == 3)
                {
                    newListUsersClone.transform.GetChild(4).transform.GetChild(2).gameObject.SetActive(true);
                }
            
                // Rows destroyed by refresh compare equal to null in Unity, so they are dropped
                // from listUser before the new clone is counted.
                listUser.RemoveAll(list_item => list_item == null);
            
                listUser.Add(newListUsersClone.gameObject);
            
            // Example: userCount 4 gives 3 rows. On the next fetch listUser already holds 3, so
            // each new clone makes the count 4, which is greater than 3, and that clone is
            // destroyed at once.
            if (listUser.Count > userCount - 1)
            {
                listUser.RemoveAll(list_item => list_item == null);
                Destroy(newListUsersClone.gameObject);
            }
        }
    }
    public void refresh()
    {
        refreshList = true;
        loadingImage.SetActive(true);
        loadingImage.transform.GetChild(1).gameObject.GetComponent<TextMeshProUGUI>().text = "Wait a sec...";
        refreshList = true;
        foreach (GameObject cloneList in listUser)
        {
            // Only objects tagged ListUserLeaderboard are destroyed; their list entries become
            // null and are removed on later frames.
            if (cloneList.gameObject.tag == "ListUserLeaderboard" && cloneList.gameObject != null)
            {
                if (listUser.Count > 0)
                {
                    listUser.RemoveAll(list_item => list_item == null);
                    Destroy(cloneList.gameObject);
                }
            }
        }
    }
    
    public void UpdateLeaderboard (string username, int userDistance, string whereField, string whereCondition)
    {
        WWWForm form = new WWWForm();
        form.AddField("addusername", username);
        form.AddField("adddistance", userDistance);
        form.AddField("wherefield", whereField);
        form.AddField("wherecondition", whereCondition);

        // The request is started but not yielded on, and its response is never read.
        WWW www = new WWW(URLBaseUpdate, form);
    }

    public void showLeaderboard()
    {
        LeaderboardPanel.SetActive(true);
        refreshList = true;
        GetBestDistance = PlayerPrefs.GetInt("BEST_DISTANCE");
        GetUsername = PlayerPrefs.GetString("USERNAME");
        inputUsername = GetUsername;
        inputWhereCondition = GetUsername;
        // Posts the current PlayerPrefs best distance every time the panel opens, using the same
        // username-match form as Awake.
        UpdateLeaderboard(inputUsername , GetBestDistance, inputWhereField, inputWhereCondition);
        // Clearing the rows here lets the next successful fetch, within five seconds, repopulate
        // them and hide the spinner.
        refresh();
    }

    public void hideLeaderboard()
    {
        LeaderboardPanel.SetActive(false);
    }
}
