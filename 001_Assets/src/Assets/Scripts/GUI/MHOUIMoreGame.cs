/*
 * Shows a panel of buttons that launch other apps. Open shuffles the buttons' vertical positions
 * before showing the panel. Each app button launches its app when installed or opens its store
 * page otherwise, then closes the panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class MHOUIMoreGame : MonoBehaviour
{
    [SerializeField]
    private GameObject _Block;

    public void Open()
    {
        // Each of the first three children takes one of these Y values, drawn without replacement
        // so no two share a row; children past the third keep their position.
        List<int> listY = new List<int>() { 107, -49, -205 };
        Transform btn = transform.Find("Background/Btn");

        for (int i = 0; i < btn.childCount; i++)
        {
            if (listY.Count == 0)
            {
                break;
            }
            int index = ZENMEZORandom.NextInt(0, listY.Count);
            btn.GetChild(i).GetComponent<RectTransform>().anchoredPosition = new Vector2(btn.GetChild(i).GetComponent<RectTransform>().anchoredPosition.x, listY[index]);
            listY.RemoveAt(index);
        }
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.BOARD_SWAP);
        gameObject.SetActive(true);
        ZENMEZOHelper.ShowBlock(_Block);
        // The selector goes to a fixed button by path, whichever row the shuffle gave it.
        ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("CanvasMoreGame/Background/Btn/asura"));
    }

    public void CloseButton()
    {
        Close();
    }

    /// <summary>
    /// All three app buttons follow this pattern and differ only in package name.
    /// </summary>
    public void AsuraButton()
    {
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);
        if (Pritaza.Native.IsAppInstalled("com.selderio.asuraonline"))
        {
            Pritaza.Native.Launch("com.selderio.asuraonline");
        }
        else
        {
            Application.OpenURL("market://details?id=com.selderio.asuraonline");
        }
        Close();
    }

    public void CasinoButton()
    {
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);
        if (Pritaza.Native.IsAppInstalled("com.selderio.hilo"))
        {
            Pritaza.Native.Launch("com.selderio.hilo");
        }
        else
        {
            Application.OpenURL("market://details?id=com.selderio.hilo");
        }
        Close();
    }

    public void SlaveButton()
    {
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);
        if (Pritaza.Native.IsAppInstalled("com.selderio.slaveth"))
        {
            Pritaza.Native.Launch("com.selderio.slaveth");
        }
        else
        {
            Application.OpenURL("market://details?id=com.selderio.slaveth");
        }
        Close();
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so hiding the overlay after it still runs.
    /// </summary>
    private void Close()
    {
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK_BACK);
        Destroy(gameObject);
        ZENMEZOHelper.HideBlock(_Block);
    }
}
