/*
 * Each frame, sets this object's Image sprite from a static selector that other code can set.
 * Values 1 to 5 choose one of five sprites. Any other value leaves the current sprite in place.
 */
using UnityEngine;
using UnityEngine.UI;

public class TCRecieveMak : MonoBehaviour {

	public static int _RecieveMak;
	public Sprite _Baby;
	public Sprite _Boy;
	public Sprite _Girl;
	public Sprite _Win;
	public Sprite _Older;

	// Update is called once per frame
	protected void Update () {

		if (_RecieveMak == 1) {
			gameObject.GetComponent<Image> ().sprite = _Baby;
		} else if (_RecieveMak == 2) {
			gameObject.GetComponent<Image> ().sprite = _Boy;
		} else if (_RecieveMak == 3) {
			gameObject.GetComponent<Image> ().sprite = _Girl;
		} else if (_RecieveMak == 4) {
			gameObject.GetComponent<Image> ().sprite = _Win;
		} else if (_RecieveMak == 5) {
			gameObject.GetComponent<Image> ().sprite = _Older;
		}

	}
}
