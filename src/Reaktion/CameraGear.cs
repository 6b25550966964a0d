/*
 * Drives the attached Camera from a reaktor output each frame. Field of view, viewport width and
 * viewport height each follow their own modifier, but only when that modifier is enabled.
 */
using UnityEngine;

namespace Reaktion {
[AddComponentMenu("Reaktion/Gear/Camera Gear")]
public class CameraGear : MonoBehaviour
{
    public ReaktorLink reaktor;
    public Modifier fieldOfView = Modifier.Linear(60, 45);
    public Modifier viewportWidth = Modifier.Linear(1, 0.2f);
    public Modifier viewportHeight = Modifier.Linear(1, 0.2f);

    void Awake()
    {
        reaktor.Initialize(this);
    }

    void Update()
    {
        if (fieldOfView.enabled)
        {
            GetComponent<Camera>().fieldOfView = fieldOfView.Evaluate(reaktor.Output);
        }

        if (viewportWidth.enabled || viewportHeight.enabled)
        {
            // Rect is a struct, so edits to this copy take effect only when it is assigned back
            // below. That way both dimensions change in a single assignment.
            var rect = GetComponent<Camera>().rect;
            if (viewportWidth.enabled)
            {
                rect.width = viewportWidth.Evaluate(reaktor.Output);
                // Keeps the viewport centred. A width of 0.6 gives x = 0.2. The height below is
                // centred the same way.
                rect.x = (1.0f - rect.width) / 2.0f;
            }
            if (viewportHeight.enabled)
            {
                rect.height = viewportHeight.Evaluate(reaktor.Output);
                rect.y = (1.0f - rect.height) / 2.0f;
            }
            GetComponent<Camera>().rect = rect;
        }
    }
}

} // namespace Reaktion
