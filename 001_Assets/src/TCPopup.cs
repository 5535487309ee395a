/*
 * Each time the settings popup opens, sets its toggles from saved preferences. Each setting
 * defaults to 1, which means on. The toggle's animator is set to match, so the switch graphic
 * agrees with the value. The shadow and vibration toggles are only read in the TCGame scene.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TCPopup : MonoBehaviour {

	[SerializeField]
	public Toggle _MakShadowToggle;
	[SerializeField]
	public Toggle _NumberToggle;
	[SerializeField]
	public Toggle _MusicToggle;
	[SerializeField]
	public Toggle _EffectsToggle;
	[SerializeField]
	public Toggle _VibrateToggle;
	[SerializeField]
	public Toggle _AnimationToggle;

	protected void OnEnable()
	{
		_NumberToggle.isOn = 0 != PlayerPrefs.GetInt ("ShowNumber", 1);
		_NumberToggle.animator.SetBool ("IsOn", _NumberToggle.isOn);

		_MusicToggle.isOn = 0 != PlayerPrefs.GetInt ("Music", 1);
		_MusicToggle.animator.SetBool ("IsOn", _MusicToggle.isOn);

		_EffectsToggle.isOn = 0 != PlayerPrefs.GetInt ("Sound Effects", 1);
		_EffectsToggle.animator.SetBool ("IsOn", _EffectsToggle.isOn);

        _AnimationToggle.isOn = 0 != PlayerPrefs.GetInt("Animation", 1);
        _AnimationToggle.animator.SetBool("IsOn", _AnimationToggle.isOn);

        // In other scenes the shadow and vibration toggles keep their current state, because their
        // preferences are not read.
        if (SceneManager.GetActiveScene ().name.Equals ("TCGame")) {
			_MakShadowToggle.isOn = 0 != PlayerPrefs.GetInt ("MakShadow", 1);
			_MakShadowToggle.animator.SetBool ("IsOn", _MakShadowToggle.isOn);

			_VibrateToggle.isOn = 0 != PlayerPrefs.GetInt ("Vibration", 1);
			_VibrateToggle.animator.SetBool ("IsOn", _VibrateToggle.isOn);
        }

    }

}
