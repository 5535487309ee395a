/*
 * Quest window: Open finds the "UIQuest" object or instantiates it from a prefab, then PostOpen
 * plays a sound, shows the block and builds rows from the user's quest dictionary. Each row's
 * claim button sends a claim request through the remote. The rows are rebuilt from user data
 * whenever UpdateQuest is called. Close destroys the window, so the next Open instantiates a fresh
 * one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MHOUIQuest : MonoBehaviour
{
    [SerializeField]
    private GameObject _QuestParent;
    [SerializeField]
    private GameObject _Block;

    public static void Open()
    {
        string uiName = "UIQuest";
        var ui = GameObject.Find(uiName);
        if (ui == null)
        {
            ui = Instantiate(Resources.Load("ZENMEZO/Prefabs/CanvasQuest")) as GameObject;
            ui.name = uiName;
        }
        ui.GetComponent<MHOUIQuest>().PostOpen();
    }

    private void PostOpen()
    {
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.BOARD_SWAP);
        gameObject.SetActive(true);
        ZENMEZOHelper.ShowBlock(_Block);
        // Clears the "new_quest" flag once the window has been opened.
        PlayerPrefs.DeleteKey("new_quest");
        SetQuestList();
    }

    // one row per quest of the user: name, condition, progress, reward and the claim button
    private void SetQuestList()
    {
        // The first child is the row template; the loop runs from the last child down to index 1,
        // so the template is never destroyed.
        GameObject template = _QuestParent.transform.GetChild(0).gameObject;
        for (int i = _QuestParent.transform.childCount - 1; i > 0; i--)
        {
            Destroy(_QuestParent.transform.GetChild(i).gameObject);
        }

        var ids = new List<int>(ZENMEZOGame.GetInstance().GetUser().Data.Quest.Keys);
        // Sorting the keys orders the rows by quest id, whatever the dictionary's own order.
        ids.Sort();
        for (int i = 0; i < ids.Count; i++)
        {
            ZENMEZOQuestData quest = ZENMEZOGame.GetInstance().GetUser().Data.Quest[ids[i]];
            int id = quest.QuestID;
            int cond = ZENMEZOQuestsDB.GetCondition(id);
            // The first quest reuses the template itself; later quests clone it.
            GameObject row = (i == 0) ? template : Instantiate(template);
            row.transform.SetParent(_QuestParent.transform, false);
            row.name = "quest" + id;
            row.transform.Find("Name").GetComponent<Text>().text = ZENMEZOQuestsDB.GetName(id);
            row.transform.Find("Desc").GetComponent<Text>().text = ZENMEZOQuestsDB.GetDesc(id);
            // Progress is capped at the condition: state 7 with condition 5 shows "5/5".
            row.transform.Find("Progress").GetComponent<Text>().text = System.Math.Min(quest.QuestState, cond).ToString("n0") + "/" + cond.ToString("n0");
            row.transform.Find("Reward").GetComponent<Image>().sprite = ZENMEZOQuestsDB.GetRewardIcon(id);
            row.transform.Find("RewardDesc").GetComponent<Text>().text = ZENMEZOQuestsDB.GetRewardDesc(id);
            Button claim = row.transform.Find("BtnClaim").GetComponent<Button>();
            // Claiming needs both the condition reached and Reward set.
            claim.interactable = quest.QuestState >= cond && quest.Reward;
            // The template is reused across rebuilds, so its old listeners are removed first. id
            // is a local declared inside the loop, so each lambda claims its own quest.
            claim.onClick.RemoveAllListeners();
            claim.onClick.AddListener(delegate () { ClaimReward(id); });
        }
        // With no quests the template is hidden, leaving the list empty.
        template.SetActive(ids.Count > 0);
    }

    private void ClaimReward(int id)
    {
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);
        Remote remote = GameNetwork.GetInstance().GetRemote<Remote>();
        if (remote != null)
        {
            // Nothing changes locally here; without a remote the click only plays a sound.
            remote.GetPacket().SendUserClaimQuestReward(id);
        }
    }

    public void UpdateQuest(int id, int state, bool reward)
    {
        // The arguments are unused; the whole list is rebuilt from the user data.
        SetQuestList();
    }

    public void Close()
    {
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK_BACK);
        ZENMEZOHelper.HideBlock(_Block);
        Destroy(gameObject);
    }
}
