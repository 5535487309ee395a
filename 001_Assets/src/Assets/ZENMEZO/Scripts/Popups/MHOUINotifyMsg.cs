using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// A notification banner that shows messages one after another. It uses one shared instance that
/// persists across scene loads. DoNotify creates the banner on first use; later messages are
/// appended to a queue. Update first slides the background down once, then pauses. If the text is
/// wider than the mask, it then scrolls the text left. HideNotify waits, then shows the next queued
/// message or destroys the banner, and the next DoNotify builds a new one.
/// </summary>
public class MHOUINotifyMsg : MonoBehaviour
{
	//Declare
    [SerializeField]
    private Text _Message;
	[SerializeField]
	private GameObject _BackGround;
	[SerializeField]
	private GameObject _Mask;
	private bool _MoveHorizontal = false;
    private bool _MoveVertical = true;
    private float _NextMsgTime = 0;
	private float _FreezeTime = 0;
    private int _OffsetX = 25;
    /// <summary>
    /// Messages waiting behind the one on screen; consecutive duplicates are never added.
    /// </summary>
    private List<string> _QueueShowText = new List<string>();
	/// <summary>
	/// Unity reports a destroyed object as null, so after HideNotify destroys the banner this check
	/// creates a new one.
	/// </summary>
	static private GameObject _Instant = null;

    // Update is called once per frame
    void Update()
    {
        if ( _MoveVertical )
        {
            // Slides at 100 units per second. A background 60 units tall starting at y 0 stops
            // after 0.6 s, then holds for 1 s.
            float y = _BackGround.GetComponent<RectTransform>().anchoredPosition.y - Time.deltaTime * 100;
            _BackGround.GetComponent<RectTransform>().anchoredPosition = new Vector2(_BackGround.GetComponent<RectTransform>().anchoredPosition.x, y);

            if (_BackGround.GetComponent<RectTransform>().anchoredPosition.y+ _BackGround.GetComponent<RectTransform>().sizeDelta.y <= 0 )
            {
				_FreezeTime = 1;
				_MoveVertical = false;
            }
        }
        else
        {
			// The freeze time delays scrolling and is set again by CheckMoveMsg for each new
			// message.
			if(_FreezeTime > 0)
				_FreezeTime -= Time.deltaTime;
			if(_FreezeTime <= 0)
			{
				if ( _MoveHorizontal  )
				{
					float x = this._Message.rectTransform.anchoredPosition.x - Time.deltaTime * 200;
					this._Message.rectTransform.anchoredPosition = new Vector2(x, this._Message.rectTransform.anchoredPosition.y);

					// Stops once x reaches (mask − text)/2 − offset. With mask 400, text 600 and
					// offset 25, x runs from 125 down to −125, which takes 250 units at 200 per
					// second, or 1.25 s.
					if ( ( _Mask.GetComponent<RectTransform>().sizeDelta.x - this._Message.rectTransform.sizeDelta.x )/2 >= this._Message.rectTransform.anchoredPosition.x + _OffsetX )
					{
						_FreezeTime = 2;
						_MoveHorizontal = false;
						_NextMsgTime = 2;
						StartCoroutine(HideNotify());
					}
                }
			}
        }
    }
	
	static public void DoNotify(string msg)
    {
        string prefab_name = "UINotifyMsg";
		bool first_time = false;
		if(_Instant == null)
		{
			_Instant = Instantiate(Resources.Load("ZENMEZO/Prefabs/CanvasNotifyMsg")) as GameObject;
			DontDestroyOnLoad(_Instant);
			_Instant.name = prefab_name;
			first_time = true;
		}
		_Instant.GetComponent<MHOUINotifyMsg>().Initiate(msg, first_time);
    }
	
	static public void DestroySelf()
	{
		Destroy(_Instant);
	}

	private void Initiate(string msg, bool first_time)
    {
        msg = msg.Replace("\t", " ");
        msg = msg.Replace("\r", " ");
        msg = msg.Replace("\n", " ");
		if(first_time)
		{
			// Sets the visible width to the background's width, adjusted by its left and right
			// offsets.
			_Mask.GetComponent<RectTransform>().sizeDelta = new Vector2(this._BackGround.GetComponent<RectTransform>().rect.width + this._BackGround.GetComponent<RectTransform>().offsetMin.x - this._BackGround.GetComponent<RectTransform>().offsetMax.x, _Mask.GetComponent<RectTransform>().sizeDelta.y);
	        this._Message.text = msg;
	        StartCoroutine(CheckMoveMsg());
		}
		else
		{
			if(_QueueShowText.Count > 0)
	        {
				// A message equal to the last queued one is dropped. With an empty queue, a
				// message equal to the one already showing is dropped.
				if(_QueueShowText[_QueueShowText.Count - 1].Equals(msg))
					return ;
			}
			else if(_QueueShowText.Count == 0)
			{
				if(this._Message.text.Equals(msg))
					return ;
			}
			_QueueShowText.Add(msg);
		}
        
    }
	
	// Dynamic Size after check if text is greater than mask limited
    private IEnumerator CheckMoveMsg()
    {
        // Yields once before measuring the message width.
        yield return new WaitForSeconds(0);
        // Text that needs scrolling starts left-aligned inside the mask and pauses 1 s. Text that
        // fits is centred and hidden after 2 s.
        if ( _Message.rectTransform.sizeDelta.x + (_OffsetX*2) > _Mask.GetComponent<RectTransform>().sizeDelta.x )
        {
            // Move Message to Left_X
            this._Message.rectTransform.anchoredPosition = new Vector2( (_Message.rectTransform.sizeDelta.x-_Mask.GetComponent<RectTransform>().sizeDelta.x)/2 + _OffsetX, _Message.rectTransform.anchoredPosition.y );
            _FreezeTime = 1;
			_MoveHorizontal = true;
        }
        else
        {
            // Move Message to Middle
            this._Message.rectTransform.anchoredPosition = new Vector2( 0, _Message.rectTransform.anchoredPosition.y );
			_FreezeTime = 0;
            _MoveHorizontal = false;
            _NextMsgTime = 2;
			StartCoroutine( HideNotify() );
        }
    }

    private IEnumerator HideNotify()
    {
        // Hides after 2 s, whether the text just finished scrolling or was centred.
        yield return new WaitForSeconds( _NextMsgTime );
        if ( _QueueShowText.Count > 0 )
        {
            _Message.text = _QueueShowText[0];
            _QueueShowText.RemoveAt( 0 );
            StartCoroutine( this.CheckMoveMsg() );
        }
        else
        {
            Destroy( this.gameObject );
        }
    }
}
