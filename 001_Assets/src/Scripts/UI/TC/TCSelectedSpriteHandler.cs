/*
 * Shows _ChangeSprite on _ChangeObject's Image while selected and reapplies it every frame, then
 * restores _Sprite on deselect. On enable, both sprites are replaced with TCLangDB images looked
 * up by their current names.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TCSelectedSpriteHandler : MonoBehaviour, IUpdateSelectedHandler, IDeselectHandler
{
	[SerializeField]
	public GameObject _ChangeObject;

	[SerializeField]
	public Sprite _Sprite;

	[SerializeField]
	public Sprite _ChangeSprite;

	public void OnUpdateSelected(BaseEventData eventData)
	{
		SetSprite();
	}

	public void SetSprite()
	{
		_ChangeObject.GetComponent<Image>().sprite = _ChangeSprite;
	}

	public void OnDeselect(BaseEventData eventData)
	{
		_ChangeObject.GetComponent<Image>().sprite = _Sprite;
	}

	protected void OnEnable()
	{
		OnUpdateLanguage();
	}
	
	protected void OnUpdateLanguage()
	{
		// A null _ChangeSprite returns early, so _Sprite is not looked up either.
		if (_ChangeSprite == null)
			return;

		_ChangeSprite = TCLangDB.Image(_ChangeSprite.name);

		if (_Sprite == null)
			return;

		_Sprite = TCLangDB.Image(_Sprite.name);
	}
}
