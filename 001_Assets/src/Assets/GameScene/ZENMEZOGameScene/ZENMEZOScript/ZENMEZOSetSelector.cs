/*
 * Moves one highlight object around a UI for TV play, where focus is driven by EventSystem
 * selection. SetSelectTo selects a target, centers the highlight on it and reparents it to an
 * ancestor chosen by hierarchy names. It also records the target, its navigation mode and its
 * root, and SetSelectAfterNull uses that root to pick a fallback target. SetMakSelector swaps in a
 * separate "MakSelector" highlight at Oldpoint and clears the selection; both kinds share
 * _Selector and are told apart by name.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ZENMEZOSetSelector : MonoBehaviour
{
    private static readonly ZENMEZOSetSelector _Instance = new ZENMEZOSetSelector();
    private GameObject _Selector = null;
    private GameObject _Oldselect;
    private Transform _Root;
    /// <summary>
    /// Only the mode is ever written here, so restoring it gives the old target a Navigation whose
    /// other fields keep their defaults.
    /// </summary>
    private Navigation _Oldnav = new Navigation();

    /*============================ Properties ============================*/
    public Vector2 Oldpoint
    {
        get; set;
    }

    public bool BeingChooseMak
    {
        get; set;
    }

    /*============================ Singleton ============================*/
    public static ZENMEZOSetSelector GetInstance()
    {
        return _Instance;
    }

    /*============================ Function ============================*/
    /*----------------------- MonoBehaviour -------------------------*/
    protected void Awake()
    {
        Oldpoint = new Vector2(0, 0);
        BeingChooseMak = false;
    }
    
    /*----------------------- Function -------------------------*/
    public void CreatePointer()
    {
        GameObject pre = Resources.Load<GameObject>("Prefabs/Selector");
        _Selector = (GameObject)Instantiate(pre);
        _Selector.name = "Selector";
    }

    public void CreateMakPointer()
    {
        GameObject pre = Resources.Load<GameObject>("Prefabs/MakSelector");
        _Selector = (GameObject)Instantiate(pre);
        _Selector.name = "MakSelector";
    }

    /// <summary>
    /// When x or y is nonzero, the pair replaces the centered position, in the local space of the
    /// final parent.
    /// </summary>
    public void SetSelectTo(GameObject selected, float x=0, float y=0)
    {
        if (!ZENMEZOGame.IsTv())
        {
            return;
        }
        
        BeingChooseMak = false;
        // Reselecting the current target changes nothing; SetMakSelector clears _Oldselect so the
        // next call always repositions.
        if (this._Oldselect == selected)
        {
            return;
        }

        if (_Oldnav.mode == Navigation.Mode.Automatic && _Oldselect != null)
        {
            _Oldselect.GetComponent<Selectable>().navigation = _Oldnav;
        }

        // The prefab is identified by name, so a "MakSelector" is destroyed and replaced with a
        // plain "Selector".
        if (_Selector == null || _Selector.name == "MakSelector")
        {
            if (_Selector != null)
            {
                Destroy(_Selector);
            }
            this.CreatePointer();
        }

        if (!_Selector.GetComponent<ZENMEZOSelectorController>().enabled)
        {
            _Selector.GetComponent<ZENMEZOSelectorController>().enabled = true;
            _Selector.GetComponent<Image>().enabled = true;
        }


        EventSystem.current.SetSelectedGameObject(selected);
        // Parenting under the target first makes its rect center usable as local coordinates; the
        // reparenting below keeps that world spot by default.
        _Selector.transform.SetParent(selected.transform);
        if (selected.name == "BtnMakShadow" || selected.name == "BtnVibration" || selected.name == "BtnNumber")
        {
            _Selector.transform.localPosition = new Vector2(selected.transform.Find("Background").GetComponent<RectTransform>().rect.center.x
            , selected.transform.Find("Background").GetComponent<RectTransform>().rect.center.y);
        }
        else
        {
            _Selector.transform.localPosition = new Vector2(selected.GetComponent<RectTransform>().rect.center.x
            , selected.GetComponent<RectTransform>().rect.center.y);
        }
        _Selector.transform.localScale = new Vector3(1, 1, 1);
        if (selected.transform.parent.name == "ListRoom" || selected.transform.parent.name == "Choice")
        {
            _Selector.transform.SetParent(selected.transform.parent.parent);
        }
        else if (selected.transform.parent.name == "product" || selected.transform.parent.parent.name == "Options"
                 || selected.transform.parent.name == "Options" || selected.transform.parent.name == "freeenergy")
        {
            // Here the highlight goes three levels above the target, for example under the
            // grandparent of "product".
            _Selector.transform.SetParent(selected.transform.parent.parent.parent);
        }
        else
        {
            _Selector.transform.SetParent(selected.transform.parent);
        }
        
        if (System.Math.Abs(x) > 0 || System.Math.Abs(y) > 0)
        {
            _Selector.transform.localPosition = new Vector2(x, y);
        }

        _Oldnav.mode = selected.GetComponent<Selectable>().navigation.mode;
        _Oldselect = selected;

        _Root = selected.transform.root;

        if (selected.GetComponent<Selectable>().navigation.mode == Navigation.Mode.Automatic)
        {
            ZENMEZOFindAndSetNavigation.GetInstance().FindNavigation(selected);
        }
    }
    public void SetSelectAfterNull()
    {
        if (!ZENMEZOGame.IsTv())
        {
            return;
        }
        
		if(_Root == null)
        {
			return;
		}

		Selectable[] selectables = _Root.GetComponentsInChildren<Selectable>();
		List<Selectable> onRoot = new List<Selectable>();
		// An interactable entry counts only if its y differs from the previous array entry's y,
		// whether or not that entry was interactable; index 0 always counts.
		for(int i=0; i<selectables.Length; i++)
        {
			if(selectables[i].interactable)
            {
				if(i <= 0)
                {
					onRoot.Add(selectables[i]);
				}
				else
                {
					if(selectables[i].transform.position.y > selectables[i-1].transform.position.y)
                    {
						onRoot.Add(selectables[i]);
					}
                    else if(selectables[i].transform.position.y < selectables[i-1].transform.position.y)
                    {
						onRoot.Add(selectables[i]);
					}
				}
			}
		}
		
		// Ascending y puts the lowest candidate on screen first, so onRoot[0] is the lowest one.
		onRoot.Sort((a, b)=>a.transform.position.y.CompareTo(b.transform.position.y));
		
		if(onRoot.Count == 0)
        {
			return;
		}
		
		// "room" and children of "product" get fixed override positions, such as (-314, 109).
		if(onRoot[0].name == "room")
        {
			SetSelectTo(onRoot[0].gameObject, -314, 109);
		}
        else if(onRoot[0].transform.parent.name == "product")
        {
			SetSelectTo(onRoot[0].gameObject, -291, 36);
		}
        else
        {
			this.SetSelectTo(onRoot[0].gameObject);
		}
	}
    
    public void SetMakSelector(GameObject board)
    {
        if (!ZENMEZOGame.IsTv())
        {
            return;
        }
        
        this._Oldselect = null;
        this.BeingChooseMak = true;

        if (_Selector == null || _Selector.name == "Selector")
        {
            if (_Selector != null)
            {
                Destroy(_Selector);
            }
            this.CreateMakPointer();
        }

        EventSystem.current.SetSelectedGameObject(null);
        _Selector.transform.SetParent(board.transform.parent);
        _Selector.transform.localPosition = new Vector2(0, 0);
        // Oldpoint is in the board parent's local space and is (0, 0) after Awake unless a caller
        // sets it.
        _Selector.transform.localPosition = this.Oldpoint;
        _Selector.transform.localScale = new Vector3(1, 1, 1);
    }
}
