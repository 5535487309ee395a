/*
 * Each frame, checks for cancel. It acts only if this board's Animator "On" is set, _Swap is true
 * and no tactic level is being chosen. It then hides this board, shows _TargetOn with "Left" set,
 * and plays the swap sound. In "TCMenuLandscape" it also moves selection to _SelectedEnable.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class TCSwapBoardsESC : MonoBehaviour
{
    [SerializeField]
    public GameObject _TargetOn;    //Enable board

    [SerializeField]
    public GameObject _TargetOff;   //Disable board

    [SerializeField]
    public GameObject _SelectedEnable;

    [SerializeField]
    public bool _Swap = true;

    private bool _IsIgnoreChange = false;

    // Update is called once per frame
    protected void Update()
    {
        if (Global.GetInstance().IsPressedCancelButton())
        {
            if (GetComponent<Animator>().GetBool("On") && _Swap && !TCGame.GetInstance().SelectingTacticLevel)
            {
				GameObject BuyStamp = GameObject.Find("CanvasBuyStamp");
				// A board named "BuyChecker" ignores cancel while "CanvasBuyStamp" exists.
				if (this.gameObject.name == "BuyChecker" && BuyStamp != null)
				{
					return;
				}
                GetComponent<Animator>().SetBool("On", false);
                GetComponent<Animator>().SetBool("Left", false);
                GetComponent<CanvasGroup>().interactable = false;
                GetComponent<CanvasGroup>().blocksRaycasts = false;
                _TargetOn.GetComponent<Animator>().SetBool("On", true);
                _TargetOn.GetComponent<Animator>().SetBool("Left", true);
                _TargetOn.GetComponent<CanvasGroup>().interactable = true;
                _TargetOn.GetComponent<CanvasGroup>().blocksRaycasts = true;
                TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.BOARD_SWAP);

                if (SceneManager.GetActiveScene().name.Equals("TCMenuLandscape") && _SelectedEnable != null)
                {
                    TCHelper.SetFirstSelected(_SelectedEnable);
                }
            }
        }
    }

    /// <summary>
    /// Turns _Swap off and records that it did so. BCOnRestore turns _Swap back on only after this,
    /// so a _Swap set false in the inspector stays false.
    /// </summary>
    private void BCOnIgnore()
    {
        if (!_Swap)
        {
            return;
        }
        _Swap = false;
        _IsIgnoreChange = true;
    }

    private void BCOnRestore()
    {
        if (!_IsIgnoreChange)
        {
            return;
        }
        _IsIgnoreChange = false;
        _Swap = true;
    }
}
