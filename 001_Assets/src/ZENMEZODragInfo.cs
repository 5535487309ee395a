using UnityEngine;

// emotion carried by a dragged icon, -1 for none
public class ZENMEZODragInfo : MonoBehaviour
{
    /// <summary>
    /// Public so each icon's value can be set in the inspector.
    /// </summary>
    public int ID = -1;
}
