/*
 * Holds a static instance set in Awake, so the last instance to wake is the one GetInstance
 * returns. Start shows only the panel matching the stored difficulty. Each Select method shows one
 * of the Beginner, Advanced and Expert panels, saves that choice under "TacticDifficulty" and
 * clears _Swap on the sibling TCSwapBoardsESC. WaitShowBoard sets _Swap back to true after a fixed
 * 2.525-second delay, so the other component is blocked until then.
 */
using UnityEngine;
using System.Collections;

public class TCSelectDifficulty : MonoBehaviour 
{
	private static TCSelectDifficulty _Instance = null;  

	[SerializeField]
	public GameObject Beginner;

	[SerializeField]
	public GameObject Advanced;

	[SerializeField]
	public GameObject Expert;

	[SerializeField]
	public GameObject Map;

	public static TCSelectDifficulty GetInstance()
	{
		return _Instance;
	}

	protected void Awake()
	{
		_Instance = GetComponent<TCSelectDifficulty>();
	}

	protected void Start()
	{
		// A stored value matching none of these branches leaves the panels' active states as the
		// scene set them.
		if (PlayerPrefs.GetString("TacticDifficulty") == null)
		{
			Beginner.SetActive(false);
			Advanced.SetActive(false);
			Expert.SetActive(false);
		}
		else if (PlayerPrefs.GetString("TacticDifficulty") == "beginner")
		{
			Beginner.SetActive(true);
			Advanced.SetActive(false);
			Expert.SetActive(false);
		}
		else if (PlayerPrefs.GetString("TacticDifficulty") == "advanced")
		{
			Beginner.SetActive(false);
			Advanced.SetActive(true);
			Expert.SetActive(false);
		}
		else if (PlayerPrefs.GetString("TacticDifficulty") == "expert")
		{
			Beginner.SetActive(false);
			Advanced.SetActive(false);
			Expert.SetActive(true);
		}
	}

	public void SelectBeginner()
	{
		Beginner.SetActive(true);
		Advanced.SetActive(false);
		Expert.SetActive(false);

		PlayerPrefs.SetString("TacticDifficulty", "beginner");

		GetComponent<TCSwapBoardsESC>()._Swap = false;
	}

	public void SelectAdvanced()
	{
		Beginner.SetActive(false);
		Advanced.SetActive(true);
		Expert.SetActive(false);

		PlayerPrefs.SetString("TacticDifficulty", "advanced");

		GetComponent<TCSwapBoardsESC>()._Swap = false;
	}

	public void SelectExpert()
	{
		Beginner.SetActive(false);
		Advanced.SetActive(false);
		Expert.SetActive(true);

		PlayerPrefs.SetString("TacticDifficulty", "expert");

		GetComponent<TCSwapBoardsESC>()._Swap = false;
	}

	public void WaitShowBoard()
	{
		StartCoroutine(WaitBoard());
	}

	/// <summary>
	/// Runs as a coroutine on this component, so disabling the object before the wait ends stops it
	/// and leaves _Swap false.
	/// </summary>
	IEnumerator WaitBoard()
	{
		yield return new WaitForSeconds(2.525f);
		GetComponent<TCSwapBoardsESC>()._Swap = true;	
	}
}
