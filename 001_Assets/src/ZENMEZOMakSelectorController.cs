/*
 * Turns a confirm press into a click on whichever highlighted board tile lies under this selector.
 * Start must run first: it computes the allowed area from four table-edge objects that must exist
 * by name. On each confirm press, Update checks every tile on the board.
 */
using UnityEngine;

public class ZENMEZOMakSelectorController : MonoBehaviour
{
    [System.Serializable]
    public class Information
    {
        public float xMin;
        public float xMax;
        public float yMin;
        public float yMax;
        public float speed;
    }

    public Information information;

    // Start is called before the first frame update
    protected void Start()
    {
        // Each bound is pulled in 8 units from its edge object; for example, a "tableup" at y =
        // 100 gives yMax = 92.
        GameObject tableup = GameObject.Find("tableup");
        GameObject tabledown = GameObject.Find("tabledown");
        GameObject tableleft = GameObject.Find("tableleft");
        GameObject tableright = GameObject.Find("tableright");
        information.yMax = tableup.transform.position.y - 8.0f;
        information.yMin = tabledown.transform.position.y + 8.0f;
        information.xMax = tableright.transform.position.x - 8.0f;
        information.xMin = tableleft.transform.position.x + 8.0f;
    }

    // Update is called once per frame
    protected void Update()
    {
        // Joystick button 0 and keypad Enter both trigger the hit test; a held key fires only on
        // the frame it goes down.
        if (Input.GetKeyDown(KeyCode.JoystickButton0) || Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            ZENMEZOShowNumber[] board_pos = GameObject.Find("CanvasMain/Shake/Screen1/Board").GetComponentsInChildren<ZENMEZOShowNumber>();
            for (int i = 0; i < board_pos.Length; i++)
            {
                // Only tiles whose highlight is not None count. The tile's rect, which is relative
                // to its pivot, is shifted by the tile's position and then tested inclusively
                // against the selector's position. Every tile that matches gets DoClickSelector,
                // not just the first.
                if (board_pos[i].gameObject.GetComponent < ZENMEZOTileScript>()._HilightType != ZENMEZOTileScript.HilightType.None
                    && transform.position.x >= board_pos[i].transform.position.x + board_pos[i].GetComponent<RectTransform>().rect.xMin
                    && transform.position.x <= board_pos[i].transform.position.x + board_pos[i].GetComponent<RectTransform>().rect.xMax
                    && transform.position.y >= board_pos[i].transform.position.y + board_pos[i].GetComponent<RectTransform>().rect.yMin
                    && transform.position.y <= board_pos[i].transform.position.y + board_pos[i].GetComponent<RectTransform>().rect.yMax)
                {
                    board_pos[i].gameObject.GetComponent<ZENMEZOTileScript>().DoClickSelector();
                }
            }
        }
    }
}
