/*
 * Pushes the stored Number setting to every ShowOrHideNumber receiver under _Board via
 * BroadcastMessage; nothing happens while _Board is unset.
 */
using UnityEngine;

public class ZENMEZOShowNumberSettings : MonoBehaviour
{
    [SerializeField]
    public GameObject _Board;

    public GameObject Board
    {
        get { return _Board; }
        set { _Board = value; }
    }

    public void SetNumber()
    {
        if (_Board != null)
        {
            _Board.BroadcastMessage("ShowOrHideNumber", ZENMEZOStorage.GetInstance().Number);
        }
    }
}
