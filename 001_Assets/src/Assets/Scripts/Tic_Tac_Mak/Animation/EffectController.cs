using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/*
	Queue and play the cut-in effects of a match: combo eats, king (hos) made, king eaten
*/
public class EffectController : MonoBehaviour
{
	public enum EffectType
	{
		HOS,
		EAT_HOS,
		COMBO,
	}

	// effect prefabs, indexed by EffectType (COMBO + step for the combo steps)
	[SerializeField]
	public GameObject[] _Effects;
	[SerializeField]
	public float _EventTime = 1.0f;

	private Queue<int> _Queue = new Queue<int>();
	private bool _IsPlayingEvent = false;

	public bool InHos = false;
	public bool IsNotHos = false;
	public bool DidEatHos = false;
	public int EatCount = 0;
	public bool IsP1Turn = true;
	public bool IsStartedGame = false;

	public bool IsPlayingEvent {
		get { return _IsPlayingEvent; }
	}

	public int CountAnimationQueue()
	{
		return _Queue.Count;
	}

	// called when a mak ends its move
	public void DetermineAndQueueEvent()
	{
		if (IsStartedGame && PlayerPrefs.GetInt("Animation", 1) == 1) {
			if (InHos && IsNotHos) {
				_Queue.Enqueue((int)EffectType.HOS);
			}
			if (DidEatHos) {
				_Queue.Enqueue((int)EffectType.EAT_HOS);
			}
		}
		InHos = false;
		IsNotHos = false;
		DidEatHos = false;
	}

	// called by the step animation of an eat; step 0 takes the eat count of the move
	public void PlayCombo(int step)
	{
		if (step == 0) {
			step = EatCount;
		}
		if (PlayerPrefs.GetInt("Animation", 1) == 1 && step > 1) {
			_Queue.Enqueue((int)EffectType.COMBO + step);
		}
	}

	public void ActivateEffect()
	{
		PlayerPrefs.SetInt("Animation", 1);
	}

	public void DeactivateEffect()
	{
		PlayerPrefs.SetInt("Animation", 0);
		_Queue.Clear();
	}

	void Update()
	{
		if (!_IsPlayingEvent && _Queue.Count > 0) {
			StartCoroutine(PlayEvent(_Queue.Dequeue()));
		}
	}

	IEnumerator PlayEvent(int effect)
	{
		_IsPlayingEvent = true;
		if (_Effects != null && effect < _Effects.Length && _Effects[effect] != null) {
			Instantiate(_Effects[effect]);
		}
		yield return new WaitForSeconds(_EventTime);
		_IsPlayingEvent = false;
	}
}
