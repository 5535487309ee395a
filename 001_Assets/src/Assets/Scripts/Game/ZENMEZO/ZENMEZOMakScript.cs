/*
 * Displays one checker piece and animates it. Setup maps a type code 0–3 to MakType and sprites,
 * and Move and Die tween the piece with iTween. The tween callbacks WaitSetup and NextTurn apply
 * the new type and advance the board's turn. The type and destination are held in _WaitType and
 * _WaitDST between Move and its WaitSetup callback. A promotion to king plays an animator and a
 * sound, unless the piece was already a king or undo was used.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ZENMEZOMakScript : MonoBehaviour
{
    /// <summary>
    /// Declared in the same order as the int type codes 0–3 used by Setup and SetMakTexture.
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
    /// Set by Move and read by WaitSetup when the tween ends.
    /// </summary>
    int _WaitType;
    int _WaitDST;

    public MakData _Data = new MakData();
    /// <summary>
    /// The type before the last Setup, used to tell a fresh promotion from a piece that was already
    /// a king.
    /// </summary>
    MakType _BackupType;

    public void Setup(int tile, int type)
    {
        _Data.Tile = tile;
        // Saved before _Data.Type is overwritten.
        _BackupType = _Data.Type;
        switch (type)
        {
            case 0:
                _Data.Type = MakType.BLACK;
                SetMakTexture(type);
                break;
            case 1:
                _Data.Type = MakType.WHITE;
                SetMakTexture(type);
                break;
            case 2:
                _Data.Type = MakType.BLACK_KING;
                // A black piece becoming a king is shown as a king at once if it already was one
                // or undo was used. Otherwise both images get the plain black sprite, the animator
                // is enabled and one of the clips from HORSE_1 on plays, picked by ZENMEZORandom;
                // MakChange is what switches _Pic to the king sprite.
                if (_BackupType == MakType.BLACK_KING || ZENMEZOGame.GetInstance().UndoUsed)
                {
                    SetMakTexture(type);
                }
                else
                {
                    SetMakTexture(0);
                    _King.sprite = _Black;
                    _Anim.enabled = true;
                    ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip((int)ZENMEZOSoundManager.SoundType.HORSE_1 + ZENMEZORandom.NextInt(0, 3));
                }
                break;
            case 3:
                _Data.Type = MakType.WHITE_KING;
                // Same as case 2, for white.
                if (_BackupType == MakType.WHITE_KING || ZENMEZOGame.GetInstance().UndoUsed)
                {
                    SetMakTexture(type);
                }
                else
                {
                    SetMakTexture(1);
                    _King.sprite = _White;
                    _Anim.enabled = true;
                    ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip((int)ZENMEZOSoundManager.SoundType.HORSE_1 + ZENMEZORandom.NextInt(0, 3));
                }
                break;
            default:
                // An unknown code changes only Tile and _BackupType.
                Debug.LogError("mak no type");
                break;
        }
    }

    /// <summary>
    /// _Pic gets the sprite of the type itself and _King the other form: the king sprite for plain
    /// pieces, the plain sprite for kings. Codes outside 0–3 leave both unchanged.
    /// </summary>
    public void SetMakTexture(int type)
    {
        switch (type)
        {
            case 0:
                _Pic.sprite = _Black;
                _King.sprite = _BlackKing;
                break;
            case 1:
                _Pic.sprite = _White;
                _King.sprite = _WhiteKing;
                break;
            case 2:
                _Pic.sprite = _BlackKing;
                _King.sprite = _Black;
                break;
            case 3:
                _Pic.sprite = _WhiteKing;
                _King.sprite = _White;
                break;
        }
    }

    public void Add(Vector3 dst)
    {
        // Entry tween: the piece flies in from 1000 units below dst, or from above for a piece
        // whose name is the colour the player is not playing. It takes between 0.3 and 0.7
        // seconds.
        int offset = 1000;

        if ((ZENMEZOGame.GetInstance().IsPlayerPlayBlack() && name.Equals("white")) ||
            (!ZENMEZOGame.GetInstance().IsPlayerPlayBlack() && name.Equals("black")))
        {
            offset = -offset;
        }
        iTween.MoveFrom(gameObject, new Vector3(dst.x, dst.y - offset, dst.z), 0.3f + UnityEngine.Random.Range(0.0f, 0.4f));
    }

    public void Move(int tile_dst, Vector3 dst, int type, int jump)
    {
        // Brought to the front so the moving piece draws above the others.
        gameObject.GetComponent<RectTransform>().SetAsLastSibling();
        _WaitType = type;
        _WaitDST = tile_dst;
        if (jump == 0)
        {
            // Odd codes (1 and 3, white) use the MOVE_U clips; even codes use MOVE_D.
            int clip_set = (type % 2 == 1) ? (int)ZENMEZOSoundManager.SoundType.MOVE_U_1 : (int)ZENMEZOSoundManager.SoundType.MOVE_D_1;
            ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(clip_set + ZENMEZORandom.NextInt(0, 3));
            iTween.MoveTo(gameObject, iTween.Hash("position", dst, "time", 0.4f, "easetype", "easeOutExpoMod", "oncomplete", "WaitSetup"));
        }
        else
        {
            // The capture sound escalates with the game's Step counter: Step 0 or 1 uses EAT1, 2
            // uses EAT2, and 3 and up use EAT3. Step is then incremented, so successive captures
            // climb the tiers.
            int step = ZENMEZOGame.GetInstance().Step;
            if (step <= 1)
            {
                ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip((int)ZENMEZOSoundManager.SoundType.EAT1 + ZENMEZORandom.NextInt(0, 2));
            }
            else if (step == 2)
            {
                ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip((int)ZENMEZOSoundManager.SoundType.EAT2 + ZENMEZORandom.NextInt(0, 2));
            }
            else
            {
                ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip((int)ZENMEZOSoundManager.SoundType.EAT3 + ZENMEZORandom.NextInt(0, 2));
            }
            ZENMEZOGame.GetInstance().Step = step + 1;

            // Grows to 1.5 over 0.25 s and shrinks back starting at 0.2 s, while it moves to dst.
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
            // The board effect receives the Step value from before the increment.
            StepEffect(step);
        }
    }

    public void Die(Vector3 dst)
    {
        // The coroutine raises the piece to the front after 1 s, once its 0.3 s delay and 0.4 s
        // move are over.
        StartCoroutine("WaitforLastSibling");
        iTween.ScaleTo(gameObject, iTween.Hash(
            "scale", new Vector3(1.5f, 1.5f, 1.5f), "time", .25f, "delay", 0.3f
            ));
        iTween.ScaleTo(gameObject, iTween.Hash(
            "scale", new Vector3(1.0f, 1.0f, 1.0f), "time", .25f, "delay", 0.5f
            ));
        // The removal tween ends in NextTurn directly, with no Setup.
        iTween.MoveTo(gameObject, iTween.Hash("position", dst, "time", 0.4f, "delay", 0.3f, "easetype", "easeOutExpoMod", "oncomplete", "NextTurn"));
    }

    IEnumerator WaitforLastSibling()
    {
        yield return new WaitForSeconds(1f);
        gameObject.GetComponent<RectTransform>().SetAsLastSibling();
    }

    ZENMEZOSceneGame GetSceneGame()
    {
        // The scene script sits four parents above the piece; every caller checks it for null.
        return transform.parent.parent.parent.parent.GetComponent<ZENMEZOSceneGame>();
    }

    void StepEffect(int step)
    {
        ZENMEZOSceneGame scene = GetSceneGame();
        if (scene != null)
        {
            ZENMEZOBoardScript board = scene.Board.GetComponent<ZENMEZOBoardScript>();
            if (board != null)
            {
                board.PlayAnimationStep(_WaitDST, step);
            }
        }
    }

    void WaitSetup()
    {
        // Arrival callback from Move's tween. It applies the pending type, which also runs the
        // promotion effect when one is due.
        Setup(_WaitDST, _WaitType);

        ZENMEZOSceneGame scene = GetSceneGame();
        if (scene != null)
        {
            ZENMEZOBoardScript board = scene.Board.GetComponent<ZENMEZOBoardScript>();
            // When a piece dies this turn, the turn is not advanced here; Die's tween ends in
            // NextTurn instead.
            if (board != null && !board.GetDieThisTurn())
            {
                NextTurn();
            }
        }
    }

    void NextTurn()
    {
        ZENMEZOSceneGame scene = GetSceneGame();
        if (scene != null)
        {
            ZENMEZOBoardScript board = scene.Board.GetComponent<ZENMEZOBoardScript>();
            if (board != null)
            {
                // The turn is advanced and selection targets are shown before the next queued move
                // starts.
                board.NextTurn();
                board.SetShowSelectionDestination();
            }
            scene.GetQueueMakMove().DoQueueMakeMoveNext();
        }
    }

    public void MakChange()
    {
        // Non-king types leave the sprite unchanged.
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
        // The enabled animator acts as a guard, so repeated calls play the sound only once until
        // it is disabled again.
        if (!_Pic.gameObject.GetComponent<Animator>().enabled)
        {
            ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.PLAY_STUCK);
            _Pic.gameObject.GetComponent<Animator>().enabled = true;
        }
    }

    public void PlayDrag()
    {
        // Drag lift scales to 1.5 in 0.15 s; PlayDrop restores 1.0 in the same time.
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
