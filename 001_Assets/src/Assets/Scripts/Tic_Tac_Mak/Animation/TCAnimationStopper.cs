using UnityEngine;

public class TCAnimationStopper : MonoBehaviour
{
    private Animator eventAnimator;

    // Use this for initialization
    protected void Start()
    {
        eventAnimator = GetComponent<Animator>();
    }

    // Update is called once per frame
    protected void Update()
    {
        // Runs every frame. When the first touch lifts and animations are enabled, the animator
        // jumps to "EventHiding".
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Ended && PlayerPrefs.GetInt("Animation", 1) == 1)
            {
                eventAnimator.Play("EventHiding");
            }
        }
    }
}
