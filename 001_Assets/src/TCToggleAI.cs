/*
 * At start, fills an AI-level toggle with its localized name and its "off" image, both looked up
 * in AIDB by _AILevel.
 */
using UnityEngine;
using UnityEngine.UI;

public class TCToggleAI : MonoBehaviour
{

    [SerializeField]
    public int _AILevel;

    [SerializeField]
    public Text _AIText;//Name

    [SerializeField]
    public GameObject _AIImage;

    // Use this for initialization
    protected void Start()
    {
        _AIText.text = TCLangDB.Text(AIDB.GetName(_AILevel));
        _AIImage.GetComponent<Image>().sprite = Resources.Load<Sprite>(AIDB.GetImageUIOff(_AILevel));
    }

}
