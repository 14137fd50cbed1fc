/*
 * Makes the camera trail the player with SmoothDamp toward an offset recorded at start, clamping x
 * and y but not z. While the player is alive it also eases field of view and the forward offset
 * posZ, both at 10 units per second. Their targets depend on the GameManager difficulty level and
 * on the player's super speed.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    Transform lookAt;
    public float smoothTime = 0.5f;
    Vector3 velocity = Vector3.zero;
    GameObject Player;
    PlayerMotor _player;
    public Vector3 startOffset;
    Vector3 moveVector;
    float posY;
    float posZ;
    public float minY;
    public float maxY;
    public float minX;
    public float maxX;
    private float zoom;
    private float zoomAmount = 10;
    public bool zoomIn;
    public bool zoomOut;
    public bool flyScreen;
    GameObject gameManager;
    GameManager gmScript;
    float superSpeedOffset;
    bool zoomOutEnd;
    void Start()
    {
        lookAt = GameObject.FindGameObjectWithTag("Player").transform;

        Player = GameObject.FindGameObjectWithTag("Player");
        _player = Player.GetComponent<PlayerMotor>();

        startOffset = transform.position - lookAt.position;

        gameManager = GameObject.Find("GameManager");
        gmScript = gameManager.GetComponent<GameManager>();

        zoom = 30;
    }

    // Update is called once per frame
    void Update()
    {

        // posY and posZ are in the player's local space, so posZ moves the target along the
        // player's forward axis.
        Vector3 targetPosition = lookAt.TransformPoint(new Vector3(0, posY, posZ)) + startOffset;

        Vector3 smoothedPosition = Vector3.SmoothDamp(transform.position, targetPosition, ref velocity, smoothTime);
        transform.position = new Vector3(Mathf.Clamp(smoothedPosition.x, minX, maxX), Mathf.Clamp(smoothedPosition.y, minY, maxY), smoothedPosition.z);

        // Following happens before this return, so a dead player is still tracked but the zoom
        // stops changing.
        if (_player.died)
        {
            return;
        }


        // Applies the zoom from the previous frame; changes made below show up on the next frame.
        Camera.main.fieldOfView = zoom;


        // Re-armed every frame from level 1, so the block below keeps zoom at 35 and posZ at its
        // level target once they are reached; on level 11 the fly view takes its place.
        if (gmScript.dificultLevel >= 1)
        {
            zoomOut = true;
        }
        if(gmScript.dificultLevel == 11)
        {
            flyScreen = true;

        }
        if (flyScreen)
        {
            posZ += zoomAmount * Time.deltaTime;
            zoom += zoomAmount * Time.deltaTime;
            // Both values rise at the same rate, so the one reached last decides when the snap
            // happens. From 35 and 5, zoom hits 38 after 0.3 s with posZ already at 8, and both
            // then snap to 38 and 6.
            if (zoom >= 38 && posZ >= 6)
            {
                zoom = 38;
                posZ = 6;
                flyScreen = false;
            }
        }
        else if (zoomOut)
        {
            zoom += zoomAmount * Time.deltaTime;
            posZ += zoomAmount * Time.deltaTime;
            if (zoom >= 35 && posZ >= 3)
            {
                zoom = 35;
                zoomOut = false;
                // From level 5 the camera sits further back: posZ is 5, or 7 when SSActive adds
                // the super speed offset of 2.
                if (gmScript.dificultLevel >= 5)
                {
                    if (_player.SSActive){
                        superSpeedOffset = 2;
                        posZ = 5 + superSpeedOffset;
                    }
                    else{
                        posZ = 5;
                    }


                }
                else
                {
                    posZ = 3;
                }
            }
        }
        if(zoomOutEnd)
        {
            zoom += zoomAmount * Time.deltaTime;
            posZ += zoomAmount * Time.deltaTime;
            minY -= 1;
            if(zoom >= 50)
            {
                zoom = 50;
                posZ = 7;
            }
        }
       

    }
}
