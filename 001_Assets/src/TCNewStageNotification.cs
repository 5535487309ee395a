/*
 * Works out how many new tactics to badge for each difficulty level and shows those counts on the
 * menu. CheckTactic takes each level's tactic count above a fixed base and subtracts the views
 * recorded by ReducePoint. It then stores the result under "NewTacticAmount" and totals it. Start
 * loads those counts back and shows or hides each badge. ReducePoint keeps a running tally of
 * viewed tactics per level under "ReduceNewTacticAmount", so the badges shrink the next time Start
 * runs. The counts are static fields, so they are shared by all instances and survive scene loads.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Facebook.Unity;
using System.Collections;

public class TCNewStageNotification : MonoBehaviour
{
	[SerializeField]
	Text beginnerNewTactic;
	[SerializeField]
	Text advancedNewTactic;
	[SerializeField]
	Text expertNewTactic;
	[SerializeField]
	Text sumNewTactic;
	/// <summary>
	/// Static counts last for the whole run. A level whose tactic count is not above its base keeps
	/// whatever value it had before.
	/// </summary>
	public static int beginnerNew = 0;

	public static int advancedNew = 0;

	public static int expertNew = 0;

	public static int reduceBeginner = 0;

	public static int reduceAdvanced = 0;

	public static int reduceExpert = 0;

    int sum;

    static TCNewStageNotification _Instance;
    public static TCNewStageNotification GetInstance ()
    {
        if (_Instance == null) {
            _Instance = new TCNewStageNotification ();
        }

        return _Instance;
    }
    /// <summary>
    /// Each badge is the parent object of its Text. Any nonzero count, negative included, shows the
    /// badge; zero hides it.
    /// </summary>
    protected void Start()
	{
		CheckTactic ();
        // CheckTactic has just saved this key, so this reads back the same per-level counts. sum
        // is not reloaded and stays as CheckTactic computed it.
        if (PlayerPrefs.GetString("NewTacticAmount", string.Empty) != string.Empty) {
            LoadTacticNew();
        }

		if(beginnerNew != 0)
		{
			beginnerNewTactic.text = beginnerNew.ToString ();
			beginnerNewTactic.transform.parent.gameObject.SetActive (true);
		}else
		{
			beginnerNewTactic.transform.parent.gameObject.SetActive (false);
		}

		if(advancedNew != 0)
		{
			advancedNewTactic.text = advancedNew.ToString ();
			advancedNewTactic.transform.parent.gameObject.SetActive (true);
		}
		else
		{
			advancedNewTactic.transform.parent.gameObject.SetActive (false);
		}

		if(expertNew != 0)
		{
			expertNewTactic.text = expertNew.ToString ();
			expertNewTactic.transform.parent.gameObject.SetActive (true);
		}
		else
		{
			expertNewTactic.transform.parent.gameObject.SetActive (false);
		}

		if (sum != 0) {
			sumNewTactic.text = sum.ToString ();
			sumNewTactic.transform.parent.gameObject.SetActive (true);
		} else {
			sumNewTactic.transform.parent.gameObject.SetActive (false);
		}


	}

	/// <summary>
	/// Example: with 53 beginner tactics against the base of 50 and 2 recorded views, beginnerNew
	/// becomes 53 - 50 - 2 = 1.
	/// </summary>
	public void CheckTactic()
	{
		if (TCTacticDB.BeginnerCount > 50) {
			beginnerNew = TCTacticDB.BeginnerCount- 50;
		}

		if (TCTacticDB.AdvancedCount > 20) {
			advancedNew = TCTacticDB.AdvancedCount - 20;
		}

		if (TCTacticDB.ExpertCount > 10) {
			expertNew = TCTacticDB.ExpertCount - 10;
		}


        if (PlayerPrefs.GetString("ReduceNewTacticAmount", string.Empty) != string.Empty)
        {
            string MyString = PlayerPrefs.GetString("ReduceNewTacticAmount");
            // The decoded table must hold integer values under all three keys, because each is
            // unboxed with a direct int cast.
            Hashtable NewStage = (Hashtable)Pritaza.Utils.decode(MyString, true);

            reduceBeginner = (int)NewStage["beginner"];
            reduceAdvanced = (int)NewStage["advanced"];
            reduceExpert = (int)NewStage["expert"];

            beginnerNew = beginnerNew - reduceBeginner;
            advancedNew = advancedNew - reduceAdvanced;
            expertNew = expertNew - reduceExpert;
        }

        SaveTacticNew(beginnerNew, advancedNew, expertNew);

		// The total feeds the combined badge in Start and includes any negative per-level values
		// as they are.
		sum = beginnerNew + advancedNew + expertNew;
	}

	public void SaveTacticNew(int beginner, int advanced, int expert)
	{
		Hashtable NewStage = new Hashtable ();
		NewStage ["beginner"] = beginner;
		NewStage ["advanced"] = advanced;
		NewStage ["expert"] = expert;
        PlayerPrefs.SetString("NewTacticAmount", Pritaza.Utils.encode(NewStage, true));
	}


	public void LoadTacticNew()
	{
        string MyString = PlayerPrefs.GetString("NewTacticAmount", string.Empty);
		Hashtable NewStage = (Hashtable)Pritaza.Utils.decode (MyString, true);	

		beginnerNew = (int)NewStage ["beginner"];
		advancedNew = (int)NewStage ["advanced"];
		expertNew = (int)NewStage ["expert"];
	}

	/// <summary>
	/// Reduces the point when user veiw the tatics
	/// </summary>
	/// <param name="mode">Mode.</param>
	public void ReducePoint(int mode)
	{        
        // Loads the stored tally first, so the increment adds to earlier views instead of
        // restarting from the static values.
        if (PlayerPrefs.GetString("ReduceNewTacticAmount", string.Empty) != string.Empty)
        {
            string MyString = PlayerPrefs.GetString("ReduceNewTacticAmount");
            Hashtable NewStage = (Hashtable)Pritaza.Utils.decode(MyString, true);

            reduceBeginner = (int)NewStage["beginner"];
            reduceAdvanced = (int)NewStage["advanced"];
            reduceExpert = (int)NewStage["expert"];
        }

        // Modes 1, 2 and 3 add one view to beginner, advanced and expert. Any other mode changes
        // nothing but still rewrites the tally.
        if (mode == 1)
		{
			reduceBeginner += 1;
		}
		else if (mode == 2)
		{
			reduceAdvanced += 1;
		}
		else if (mode == 3)
		{
			reduceExpert += 1;

		}

		Hashtable ReduceNewStage = new Hashtable ();
		ReduceNewStage ["beginner"] = reduceBeginner;
		ReduceNewStage ["advanced"] = reduceAdvanced;
		ReduceNewStage ["expert"] = reduceExpert;
        PlayerPrefs.SetString("ReduceNewTacticAmount", Pritaza.Utils.encode(ReduceNewStage, true));
	}
}
