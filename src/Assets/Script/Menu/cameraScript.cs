/*
 * Moves the menu camera between two fixed positions with a one-second smootherstep ease. Each
 * public Move method picks the target, clears the other flag, records the current position as the
 * start and restarts the clock. Calling one during a move therefore carries on smoothly from
 * wherever the camera is.
 */
using UnityEngine;

public class cameraScript : MonoBehaviour {
    private float lerpTime = 1f;
    private float currentLerpTime;
    private Vector3 startPos;

    private bool moveCameraToWorldSelection;
    private bool moveCameraToSongSelection;

    // Use this for initialization
    void Start () {

        // Sorts transparent objects by distance along the view axis instead of from the camera
        // point.
        Camera.main.transparencySortMode = TransparencySortMode.Orthographic;
        startPos = transform.position;

    }

    // Update is called once per frame
    void Update () {
		if (moveCameraToWorldSelection) {
            currentLerpTime += Time.deltaTime;
            if (currentLerpTime > lerpTime)
            {
                currentLerpTime = lerpTime;
            }

            float t = currentLerpTime / lerpTime;
            t = t * t * t * (t * (6f * t - 15f) + 10f);
            transform.position = Vector3.Lerp(startPos, new Vector3(0, 11.2f, 21f), t);
        }
        if (moveCameraToSongSelection)
        {
            currentLerpTime += Time.deltaTime;
            if (currentLerpTime > lerpTime)
            {
                currentLerpTime = lerpTime;
            }

            float t = currentLerpTime / lerpTime;
            t = t * t * t * (t * (6f * t - 15f) + 10f);
            transform.position = Vector3.Lerp(startPos, new Vector3(0, -5f, 9f), t);
        }
    }

    public void MoveCameraToWorldSelection()
    {
        moveCameraToSongSelection = false;
        moveCameraToWorldSelection = true;
        startPos = transform.position;
        // Starting at one frame's delta rather than zero moves the camera on the very first frame.
        currentLerpTime = Time.deltaTime;
    }

    public void MoveCameraToSongSelection()
    {
        moveCameraToWorldSelection = false;
        moveCameraToSongSelection = true;
        startPos = transform.position;
        currentLerpTime = Time.deltaTime;
    }
}
