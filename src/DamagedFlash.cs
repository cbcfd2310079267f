using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sits on the camera: TookDamage tints a full-screen overlay with a colour, partly transparent,
/// and the tint fades to nothing.
/// </summary>
public class DamagedFlash : MonoBehaviour
{
    public Image flashImage;
    public float flashAlpha = 0.5f;
    public float fadeSpeed = 1f;

    public void TookDamage(Color color)
    {
        color.a = flashAlpha;
        flashImage.color = color;
    }

    void Update()
    {
        Color color = flashImage.color;
        if (color.a > 0)
        {
            color.a = Mathf.Clamp(color.a - fadeSpeed * Time.deltaTime, 0f, 1f);
            flashImage.color = color;
        }
    }
}
