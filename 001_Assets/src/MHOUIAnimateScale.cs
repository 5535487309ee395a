/*
 * Grows a UI object from near zero to full scale with iTween when it starts, and shrinks it again
 * when MoveState is set to BACKWARD. Setting MoveState runs the matching tween. Each tween clears
 * its end flag when it starts and asks iTween to send EndForward or EndBackward when it finishes.
 */
using UnityEngine;
using UnityEngine.UI;

public class MHOUIAnimateScale : MonoBehaviour
{
	public enum MoveStateType { FORWARD, BACKWARD };
	private MoveStateType _MoveState = MoveStateType.FORWARD;
	public bool _Invert = false;
	public float _Width = 0f;
	public float _Height = 0f;
	public float _SpeedX = 1.0f;
	public float speed_y = 1.0f;

	private bool _IsEndForward = true;
	private bool _IsEndBackward = true;

	public MoveStateType MoveState
	{
		get {
			return _MoveState;
		}
	    set {
			_MoveState = value;
			Tween(_MoveState);
		}
	}

	public bool isEnddForward {
		get {
			return _IsEndForward;
		}
	}

	public bool isEndBackward {
		get {
			return _IsEndBackward;
		}
	}

	private void Tween(MoveStateType state)
	{
		if (state == MoveStateType.FORWARD)
		{
			PlayIn();
		}
		else
		{
			PlayOut();
		}
	}

	protected void Start () 
	{
		PlayIn();
	}

	protected void PlayIn()
	{
		_MoveState = MoveStateType.FORWARD;

		// X and Y start at 0.01 rather than 0, so the object begins almost invisible. Z keeps its
		// current value.
		transform.localScale = new Vector3(0.01f, 0.01f, transform.localScale.z);
		_IsEndForward = false;
		
		iTween.ScaleTo(transform.gameObject, iTween.Hash("x", 1, "y", 1, "z", 1, "time", 0.5f, "oncomplete", "EndForward"));
	}

	protected void PlayOut()
	{
		_MoveState = MoveStateType.BACKWARD;
		_IsEndBackward = false;

		// Shrinks to 0.01 instead of 0 and leaves Z at 1, which matches the starting scale that
		// PlayIn uses.
		iTween.ScaleTo(transform.gameObject, iTween.Hash("x", 0.01f, "y", 0.01f, "z", 1, "time", 0.5f, "oncomplete", "EndBackward"));
	}
}
