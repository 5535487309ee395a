/*
 * On Start, reads this item's AI id from its TCScrollAI and shows the "on" sprite when it equals
 * the saved "AILevel" (default 0), otherwise the "off" sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class TCAILevelPictureSetup : MonoBehaviour {

	int index;
	Image image;

	// Use this for initialization
	protected void Start () {
		index = gameObject.GetComponent<TCScrollAI>()._AIID;
		image = gameObject.GetComponent<Image> ();
		OnUpdateLanguage ();
	}

	protected void OnUpdateLanguage()
	{
		int AIlv = PlayerPrefs.GetInt ("AILevel",0);

		if (AIlv == index) {
			image.sprite = Resources.Load<Sprite> (AIDB.GetImageUIOn (index));
		} else {
			image.sprite = Resources.Load<Sprite> (AIDB.GetImageUIOff (index));
		}
	}
}
