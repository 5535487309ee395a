/*
 * Shows the scrolling matchmaking screen and enters the room once a match is found. Update scrolls
 * _Content left each frame; after IsFoundMatching becomes true it lowers _Speed every frame until
 * it reaches zero, then calls DoUserEnterRoom. Collision callbacks move scrolled-out tiles to the
 * end of the strip and pick the title shown. CancelButton sends the stop request for the mode set
 * by OpenMatchingCanvas.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MHOUIMatching : MonoBehaviour
{
    [SerializeField]
    private GameObject _Content;
    [SerializeField]
    private GameObject _CancelButton;
    [SerializeField]
    private Text _TitleNameText;
    [SerializeField]
    private GameObject _Block;

    /// <summary>
    /// Titles drawn at random while searching; entry 0 is shown once a match is found.
    /// </summary>
    private static readonly string[] _TitleNameList =
    {
        "คู่ต่อสู้ที่เหมาะสม",
        "คู่ต่อสู้ที่เลวร้ายที่สุด",
        "ผู้พัฒนาเกมจากสตูดิโอลับ",
        "จีเอ็ม",
        "กูรูดัมมี่",
        "เซียนสล๊าฟ",
        "แชมป์โลกอสุรา",
        "เทพเจ้าเก้าเก",
        "วินมอเตอร์ไซค์",
        "เซเลป",
        "คนที่เล่นช้ามากกก",
        "เพื่อนสมัยประถม",
        "เพื่อนสมัยมัธยม",
        "เพื่อนสมัยมหาลัย",
        "เพื่อนซี้ข้างบ้าน",
        "คนติดชาเย็น",
        "มือใหม๊ใหม่",
        "ฮิปสเตอร์",
        "นักปั่นจักรยาน",
        "ผู้ใช้หมากโบราณ",
        "ชมรมหมากฮอส",
        "นักเรียนที่แอบครูเล่น",
        "พนักงานออฟฟิศ",
        "ประธานบริษัท",
        "คนพูดเก่ง",
        "อดีตรูมเมท",
        "นักกีฬาอีสปอร์ต",
        "หนอนหนังสือ",
        "คนขี้โกง",
        "คนขี้บ่น",
        "ลิงชิมแปนซี",
        "แมวที่แย่งเจ้านายเล่น",
        "สุนัขแสนรู้",
        "คนIQ180",
        "คนว่างงาน",
        "คุณแม่ลูกสอง",
        "คนที่กำลังนั่งถ่ายหนัก",
        "เซียนโกะ",
        "ปัญญาประดิษฐ์ขั้นเทพ",
        "แม่บ้านที่เพิ่งว่าง",
        "พ่อบ้านผู้กล้าหาญ",
        "ทาสแมว",
        "คนอกหัก",
        "คนว่างงาน",
        "เน็ตไอดอล",
        "คนติดการออกกำลังกาย",
        "นักลงทุนตาฟ้า",
        "นินจา"
    };

    private int _Mode;
    /// <summary>
    /// Scroll speed in pixels per second; from 1500 at 30 less per frame it reaches zero after 50
    /// frames.
    /// </summary>
    private float _Speed = 1500.0f;

    protected void Start()
    {
        // A screen created after the match is already found never shows cancel.
        if (ZENMEZOGame.GetInstance().IsFoundMatching)
        {
            _CancelButton.SetActive(false);
        }
    }

    protected void Update()
    {
        // Deceleration is per frame, not per second, so how long it lasts depends on frame rate.
        if (ZENMEZOGame.GetInstance().IsFoundMatching)
        {
            _Speed -= 30.0f;
        }

        // At zero or below, the room enter call runs on every frame for as long as this object
        // lives.
        if (_Speed <= 0.0f)
        {
            var remote = GameNetwork.GetInstance().GetRemote<Remote>();
            if (remote != null)
            {
                remote.DoUserEnterRoom();
            }
        }
        else
        {
            Vector2 pos = _Content.GetComponent<RectTransform>().anchoredPosition;
            // Moves left by speed times frame time, e.g. 1500 × 0.02 s = 30 pixels.
            _Content.GetComponent<RectTransform>().anchoredPosition = new Vector2(pos.x - (Time.deltaTime * _Speed), pos.y);
        }
    }

    public void OpenMatchingCanvas(int mode)
    {
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.BOARD_SWAP);
        gameObject.SetActive(true);
        ZENMEZOHelper.ShowBlock(_Block);
        // Mode 0 or 1 picks the stop request and tracking event that CancelButton uses.
        _Mode = mode;
    }

    public void CancelButton()
    {
        // Works only in the lobby scene while the lobby's ButtonEnable is set; sending a stop
        // request clears that flag, which blocks repeat presses.
        if (SceneManager.GetActiveScene().name.Equals("ZENMEZOLobby"))
        {
            var ui = GameObject.Find("CanvasMain");
            if (ui != null)
            {
                var mainScene = ui.GetComponent<ZENMEZOSceneLobby>();

                if (!mainScene.ButtonEnable)
                {
                    return;
                }

                var remote = GameNetwork.GetInstance().GetRemote<Remote>();
                if (remote != null)
                {
                    mainScene.ButtonEnable = false;
                    if (_Mode == 0)
                    {
                        remote.GetPacket().SendUserStopMatchingLadder();
                    }
                    else if (_Mode == 1)
                    {
                        remote.GetPacket().SendUserStopMatchingSianMode();
                    }
                }

                // The tracking event and selector move happen even when no remote exists.
                if (_Mode == 0)
                {
                    GATrackerController.SendEvent("QuickJoin", "Cancel", string.Empty, 0L);
                    ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("CanvasMain/lobby/BtnUI/BtnPlay"));
                }
                else if (_Mode == 1)
                {
                    GATrackerController.SendEvent("SianMode", "Close", string.Empty, 0L);
                    ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("CanvasMain/lobby/BtnUI/BtnMasterRoom"));
                }
            }
        }
    }

    public void Close()
    {
        ZENMEZOHelper.HideBlock(_Block);
        Destroy(gameObject);
    }

    public void FoundMatching()
    {
        _CancelButton.SetActive(false);
        Destroy(GameObject.Find("Selector"));
    }

    /// <summary>
    /// Moves the tile that hit the trigger past all its siblings: with width 200, spacing 20 and 5
    /// tiles it shifts 1100 pixels right, then becomes the last sibling so layout order matches.
    /// </summary>
    public void CollisionScroll(Collider2D other)
    {
        int num = other.transform.parent.childCount;
        float valX = other.GetComponent<RectTransform>().anchoredPosition.x + ((other.GetComponent<RectTransform>().sizeDelta.x + _Content.GetComponent<HorizontalLayoutGroup>().spacing) * num);
        other.GetComponent<RectTransform>().anchoredPosition = new Vector2(valX, other.GetComponent<RectTransform>().anchoredPosition.y);
        other.transform.SetAsLastSibling();
    }

    public void CollisionName()
    {
        if (!ZENMEZOGame.GetInstance().IsFoundMatching)
        {
            _TitleNameText.text = _TitleNameList[ZENMEZORandom.NextInt(0, _TitleNameList.Length)];
        }
        else
        {
            _TitleNameText.text = _TitleNameList[0];
        }
    }
}
