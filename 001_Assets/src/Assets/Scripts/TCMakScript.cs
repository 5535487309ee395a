/*
 * Drives one checkers piece on a UI board: it holds the piece's tile and type, swaps its sprites,
 * and animates placing, moving, capturing, dragging and dropping with iTween. A move stores the
 * pending tile and type, tweens the piece, and the tween's "WaitSetup" callback applies them
 * through Setup. Unless the board reports a death this turn, that callback also advances the turn;
 * otherwise the captured piece's Die tween calls NextTurn when it finishes. Setup, Move and Die
 * write flags and counters into the global effect controller and TCGame, and the board is found by
 * walking four parents up to a TCSceneGame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TCMakScript : MonoBehaviour
{
    /// <summary>
    /// Declared in the same order as the int codes Setup accepts: 0 BLACK, 1 WHITE, 2 BLACK_KING, 3
    /// WHITE_KING.
    /// </summary>
    public enum MakType
    {
        BLACK,
        WHITE,
        BLACK_KING,
        WHITE_KING
    }

    public class MakData
    {
        public int Tile;
        public MakType Type;
    }

    public Sprite _Black;
    public Sprite _White;
    public Sprite _BlackKing;
    public Sprite _WhiteKing;
    public Image _Pic;
    public Image _King;
    public Animator _Anim;

    /// <summary>
    /// Move's destination and type are kept here until the move tween completes and WaitSetup
    /// applies them.
    /// </summary>
    int _WaitType;
    int _WaitDST;

    public MakData _Data = new MakData();
    /// <summary>
    /// Type before the latest Setup call, used to tell a fresh promotion from a piece that was
    /// already a king.
    /// </summary>
    MakType _BackupType;

    public void Setup(int tile, int type)
    {
        _Data.Tile = tile;
        // Must be captured before _Data.Type is overwritten below, or the king branches could not
        // detect a promotion.
        _BackupType = _Data.Type;
        switch (type)
        {
            case 0:
                _Data.Type = MakType.BLACK;
                _Pic.sprite = _Black;
                _King.sprite = _BlackKing;
                Global.GetInstance().GetEffectController().InHos = false;
                break;
            case 1:
                _Data.Type = MakType.WHITE;
                _Pic.sprite = _White;
                _King.sprite = _WhiteKing;
                Global.GetInstance().GetEffectController().InHos = false;
                break;
            case 2:
                _Data.Type = MakType.BLACK_KING;
                // For a king, _King holds the plain sprite while _Pic holds the current face;
                // MakChange later swaps _Pic to the king sprite after a promotion.
                _King.sprite = _Black;
                // Already a king, or undo was used: show the king sprite at once with no animation
                // or sound. A BLACK piece promoted now has _BackupType BLACK, so it takes the else
                // branch and animates.
                if (_BackupType == MakType.BLACK_KING || TCGame.GetInstance().UndoUsed)
                {
                    _Pic.sprite = _BlackKing;
                }
                else
                {
                    _Pic.sprite = _Black;
                    _Anim.enabled = true;
                    TCGame.GetInstance().GetSoundManager().playAudioClip(16 + TCRandom.NextInt(0, 3));
                    Global.GetInstance().GetEffectController().InHos = true;
                }
                break;
            case 3:
                _Data.Type = MakType.WHITE_KING;
                _King.sprite = _White;
                if (_BackupType == MakType.WHITE_KING || TCGame.GetInstance().UndoUsed)
                {
                    _Pic.sprite = _WhiteKing;
                }
                else
                {
                    _Pic.sprite = _White;
                    _Anim.enabled = true;
                    TCGame.GetInstance().GetSoundManager().playAudioClip(16 + TCRandom.NextInt(0, 3));
                    Global.GetInstance().GetEffectController().InHos = true;
                }
                break;
            default:
                Debug.LogError("mak no type");
                Global.GetInstance().GetEffectController().InHos = false;
                break;
        }

        // Runs after every branch, including the error case, has set InHos.
        Global.GetInstance().GetEffectController().DetermineAndQueueEvent();
    }

    /// <summary>
    /// Slides the piece into place from 1000 units off dst on the y axis. The sign depends on the
    /// GameObject's name versus the player's colour: with the player on black, a piece named
    /// "white" gets offset -1000 and starts at dst.y + 1000.
    /// </summary>
    public void Add(Vector3 dst)
    {
        int offset = 1000;

        if ((TCGame.GetInstance().IsPlayerPlayBlack() && name.Equals("white")) ||
            (!TCGame.GetInstance().IsPlayerPlayBlack() && name.Equals("black")))
        {
            offset = -offset;
        }
        // A random duration from 0.3 to 0.7 seconds staggers the arrival of the pieces.
        iTween.MoveFrom(gameObject, new Vector3(dst.x, dst.y - offset, dst.z), 0.3f + UnityEngine.Random.Range(0.0f, 0.4f));
    }

    /// <summary>
    /// jump 0 is a plain move; any other value is a capture step, tiered by TCGame.EatCount.
    /// </summary>
    public void Move(int tile_dst, Vector3 dst, int type, int jump)
    {
        // Records whether the moving piece was plain before this move, read before Setup can
        // change its type.
        Global.GetInstance().GetEffectController().IsNotHos = _Data.Type == MakType.BLACK || _Data.Type == MakType.WHITE;
        // Draws the moving piece above its siblings.
        gameObject.GetComponent<RectTransform>().SetAsLastSibling();
        _WaitType = type;
        _WaitDST = tile_dst;
        int clip_set = 0;
        // Odd types (WHITE, WHITE_KING) shift the random range by 3, so white uses a second set of
        // move clips.
        if (type % 2 == 1)
        {
            clip_set = 3;
        }
        if (jump == 0)
        {
            TCGame.GetInstance().LastMove = tile_dst;
            TCGame.GetInstance().GetSoundManager().playAudioClip(4 + TCRandom.NextInt(clip_set, clip_set + 3));
            iTween.MoveTo(gameObject, iTween.Hash("position", dst, "time", 0.4f, "easetype", "easeOutExpoMod", "oncomplete", "WaitSetup"));
        }
        else
        {
            TCGame.GetInstance().LastMove = tile_dst;
            // For EatCount 1 to 3 the controller's EatCount becomes that count plus one, for any
            // count above 3 it becomes 5, and for 0 it is left unchanged. The final else is
            // reached only when EatCount is negative.
            if (TCGame.GetInstance().EatCount == 0)
            {
                TCGame.GetInstance().GetSoundManager().playAudioClip(10 + TCRandom.NextInt(0, 2));
                StepEffect(1);
            }
            else if (TCGame.GetInstance().EatCount == 1)
            {
                TCGame.GetInstance().GetSoundManager().playAudioClip(12 + TCRandom.NextInt(0, 2));
                Global.GetInstance().GetEffectController().EatCount = 2;
                StepEffect(2);
            }
            else if (TCGame.GetInstance().EatCount == 2)
            {
                TCGame.GetInstance().GetSoundManager().playAudioClip(14 + TCRandom.NextInt(0, 2));
                Global.GetInstance().GetEffectController().EatCount = 3;
                StepEffect(3);
            }
            else if (TCGame.GetInstance().EatCount == 3)
            {
                TCGame.GetInstance().GetSoundManager().playAudioClip(14 + TCRandom.NextInt(0, 2));
                Global.GetInstance().GetEffectController().EatCount = 4;
                StepEffect(4);
            }
            else if (TCGame.GetInstance().EatCount > 3)
            {
                TCGame.GetInstance().GetSoundManager().playAudioClip(14 + TCRandom.NextInt(0, 2));
                Global.GetInstance().GetEffectController().EatCount = 5;
                StepEffect(5);
            }
            else
            {
                TCGame.GetInstance().GetSoundManager().playAudioClip(14 + TCRandom.NextInt(0, 2));
                Global.GetInstance().GetEffectController().EatCount = TCGame.GetInstance().EatCount;
                StepEffect(TCGame.GetInstance().EatCount);
            }

            // The first tween scales up over 0.25 s, and the second, delayed 0.2 s, scales back to
            // 1, giving a pulse.
            iTween.ScaleTo(gameObject, iTween.Hash(
                "scale", new Vector3(1.5f, 1.5f, 1.5f),
                "time", .25f
                ));
            iTween.ScaleTo(gameObject, iTween.Hash(
                "scale", new Vector3(1.0f, 1.0f, 1.0f),
                "time", .25f,
                "delay", 0.2f
                ));
            iTween.MoveTo(gameObject, iTween.Hash("position", dst, "time", 0.4f, "easetype", "easeOutExpoMod", "oncomplete", "WaitSetup"));
            // The counter is raised after the clip is chosen, so the next capture in the same
            // chain uses the next tier.
            TCGame.GetInstance().EatCount++;
        }
    }

    /// <summary>
    /// Flags in the controller whether the captured piece was a king, then waits 0.3 s before the
    /// pulse and the move to dst, and hands the turn on when the tween ends.
    /// </summary>
    public void Die(Vector3 dst)
    {
        Global.GetInstance().GetEffectController().DidEatHos =
            _Data.Type == MakType.BLACK_KING || _Data.Type == MakType.WHITE_KING;
        // After one second, brings the captured piece above its siblings.
        StartCoroutine("WaitforLastSibling");
        iTween.ScaleTo(gameObject, iTween.Hash(
            "scale", new Vector3(1.5f, 1.5f, 1.5f), "time", .25f, "delay", 0.3f
            ));
        iTween.ScaleTo(gameObject, iTween.Hash(
            "scale", new Vector3(1.0f, 1.0f, 1.0f), "time", .25f, "delay", 0.5f
            ));
        iTween.MoveTo(gameObject, iTween.Hash("position", dst, "time", 0.4f, "delay", 0.3f, "easetype", "easeOutExpoMod", "oncomplete", "NextTurn"));
    }

    IEnumerator WaitforLastSibling()
    {
        yield return new WaitForSeconds(1f);
        gameObject.GetComponent<RectTransform>().SetAsLastSibling();
    }

    /// <summary>
    /// Asks the board to play capture animation step at LastMove, which Move sets before calling
    /// this.
    /// </summary>
    void StepEffect(int step)
    {
        TCSceneGame scene = transform.parent.parent.parent.parent.GetComponent<TCSceneGame>();
        if (scene != null)
        {
            TCBoardScript board = scene._Board.GetComponent<TCBoardScript>();
            if (board != null)
            {
                board.PlayAnimationStep(TCGame.GetInstance().LastMove, step);
            }
        }
    }

    void WaitSetup()
    {
        // Applying the pending type here can trigger the promotion animation and sound in Setup.
        Setup(_WaitDST, _WaitType);

        TCSceneGame scene = transform.parent.parent.parent.parent.GetComponent<TCSceneGame>();
        if (scene != null)
        {
            TCBoardScript board = scene._Board.GetComponent<TCBoardScript>();
            // When a piece dies this turn, the dying piece's Die tween calls NextTurn instead, so
            // the turn advances only once.
            if (board != null && !board.GetDieThisTurn())
            {
                NextTurn();
            }
        }
    }

    void NextTurn()
    {
        TCSceneGame scene = transform.parent.parent.parent.parent.GetComponent<TCSceneGame>();
        if (scene != null)
        {
            TCBoardScript board = scene._Board.GetComponent<TCBoardScript>();
            if (board != null)
            {
                // The achievement update happens only against the AI, when ChangeTurn is false, at
                // least four captures were counted and undo was not used this game.
                if (TCGame.GetInstance().IsPlayWithAI() && 
                    !TCGame.GetInstance().ChangeTurn)
                {
                    // eat4(100)
                    if (TCGame.GetInstance().EatCount >= 4 && 
                        !TCGame.GetInstance().GameUndoUsed)
                    {
                        Pritaza.GameSocial.UpdateAchievementHelper(
                            "com.selderio.thaicheckers.eat4", 100, null);
                    }
                }

                board.NextTurn();
                board.SetShowSelectionDestination();
            }
        }
    }

    /// <summary>
    /// Reports the piece's type to the board through CheckFirstKing, then swaps _Pic to the king
    /// sprite. Plain pieces keep their sprite.
    /// </summary>
    public void MakChange()
    {
        TCSceneGame scene = transform.parent.parent.parent.parent.GetComponent<TCSceneGame>();
        if (scene != null)
        {
            TCBoardScript board = scene._Board.GetComponent<TCBoardScript>();
            if (board != null)
            {
                board.CheckFirstKing(_Data.Type);
            }
        }

        if (_Data.Type == MakType.BLACK_KING)
        {
            _Pic.sprite = _BlackKing;
        }
        else if (_Data.Type == MakType.WHITE_KING)
        {
            _Pic.sprite = _WhiteKing;
        }
    }

    public void PlayKapib()
    {
        // The guard plays the stuck sound and enables the Animator only once, while it is still
        // disabled.
        if (!_Pic.gameObject.GetComponent<Animator>().enabled)
        {
            TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.PLAY_STUCK);
            _Pic.gameObject.GetComponent<Animator>().enabled = true;
        }
    }

    /// <summary>
    /// Grows the piece to 1.5x over 0.15 s while dragged; PlayDrop restores scale 1.
    /// </summary>
    public void PlayDrag()
    {
        iTween.ScaleTo(gameObject, iTween.Hash(
            "scale", new Vector3(1.5f, 1.5f, 1.5f),
            "time", .15f
            ));
    }

    public void PlayDrop()
    {
        iTween.ScaleTo(gameObject, iTween.Hash(
            "scale", new Vector3(1.0f, 1.0f, 1.0f),
            "time", .15f
            ));
    }
}
