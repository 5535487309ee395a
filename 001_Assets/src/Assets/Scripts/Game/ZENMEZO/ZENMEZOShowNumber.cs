/*
 * Shows or hides the child "Number" from the stored Number setting at Start, and again whenever
 * ShowOrHideNumber receives a bool by broadcast.
 */
using UnityEngine;

public class ZENMEZOShowNumber : MonoBehaviour
{
    protected void Start()
    {
        ShowOrHideNumber(ZENMEZOStorage.GetInstance().Number);
    }

    public void ShowOrHideNumber(object obj)
    {
        Transform number = transform.Find("Number");
        if (number != null)
        {
            number.gameObject.SetActive((bool)obj);
        }
    }
}
