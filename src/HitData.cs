/*
 * Serializable hit-test result holding the hit object, point, direction, and a distance that
 * defaults to infinity.
 */
using UnityEngine;

[System.Serializable()]
public class HitData
{
    public bool result;
    public GameObject gameObject;
    public Vector3 direction = Vector3.up;
    public Vector3 position = Vector3.zero;

    public float distance = Mathf.Infinity;
}
