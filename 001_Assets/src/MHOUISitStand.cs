/*
 * Sets the Animator integer "Start" to 0 when step matches "State"; for steps 1 to 3, a State nine
 * higher also matches.
 */
using UnityEngine;

public class MHOUISitStand : MonoBehaviour
{
    public void ResetState(int step)
    {
        int state = GetComponent<Animator>().GetInteger("State");
        if (step >= 1 && step <= 3)
        {
            if (step == state || step == (state - 9))
            {
                GetComponent<Animator>().SetInteger("Start", 0);
            }
        }
        else if (step == state)
        {
            GetComponent<Animator>().SetInteger("Start", 0);
        }
    }
}
