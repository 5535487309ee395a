using System;
using System.Collections;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.EventSystems;
using checker;

/* Helpers shared by the TC scenes */
public static class TCHelper
{
    private const int DRAW_COUNT = 32;

    // board tile -> TCMakScript.MakType index, -1 for no mak
    public static int BoardToMakType(int tile) {
        switch (tile) {
            case Board.BLACK: return 0;
            case Board.WHITE: return 1;
            case Board.BLACK_KING: return 2;
            case Board.WHITE_KING: return 3;
            default: return -1;
        }
    }

    // a run of king moves is going on
    public static bool CheckShowDrawCount() {
        return TCGame.GetInstance().DrawCount > 0;
    }

    // turns left before the king moves make a draw
    public static int ShowDrawCount() {
        int limit = DRAW_COUNT;
        if (PlayerPrefs.GetInt("TacticMode") == 1) {
            limit = TCTacticDB.GetTurn(PlayerPrefs.GetInt("TacticCurrentLevel"));
        }
        return limit - TCGame.GetInstance().DrawCount;
    }

    //////////////////// Popup ////////////////////

    public static void ShowPopup(Canvas canvas, GameObject block) {
        ShowBlock(block);
        canvas.gameObject.SetActive(true);
        canvas.enabled = true;
    }

    public static void HidePopup(Canvas canvas, GameObject block) {
        canvas.enabled = false;
        HideBlock(block);
    }

    public static void ShowBlock(GameObject block) {
        block.SetActive(true);
    }

    public static void HideBlock(GameObject block) {
        block.SetActive(false);
    }

    //////////////////// Selection (TV remote and game pad) ////////////////////

    public static void ClearSelected() {
        SetFirstSelected(null);
    }

    public static void SetFirstSelected(GameObject obj) {
        if (EventSystem.current != null) {
            EventSystem.current.SetSelectedGameObject(obj);
        }
    }

    public static void BroadcastAll(string method) {
        foreach (GameObject obj in Object.FindObjectsOfType<GameObject>()) {
            if (obj.transform.parent == null) {
                obj.BroadcastMessage(method, null, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    public static IEnumerator Dothing(float delay, Action action) {
        yield return new WaitForSeconds(delay);
        action();
    }

    // let the button lose its pressed look once it is not interactable
    public static IEnumerator ButtonBug() {
        yield return new WaitForEndOfFrame();
        ClearSelected();
    }

    //////////////////// Layout ////////////////////

    // a at a 9:16 screen, b at a 3:4 screen, in between by the screen ratio
    public static float MaxRatio(float a, float b, float width, float height) {
        return Mathf.Lerp(a, b, (width / height - 0.5625f) / (0.75f - 0.5625f));
    }

    // size of an AI picture of the menu carousel by its distance from the middle of the screen
    public static float AIScroll(float x) {
        float distance = Mathf.Abs(x - Screen.width / 2.0f) / Screen.width;
        return Mathf.Lerp(300.0f, 200.0f, distance * 2.0f);
    }

    public static void ShowHilightOnTile(GameObject hilight, Vector3 position) {
        hilight.SetActive(true);
        hilight.transform.position = position;
    }

    public static string TimeText(float seconds) {
        int time = Mathf.FloorToInt(seconds);
        return string.Format("{0:00}:{1:00}", time / 60, time % 60);
    }

    //////////////////// Records ////////////////////

    public static int GetLevelStar(int level) {
        return PlayerPrefs.GetInt("LevelStar" + level, 0);
    }

    public static void SetLevelStar(int level, int star) {
        if (star > GetLevelStar(level)) {
            PlayerPrefs.SetInt("LevelStar" + level, star);
        }
    }

    public static int GetPlayed(int level) {
        return PlayerPrefs.GetInt("Played" + level, 0);
    }

    public static void SetPlayed(int level) {
        PlayerPrefs.SetInt("Played" + level, 1);
    }

    // bit of a menu AI (0..5) in PlayedAI
    public static int AILevelToByte(int aiLevel) {
        if (aiLevel < 0 || aiLevel > 5) {
            return 0;
        }
        return 1 << aiLevel;
    }

    //////////////////// Outside ////////////////////

    public static bool IsFBFriendInviteTime() {
        return DateTime.Now.Ticks >= long.Parse(PlayerPrefs.GetString("FBFriendInviteTime", "0"));
    }

    public static bool IsInternetConnect() {
        return System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable();
    }

    public static void RateUs() {
        Application.OpenURL("market://details?id=com.selderio.thaicheckers");
    }

    public static void SendEmail() {
        Application.OpenURL("mailto:support@studio.example?subject=Thai%20Checkers");
    }

    public static string ShareURL() {
        return "https://play.google.com/store/apps/details?id=com.selderio.thaicheckers";
    }
}
