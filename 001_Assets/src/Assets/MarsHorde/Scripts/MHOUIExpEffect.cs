/*
 * Shows an experience amount as plain integer text in one label.
 */
using UnityEngine;
using UnityEngine.UI;

public class MHOUIExpEffect : MonoBehaviour {

	[SerializeField]    private Text	_Exp;

	public void SetData(int exp)
	{
		_Exp.text = exp.ToString();
	}
}
