/*
 * Jitters the object's local x and y by up to shakeAmount per frame while shakeDuration counts
 * down in seconds, then puts it back at the position saved when the shake began.
 */
using UnityEngine;

/*
 * Shakes the camera around where it stands while shakeDuration runs down, then puts it back
 */
public class CameraShake : MonoBehaviour
{
    public float shakeDuration;
    public float shakeAmount = 0.1f;
    private bool shaking;
    private Vector3 originalPosition;

    void Update()
    {
        if (shakeDuration > 0)
        {
            if (!shaking)
            {
                shaking = true;
                // Saved once per shake, so every offset is taken from the rest position and
                // offsets never stack.
                originalPosition = transform.localPosition;
            }
            transform.localPosition = originalPosition + new Vector3(Random.Range(-shakeAmount, shakeAmount), Random.Range(-shakeAmount, shakeAmount), 0);
            shakeDuration -= Time.deltaTime;
        }
        else if (shaking)
        {
            shaking = false;
            shakeDuration = 0;
            transform.localPosition = originalPosition;
        }
    }
}
