/*
 * Moves this object sideways each frame by device accelerometer tilt, scaled by speed and capped
 * at 0.25 units per frame. The bounds check reads the player object's x, not this object's, and
 * the half-size terms are multiplied by zero, so the range is just minScreenX to maxScreenX.
 */
using UnityEngine;

public class TiltScript : MonoBehaviour {

	public GameObject player;
	public Camera mainCamera;
	public float speed;

	public GameObject animController;
	public float playerHalfXSize;
	public float minScreenX = -3.0f;
	public float maxScreenX = 3.0f;

	public int playerNr = 1;

	public float horizontalSpeed = 2.0f;
	public float verticalSpeed = 2.0f;

	void Start () {
	}

	void Update () {
		float xPlayerPosition = player.transform.position.x;
		float tilt = speed * Input.acceleration.x ;

		// Readings within ±0.0001 are ignored; e.g. speed 0.5 and acceleration 0.8 give 0.4, minus
		// 0.0001 is 0.3999, clamped to 0.25.
		if(tilt > 0.0001f || tilt < -0.0001f)
		{
			tilt -= 0.0001f;
			// IF too big, set to max 

			if (tilt > 0.25f) {
				tilt = 0.25f;
			} else if (tilt < -0.25f) {
				tilt = -0.25f;
			}


			if (xPlayerPosition <= maxScreenX - 0.0f * playerHalfXSize && xPlayerPosition >= minScreenX + 0.0f * playerHalfXSize) {
				transform.Translate (tilt, 0, 0);
			}else if (xPlayerPosition < minScreenX  + 0.0f*playerHalfXSize) {
				// Beyond a bound, only tilt pointing back into the range moves it.
				if (Input.acceleration.x > 0) {

					transform.Translate (tilt, 0, 0);
				}
			}else if (xPlayerPosition > maxScreenX -0.0f * playerHalfXSize) {
				if (Input.acceleration.x < 0) {
					transform.Translate (tilt, 0, 0);
				}
			}


			}
		}
}
