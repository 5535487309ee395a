using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Class TCFBFriendLooper to create looper effect.
/// </summary>
/// Method OnTriggerEnter2D using for using Collider2D
/// Condition: Game object must have 2 object of collider.
/// object parent must use Trigger
/// object child must use Collider2D object
/// Check condition in source code method below
public class TCFBFriendLooper : MonoBehaviour
{

    [SerializeField] public bool _IsLooperTop = true; ///< TRUE when this looper sits at the top edge of the list.

    protected void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.tag== "FBFriend")
        {
            Vector3 pos = other.gameObject.transform.localPosition;
            // The factor 10 pairs with the index step of 10 in SetFriendData, so the row's
            // position and its data shift together.
            float height = 68 * 10;
            if (_IsLooperTop)
            {                
                pos -= new Vector3(0, height, 0);
            }
            else
            {
                pos += new Vector3(0, height, 0);
            }
            other.gameObject.transform.localPosition = pos;
            SetFriendData(other.gameObject);
        }
    }

    /// <summary>
    /// Wraps only once. With 25 entries, idx 20 at the top becomes 5 and idx 3 at the bottom
    /// becomes 18. With fewer than 10 entries the result can stay out of range, and then the row
    /// keeps its old data.
    /// </summary>
    private void SetFriendData(GameObject go)
    {        
        List<TCFBManager.FacebookData> data = TCGame.GetInstance().GetFBManager().GetFacebookData();
        int idx = go.GetComponent<TCFriendData>()._Idx;
        if (_IsLooperTop)
        {
            idx += 10;
            if (idx >= data.Count)
            {
                idx -= data.Count;
            }
        }
        else
        {
            idx -= 10;
            if (idx < 0)
            {
                idx += data.Count;
            }
        }
        if (idx >= 0 && idx < data.Count)
        {
            go.GetComponent<TCFriendData>().Setup(idx, data[idx]);
        }
    }

}
