/*
 * Each frame, passes the EventSystem's current selection to ZENMEZOSetSelector. In the ZENMEZOGame
 * scene, that hand-off is skipped while BeingChooseMak is true, and a null selection is never
 * reported there. When the selection is one of a few known controls, its explicit navigation is
 * rebuilt through ZENMEZOFindAndSetNavigation.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class ZENMEZOSelectorController : MonoBehaviour
{
	protected void Update()
	{
        if (!SceneManager.GetActiveScene().name.Equals("ZENMEZOGame"))
        {
            if (EventSystem.current.currentSelectedGameObject == null)
            {
                ZENMEZOSetSelector.GetInstance().SetSelectAfterNull();
            }
            else
            {
                ZENMEZOSetSelector.GetInstance().SetSelectTo(EventSystem.current.currentSelectedGameObject);
            }
        }
        else
        {
            if (!ZENMEZOSetSelector.GetInstance().BeingChooseMak
                    && EventSystem.current.currentSelectedGameObject != null)
            {
                ZENMEZOSetSelector.GetInstance().SetSelectTo(EventSystem.current.currentSelectedGameObject);
            }
        }

		// Navigation is recomputed every frame for BtnNext, BtnBack, room and children of product
		// or freeenergy, so neighbours that have moved or been enabled are picked up without extra
		// calls.
		if(EventSystem.current.currentSelectedGameObject != null
		   && (EventSystem.current.currentSelectedGameObject.name=="BtnNext"
		   || EventSystem.current.currentSelectedGameObject.name=="BtnBack"
		   || EventSystem.current.currentSelectedGameObject.name=="room"
		   || EventSystem.current.currentSelectedGameObject.transform.parent.name=="product"
		   || EventSystem.current.currentSelectedGameObject.transform.parent.name=="freeenergy"))
        {
			ZENMEZOFindAndSetNavigation.GetInstance().FindNavigation(EventSystem.current.currentSelectedGameObject);
		}
	}
}
