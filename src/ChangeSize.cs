using UnityEngine;

/// <summary>
/// Power-up that adds SizeIncrease to the paddle scale. A negative increase shrinks it.
/// </summary>
public class ChangeSize : PowerUpBase {
	
	public Vector3 SizeIncrease = Vector3.zero;
	public Vector3 MinimalPaddleSize = new Vector3 (0.4f, 1, 0.4f);
	
	protected override void OnPickup ()
	{
		base.OnPickup ();
		
		// Find the paddle, which should be the only object with the paddle
		// component attached
		Paddle paddle = FindObjectOfType (typeof(Paddle)) as Paddle;
		
		// Increase the size of the paddle
		paddle.transform.localScale += SizeIncrease;
		
		// If the paddle is gone or close to gone, make it the minimum
		// restricted paddle size
		Vector3 paddleSize = paddle.transform.localScale;
		
		// Each axis is floored on its own. For example, x at 0.5 with an increase of −0.3 gives
		// 0.2, which is raised to 0.4.
		if (paddleSize.x < MinimalPaddleSize.x) {
			paddleSize.x = MinimalPaddleSize.x;
		}
		if (paddleSize.y < MinimalPaddleSize.y) {
			paddleSize.y = MinimalPaddleSize.y;
		}
		if (paddleSize.z < MinimalPaddleSize.z) {
			paddleSize.z = MinimalPaddleSize.z;
		}
		
		paddle.transform.localScale = paddleSize;
	}
}
