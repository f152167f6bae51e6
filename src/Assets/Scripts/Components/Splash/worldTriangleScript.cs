/*
 * Runs a menu where a selector object rotates between three worlds and canvases fade between
 * world, song and instrument choice. nextWorld and previousWorld step selectedWorld with
 * wraparound, then set a target rotation and a scene in the game manager. Update eases the object
 * toward that rotation and advances each canvas fade using its own flag and target value. The
 * activate methods start coroutines that begin a fade out, wait 0.75 seconds, swap which canvases
 * are active and start the fade in. Awake must supply the game manager before Start caches its
 * script, which every selection call forwards to.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class worldTriangleScript : MonoBehaviour {

	public int selectedWorld;
	/// <summary>
	/// Scales the Slerp in Update: each frame covers smooth * deltaTime of the remaining angle,
	/// 3/60 = 5% at 60 fps, so the turn slows as it nears the target.
	/// </summary>
	public float smooth = 3.0f;


	public GameObject worldSelectionCanvas;
	public GameObject startButtonCanvas;
	public GameObject songSelectionCanvas;
	public GameObject instrumentSelectionCanvas;

	private Quaternion targetRotation;

	/// <summary>
	/// Each canvas has a flag that keeps its fade running and a value that picks the direction: 1
	/// fades in and 0 fades out.
	/// </summary>
	private bool fadeInOutWorldSelectionCanvas;
	private float fadeInOutWorldSelectionCanvasValue;
	private bool fadeInOutstartButtonCanvas;
	private float fadeInOutstartButtonCanvasValue;
	private bool fadeInOutsongSelectionCanvas;
	private float fadeInOutsongSelectionCanvasValue;
	private bool fadeInOutInstrumentSelectionCanvas;
	private float fadeInOutInstrumentSelectionCanvasValue;

	/// <summary>
	/// Alpha changes by fadeSpeed per second, so a full fade takes 0.25 seconds, well inside the
	/// coroutines' 0.75 second wait.
	/// </summary>
	private float fadeSpeed = 4;

	/// <summary>
	/// Gates nextWorld and previousWorld so a new step is accepted only once the current turn is
	/// within 50 degrees of its target.
	/// </summary>
	private bool rotationComplete;

	public GameObject gameManager;
	private GameManagerScript gameManagerScript;
	/// <summary>
	/// Holds three button names per world, read at selectedWorld * 3 to selectedWorld * 3 + 2.
	/// World 1 uses entries 3, 4 and 5, so nine entries cover worlds 0 to 2.
	/// </summary>
	public string[] songButtons;


	public GameObject gameManagerPref;

	//Method to instantiate the GameManager if GameLauncher was not opened first
	void Awake ()
	{
		//Check if instance already exists
		GameObject GM = GameObject.FindGameObjectWithTag ("GameManager");
		// Instantiating only when the tag search fails avoids a second manager when one already
		// exists.
		if (GM == null) {

			//Instantiate gameManager prefab
			GM = Instantiate (gameManagerPref);
		}
		gameManager = GM;
	}


	void Start () {		
		// With the current rotation as the target, nothing turns until a world change, and
		// rotationComplete becomes true on the first Update.
		targetRotation = transform.rotation;
		gameManagerScript = gameManager.GetComponent <GameManagerScript> ();
		
	}

	void Update () {
		// Rotate
		transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, smooth * Time.deltaTime);

		// DeltaAngle gives the shortest signed yaw difference, so 350 and 10 count as 20 degrees
		// apart rather than 340.
		if (Mathf.Abs (Mathf.DeltaAngle (transform.rotation.eulerAngles.y, targetRotation.eulerAngles.y)) <= 50) {
			if (rotationComplete == false) {
				rotationComplete = true;
			}
		}

		//fade canvases in and out
		if (fadeInOutWorldSelectionCanvas == true) {
			// Fading in continues while the right arrow is below alpha 1, and fading out continues
			// while it is above 0. The left arrow is changed alongside it but not checked, and the
			// flag clears once the right arrow reaches its bound.
			if (fadeInOutWorldSelectionCanvasValue > 0f && worldSelectionCanvas.transform.Find ("RightArrow").transform.GetComponent <CanvasGroup> ().alpha < 1f) {
				worldSelectionCanvas.transform.Find ("RightArrow").transform.GetComponent <CanvasGroup> ().alpha += Time.deltaTime * fadeSpeed;
				worldSelectionCanvas.transform.Find ("LeftArrow").transform.GetComponent <CanvasGroup> ().alpha += Time.deltaTime * fadeSpeed;
			} else if (fadeInOutWorldSelectionCanvasValue < 1f && worldSelectionCanvas.transform.Find ("RightArrow").transform.GetComponent <CanvasGroup> ().alpha > 0f) {
				worldSelectionCanvas.transform.Find ("RightArrow").transform.GetComponent <CanvasGroup> ().alpha -= Time.deltaTime * fadeSpeed;
				worldSelectionCanvas.transform.Find ("LeftArrow").transform.GetComponent <CanvasGroup> ().alpha -= Time.deltaTime * fadeSpeed;
			} else {
				fadeInOutWorldSelectionCanvas = false;
			}
		}
		if (fadeInOutstartButtonCanvas == true) {
			if (fadeInOutstartButtonCanvasValue > 0f && startButtonCanvas.transform.Find ("StartButton").transform.GetComponent <CanvasGroup> ().alpha < 1f) {
				startButtonCanvas.transform.Find ("StartButton").transform.GetComponent <CanvasGroup> ().alpha += Time.deltaTime * fadeSpeed;

			} else if (fadeInOutstartButtonCanvasValue < 1f && startButtonCanvas.transform.Find ("StartButton").transform.GetComponent <CanvasGroup> ().alpha > 0f) {
				startButtonCanvas.transform.Find ("StartButton").transform.GetComponent <CanvasGroup> ().alpha -= Time.deltaTime * fadeSpeed;

			} else {
				fadeInOutstartButtonCanvas = false;
			}
		}
		if (fadeInOutsongSelectionCanvas == true) {
			// Only the three buttons of the selected world fade, and only the first one's alpha
			// decides when the fade stops.
			if (fadeInOutsongSelectionCanvasValue > 0f && songSelectionCanvas.transform.Find (songButtons[selectedWorld * 3]).transform.GetComponent <CanvasGroup> ().alpha < 1f) {
				songSelectionCanvas.transform.Find (songButtons[selectedWorld * 3]).transform.GetComponent <CanvasGroup> ().alpha += Time.deltaTime * fadeSpeed;
				songSelectionCanvas.transform.Find (songButtons[selectedWorld * 3+1]).transform.GetComponent <CanvasGroup> ().alpha += Time.deltaTime * fadeSpeed;
				songSelectionCanvas.transform.Find (songButtons[selectedWorld * 3+2]).transform.GetComponent <CanvasGroup> ().alpha += Time.deltaTime * fadeSpeed;
			} else if (fadeInOutsongSelectionCanvasValue < 1f && songSelectionCanvas.transform.Find (songButtons[selectedWorld * 3]).transform.GetComponent <CanvasGroup> ().alpha > 0f) {
				songSelectionCanvas.transform.Find (songButtons[selectedWorld * 3]).transform.GetComponent <CanvasGroup> ().alpha -= Time.deltaTime * fadeSpeed;
				songSelectionCanvas.transform.Find (songButtons[selectedWorld * 3+1]).transform.GetComponent <CanvasGroup> ().alpha -= Time.deltaTime * fadeSpeed;
				songSelectionCanvas.transform.Find (songButtons[selectedWorld * 3+2]).transform.GetComponent <CanvasGroup> ().alpha -= Time.deltaTime * fadeSpeed;
			} else {
				fadeInOutsongSelectionCanvas = false;
			}
		}
		if (fadeInOutInstrumentSelectionCanvas == true) {
			if (fadeInOutInstrumentSelectionCanvasValue > 0f && instrumentSelectionCanvas.transform.Find ("Instrument1").transform.GetComponent <CanvasGroup> ().alpha < 1f) {
				instrumentSelectionCanvas.transform.Find ("Instrument1").transform.GetComponent <CanvasGroup> ().alpha += Time.deltaTime * fadeSpeed;
				instrumentSelectionCanvas.transform.Find ("Instrument2").transform.GetComponent <CanvasGroup> ().alpha += Time.deltaTime * fadeSpeed;
				instrumentSelectionCanvas.transform.Find ("Instrument3").transform.GetComponent <CanvasGroup> ().alpha += Time.deltaTime * fadeSpeed;
			} else if (fadeInOutInstrumentSelectionCanvasValue < 1f && instrumentSelectionCanvas.transform.Find ("Instrument1").transform.GetComponent <CanvasGroup> ().alpha > 0f) {
				instrumentSelectionCanvas.transform.Find ("Instrument1").transform.GetComponent <CanvasGroup> ().alpha -= Time.deltaTime * fadeSpeed;
				instrumentSelectionCanvas.transform.Find ("Instrument2").transform.GetComponent <CanvasGroup> ().alpha -= Time.deltaTime * fadeSpeed;
				instrumentSelectionCanvas.transform.Find ("Instrument3").transform.GetComponent <CanvasGroup> ().alpha -= Time.deltaTime * fadeSpeed;
			} else {
				fadeInOutInstrumentSelectionCanvas = false;
			}
		}
	}
	public void nextWorld(){
		// Requests that arrive during a turn are dropped rather than queued. rotationComplete is
		// cleared after the target is set, so Update must bring the object within 50 degrees again
		// before the next step.
		if (rotationComplete == true) {
			selectedWorld ++;
			changeToCorrectWorld ();
			rotationComplete = false;
		}

	}
	public void previousWorld(){
		if (rotationComplete == true) {
			selectedWorld --;
			changeToCorrectWorld ();
			rotationComplete = false;
		}

	}
	public void selectSong(int num){
		gameManagerScript.songSelection = num;
	}
	public void selectInstrument(int instrumentNumber){
		gameManagerScript.setInstrumentNr(instrumentNumber);

	}
	public void selectMelody(int selectedMelody){		
			gameManagerScript.setSelectedMelody (selectedMelody);
	}
		
	public void goToScene(){	
		gameManagerScript.goToSelectedScene ();
	}

	private void changeToCorrectWorld(){
		// Wraps selectedWorld into 0 to 2: 3 becomes 0 and -1 becomes 2, matching single steps
		// from nextWorld and previousWorld.
		if (selectedWorld == 3) {
			selectedWorld = 0;
		}else if (selectedWorld == -1) {
			selectedWorld = 2;
		}
			
		// The worlds sit 120 degrees apart in yaw, so world 2 targets 240 degrees; the 180 on z is
		// kept for every world.
		targetRotation.eulerAngles = new Vector3(0, selectedWorld*120, 180);
		if(selectedWorld == 0) {
			gameManagerScript.setSelectedScene(gameManagerScript.scene1Name);
		} else if (selectedWorld == 1)	{
			gameManagerScript.setSelectedScene(gameManagerScript.scene2Name);
		} else if (selectedWorld == 2)	{
			gameManagerScript.setSelectedScene(gameManagerScript.scene3Name);
		}
	}


	public void activateWorldSelectionCanvas(){
		StartCoroutine (LateCallWorldSelectionCanvas());
	}
	public void activateSongSelectionCanvas(){
		StartCoroutine (LateCallSongSelectionCanvas());
	}
	public void activateInstrumentSelectionCanvas(){
		StartCoroutine (LateCallInstrumentSelectionCanvas());
	}

	IEnumerator LateCallWorldSelectionCanvas()
	{
		// The outgoing world's song buttons are hidden right away, before the 0.75 second wait,
		// while the other canvases fade out.
		disableCorrectSongButtons ();
		//start fade out animation
		fadeInOutsongSelectionCanvasValue  = 0;
		fadeInOutsongSelectionCanvas  = true;

		fadeInOutstartButtonCanvasValue = 0;
		fadeInOutstartButtonCanvas = true;
		fadeInOutInstrumentSelectionCanvasValue = 0;
		fadeInOutInstrumentSelectionCanvas = true;
		//yield for 0.75 seconds
		yield return new WaitForSeconds(0.75f);
		//after 0.75 seconds: deactivate current, and activate new canvas
		fadeInOutsongSelectionCanvas = false;
		fadeInOutstartButtonCanvas = false;
		fadeInOutInstrumentSelectionCanvas = false;
		songSelectionCanvas.SetActive(false);
		startButtonCanvas.SetActive (false);
		instrumentSelectionCanvas.SetActive (false);
		worldSelectionCanvas.SetActive(true);

		//start fade in animation
		fadeInOutWorldSelectionCanvasValue = 1;
		fadeInOutWorldSelectionCanvas = true;
	}
	void enableCorrectSongButtons(){
		songSelectionCanvas.transform.Find (songButtons[selectedWorld * 3]).gameObject.SetActive(true);
		songSelectionCanvas.transform.Find (songButtons[selectedWorld * 3 + 1]).gameObject.SetActive(true);
		songSelectionCanvas.transform.Find (songButtons[selectedWorld * 3 + 2]).gameObject.SetActive(true);
	}
	void disableCorrectSongButtons(){
		songSelectionCanvas.transform.Find (songButtons[selectedWorld * 3]).gameObject.SetActive(false);
		songSelectionCanvas.transform.Find (songButtons[selectedWorld * 3 + 1]).gameObject.SetActive(false);
		songSelectionCanvas.transform.Find (songButtons[selectedWorld * 3 + 2]).gameObject.SetActive(false);
	}
	IEnumerator LateCallSongSelectionCanvas()
	{
		//start fade out animation
		fadeInOutWorldSelectionCanvasValue = 0;
		fadeInOutWorldSelectionCanvas = true;
		//yield for 0.75 seconds
		yield return new WaitForSeconds(0.75f);
		//after 0.75 seconds: deactivate current, and activate new canvas
		fadeInOutWorldSelectionCanvas = false;
		worldSelectionCanvas.SetActive(false);
		songSelectionCanvas.SetActive(true);

		//start fade in animation
		fadeInOutsongSelectionCanvasValue  = 1;
		fadeInOutsongSelectionCanvas  = true;
		//enable correct songSelectionCanvasButtons
		enableCorrectSongButtons ();
	}
	/// <summary>
	/// No fade out is started here. After the wait, the instrument canvas is shown and its three
	/// buttons fade in, while the other canvases stay as they were.
	/// </summary>
	IEnumerator LateCallInstrumentSelectionCanvas()
	{		
		//yield for 0.75 seconds
		yield return new WaitForSeconds(0.75f);
		//start fade in animation
		instrumentSelectionCanvas.SetActive (true);
		fadeInOutInstrumentSelectionCanvasValue  = 1;
		fadeInOutInstrumentSelectionCanvas  = true;

	}
}
