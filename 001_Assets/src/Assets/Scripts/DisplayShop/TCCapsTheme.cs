/*
 * Applies the four piece sprites of the theme chosen by TCGame's MakThemeIdx, looked up through
 * MakDB, to every image in the four lists.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class TCCapsTheme : MonoBehaviour {
    [SerializeField]
    public List<Image> list_black;
    [SerializeField]
    public List<Image> list_white;
    [SerializeField]
    public List<Image> list_white_king;
    [SerializeField]
    public List<Image> list_black_king;

    protected void Start() {
        ChangeMak();
    }

    /// <summary>
    /// Public so callers can re-apply sprites after the theme index changes; Start applies them
    /// only once.
    /// </summary>
    public void ChangeMak() {
        TCMakTheme m_MakTheme = MakDB.GetMak(TCGame.GetInstance().MakThemeIdx).Theme.GetComponent<TCMakTheme>();
        for (int i = 0; i < list_black.Count; i++) {
            list_black[i].sprite = m_MakTheme.black;
        }

        for (int i = 0; i < list_white.Count; i++) {
            list_white[i].sprite = m_MakTheme.white;
        }

        for (int i = 0; i < list_black_king.Count; i++) {
            list_black_king[i].sprite = m_MakTheme.black_king;
        }

        for (int i = 0; i < list_white_king.Count; i++) {
            list_white_king[i].sprite = m_MakTheme.white_king;
        }
    }
}
