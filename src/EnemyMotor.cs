/*
 * A basic enemy that walks toward the player along -z with simple gravity. When die is set, it
 * flies up and sideways while spinning, then is removed. Update stops all movement once the player
 * has died. gravityControl runs before Moving, so the vertical speed passed to Move is current for
 * that frame.
 */
using UnityEngine;

public class EnemyMotor : MonoBehaviour
{

    private CharacterController controller;
    private Vector3 moveVector;
    private float speed;
    private float gravity = 1f;
    private float verticalVelocity;
    private float jumpForce = 10f;
    public bool die;
    public float maxSpeed;
    private float breaked;
    private Transform playerTransform;
    private GameObject player;
    
    private PlayerMotor _player;

    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        _player = player.GetComponent<PlayerMotor>();
        controller = GetComponent<CharacterController>();
        // The float range needs maxSpeed above 0.2. breaked uses the integer overload, which
        // excludes the upper bound, so it is one of -3 to 2.
        speed = Random.Range(0.2f, maxSpeed);
        breaked = Random.Range(-3, 3);

        // Turns off collisions between all objects on layer 11, project-wide.
        Physics.IgnoreLayerCollision(11, 11);
        playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
    }

    void Update()
    {
        if (_player.died)
        {
            return;
        }
        gravityControl();
        Moving();
    }
    void Moving()
    {
        if (die)
        {
            Died();
        }
        else
        {
            moveVector.z = -speed;
        }

        moveVector.y = verticalVelocity;

        controller.Move(moveVector * Time.deltaTime);

        if (transform.position.z < playerTransform.position.z)
        {
            Destroy(gameObject, 1);
        }
    }

    void gravityControl()
    {
        if (controller.isGrounded)
        {
            // While grounded, a tiny downward speed keeps the controller pressed to the ground so
            // isGrounded stays true.
            verticalVelocity = -gravity * Time.deltaTime;
        }
        else
        {
            // Gravity is subtracted once per frame without deltaTime; for example, after 10
            // airborne frames the vertical speed is -10.
            verticalVelocity -= gravity;
        }
    }

    void Died()
    {
        // Runs every frame while die is true and overrides the gravity step, so the enemy keeps
        // rising at 10 units per second until it is destroyed.
        verticalVelocity = jumpForce;
        moveVector.z = speed * 2;
        // breaked picks the sideways direction; for example, speed 1 with breaked -2 gives an x
        // speed of -2.
        moveVector.x = speed * breaked;
        transform.Rotate(new Vector3(speed, speed, speed));
        Destroy(gameObject,1f);
    }
}
