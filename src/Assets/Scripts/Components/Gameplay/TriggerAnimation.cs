using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TriggerAnimation : MonoBehaviour {


	public GameObject animationToTrigger;

	public bool onlyUseTriggerInSpecificSongs;
	public int[] specificSongsNr;

	public bool isEndGameTrigger;

	public GameObject canvasAnimationToTrigger;
	
	Animator anim;
	
	// Use this for initialization
	void Start () {
		 if (isEndGameTrigger == true) {
			animationToTrigger = GameObject.FindGameObjectWithTag ("Player");
			canvasAnimationToTrigger = GameObject.FindGameObjectWithTag ("SceneCanvas");
		}

		// Find manager scripts
		GameObject gameManager = GameObject.FindGameObjectWithTag ("GameManager");
		if (gameManager != null) {
			GameManagerScript gameManagerScript = gameManager.GetComponent <GameManagerScript> ();
		
			// If only used in specific sounds, set trigger only active when playing these songs
			if (onlyUseTriggerInSpecificSongs == true) {
				bool currentSongIsInArray = false;
				for (int i = 0; i < specificSongsNr.Length; i++) {
					if (specificSongsNr [i] == gameManagerScript.songSelection + 1) {
						currentSongIsInArray = true;
					}
				}

				if (currentSongIsInArray == false) {
					gameObject.SetActive (false);
				}
			}
		}

		if (animationToTrigger != null) {
			anim = animationToTrigger.GetComponent<Animator> ();
			if (anim != null) {
				anim.speed = 0;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	void OnTriggerEnter2D(Collider2D collision)
	{
		if (isEndGameTrigger == true) {
			endGameAction ();
		} else {
			
			animationToTrigger.SetActive (true);
			anim.enabled = true;
			anim.speed = 1f;
		}	
	}

	public void endGameAction(){

		// For activation!!
		if (animationToTrigger == null || canvasAnimationToTrigger == null) {
			animationToTrigger = GameObject.FindGameObjectWithTag ("Player");
			canvasAnimationToTrigger = GameObject.FindGameObjectWithTag ("SceneCanvas");
		}

		// Player movement animation
		if (animationToTrigger != null) {
			animationToTrigger.SetActive (true);
			anim = animationToTrigger.GetComponent<Animator> ();
			if (anim != null) {
				anim.speed = 0f;
			}
		} 

		// Canvas movement animation
		Animator canvasAnim = canvasAnimationToTrigger.GetComponent <Animator> ();
		canvasAnim.enabled = true;
		canvasAnim.speed = 1f;

		// Set player animation again to the right one (After death it is played, in order to trigger and test how it looks)
		if (anim != null) {
			anim.enabled = true;
			anim.Play ("CharacterEndScreenAnimation");
			anim.speed = 1f;
		}

		GameObject sceneManagerObject = GameObject.FindGameObjectWithTag ("SceneManager");
		SceneManagerScript sceneManagerScript = sceneManagerObject.GetComponent <SceneManagerScript> ();


		sceneManagerScript.endGameShowAllCollectedNotes ();	// Show all notes at endscreen, when they are right, otherwise remove they from the game

		saveHighScore ();
		
		// remove remaining bad notes
		GameObject[] midiObjects = GameObject.FindGameObjectsWithTag("MidiObject"); 
		foreach (GameObject midiObject in midiObjects) {
			if (midiObject != null) {
				midiNoteObject midiNote = midiObject.GetComponent <midiNoteObject> ();
				if (midiNote != null) {
					if (midiNote.badNote == true) {
						Destroy (midiObject);
					}
				}
			}
		}
	}


	
	void saveHighScore(){

		// Find manager scripts
		GameObject gameManager = GameObject.FindGameObjectWithTag ("GameManager");
		if (gameManager != null) {
			GameManagerScript gameManagerScript = gameManager.GetComponent <GameManagerScript> ();

			GameObject sceneManagerObject = GameObject.FindWithTag ("SceneManager");
			SceneManagerScript sceneManagerScript = sceneManagerObject.GetComponent <SceneManagerScript> ();

			//for score bug fix
			GameObject endScoreText = GameObject.FindGameObjectWithTag("EndScore");
			Text endScore = endScoreText.GetComponent <Text> ();
			endScore.text = sceneManagerScript.currentScore.ToString();
			

			if (sceneManagerScript.newHighScoreSet == true) {
				// Set new highScore in playerPrefs if current highscore is higher then the last saved one (and general highscore is activated)
				string highScoreString = "HighScore Level: " + gameManagerScript.songSelection + "Melody: " + gameManagerScript.melodySelection;
				PlayerPrefs.SetInt (highScoreString, sceneManagerScript.currentScore);
		
				print (highScoreString);
			}
		}
		//unterdrücken
		GameObject grooveMeterObj = GameObject.Find ("groovemeter");
		if (grooveMeterObj != null) {
			grooveMeterObj.SetActive (false);
		}

		GameObject scorePlaneObj = GameObject.Find ("ScorePlane");
		if (scorePlaneObj != null) {
			scorePlaneObj.SetActive (false);
		}
	}

}
