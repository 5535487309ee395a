/*
 * Plays the tutorial chosen by TCGame's _TutorialState and marks it as seen in PlayerPrefs.
 * ExitTutorial hides the given tutorial and resets that state to 0.
 */
using UnityEngine;

/* In game tutorials: 1 same tricks (draw), 2 eat it all, 3 who play first */
public class TCTutorialHandler : MonoBehaviour
{
    [SerializeField]
    public GameObject[] _Tutorials;

    private static readonly string[] _SeenKeys = { "TutSameTricks", "TutEatItAll", "TutWhoPlayFirst" };

    public void ShowTutorial()
    {
        int state = TCGame.GetInstance()._TutorialState;
        // States count from 1, so 0, negatives and values past the array do nothing. State 2 shows
        // _Tutorials[1] and sets the second seen key.
        if (state < 1 || state > _Tutorials.Length) {
            return;
        }
        _Tutorials[state - 1].GetComponent<Animator>().SetBool("On", true);
        PlayerPrefs.SetInt(_SeenKeys[state - 1], 1);
    }

    public void ExitTutorial(GameObject tutorial)
    {
        tutorial.GetComponent<Animator>().SetBool("On", false);
        TCGame.GetInstance()._TutorialState = 0;
    }
}
