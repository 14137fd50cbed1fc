/*
 * Every 60 seconds, requests the connection script on the game server and logs "Connected" or
 * "Offline" depending on whether the request returned an error. The online and offline flags are
 * public and are not set by this code. The extra no-connection message is logged only when a
 * request fails while online is true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class connectionStatus : MonoBehaviour
{
    private const string pingAddress = "http://game-server.example/angrywarlord/_db/connection.php";
    private Ping ping;
    public bool online;
    public bool offline;
    public float timerOffline;
    public float timerOnline;
    
    void Start()
    {
        StartCoroutine(checkInternetConnection(60f));
    }

    void Update()
    {
        if (online)
        {
        }
        if (offline)
        {
        }
    }
    
    IEnumerator checkInternetConnection(float waitTime)
    {
        while (true)
        {
            // The first request is sent at start, and each later one follows a 60 second wait.
            WWW www = new WWW(pingAddress);
            yield return www;

            if (www.error != null)
            {
                Debug.Log("Offline");
            }
            else
            {
                Debug.Log("Connected");
            }

            if (www.error != null && online)
            {
                Debug.Log("No Internet Connection.");
            }
            yield return new WaitForSeconds(waitTime);
        }
    }
}
