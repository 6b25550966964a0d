/*
 * Moves the paddle sideways to follow a held mouse button or touch. The pointer is projected onto
 * a horizontal plane through the paddle, and x is clamped to ±freedom.
 */
using UnityEngine;

public class Paddle : MonoBehaviour 
{
    public float freedom = 19.25f;
    bool isFirstTap = true;

    void Update() 
    {
        // Presses are ignored until the first tap is released, so that tap, which GameBreakManager
        // uses to launch the balls, does not also move the paddle.
        if (Input.GetMouseButton(0) && !isFirstTap) 
        {
            Ray ray = Camera.main.ScreenPointToRay( Input.mousePosition );
            Plane plane = new Plane( Vector3.up, transform.position );
            float dist;

            if (plane.Raycast(ray, out dist)) {
                Vector3 pos = transform.position;
                Vector3 target = ray.GetPoint(dist);
                pos.x = target.x;
                transform.position = pos;
            }
            Vector3 paddlePosition = transform.position;
            // Example: with freedom 19.25, a target at x = 25 is clamped to 19.25.
            if(Mathf.Abs( paddlePosition.x) > freedom)
            {
                paddlePosition.x = Mathf.Clamp( transform.position.x , -freedom , freedom);
                transform.position = paddlePosition;                
            }                     
        }        
        if (Input.GetMouseButtonUp(0) && isFirstTap) 
        {
            isFirstTap = false;
        }              
    }
}
