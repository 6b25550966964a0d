/*
 * While the swing's guide is showing, a press whose ray hits something on the Ignore Raycast layer
 * within 100 units starts the walk to the swing.
 */
using UnityEngine;

public class TouchSwing : MonoBehaviour
{
    public SwingControl SwingSet;

    void Update()
    {
        if (SwingSet.IsGuide)
        {
            if (Input.GetMouseButtonDown(0))
            {
                RaycastHit hit;
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out hit, 100, 1 << LayerMask.NameToLayer("Ignore Raycast")))
                {
                    SwingSet.ClickMove();
                }
            }
        }
    }
}
