/*
 * Shows the saved "Point" total in every attached Text. It refreshes on Start and whenever the
 * shared game flag asks for an update, then clears the flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class TCPlayerPoints : MonoBehaviour {

	[SerializeField]
	public Text[] _TxtPoints;

	protected void Start()
	{
		SetPoint ();
	}

	protected void Update()
	{
		if (TCGame.GetInstance ().IsUpdatePoint) {
			SetPoint ();
			TCGame.GetInstance ().IsUpdatePoint = false;
		}
	}

	public void SetPoint()
	{
		// The "n0" format adds group separators and drops decimals, so 12345 shows as "12,345"
		// under a comma-grouping culture.
		string s = PlayerPrefs.GetInt ("Point", 0).ToString ("n0");
		for (int i = 0; i < _TxtPoints.Length; i++) {
			_TxtPoints [i].text = s;
		}
	}
}
