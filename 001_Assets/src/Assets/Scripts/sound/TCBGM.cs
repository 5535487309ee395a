/*
 * A static flag keeps the first instance alive across scene loads. Any later instance destroys
 * itself in Awake.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TCBGM : MonoBehaviour
{
    [SerializeField]
    public AudioClip[] _Sound;

    public static bool _BGMAwake = false;
	protected void Awake()
	{
		if (_BGMAwake) {

			Destroy(this.gameObject);

		} else {

			DontDestroyOnLoad(transform);
			_BGMAwake = true;
		}


	}

}
