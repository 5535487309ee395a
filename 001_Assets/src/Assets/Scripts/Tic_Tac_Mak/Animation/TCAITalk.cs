/*
 * Shows the selected AI opponent's portrait, speech bubble and emotes. Awake loads that AI's
 * talk-data prefab from Resources, using the path for the current language and falling back to
 * "en". Talking is enabled only when playing against the AI and a path was found. Each Talk method
 * draws one random line, shows the portrait and bubble, and restarts a 3-second coroutine that
 * hides them again. The emote methods only set and show an image and start no timer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TCAITalk : MonoBehaviour
{
    [SerializeField]
    public Image _AIImg;
    [SerializeField]
    public Text _AITalk;
    [SerializeField]
    public Image _AIEmote;
    [SerializeField]
    public Image _AIEmoteTacticDialog;
    [SerializeField]
    public Image _AIEmoteTacticComplete;
    [SerializeField]
    public Image _AIEmoteTacticIncomplete;

    /// <summary>
    /// Taken from the loaded prefab and only set when _AICanTalk is true.
    /// </summary>
    private TCAITalkData _AITalkData;
    /// <summary>
    /// The pending hide coroutine, kept so that a new line can cancel it before it fires.
    /// </summary>
    private IEnumerator _WaitEndTalk;

    /// <summary>
    /// Stays false when no AI is selected, because Awake then returns early.
    /// </summary>
    private bool _AICanTalk;

    protected void Awake()
    {
        AIEntry ai = TCGame.GetInstance().SelectedAIData;

        if (ai == null)
        {
            return;
        }

        string path = string.Empty;

        // TryGetValue leaves path null when the key is missing, so if neither language has an
        // entry the IsNullOrEmpty check below disables talking.
        if (!ai.TalkDataPath.TryGetValue(TCLangDB.GetCurrentLang(), out path))
        {
            ai.TalkDataPath.TryGetValue("en", out path);
        }

        _AICanTalk = TCGame.GetInstance().IsPlayWithAI() && !String.IsNullOrEmpty(path);

        if (_AICanTalk)
        {
            GameObject _temp = Resources.Load(path) as GameObject;
            // All image and text lists used below come from this one component on the loaded
            // prefab.
            _AITalkData = _temp.GetComponent<TCAITalkData>();
        }
    }

    private IEnumerator WaitEndTalk(float time)
    {
        yield return new WaitForSeconds(time);
        // Hides both the portrait and the bubble's parent object, undoing RandomTalkData.
        _AIImg.gameObject.SetActive(false);
        _AITalk.transform.parent.gameObject.SetActive(false);
    }

    public void SetupBubble(string text)
    {
        // The text is passed through TCLangDB.Text before display. "mm" switches to its own font,
        // lets text overflow vertically and allows shrinking to size 16. Every other language
        // truncates with a minimum size of 40.
        _AITalk.text = TCLangDB.Text(text);

        if (TCLangDB.GetCurrentLang() == "mm")
        {
            _AITalk.font = Resources.Load<Font>("TC/_fonts/myanmarnorm");
            _AITalk.verticalOverflow = VerticalWrapMode.Overflow;
            _AITalk.resizeTextMinSize = 16;
        }
        else
        {
            _AITalk.font = Resources.Load<Font>("TC/_fonts/supermarket");
            _AITalk.verticalOverflow = VerticalWrapMode.Truncate;
            _AITalk.resizeTextMinSize = 40;
        }
    }

    private void RandomTalkData(List<Sprite> img, List<string> talk)
    {
        // One draw over the image count indexes both lists, so images and lines are paired by
        // position and the talk list needs at least as many entries.
        int random = TCRandom.NextInt(img.Count);
        _AIImg.sprite = img[random];
        SetupBubble(talk[random]);
        _AIImg.gameObject.SetActive(true);
        _AITalk.transform.parent.gameObject.SetActive(true);
    }

    public void TalkBored()
    {
        if (!_AICanTalk)
        {
            return;
        }

        // Stops an earlier hide so it cannot close this new line early. Each line therefore gets
        // the full 3 seconds.
        if (_WaitEndTalk != null)
        {
            StopCoroutine(_WaitEndTalk);
        }

        RandomTalkData(_AITalkData._BoredImg, _AITalkData._BoredTalk);

        // Stored before starting so the next Talk call can stop this exact coroutine.
        _WaitEndTalk = WaitEndTalk(3f);
        StartCoroutine(_WaitEndTalk);
    }

    public void TalkHappy()
    {
        if (!_AICanTalk)
        {
            return;
        }

        if (_WaitEndTalk != null)
        {
            StopCoroutine(_WaitEndTalk);
        }

        RandomTalkData(_AITalkData._HappyImg, _AITalkData._HappyTalk);

        _WaitEndTalk = WaitEndTalk(3f);
        StartCoroutine(_WaitEndTalk);
    }

    public void TalkSadAngry()
    {
        if (!_AICanTalk)
        {
            return;
        }

        if (_WaitEndTalk != null)
        {
            StopCoroutine(_WaitEndTalk);
        }

        RandomTalkData(_AITalkData._SadAngryImg, _AITalkData._SadAngryTalk);

        _WaitEndTalk = WaitEndTalk(3f);
        StartCoroutine(_WaitEndTalk);
    }

    public void TalkSadFear()
    {
        if (!_AICanTalk)
        {
            return;
        }

        if (_WaitEndTalk != null)
        {
            StopCoroutine(_WaitEndTalk);
        }

        RandomTalkData(_AITalkData._SadFearImg, _AITalkData._SadFearTalk);

        _WaitEndTalk = WaitEndTalk(3f);
        StartCoroutine(_WaitEndTalk);
    }

    public void TalkSadShock()
    {
        if (!_AICanTalk)
        {
            return;
        }

        if (_WaitEndTalk != null)
        {
            StopCoroutine(_WaitEndTalk);
        }

        RandomTalkData(_AITalkData._SadShockImg, _AITalkData._SadShockTalk);

        _WaitEndTalk = WaitEndTalk(3f);
        StartCoroutine(_WaitEndTalk);
    }

    public void TalkTuantEat()
    {
        if (!_AICanTalk)
        {
            return;
        }

        if (_WaitEndTalk != null)
        {
            StopCoroutine(_WaitEndTalk);
        }

        RandomTalkData(_AITalkData._TuantEatImg, _AITalkData._TuantEatTalk);

        _WaitEndTalk = WaitEndTalk(3f);
        StartCoroutine(_WaitEndTalk);
    }

    public void TalkTuantKing()
    {
        if (!_AICanTalk)
        {
            return;
        }

        if (_WaitEndTalk != null)
        {
            StopCoroutine(_WaitEndTalk);
        }

        RandomTalkData(_AITalkData._TuantKingImg, _AITalkData._TuantKingTalk);

        _WaitEndTalk = WaitEndTalk(3f);
        StartCoroutine(_WaitEndTalk);
    }

    public void EmoteWin()
    {
        if (!_AICanTalk)
        {
            return;
        }

        // Emotes stay visible because no hide timer is started for them.
        int random = TCRandom.NextInt(_AITalkData._AIEmoteWin.Count);
        _AIEmote.sprite = _AITalkData._AIEmoteWin[random];
        _AIEmote.gameObject.SetActive(true);
    }

    public void EmoteLose()
    {
        if (!_AICanTalk)
        {
            return;
        }

        int random = TCRandom.NextInt(_AITalkData._AIEmoteLose.Count);
        _AIEmote.sprite = _AITalkData._AIEmoteLose[random];
        _AIEmote.gameObject.SetActive(true);
    }

    public void EmoteTacticWin()
    {
        if (!_AICanTalk)
        {
            return;
        }

        int random = TCRandom.NextInt(_AITalkData._AIEmoteWin.Count);
        // Win sprites are shown on the tactic-incomplete image.
        _AIEmoteTacticIncomplete.sprite = _AITalkData._AIEmoteWin[random];
        _AIEmoteTacticIncomplete.gameObject.SetActive(true);
    }

    public void EmoteTacticLose()
    {
        if (!_AICanTalk)
        {
            return;
        }

        int random = TCRandom.NextInt(_AITalkData._AIEmoteLose.Count);
        // Lose sprites are shown on the tactic-complete image.
        _AIEmoteTacticComplete.sprite = _AITalkData._AIEmoteLose[random];
        _AIEmoteTacticComplete.gameObject.SetActive(true);
    }

    public void EmoteTacticDialog()
    {
        if (!_AICanTalk)
        {
            return;
        }

        int random = TCRandom.NextInt(_AITalkData._AIEmoteChallenge.Count);
        _AIEmoteTacticDialog.sprite = _AITalkData._AIEmoteChallenge[random];
        _AIEmoteTacticDialog.gameObject.SetActive(true);
    }
}
