/*
 * Handles in-game touches: a left or right swipe starts a roll of the player's head, which Update
 * spins and uses to slide the player sideways inside the scene manager's boundaries until the roll
 * ends. Every touch is also raycast each frame, and a hit on an active MidiObject hides it, plays
 * an explosion and a sound, and scores through spawnPlusNumber. Update relies on the objects Start
 * looks up.
 */
using UnityEngine;

public class TapScript : MonoBehaviour {

	public ParticleSystem shieldExplosionParticle;

	private Vector2 firstPressPos;
	private Vector2 secondPressPos;
	private Vector2 currentSwipe;

	private GameObject player;
	private GameObject playerHead;
	/// <summary>
	/// These set the roll speed: angle * deltaTime / time gives 1440 degrees per second, so at 60
	/// fps each frame turns the head 24 degrees.
	/// </summary>
	private float angle = 360;
	private float time = 0.25f;
	/// <summary>
	/// Set by the swipe handlers and cleared by Update when the roll finishes.
	/// </summary>
	public bool rollCharacter = false;
	public Vector3 rollAxis = Vector3.forward;

	private SceneManagerScript sceneManagerScript;

	// SwipeGestures
	float mouseSwipeDistance = 35f;
	float swipeGestureDistance = 110f;


	// Use this for initialization
	void Start () {
		GameObject sceneManagerObject = GameObject.FindGameObjectWithTag ("SceneManager");
		if (sceneManagerObject != null) {
			sceneManagerScript = sceneManagerObject.GetComponent <SceneManagerScript> ();
		}

		// Find player instances
		GameObject[] playerHeadArray = GameObject.FindGameObjectsWithTag("PlayerHead");
		player = GameObject.FindGameObjectWithTag ("Player");
		// If several heads are tagged, each one overwrites the last, so the final one in the array
		// is kept.
		foreach (GameObject play in playerHeadArray) {
			playerHead = play;
		}

	}
	
	// Update is called once per frame
	void Update () {
		if (rollCharacter == true && sceneManagerScript.rollingEnabled == true) {


			// Rollen bis zur 90grad Neigung
			playerHead.GetComponent<Transform> ().RotateAround (playerHead.transform.position, rollAxis, angle * Time.deltaTime / time);
			// Wenn er sich bewegt dann die Position anpassen
			if (sceneManagerScript) {
				// Drücken an die Grenzen des Spielfelds verhindern
				if (player.transform.position.x < sceneManagerScript.boundariesX [1] - (playerHead.transform.localScale.x / 2)  && rollAxis == Vector3.forward || player.transform.position.x > sceneManagerScript.boundariesX [0] + (playerHead.transform.localScale.x / 2) && rollAxis == Vector3.back) {

					// rollAxis.z is 1 forward and -1 back, so the player shifts 0.15 units a frame
					// along its local x, but only while it is more than half a head width inside
					// the boundary it moves toward.
					player.transform.Translate (new Vector3 (0.15f * rollAxis.z, 0, 0));

				}
			} else {
				if (player.transform.position.x < 3 - (playerHead.transform.localScale.x / 2) && rollAxis == Vector3.forward || player.transform.position.x > -3 + (playerHead.transform.localScale.x / 2) && rollAxis == Vector3.back) {
					player.transform.Translate (new Vector3 (0.15f * rollAxis.z, 0, 0));

				}
			}
			// Das Rollen beenden, wenn das 90 grad erreicht wurden
			if (playerHead.transform.rotation.eulerAngles.z >= 300 && rollAxis == Vector3.forward || playerHead.transform.rotation.eulerAngles.z <= 60 && rollAxis == Vector3.back) {

				// The roll stops once z passes 300 going forward or falls to 60 going back, which
				// takes about 13 frames at 24 degrees each. z is then reset to 0 so each roll
				// starts level.
				rollCharacter = false;
				playerHead.transform.eulerAngles = new Vector3(playerHead.transform.rotation.eulerAngles.x, playerHead.transform.rotation.eulerAngles.y, 0);
			}

		}


			for (var i = 0; i < Input.touchCount; ++i) {
				Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(i).position);
				RaycastHit hit;

				if (Physics.Raycast(ray, out hit)) {
					

				}
				if (hit.collider != null) {
					// shield or minimalistic element pressed
					if (hit.collider.tag == "MidiObject" && hit.collider.gameObject.activeInHierarchy) {
						hit.collider.gameObject.SetActive(false);
						// Spawn +2 Anzeige and adjust score
						spawnPlusNumber(hit.transform.gameObject);
						// play explosion effect
						ParticleSystem splodeGO = Instantiate (shieldExplosionParticle);
						splodeGO.transform.position = hit.collider.transform.position;
						splodeGO.Play ();
						Destroy (splodeGO.gameObject, 3);
						// play plusTwoAudio
						AudioSource plusTwoAudio = gameObject.GetComponent <AudioSource> ();
						plusTwoAudio.Play();


					}
				}
			}

		// touchscreen controls
		if (Input.touches.Length > 0) {
			Touch t = Input.GetTouch(0);
			if(t.phase == TouchPhase.Began)
			{
				firstPressPos = new Vector2(t.position.x, t.position.y);
			}
			if(t.phase == TouchPhase.Ended)
			{
				secondPressPos = new Vector2(t.position.x, t.position.y);
				// Only the first touch is tracked. The swipe runs from its Began position to its
				// Ended position, so a left or right swipe needs more than 110 pixels of
				// horizontal travel and less than 110 vertically.
				currentSwipe = new Vector3(secondPressPos.x - firstPressPos.x, secondPressPos.y - firstPressPos.y);

				// Make sure it was a legit swipe, not a tap
				if (currentSwipe.y > swipeGestureDistance && currentSwipe.x > -swipeGestureDistance && currentSwipe.x < swipeGestureDistance) {
				}
				if (currentSwipe.y < -swipeGestureDistance && currentSwipe.x > -swipeGestureDistance && currentSwipe.x < swipeGestureDistance) {
				}
				if (currentSwipe.x < -swipeGestureDistance && currentSwipe.y > -swipeGestureDistance && currentSwipe.y < swipeGestureDistance) {
					rollCharacterLeft();
				}
				if (currentSwipe.x > swipeGestureDistance && currentSwipe.y > -swipeGestureDistance && currentSwipe.y < swipeGestureDistance) {
					rollCharacterRight();
				}
			}
		}

	}
	private void rollCharacterLeft(){
		rollAxis = Vector3.back;
		rollCharacter = true;

	}
	private void rollCharacterRight(){
		rollAxis = Vector3.forward;
		rollCharacter = true;

	}

	private void spawnPlusNumber(GameObject gameObject){
		
		GameObject plusNumberGO = Instantiate (sceneManagerScript.plusNumber,
			new Vector3 (gameObject.transform.position.x,
				gameObject.transform.position.y,
				gameObject.transform.position.z - 0.05f),
			player.transform.rotation);
		plusNumberGO.SetActive (true);

		sceneManagerScript.currentScore += 2;
		sceneManagerScript.shieldCounter += 2;
		// Adjust score
		if (sceneManagerScript.currentScore < 0) {
			// The 2 points are added before this check. If the score is still negative, its
			// shortfall goes to shieldCounter and the score becomes 0: score -5 and counter 10 end
			// as 0 and 15.
			int negative = sceneManagerScript.currentScore;
			sceneManagerScript.shieldCounter -= negative;
			sceneManagerScript.currentScore = 0;
		}
	}
}
