using UnityEngine;

/// <summary>
/// Sits on the camera: ShakeMe moves it randomly around where it stood, then puts it back.
/// </summary>
public class CameraShake : MonoBehaviour
{
    private Vector3 originalPos;
    private float shakeAmount;
    private float shakeDuration;
    private float decrease;

    // The duration runs down by decreaseFactor per second; a new shake keeps the first rest position.
    public void ShakeMe(float amount, float duration, float decreaseFactor)
    {
        if (shakeDuration <= 0)
        {
            originalPos = transform.localPosition;
        }
        shakeAmount = amount;
        shakeDuration = duration;
        decrease = decreaseFactor;
    }

    void Update()
    {
        if (shakeDuration <= 0)
        {
            return;
        }
        shakeDuration -= Time.deltaTime * decrease;
        if (shakeDuration > 0)
        {
            transform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;
        }
        else
        {
            transform.localPosition = originalPos;
        }
    }
}
