using UnityEngine;

public class characterDisplay : MonoBehaviour
{
    private float rotSpeed, t;

    private float autoRotateSpeed = 1f;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // One degree per frame, so the spin speed depends on frame rate.
        transform.Rotate(0, autoRotateSpeed, 0);
    }
    private void OnMouseDrag()
    {
        // t is never set, so rotSpeed is always 20.
        rotSpeed = Mathf.SmoothStep(20, 0, t);
        float rotX = Input.GetAxis("Mouse X") * rotSpeed * Mathf.Deg2Rad;


        // This overload takes radians, hence the Deg2Rad above.
        transform.RotateAround(Vector3.up, -rotX);
    }
    private void OnMouseDown()
    {
        autoRotateSpeed = 0;
    }
    private void OnMouseUp()
    {
        autoRotateSpeed = 1;
    }
}
