/*
 * Sizes a chip's box to its text and can start a delayed coroutine on the same object.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MHOUIChip : MonoBehaviour
{
  public void UpdateWidth()
  {
    // Example: a text preferred width of 50 gives a 58 by 26 box.
    this.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(this.transform.Find("Text").GetComponent<Text>().preferredWidth + 8f, 26f);
  }

  public void PlayHitSound(float time)
  {
    this.StartCoroutine(this.HitSound(time));
  }

  private IEnumerator HitSound(float time)
  {
    yield return new WaitForSeconds(time);
  }
}
