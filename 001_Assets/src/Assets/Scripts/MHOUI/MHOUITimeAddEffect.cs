/*
 * Shows a time amount as text in float's default format.
 */
using UnityEngine;
using UnityEngine.UI;

public class MHOUITimeAddEffect : MonoBehaviour
{
    [SerializeField]
    private Text _Time;

    public void SetData(float time)
    {
        _Time.text = time.ToString();
    }
}
