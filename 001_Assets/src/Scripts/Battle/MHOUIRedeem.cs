/*
 * Drives a redeem panel that has one event-code field and a reward code split into two halves.
 * OnEnable refills the fields from codes stored on the game singleton. Verify checks one field's
 * format in a coroutine and then sets that field's check mark, its claim button and where keyboard
 * focus goes. The claim buttons submit or clear the stored codes and log an analytics event. Every
 * array is indexed by field: 0 is the event code, and 1 and 2 are the two reward halves, which
 * share claim button 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MHOUIRedeem : MonoBehaviour
{
    [SerializeField]
    private Text _FreeCodeText;

    /// <summary>
    /// Text components whose parent objects carry the InputFields, so code reads through Text.text
    /// and writes through the parent InputField.
    /// </summary>
    [SerializeField]
    private Text[] _TextField;

    [SerializeField]
    private Button[] _ClaimButton;

    [SerializeField]
    private GameObject[] _MarkVerify;

    public void FanPageButton()
    {
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);
        Application.OpenURL("https://www.facebook.com/ExampleFanPage");
    }

    public void RewardEventButton()
    {
        // Only clears the stored event code and logs the click; nothing is submitted from here.
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);
        ZENMEZOGame.GetInstance().EventCode = string.Empty;
        GATrackerController.SendEvent("EnergyFree", "EventCode", string.Empty, 0L);
    }

    public void RewardCodeButton()
    {
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);
        RedeemController redeemController = RedeemController.GetInstance();
        if (redeemController != null)
        {
            // Joins the halves with a dash, so "0123456789" and "ABCDEF01" are sent as
            // "0123456789-ABCDEF01". The text goes out as typed, without the uppercasing that
            // verification applies.
            redeemController.SubmitRedeemCode(_TextField[1].text + "-" + _TextField[2].text);
        }

        ZENMEZOGame.GetInstance().RewardCode = string.Empty;
        GATrackerController.SendEvent("EnergyFree", "RedeemCode", string.Empty, 0L);
    }

    public void Verify(int mode)
    {
        StartCoroutine(VerifyProcess(mode));
    }

    private IEnumerator VerifyProcess(int mode)
    {
        // Runs the check after a yield instead of inside the Verify call itself.
        yield return new WaitForSeconds(0.0F);
        string code = _TextField[mode].text;
        bool success = true;
        // Required lengths: 5 characters for the event code, and 10 and 8 for the two reward
        // halves.
        if ((mode == 0 && (code.Length != 5)) || (mode == 1 && (code.Length != 10)) || (mode == 2 && (code.Length != 8)))
        {
            success = false;
        }
        else
        {
            // Only the local copy is uppercased, so lowercase a–f pass the check while the field
            // keeps its original case.
            code = code.ToUpper();
            for (int i = 0; i < code.Length; i++)
            {
                // Field 0 accepts only decimal digits; fields 1 and 2 also accept A–F, making them
                // hexadecimal.
                if ((code[i] >= '0' && code[i] <= '9') || ((mode == 1 || mode == 2) && (code[i] >= 'A' && code[i] <= 'F')))
                {
                    continue;
                }

                success = false;
                break;
            }
        }

        if (success)
        {
            switch (mode)
            {
                case 0:
                _MarkVerify[0].SetActive(true);
                _ClaimButton[0].interactable = true;
                _TextField[0].transform.parent.GetComponent<InputField>().DeactivateInputField();
                break;
                case 1:
                _MarkVerify[1].SetActive(true);
                _TextField[1].transform.parent.GetComponent<InputField>().DeactivateInputField();
                // The other half is checked here only by its length. If both halves are full, the
                // shared claim button is enabled; otherwise focus moves to the other half after a
                // one-second wait.
                if (_TextField[2].text.Length != 8)
                {
                    StartCoroutine(ActiveKeyboard(_TextField[2].transform.parent.GetComponent<InputField>()));
                }
                else
                {
                    _ClaimButton[1].interactable = true;
                }

                break;
                case 2:
                _MarkVerify[2].SetActive(true);
                _TextField[2].transform.parent.GetComponent<InputField>().DeactivateInputField();
                if (_TextField[1].text.Length != 10)
                {
                    StartCoroutine(ActiveKeyboard(_TextField[1].transform.parent.GetComponent<InputField>()));
                }
                else
                {
                    _ClaimButton[1].interactable = true;
                }

                break;
            }
        }
        else
        {
            // A failed check hides the field's mark and disables its claim button. A bad value in
            // either reward half therefore locks the shared button.
            switch (mode)
            {
                case 0:
                _MarkVerify[0].SetActive(false);
                _ClaimButton[0].interactable = false;
                yield break;
                case 1:
                _MarkVerify[1].SetActive(false);
                _ClaimButton[1].interactable = false;
                yield break;
                case 2:
                _MarkVerify[2].SetActive(false);
                _ClaimButton[1].interactable = false;
                yield break;
            }
        }
    }

    private void OnEnable()
    {
        _FreeCodeText.text = "0003387613-3278B9F1";
        _TextField[0].transform.parent.GetComponent<InputField>().text = ZENMEZOGame.GetInstance().EventCode;
        // A stored reward code is split by position. Characters 0–9 fill the first half and 11–18
        // fill the second, skipping index 10, which is where RewardCodeButton puts the dash.
        if (!ZENMEZOGame.GetInstance().RewardCode.Equals(string.Empty))
        {
            string str = ZENMEZOGame.GetInstance().RewardCode;
            _TextField[1].transform.parent.GetComponent<InputField>().text = string.Empty;
            _TextField[2].transform.parent.GetComponent<InputField>().text = string.Empty;
            for (int i = 0; i < str.Length; i++)
            {
                if (i >= 0 && i < 10)
                {
                    _TextField[1].transform.parent.GetComponent<InputField>().text = _TextField[1].transform.parent.GetComponent<InputField>().text + str[i];
                }

                if (i >= 11 && i < 19)
                {
                    _TextField[2].transform.parent.GetComponent<InputField>().text = _TextField[2].transform.parent.GetComponent<InputField>().text + str[i];
                }
            }
        }
        else
        {
            _TextField[1].transform.parent.GetComponent<InputField>().text = string.Empty;
            _TextField[2].transform.parent.GetComponent<InputField>().text = string.Empty;
        }
    }

    /// <summary>
    /// Waits one second before focusing the given field so its keyboard opens.
    /// </summary>
    private IEnumerator ActiveKeyboard(InputField input)
    {
        yield return new WaitForSeconds(1F);
        input.ActivateInputField();
    }
}
