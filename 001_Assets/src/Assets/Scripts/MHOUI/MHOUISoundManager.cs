/*
 * Keeps one sound-clip holder alive across scene loads, and a static flag makes any later instance
 * destroy itself in Awake.
 */
using UnityEngine;

public class MHOUISoundManager : MonoBehaviour
{
    [SerializeField]
    private AudioClip[] _Sound;

    private static bool _IsAwake = false;

    public AudioClip[] Sound { get { return _Sound; } }

    protected void Awake()
    {
        if (_IsAwake)
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(transform);
        _IsAwake = true;
    }
}
