/*
 * Runs in the editor too: when CanSet is on and Props is empty, it collects the children of Parent
 * and Parent2 and snaps each Parent2 child onto the Parent child at the same index.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class LodSet : MonoBehaviour
{
    public Transform Parent;
    public Transform Parent2;
    public List<Transform> Props;
    public List<Transform> Props2;

    public bool CanSet;

    // Update is called once per frame
    void Update()
    {
        if (Parent2 == null)
        {
            Debug.Log("Child Count == " + Parent.childCount);
        }
        // Filling Props makes this run only once, and clearing Props makes it run again.
        if (CanSet && Props.Count == 0)
        {
            foreach (Transform item in Parent)
            {
                Props.Add(item);
            }

            foreach (Transform item in Parent2)
            {
                Props2.Add(item);
            }

            for (int i = 0; i < Props.Count; i++)
            {
                Props2[i].position = Props[i].position;
                Props2[i].rotation = Props[i].rotation;
            }
        }

    }
}
