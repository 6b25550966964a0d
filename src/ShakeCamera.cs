using UnityEngine;

/// <summary>
/// Shakes the transform it sits on around its resting position for setShakeTime seconds, then puts
/// it back. StopShake ends the shake early and puts it back too.
/// </summary>
public class ShakeCamera : MonoBehaviour
{
    public float setShakeTime = 1.0f;

    private const float ShakeAmount = 0.1f;
    private float shakeTime;
    private bool isShaking;
    private Vector3 restPosition;

    public void shake()
    {
        // A shake started while shaking keeps the first resting position.
        if (!isShaking)
        {
            restPosition = transform.localPosition;
        }
        shakeTime = setShakeTime;
        isShaking = true;
    }

    public void StopShake()
    {
        if (!isShaking)
        {
            return;
        }
        isShaking = false;
        transform.localPosition = restPosition;
    }

    void Update()
    {
        if (!isShaking)
        {
            return;
        }
        shakeTime -= Time.deltaTime;
        if (shakeTime <= 0)
        {
            StopShake();
            return;
        }
        transform.localPosition = restPosition + Random.insideUnitSphere * ShakeAmount;
    }
}
