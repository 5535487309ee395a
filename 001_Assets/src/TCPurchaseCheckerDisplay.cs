/*
 * Builds a horizontal strip of purchasable items, one per database entry that is allowed to show.
 * Awake counts the entries that will be shown, sizes the strip to fit, then creates them. If
 * TAGManagerController is present, entries 4 to 7 are dropped when their feature flags are off.
 * Without it, achievement-type entries are dropped. On TV it also records a snap position per
 * item. A static instance is set in Awake, so GetInstance returns null before that runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TCPurchaseCheckerDisplay : MonoBehaviour {

    private Dictionary<int, TCCheckerPurchaseInit> MakeDisplay = new Dictionary<int, TCCheckerPurchaseInit>();

    [SerializeField]
	public GameObject _Prefab;

    private int _NumberOfDisplay;

    private static float _Width;
    private float _Spacing;

    [SerializeField]
    public TCScrollRectSnapBuyChecker _ScrollRectSnap;
    [SerializeField]
    public RectTransform _ScrollRectTransform;

	[SerializeField]
	public List<GameObject> _Checker;

	private static TCPurchaseCheckerDisplay _Instance;

	public static TCPurchaseCheckerDisplay GetInstance()
	{
		return _Instance;
	}

    protected void Awake()
    {
		_Instance = GetComponent<TCPurchaseCheckerDisplay> ();
        _Width = _Prefab.GetComponent<RectTransform>().sizeDelta.x;
        _Spacing = GetComponent<HorizontalLayoutGroup>().spacing;
        // The count here must match the filter in InstantiateChecker, or the strip width will not
        // fit the items created.
        _NumberOfDisplay = MakDB.Count;
		TAGManagerController TAG = TAGManagerController.GetInstance();
		if(TAG != null) {
			if(!TAG.GetAIJODEnable()) {
				_NumberOfDisplay--;
			}
			if(!TAG.GetAIJEABEnable()) {
				_NumberOfDisplay--;
			}
            if (!TAG.GetAITOEYEnable()) {
                _NumberOfDisplay--;
            }
            if (!TAG.GetAIJAADRAMAEnable()) {
                _NumberOfDisplay--;
            }
        } else {
			for(int i = 0; i < MakDB.Count; i++) {
				TCMakEntry _mak = MakDB.GetMak(i);
				if(_mak.Type == MakType.ACHIVEMENT) {
					_NumberOfDisplay--;
				}
			}
		}

        // Example: 6 items of width 200 with spacing 10 give 6 * 200 + 5 * 10 = 1250.
        float _NewWidth = (_NumberOfDisplay * _Width) + ((_NumberOfDisplay - 1) * _Spacing);
        GetComponent<RectTransform>().sizeDelta = new Vector2(_NewWidth, GetComponent<RectTransform>().sizeDelta.y);
        InstantiateChecker();

		if(TCGame.IsTv())
		{
			_ScrollRectSnap._Screens = _Checker.Count;
			// Example: with 8 items, each snap step is 1 / (8 - 4) = 0.25, so item i snaps at i *
			// 0.25.
			float _SnapPoint = 1f / (_ScrollRectSnap._Screens - 4);
			for (int i = 0; i < _Checker.Count; i++) {
                TCGame.BuyCheckerSnapData _SnapData = new TCGame.BuyCheckerSnapData(i, i, i * _SnapPoint);
                TCGame.GetInstance().BuyCheckSnapPoint.Add(_SnapData);
			}
		}
            

    }

    private void InstantiateChecker()
    {
		TAGManagerController TAG = TAGManagerController.GetInstance();
        int _NumberOfEntry = MakDB.Count;
        for(int entry_id = 0; entry_id < _NumberOfEntry; entry_id++) {
			// Entry ids 4, 5, 6 and 7 are each tied to one flag, so the skipped set depends on the
			// database order.
			if ((TAG == null && MakDB.GetMak(entry_id).Type == MakType.ACHIVEMENT) || TAG != null && ((entry_id == 4 && !TAG.GetAIJODEnable())
				|| (entry_id == 5 && !TAG.GetAIJEABEnable()) || (entry_id == 6 && !TAG.GetAITOEYEnable()) || (entry_id == 7 && !TAG.GetAIJAADRAMAEnable()))) {
				continue;
			} else {
				GameObject _NewCheckerGO = GameObject.Instantiate(_Prefab) as GameObject;
				_NewCheckerGO.transform.SetParent(gameObject.transform);
				_NewCheckerGO.transform.localScale = new Vector3(1, 1, 1);
				_NewCheckerGO.GetComponent<Toggle>().group = GetComponent<ToggleGroup>();
				_Checker.Add(_NewCheckerGO);

				TCCheckerPurchaseInit _NewCheckerScript = _NewCheckerGO.GetComponent<TCCheckerPurchaseInit>();
				_NewCheckerScript.Init(entry_id);
				// Items are keyed by database entry id, not by their position in the strip. Adding
				// a duplicate id throws.
				MakeDisplay.Add(entry_id, _NewCheckerScript);
			}
        }
    }

    public TCCheckerPurchaseInit GetMak(int index)
    {
        TCCheckerPurchaseInit _result;
        // TryGetValue leaves the result null when no item was created for that id.
        MakeDisplay.TryGetValue(index, out _result);
        return _result;
    }

    public void CheckAllMakStatus()
    {
        // Walks the strip's children, so every child must carry a TCCheckerPurchaseInit component.
        for (int d = 0; d < transform.childCount; ++d)
        {
            transform.GetChild(d).GetComponent<TCCheckerPurchaseInit>().CheckMakStatus();
        }
    }
}
