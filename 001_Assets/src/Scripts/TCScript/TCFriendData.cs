/*
 * Binds one friend row to a TCFBManager.FacebookData entry and its index, loads its avatar through
 * ImageManager, and shows its selection on a Toggle. Toggle changes are written back into the
 * manager's list by index, and then the TCFBFriend found four parents up recounts the chosen
 * friends.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class TCFriendData : MonoBehaviour, IPointerClickHandler
{
    [SerializeField] public Image _FriendImg;
    [SerializeField] public Text _FriendName;
    /// <summary>
    /// Must equal the entry's position in the manager's _FBData, because OnValueChange writes the
    /// selection by this index.
    /// </summary>
    [SerializeField] public int _Idx;
    [SerializeField] public TCFBManager.FacebookData _Data;

    public void Setup(int idx, TCFBManager.FacebookData data)
    {
        _Idx = idx;
        _Data = data;

        // A null entry hides the image, name and toggle, leaving an empty row.
        bool show = (data != null);
        _FriendImg.gameObject.SetActive(show);
        _FriendName.gameObject.SetActive(show);
        GetComponent<Toggle>().gameObject.SetActive(show);
        if (show)
        {
            // Get Image
            Sprite sp = ImageManager.RequestImage(data._ID, "www", data._ImageUrl, (WWW www, object[] v) => {
                if (www.texture != null)
                {
                    _Data._Image = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f));
                    UpdateImg();
                }
            }, WWWHelper.Flag.QUEUE);

            if (sp != null)
            {
                _Data._Image = sp;
            }

            UpdateImg();
            _FriendName.text = data._Name;
            GetComponent<Toggle>().isOn = data._Selected;
        }
    }

    public void UpdateImg()
    {
        if (_FriendImg != null)
        {
            _FriendImg.sprite = _Data._Image;
        }
    }

    public  void OnValueChange(){
        if(GetComponent<Toggle>().isOn){
            TCGame.GetInstance().GetFBManager().SetFacebookDataSelected(_Idx,true);
            // Requires the row to sit exactly four levels below the TCFBFriend component.
            transform.parent.parent.parent.parent.GetComponent<TCFBFriend>().CountChooseFriends();
        }else{
            TCGame.GetInstance().GetFBManager().SetFacebookDataSelected(_Idx,false);
            transform.parent.parent.parent.parent.GetComponent<TCFBFriend>().CountChooseFriends();
        }
    }
    
    public void OnPointerClick(PointerEventData eventData)
    {
    	TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.CLICK_MINOR);
    }
}
