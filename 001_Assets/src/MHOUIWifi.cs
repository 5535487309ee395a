/*
 * Shows a signal-strength icon each frame based on GameNetwork's ping reading. It can also play a
 * one-shot animation on the lobby HUD's Wifi icon. That animation is requested through the static
 * showAnim flag and played when TryShowAnim next runs in the lobby scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MHOUIWifi : MonoBehaviour {
	[SerializeField] private List<Sprite> _ListSprite;
	[SerializeField] private Image _Img;

	protected void Update() {
		if (GameNetwork.GetInstance() == null) {
			return;
		}
		// The value is bucketed into four sprites: above 0.75 gives 3, above 0.5 gives 2, above
		// 0.25 gives 1, and anything else gives 0. For example, 0.6 gives sprite 2, and exactly
		// 0.5 gives sprite 1.
		float v = GameNetwork.GetInstance().GetPing().GetSignalStrange();
		if (v > 0.75f) {
			_Img.sprite = _ListSprite[3];
		} else if (v > 0.5f) {
			_Img.sprite = _ListSprite[2];
		} else if (v > 0.25f) {
			_Img.sprite = _ListSprite[1];
		} else {
			_Img.sprite = _ListSprite[0];
		}
	}

	/// <summary>
	/// A pending request for the animation. The property is write-only, and only TryShowAnim reads
	/// and clears it.
	/// </summary>
	private static bool _ShowAnim = false;

	public static bool showAnim {
		set {
			_ShowAnim = value;
		}
	}

	public static void TryShowAnim() {
		if (_ShowAnim == true) {
			// Cleared before the lookups, so the request is used up even when the icon is not
			// found or the scene is not the lobby.
			_ShowAnim = false;
			var ui = GameObject.Find("CanvasMain/lobby/HUD/Wifi");
			if (ui != null) {
				var wifi = ui.GetComponent<MHOUIWifi>();
				if (wifi != null) {
					if (SceneManager.GetActiveScene().name.Equals("ZENMEZOLobby")) {
						// Runs DoAnim on that icon after a 0.5-second delay.
						wifi.Invoke("DoAnim", 0.5f);
					}
				}
			}
		}
	}

	private void DoAnim() {
		// Spawns the prefab under the HUD Wifi object and resets its local scale and position so
		// it sits centred on the icon.
		var ui = Instantiate(Resources.Load("ZENMEZO/Prefabs/WifiStart")) as GameObject;
		ui.transform.SetParent(GameObject.Find("CanvasMain/lobby/HUD/Wifi").transform);
		ui.transform.localScale = Vector3.one;
		ui.transform.localPosition = Vector3.zero;
	}
}
