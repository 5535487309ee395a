/*
 * Swaps _GO's image to the clicked sprite while the pointer is down and back to the normal sprite
 * on release.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MHOUIClickEvent : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IEventSystemHandler
{
  [SerializeField]
  private GameObject _GO;
  [SerializeField]
  private Sprite _Normal;
  [SerializeField]
  private Sprite _Clicked;
  /// <summary>
  /// When false, both events leave the sprite as it is.
  /// </summary>
  private bool _IsOn = true;

  public bool IsOn
  {
    get
    {
      return this._IsOn;
    }
    set
    {
      this._IsOn = value;
    }
  }

  public void OnPointerDown(PointerEventData eventData)
  {
    if (!this.IsOn)
      return;
    this._GO.GetComponent<Image>().sprite = this._Clicked;
  }

  public void OnPointerUp(PointerEventData eventData)
  {
    if (!this.IsOn)
      return;
    this._GO.GetComponent<Image>().sprite = this._Normal;
  }
}
