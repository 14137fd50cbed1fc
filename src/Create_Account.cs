/*
 * Shows the create-username panel when no USERNAME is stored, and posts a new username with an id
 * and a distance to the leaderboard insert script. The server's text reply decides the outcome. A
 * reply of "0" stores the name in PlayerPrefs and hides the panel, while "name_already_exists"
 * shows a warning. The connection flag is set by LeaderboardManager after each fetch; here it
 * selects the status message and the error shown when the name length is invalid.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Networking;

public class Create_Account : MonoBehaviour
{
    public string domain;
    private string URLBase;
    private string URLBaseGet;
    
    public string[] userData;
    public int inputUserID;
    public int inputDisntance;

    public TMP_InputField inputFieldUsername;
    public GameObject panelCreateUser;

    private int countUserData;
    private int countUsernameDB;
    
    public TextMeshProUGUI notifRed;
    public TextMeshProUGUI notifConnection;

    public bool fail;
    public List<string> usernameDb = new List<string>();

    public LeaderboardManager leaderboard;

    public bool connection;

    public GameObject buttonCreeate;
    // Start is called before the first frame update
    void Start()
    {
        URLBase = domain + "/insert_leaderboard.php";
        URLBaseGet = domain + "/leaderboard.php";
        
        notifRed.text = string.Empty;

        // An empty stored username means no account exists yet; GetString returns an empty string
        // when the key is missing.
        if (PlayerPrefs.GetString("USERNAME") == string.Empty)
        {
            panelCreateUser.SetActive(true);
        }
        else
        {
            panelCreateUser.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        //status internet connection
        if (Application.internetReachability == NetworkReachability.NotReachable && !connection)
        {
            // Priority order: an unreachable device with no server connection gets this message,
            // connection true gets the hint, and any other case means the network is up but the
            // last fetch failed.
            notifConnection.text = "No internet connection.";
            notifConnection.color = new Color(224f/255f, 73f/255f, 73f/255f, 1f);
        }
        else if (connection)
        {
            notifConnection.text = "Usernames can't be changed, make sure to pick what you want.";
            notifConnection.color = new Color(255f/255f, 255f/255f, 255f/255f, 0.5f);
        }
        else
        {
            notifConnection.text = "Oops, server is offline";
            notifConnection.color = new Color(224f/255f, 73f/255f, 73f/255f, 1f);
        }
    }
    
    IEnumerator AddUser(int userID, string username, int userDistance)
    {
        // formData
        WWWForm form = new WWWForm();
        form.AddField("adduserid", userID);
        form.AddField("addusername", username);
        form.AddField("adddistance", userDistance);

        // Sends the form as a POST and yields until the response arrives.
        WWW www = new WWW(URLBase, form);
        yield return www;

        Debug.Log(www.text);
        // The reply is compared as exact text, so a reply with extra whitespace matches neither
        // case.
        if (www.text == "0")
        {
            notifRed.text = "wait a sec...";
            panelCreateUser.SetActive(false);
            // The name saved is read from the input field when the reply arrives, not taken from
            // the username argument.
            PlayerPrefs.SetString("USERNAME", inputFieldUsername.text);
        }
        if (www.text == "name_already_exists")
        {
            notifRed.text = "name has taken!";
        }
        if (www.error != null)
        {
            // Only an error changes connection here; success leaves it for LeaderboardManager to
            // set.
            connection = false;
            Debug.Log("Offline");
        }
        else
        {
            Debug.Log("Connected");
        }
        
    }

    public void createButton()
    {
        // Accepted length is 4 to 13 characters inclusive; for example "abc" (3) is rejected and
        // "abcd" (4) is sent.
        if (inputFieldUsername.text.Length >= 4 && inputFieldUsername.text.Length <= 13)
        {
            StartCoroutine(AddUser(inputUserID, inputFieldUsername.text, inputDisntance));
            // The coroutine yields on the request, so this check runs before the reply arrives; it
            // sees "wait a sec..." only if an earlier reply already set it.
            if (notifRed.text == "wait a sec...")
            {
                buttonCreeate.GetComponent<Button>().enabled = false;
                buttonCreeate.GetComponent<clickSound>().enabled = false;
                
            }
        }
        else if (!connection)
        {
            // Reached only for an invalid length; with no connection, the message asks for
            // internet instead of naming the length problem.
            notifRed.text = "Need internet connection.";
        }
        else if (inputFieldUsername.text.Length <= 4)
        {
            // Lengths of 4 were accepted above, so this branch covers 0 to 3 characters.
            notifRed.text = "requires more than 4 characters!";
        }
        else if (inputFieldUsername.text.Length >= 14)
        {
            notifRed.text = "name is too long!";
        }
    }
}
