/*
 * Spawns the UpdatePoint prefab from Resources, writes the number with a leading plus into a Text
 * on it or its children, and destroys it after two seconds.
 */
using UnityEngine;
using UnityEngine.UI;

/* "+N" stamps effect */
public class TCUpdatePoint : MonoBehaviour
{
    public static void InstantiateAndShowAndDestroyPoint(int point)
    {
        GameObject obj = Instantiate(Resources.Load<GameObject>("TC/Prefabs/UpdatePoint"));
        Text text = obj.GetComponentInChildren<Text>();
        if (text != null) {
            text.text = "+" + point;
        }
        Destroy(obj, 2.0f);
    }
}
