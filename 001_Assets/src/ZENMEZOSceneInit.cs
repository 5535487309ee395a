/*
 * Marks this game as the selected one, then starts loading the login scene in the background while
 * holding back its activation. The background animation is switched on once loading reaches the
 * hold point, and reminder notifications are scheduled for two, three, five and seven days ahead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ZENMEZOSceneInit : MonoBehaviour {

    [SerializeField] private GameObject _Background;
    private AsyncOperation _Async;

    /// <summary>
    /// Awake runs before Start, so the game selection is recorded before the scene load begins.
    /// </summary>
    protected void Awake()
    {
        PlayerPrefs.SetInt("GameSelected", 1);
        Global.GetInstance().GameSelected = Global.ActiveGame.ZENMEZO;
    }

    protected void Start () {

        this.StartCoroutine (this.DelayLoadLevel ());
        this.Initialization ();
    }

    private IEnumerator DelayLoadLevel()
    {
        this._Async = SceneManager.LoadSceneAsync ("ZENMEZOLogin");

        this._Async.allowSceneActivation = false;

        while (!(this._Async.isDone))
        {
            // Unity caps progress at 0.9 while activation is held back, so reaching it means
            // loading has finished.
            if (this._Async.progress >= 0.9f)
            {
                this._Background.GetComponent<Animator>().enabled = true;
            }

            yield return new WaitForEndOfFrame();
        }
    }

    private void Initialization()
    {
        NotificationController _NotificationController = NotificationController.GetInstance ();

        if (_NotificationController != null) {
            // 86400 seconds is one day, so 86400 * 2 = 172800 seconds, two days out.
            _NotificationController.LocalNotifyScheduleAddOrReplace ("miss_you_2", 86400 * 2, "เมื่อวานไม่ได้ดวนกันเลย..วันนี้..ซักเกมมะ ~");
            _NotificationController.LocalNotifyScheduleAddOrReplace ("miss_you_3", 86400 * 3, "ไม่ได้ดวลกันหลายวันแล้ว..ซักเกมมะ ~");
            _NotificationController.LocalNotifyScheduleAddOrReplace ("miss_you_5", 86400 * 5, "ไม่ได้ดวลกันหลายวันแล้ว..ซักเกมเถอะนะ ~");
            _NotificationController.LocalNotifyScheduleAddOrReplace ("miss_you_7", 86400 * 7, "ไม่ได้ดวลกันเลยนะเพื่อน..ขอซักเกมเถอะ ~");
        }
    }
}
