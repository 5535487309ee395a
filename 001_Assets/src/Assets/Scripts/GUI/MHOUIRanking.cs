using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MHOUIRanking : MonoBehaviour
{
    [SerializeField]
    private GameObject _RankParent;
    [SerializeField]
    private Text _Text;
    [SerializeField]
    private Image _Reward;

    // mode 0 : monthly ladder ranking, mode 1 : monthly top chip
    // a list loaded this hour only asks for the online flags again
    public void SelectMode(int mode)
    {
        ZENMEZOGame game = ZENMEZOGame.GetInstance();
        Remote remote = GameNetwork.GetInstance().GetRemote<Remote>();
        if (remote == null)
        {
            return;
        }
        List<ZENMEZOGame.ObjectData> cache;
        if (mode == 0)
        {
            // Exactly one of the two request types is 0 and the other is -1, matching the selected
            // mode.
            game.RankingRequestType = 0;
            game.TopChipRequestType = -1;
            // The load time is compared only as an hour of day (0 to 23), so the cached list is
            // reused whenever the current hour matches.
            cache = game.MonthlyRankingLoadTime == DateTime.Now.Hour ? game.MonthlyRankingList : null;
        }
        else
        {
            game.RankingRequestType = -1;
            game.TopChipRequestType = 0;
            cache = game.MonthlyTopChipLoadTime == DateTime.Now.Hour ? game.MonthlyTopChipList : null;
        }
        // An empty cached list counts as a miss, so the full info request is sent.
        if (cache != null && cache.Count > 0)
        {
            remote.GetPacket().SendRankingStatus(cache);
        }
        else
        {
            // Mode 0 sends info type 0 and mode 1 sends type 2.
            remote.GetPacket().SendRankingInfo(mode * 2);
        }
    }

    public void Init(List<ZENMEZOGame.ObjectData> objs, string text, int reward_id)
    {
        Clear();
        _Text.text = text;
        if (_Reward != null)
        {
            _Reward.gameObject.SetActive(reward_id > 0);
            if (reward_id > 0)
            {
                _Reward.sprite = ZENMEZOItemsDB.GetIcon(reward_id);
            }
        }
        // Child 0 is the row template. It becomes the first row and is cloned for the rest, so
        // _RankParent must always keep at least one child.
        GameObject template = _RankParent.transform.GetChild(0).gameObject;
        for (int i = 0; i < objs.Count; i++)
        {
            ZENMEZOGame.ObjectData obj = objs[i];
            GameObject row = (i == 0) ? template : Instantiate(template);
            row.transform.SetParent(_RankParent.transform, false);
            row.SetActive(true);
            row.name = "rank" + (i + 1);
            row.transform.Find("Rank").GetComponent<Text>().text = (i + 1).ToString();
            row.transform.Find("Name").GetComponent<Text>().text = ZENMEZOHelper.GetDisplayName(obj);
            row.transform.Find("Point").GetComponent<Text>().text = ZENMEZOHelper.ChipText(obj.LadderPoint);
            row.transform.Find("Online").gameObject.SetActive(obj.Online);
            int user_id = obj.UserID;
            Button button = row.GetComponent<Button>();
            if (button != null)
            {
                // The template row survives Clear with its old listener, so listeners are removed
                // first to leave exactly one per row.
                button.onClick.RemoveAllListeners();
                button.onClick.AddListener(delegate ()
                {
                    GameObject main = GameObject.Find("CanvasMain");
                    if (main != null)
                    {
                        main.GetComponent<ZENMEZOSceneLobby>().RequestPlayerInfo(user_id);
                    }
                });
            }
        }
        // With an empty list the template stays hidden and no rows show.
        template.SetActive(objs.Count > 0);
    }

    public void Clear()
    {
        // This loop stops at index 1, so every clone is destroyed and child 0 is kept. Destroy
        // only takes effect at the end of the frame, but Init can still take child 0 as the
        // template straight after.
        for (int i = _RankParent.transform.childCount - 1; i > 0; i--)
        {
            Destroy(_RankParent.transform.GetChild(i).gameObject);
        }
        _RankParent.transform.GetChild(0).gameObject.SetActive(false);
    }
}
