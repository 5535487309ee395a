/*
 * Holds the sprites and lines for one AI, set in the Inspector on a prefab that TCAITalk loads
 * from Resources.
 */
using System.Collections.Generic;
using UnityEngine;

public class TCAITalkData : MonoBehaviour {

    /// <summary>
    /// The emote lists are used on their own, and a random entry is picked each time.
    /// </summary>
    [SerializeField]
    public List<Sprite> _AIEmoteLose;
    [SerializeField]
    public List<Sprite> _AIEmoteWin;
    [SerializeField]
    public List<Sprite> _AIEmoteChallenge;

    /// <summary>
    /// Each Talk list is paired by position with the Img list after it. TCAITalk indexes both with
    /// one random draw, so each sprite and its line must sit at the same index.
    /// </summary>
    [SerializeField]
    public List<string> _BoredTalk;
    [SerializeField]
    public List<Sprite> _BoredImg;
    [SerializeField]
    public List<string> _HappyTalk;
    [SerializeField]
    public List<Sprite> _HappyImg;
    [SerializeField]
    public List<string> _SadAngryTalk;
    [SerializeField]
    public List<Sprite> _SadAngryImg;
    [SerializeField]
    public List<string> _SadFearTalk;
    [SerializeField]
    public List<Sprite> _SadFearImg;
    [SerializeField]
    public List<string> _SadShockTalk;
    [SerializeField]
    public List<Sprite> _SadShockImg;
    [SerializeField]
    public List<string> _TuantEatTalk;
    [SerializeField]
    public List<Sprite> _TuantEatImg;
    [SerializeField]
    public List<string> _TuantKingTalk;
    [SerializeField]
    public List<Sprite> _TuantKingImg;
}
