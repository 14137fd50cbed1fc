using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// Fires OnJump on press rather than release, so the jump starts the moment the button is touched.
/// </summary>
public class JumpButton : MonoBehaviour, IPointerUpHandler, IPointerDownHandler
{
    [Header("Events")]
    [Space]
    public UnityEvent OnJump;

    // Use this for initialization
    void Awake()
    {
        // Ensures Invoke never meets a null event when no listener was set in the Inspector.
        if (OnJump == null)
            OnJump = new UnityEvent();
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnPointerDown(PointerEventData eventData)
    {
        OnJump.Invoke();
    }

    public void OnPointerUp(PointerEventData eventData)
    { }
}
