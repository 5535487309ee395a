/*
 * Moves this object's RectTransform to the serialized _X and _Y once on Awake, keeping its current
 * local Z.
 */
using StateStorageCore;
using UnityEngine;

public class MHOUIAnimPosition : MonoBehaviour
{
    [SerializeField] private float _X;
    [SerializeField] private float _Y;

    protected void Awake()
    {
        float z = GetComponent<RectTransform>().localPosition.z;
        GetComponent<RectTransform>().localPosition = new Vector3(_X, _Y, z);
    }
}
