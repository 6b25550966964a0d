/*
 * Attachable MonoBehaviour component exposing a public Escape method to callers.
 */
using DestroySpace;
using UnityEngine;

public class HumanAI : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }

    public void Escape()
    {
    }
}
