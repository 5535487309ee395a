/*
 * Drives one player's panel in the game scene: name, ladder name, avatar, clock, online marker,
 * win/draw/lose counters and floating effects. Init fills the panel from player data, or shows a
 * waiting state when there is no player. Each score counter has two text children: UpdateScore
 * writes the new value into the hidden one and sets a flag, and Update then slides both children
 * until they trade places. The effect methods create prefabs under the panel and animate them with
 * iTween. The stack-combo effect calls back into Destroy when its move finishes, and Destroy
 * forwards the values to the game scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms.Impl;
using UnityEngine.UI;

public class ZENMEZOPlayerLayout : MonoBehaviour
{
    [SerializeField]
    RectTransform _ImgRect;

    [SerializeField]
    Image _Image;

    [SerializeField]
    GameObject _Offline;

    [SerializeField]
    Text _DisplayName;

    [SerializeField]
    Text _DisplayLadderName;

    [SerializeField]
    Text _DisplayTime;

    [SerializeField]
    GameObject _ScoreWin;

    [SerializeField]
    GameObject _ScoreDraw;

    [SerializeField]
    GameObject _ScoreLose;

    [SerializeField]
    RectTransform _BoardRect;

    [SerializeField]
    Sprite _DefaultImage;

    [SerializeField]
    GameObject _EffectExp;

    [SerializeField]
    GameObject _EffectLevel;

    [SerializeField]
    GameObject _EffectTimeAdd;

    [SerializeField]
    GameObject _EffectBubble;

    [SerializeField]
    GameObject _EffectStackCombo;

    /// <summary>
    /// Animation state for one score counter at a time. UpdateScore sets it and Update consumes it.
    /// A second UpdateScore call during a slide overwrites the targets.
    /// </summary>
    bool _IsUpdatingScore = false;
    GameObject _OldScore;
    GameObject _NewScore;
    float _OldY;
    float _NewY;

    /// <summary>
    /// Child 0 is the counter's visible text, because every finished slide moves the new text to
    /// index 0.
    /// </summary>
    public string GetWinScore()
    {
        return _ScoreWin.transform.GetChild(0).gameObject.GetComponent<Text>().text;
    }
    public string GetDrawScore()
    {
        return _ScoreDraw.transform.GetChild(0).gameObject.GetComponent<Text>().text;
    }
    public string GetLoseScore()
    {
        return _ScoreLose.transform.GetChild(0).gameObject.GetComponent<Text>().text;
    }
    /// <summary>
    /// Seat 0 takes its avatar from P1 and seat 1 from P2; any other seat keeps the current sprite.
    /// </summary>
    public void Init(ZENMEZOGamePlayer.GamePlayerData player, int seat)
    {
        if (player != null)
        {
            _DisplayName.text = player.DisplayName;
            _DisplayLadderName.text = player.LadderName;
            // Turning the time object off and on runs any disable and enable callbacks on its
            // components before the time is written.
            _DisplayTime.gameObject.SetActive(false);
            _DisplayTime.gameObject.SetActive(true);
            _DisplayTime.text = ZENMEZOHelper.TimeText(player.CurTime);
            _DisplayTime.GetComponent<ZENMEZOTimer>().SetTimeShake(player.CurTime);
            _Offline.SetActive(!player.Online);
            if (seat == 0)
                UpdateImage(ZENMEZOGame.GetInstance().P1);
            else if (seat == 1)
                UpdateImage(ZENMEZOGame.GetInstance().P2);
        }
        else
        {
            // With no player, the panel shows the waiting text, a zero clock, the default avatar
            // and no offline marker.
            _DisplayName.text = "กำลังรอคู่ต่อสู้...";
            _DisplayLadderName.text = string.Empty;
            _DisplayTime.text = ZENMEZOHelper.TimeText(0);
            _DisplayTime.GetComponent<ZENMEZOTimer>().SetTimeShake(0);
            _Image.sprite = _DefaultImage;
            _Offline.SetActive(false);
        }
    }
    /// <summary>
    /// Both texts move down at 150 units per second. For example, if the new text starts 40 units
    /// above the old one, the slide takes about 0.27 seconds.
    /// </summary>
    protected void Update()
    {
        if (_IsUpdatingScore)
        {
            if (_NewScore.GetComponent<RectTransform>().anchoredPosition.y > _OldY)
            {
                _NewScore.GetComponent<RectTransform>().anchoredPosition = new Vector2(_NewScore.GetComponent<RectTransform>().anchoredPosition.x, _NewScore.GetComponent<RectTransform>().anchoredPosition.y - 150.0f * Time.deltaTime);
                _OldScore.GetComponent<RectTransform>().anchoredPosition = new Vector2(_OldScore.GetComponent<RectTransform>().anchoredPosition.x, _OldScore.GetComponent<RectTransform>().anchoredPosition.y - 150.0f * Time.deltaTime);
            }
            else
            {
                // The final step snaps the new text to the old text's start height and moves the
                // old text to the new text's start height, so the pair is ready for the next
                // change.
                _NewScore.GetComponent<RectTransform>().anchoredPosition = new Vector2(_NewScore.GetComponent<RectTransform>().anchoredPosition.x, _OldY);
                _OldScore.GetComponent<RectTransform>().anchoredPosition = new Vector2(_NewScore.GetComponent<RectTransform>().anchoredPosition.x, _NewY);
                // Putting the new text first makes it child 0, which the getters and the next
                // UpdateScore read as the shown value.
                _NewScore.transform.SetAsFirstSibling();
                _IsUpdatingScore = false;
            }
        }
    }
    public void StartTimer()
    {
        _DisplayTime.GetComponent<ZENMEZOTimer>().InitTimer();
    }
    public void StopTimer()
    {
        _DisplayTime.GetComponent<ZENMEZOTimer>().StopTimer();
    }
    /// <summary>
    /// Seat 0 reads P1's time; any other seat value reads P2's.
    /// </summary>
    public void UpdateTime(int seat)
    {
        _DisplayTime.text = ZENMEZOHelper.TimeText((seat == 0) ? ZENMEZOGame.GetInstance().P1.CurTime : ZENMEZOGame.GetInstance().P2.CurTime);
        _DisplayTime.GetComponent<ZENMEZOTimer>().SetTimeShake((seat == 0) ? ZENMEZOGame.GetInstance().P1.CurTime : ZENMEZOGame.GetInstance().P2.CurTime);
    }
    public void SetTimeShake(float time)
    {
        _DisplayTime.GetComponent<ZENMEZOTimer>().SetTimeShake(time);
    }
    /// <summary>
    /// Same seat rule as UpdateTime: the marker shows only when that player is offline.
    /// </summary>
    public void UpdateOnlineStatus(int seat)
    {
        if ((seat == 0) ? ZENMEZOGame.GetInstance().P1.Online : ZENMEZOGame.GetInstance().P2.Online)
            _Offline.SetActive(false);
        else
            _Offline.SetActive(true);
    }
    /// <summary>
    /// BotIdx 0 means a real user, whose picture is fetched by login type, user name and URL. Any
    /// other index uses that bot's icon.
    /// </summary>
    void UpdateImage(ZENMEZOGamePlayer.GamePlayerData player)
    {
        if (player.BotIdx == 0)
            _Image.sprite = ZENMEZOGame.GetInstance().GetPlayerImage(player.LoginType, player.UserName, player.LineUrl);
        else
            _Image.sprite = ZENMEZOBotDB.GetIcon(player.BotIdx, 1);
    }
    public void SetDisplayName(string displayname)
    {
        _DisplayName.text = displayname;
    }
    public string GetDisplayName()
    {
        return _DisplayName.text;
    }
    /// <summary>
    /// The whole result list is counted, but only the last entry chooses which counter animates. An
    /// empty array leaves state at -1, so nothing animates.
    /// </summary>
    public void UpdateScore(int[] round_result, bool self)
    {
        int win = 0;
        int lose = 0;
        int draw = 0;
        int state = -1;
        for (int i=0; i<round_result.Length; ++i)
        {
            // The low two bits give the round's winner: 1 for the first seat and 2 for the second,
            // read from the local player's seat. For example, {1, 2, 0} seen from the first seat
            // gives 1 win, 1 loss and 1 draw, with a draw state. A draw counts only when the whole
            // entry is 0.
            int state_result = round_result[i] & 3;
            if ((state_result == 1 && ZENMEZOGame.GetInstance().IsFirstSeat()) || (state_result == 2 && !ZENMEZOGame.GetInstance().IsFirstSeat()))
            {
                if (i == round_result.Length - 1)
                    state = 0;
                win += 1;
            }
            else if ((state_result == 2 && ZENMEZOGame.GetInstance().IsFirstSeat()) || (state_result == 1 && !ZENMEZOGame.GetInstance().IsFirstSeat()))
            {
                if (i == round_result.Length - 1)
                    state = 2;
                lose += 1;
            }
            else if (round_result[i] == 0)
            {
                if (i == round_result.Length - 1)
                    state = 1;
                draw += 1;
            }
        }

        // When self is false the panel belongs to the opponent, so a local win is shown in the
        // lose counter and a local loss in the win counter.
        if (state == 0)
        {
            if (self)
            {
                _OldScore = _ScoreWin.transform.GetChild(0).gameObject;
                _NewScore = _ScoreWin.transform.GetChild(1).gameObject;
                _NewScore.GetComponent<Text>().text = win + " ชนะ";
            }
            else
            {
                _OldScore = _ScoreLose.transform.GetChild(0).gameObject;
                _NewScore = _ScoreLose.transform.GetChild(1).gameObject;
                _NewScore.GetComponent<Text>().text = win + " แพ้";
            }
        }
        else if (state == 1)
        {
            _OldScore = _ScoreDraw.transform.GetChild(0).gameObject;
            _NewScore = _ScoreDraw.transform.GetChild(1).gameObject;
            _NewScore.GetComponent<Text>().text = draw + " เสมอ";
        }
        else if (state == 2)
        {
            if (self)
            {
                _OldScore = _ScoreLose.transform.GetChild(0).gameObject;
                _NewScore = _ScoreLose.transform.GetChild(1).gameObject;
                _NewScore.GetComponent<Text>().text = lose + " แพ้";
            }
            else
            {
                _OldScore = _ScoreWin.transform.GetChild(0).gameObject;
                _NewScore = _ScoreWin.transform.GetChild(1).gameObject;
                _NewScore.GetComponent<Text>().text = lose + " ชนะ";
            }
        }

        // Records both texts' start heights so that Update knows where the slide ends.
        if(state != -1)
        {
            _OldY = _OldScore.GetComponent<RectTransform>().anchoredPosition.y;
            _NewY = _NewScore.GetComponent<RectTransform>().anchoredPosition.y;
            _IsUpdatingScore = true;
        }
    }
    /// <summary>
    /// Sets the shown text of all three counters directly, with no animation.
    /// </summary>
    public void UpdateScore(string win, string draw, string lose)
    {
        _ScoreWin.transform.GetChild(0).gameObject.GetComponent<Text>().text = win;
        _ScoreDraw.transform.GetChild(0).gameObject.GetComponent<Text>().text = draw;
        _ScoreLose.transform.GetChild(0).gameObject.GetComponent<Text>().text = lose;
    }
    /// <summary>
    /// Zero or negative experience shows nothing.
    /// </summary>
    public void UpdateExp(int exp)
    {
        if (exp <= 0)
            return;

        // The effect is parented after it is created, so it then has its scale and anchored
        // position reset to sit at the panel's origin.
        GameObject effect = Instantiate(_EffectExp, Vector3.zero, Quaternion.identity);
        effect.name = "effect_exp";
        effect.GetComponent<MHOUIExpEffect>().SetData(exp);
        effect.transform.SetParent(transform);
        effect.transform.localScale = Vector3.one;
        effect.GetComponent<RectTransform>().anchoredPosition = (Vector2)Vector3.zero;
        // Floats the experience label 60 units up over 1.5 seconds.
        iTween.MoveBy(effect, iTween.Hash("y", 60, "time", 1.5f, "delay", 0.0f, "easetype", "easeInOutExpo"));
        effect.transform.SetAsLastSibling();
    }
    public void UpdateLevel()
    {
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.SEAT_LVUP);

        GameObject effect = Instantiate(_EffectLevel, Vector3.zero, Quaternion.identity);
        effect.name = "effect_level";
        effect.transform.SetParent(transform);
        effect.transform.localScale = Vector3.one;
        effect.GetComponent<RectTransform>().anchoredPosition = (Vector2)Vector3.zero;
        effect.transform.SetAsLastSibling();
    }
    public void ShowEmotion(bool self, int emotion_id)
    {
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.PLAY_EMOTION);

        GameObject effect = Instantiate(_EffectBubble, Vector3.zero, Quaternion.identity);
        effect.name = "effect_bubble";
        effect.transform.SetParent(transform);
        effect.transform.Find("Emotion").GetComponent<Image>().sprite = ZENMEZOEmotionsDB.GetIcon(emotion_id);
        effect.transform.localScale = Vector3.one;
        effect.GetComponent<RectTransform>().offsetMin = _EffectBubble.GetComponent<RectTransform>().offsetMin;
        effect.GetComponent<RectTransform>().offsetMax = _EffectBubble.GetComponent<RectTransform>().offsetMax;

        // For the opponent, the bubble is turned 180 degrees on y and z, and the icon inside gets
        // the opposite turn so it is not mirrored. The bubble's height is then fixed at 153.7.
        if(!self)
        {
            effect.GetComponent<RectTransform>().localEulerAngles = new Vector3(0.0f, 180.0f, 180.0f);
            effect.transform.Find("Emotion").GetComponent<RectTransform>().localEulerAngles = new Vector3(0.0f, 0.0f - 180.0f, 0.0f - 180.0f);
            effect.GetComponent<RectTransform>().anchoredPosition = new Vector2(_EffectBubble.GetComponent<RectTransform>().anchoredPosition.x, 153.7f);
        }
        else
        {
            effect.GetComponent<RectTransform>().anchoredPosition = _EffectBubble.GetComponent<RectTransform>().anchoredPosition;
        }
        effect.transform.SetAsLastSibling();
    }
    /// <summary>
    /// Zero or negative added time shows nothing.
    /// </summary>
    public void UpdateTimeAdd(float time_add)
    {
        if (time_add <= 0)
            return;

        GameObject effect = Instantiate(_EffectTimeAdd, Vector3.zero, Quaternion.identity);
        effect.name = "effect_timeadd";
        effect.GetComponent<MHOUITimeAddEffect>().SetData(time_add);
        // The prefab's anchored position is applied relative to the panel's Board/Time object.
        // SetParent keeps the world position by default, so moving the effect back to the panel
        // leaves it in place.
        effect.transform.SetParent(transform.Find("Board/Time"));
        effect.transform.localScale = Vector3.one;
        effect.GetComponent<RectTransform>().anchoredPosition = _EffectTimeAdd.GetComponent<RectTransform>().anchoredPosition;
        effect.transform.SetParent(transform);
        iTween.MoveBy(effect, iTween.Hash("y", 20, "time", 1.5f, "delay", 0.0f, "easetype", "easeInOutExpo"));
        effect.transform.SetAsLastSibling();
    }
    /// <summary>
    /// The effect starts half a screen height above its first parent's origin. After half a second
    /// it moves to the combo object while shrinking to a tenth of its size. When the move finishes,
    /// Destroy is called with the effect, extra and stack_chip.
    /// </summary>
    public void UpdateStackCombo(int extra, int stack_chip)
    {
        GameObject effect = Instantiate(_EffectStackCombo, Vector3.zero, Quaternion.identity);
        effect.name = "effect_stackcombo";
        effect.GetComponent<MHOUIStackComboAddEffect>().SetData(extra);
        // The start position is set under the panel's grandparent. Reparenting under "combo" keeps
        // that world position.
        effect.transform.SetParent(transform.parent.parent);
        effect.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, Screen.height / 2);
        effect.transform.SetParent(transform.Find("combo"));
        effect.transform.localScale = Vector3.one;

        var combo = transform.Find("combo");
        // The target is the combo object's world position shifted right by half its rect width.
        iTween.MoveTo(effect, iTween.Hash(
            "x", combo.position.x + combo.GetComponent<RectTransform>().rect.size.x / 2,
            "y", combo.position.y,
            "delay", 0.5f,
            "time", 0.5f,
            "oncomplete", "Destroy",
            "oncompletetarget", gameObject,
            "oncompleteparams", new object[] { effect, extra, stack_chip }));
        // The scale uses the same delay and time as the move, so the effect shrinks while it
        // travels.
        iTween.ScaleTo(effect, iTween.Hash("scale", new Vector3(0.1f, 0.1f, 0.1f), "delay", 0.5, "time", 0.5f));

        effect.transform.SetAsLastSibling();
    }

    /// <summary>
    /// The array must hold the effect, then extra, then stack_chip, in that order and as
    /// GameObject, int, int, or the casts throw.
    /// </summary>
    public void Destroy(object [] obj)
    {
        GameObject effect = (GameObject)obj[0];
        int extra = (int)obj[1];
        int stack_chip = (int)obj[2];
        DestroyObject(effect);

        GameObject canvas_main = GameObject.Find("CanvasMain");
        if (canvas_main != null)
        {
            // The eat-step text is updated only while the ZENMEZOGame scene is active.
            if (SceneManager.GetActiveScene().name.Equals("ZENMEZOGame"))
            {
                ZENMEZOSceneGame sg = canvas_main.GetComponent<ZENMEZOSceneGame>();
                sg.UpdateEatStepText(extra, stack_chip);
            }
        }
    }
}
