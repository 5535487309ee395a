/*
 * Shows a combo count by appending it to a fixed label.
 */
using UnityEngine;
using UnityEngine.UI;

public class MHOUIStackComboAddEffect : MonoBehaviour
{
    [SerializeField]
    private Text _StackCombo;

    public void SetData(int combo)
    {
        _StackCombo.text = "กินแหลก!! X" + combo;
    }
}
