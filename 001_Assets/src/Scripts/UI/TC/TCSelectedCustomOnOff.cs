/*
 * While this object is the EventSystem's selected object, holding A, D or a horizontal arrow flips
 * its Toggle. It then calls TCToggleSetting.ChangeValue and the sound or number setting chosen by
 * _ToggleType.
 */
using UnityEngine;
using UnityEngine.UI;
using PAPtic;
using UnityEngine.EventSystems;

public class TCSelectedCustomOnOff : MonoBehaviour
{
	[SerializeField]
	public ToggleType _ToggleType;

	private float _Timer;
	private float _DelayTime = 0.15f;

	protected void Update()
	{
		// Looks up the object named "EventSystem" by name every frame.
		GameObject _TcEvent = GameObject.Find("EventSystem");

		if(_TcEvent.GetComponent<EventSystem>().currentSelectedGameObject == gameObject)
		{
			if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.RightArrow)) 
			{
				// _Timer falls every frame, so the first press after a pause acts at once and a
				// held key repeats at most every 0.15 s.
				if (_Timer <= 0) {
					Toggle t = GetComponent<Toggle>();
					t.isOn = ! t.isOn;
					GetComponent<TCToggleSetting>().ChangeValue();

					switch(_ToggleType)
					{
	                case ToggleType.SOUND:
	                    GetComponent<TCSoundSetting>().SetSound();
	                    break;

	                case ToggleType.NUMBER:
	                    if (GetComponent<TCShowNumberSettings>() != null)
	                    	GetComponent<TCShowNumberSettings>().SetNumber();
	                    break;				
					}

					_Timer = _DelayTime;
				}
			}
		}

		_Timer -= Time.deltaTime;
	}
}
