using UnityEngine;

/* Shared state of the app, for both games */
public class Global
{
    static private Global _Instance = null;

    public enum ActiveGame
    {
        NONE,
        TC,
        ZENMEZO,
    }

    private ActiveGame _GameSelected = ActiveGame.NONE;
    private EffectController _EffectController = null;

    public bool IsPurchasing = false;

    /// <summary>
    /// Returns the instance of this singleton.
    /// </summary>
    public static Global GetInstance() {
        if (_Instance == null) {
            _Instance = new Global();
        }
        return _Instance;
    }

    public ActiveGame GameSelected {
        get { return _GameSelected; }
        set { _GameSelected = value; }
    }

    // back button of the device, escape key of the keyboard
    public bool IsPressedCancelButton() {
        return Input.GetKeyDown(KeyCode.Escape);
    }

    public EffectController GetEffectController() {
        if (_EffectController == null) {
            GameObject obj = new GameObject("EffectController");
            Object.DontDestroyOnLoad(obj);
            _EffectController = obj.AddComponent<EffectController>();
        }
        return _EffectController;
    }
}
