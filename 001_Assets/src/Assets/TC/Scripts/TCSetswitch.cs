/*
 * On Start, resizes and shifts paired markers so they fit this panel. Entries of SwichMakBlack and
 * SwichMakWhite are paired by index, so the white list needs at least as many entries as the black
 * list.
 */
using System.Collections.Generic;
using UnityEngine;

public class TCSetswitch : MonoBehaviour
{
    public List<GameObject> SwichMakBlack;
    public List<GameObject> SwichMakWhite;
    // Use this for initialization
    protected void Start()
    {
        for (int i = 0; i < SwichMakBlack.Count; i++)
        {
            //black
            float panelX = this.transform.GetComponent<RectTransform>().sizeDelta.x;
            float panelY = this.transform.GetComponent<RectTransform>().sizeDelta.y;
            float styleX = SwichMakBlack[i].GetComponent<RectTransform>().sizeDelta.x;

            // Example: a 400×440 panel gives styleSum = 50 and cell = (440 - 400)/2 = 20. The
            // marker is then 15 wide and its "Mak" child 7.5.
            int styleSum = Mathf.FloorToInt(panelX / 8f);//Panel size is 8 in width
            float cell = (panelY - styleSum * 8) / 2;

            SwichMakBlack[i].GetComponent<RectTransform>().sizeDelta = new Vector2((cell * 3 / 4), (cell * 3 / 4));
            SwichMakBlack[i].transform.Find("Mak").GetComponent<RectTransform>().sizeDelta = new Vector2(((cell * 3 / 4) * 0.5f), ((cell * 3 / 4) * 0.5f));
            // Each marker moves by half its size change, black down and white up, so its outer
            // edge stays put. Both use the black marker's original width: 40 shrunk to 15 moves
            // each by 12.5.
            SwichMakBlack[i].transform.localPosition = SwichMakBlack[i].transform.localPosition + new Vector3(0, -(styleX - (cell * 3 / 4)) / 2, 0);
            //white
            SwichMakWhite[i].GetComponent<RectTransform>().sizeDelta = new Vector2((cell * 3 / 4), (cell * 3 / 4));
            SwichMakWhite[i].transform.Find("Mak").GetComponent<RectTransform>().sizeDelta = new Vector2(((cell * 3 / 4) * 0.5f), ((cell * 3 / 4) * 0.5f));
            SwichMakWhite[i].transform.localPosition = SwichMakWhite[i].transform.localPosition + new Vector3(0, (styleX - (cell * 3 / 4)) / 2, 0);
        }
    }
}
