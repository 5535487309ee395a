/*
 * Init hides every star object and deactivates this display when its parent Button is not active.
 * It then shows the first N stars, where N comes from TCHelper.GetLevelStar.
 */
using UnityEngine;
using UnityEngine.UI;

public class TCTacticStar : MonoBehaviour
{
    [SerializeField]
    private GameObject[] _Stars;

    public void Init(int level)
    {
        for (int i = 0; i < _Stars.Length; i++)
        {
            _Stars[i].SetActive(false);
            if(!gameObject.GetComponentInParent<Button>().IsActive())
            {
                gameObject.SetActive(false);
            }
        }
        int star = TCHelper.GetLevelStar(level);
        UpdateStar(star);
    }

    private void UpdateStar(int rank)
    {
        // A rank above _Stars.Length throws IndexOutOfRangeException.
        for (int i = 0; i < rank; i++)
        {
            _Stars[i].SetActive(true);
        }
    }
}
