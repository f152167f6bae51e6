/*
 * Runs the scoring, groove meter, solo mode and power-ups of a play scene, working through the
 * shared MidiSeqKaraokeScript found by tag. Awake spawns the character and caches the trail. Start
 * reads the high score and song settings from the GameManager, fits the layout to the screen and
 * places the groove needle. Each hit or miss enters through AddScore or LowerScore. Both route
 * through updateGroove, which may start or end solo mode, and then refresh the score text and
 * meter circles. Power-ups change speeds or note scales and start coroutines that restore the base
 * values after 8 seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class SceneManagerScript : MonoBehaviour {
	/// <summary>
	/// Only index 0 is ever instantiated, in Awake.
	/// </summary>
	public GameObject[] characters;

	public GameObject grooveNeedle;
	public float grooveNeedleSpeed = 1.0f;
	public int currentInstrument;
	public int currentScore;
	public int currentGroove;

	public GameObject midiUnifiedKaraoke;

	public GameObject movementLayer;
	public int movementLayerLength = 110;
	private Animator movementLayerAnimator;

	public GameObject NoteHitParticle;

	private GameObject manager;
	private LineRenderer trailRenderer;
	public Material[] trailMaterials;
	public GameObject[] superNoteEffects;

	public int sceneNumber;

	public Color grooveNoteColor;
	public Color grooveMissingColor;
	public Color grooveColor;
	public Color grooveColor2;
	public Color grooveColor3;
	public Color grooveColor4;
	public Color grooveSoloColor;

	public Material grooveMeterSoloBackground;
	public Material grooveMeterNormalBackground;

	public Camera[] sceneCamera;

	public GameObject hatAnimation;

	/// <summary>
	/// 0.06666667 is 1/15, so 15 steps move the needle one local unit. This is why the resting
	/// offset in Start and endSolo is -needleStep * 15, which is -1.
	/// </summary>
	private float needleStep;
	private float needleStartX;
	/// <summary>
	/// Target x offset from needleStartX; drawNeedle eases the needle toward it each frame instead
	/// of jumping.
	/// </summary>
	private float currentNeedleOffset;
	public GameObject[] grooveMeterCircles;
	public Sprite[] grooveMeterCircleSprites;

	public bool newHighScoreSet;
	public int currentCombo;
	private int currentComboRank;

	private TextMesh scoreText;
	private TextMesh highScoreText;
	private MidiSeqKaraokeScript midiSeqKaraokeScript;
	public bool soloModeIsActive;

	public List<int> comboLevels;
	public List<GameObject> comboTexts;

	public GameObject scoreLabel;
	public GameObject highScoreLabel;

	public Animator playerAnimator;
	private int soloNoteHit;

	public bool twoPlayerGameActive;
	public float noteMoveSpeed;
	public float startNoteMoveSpeed = 4;
	public float noteScaleMultiplier = 1;
	public float pitchValue;

	//AUDIO
	public AudioClip audioExplosion;
	public AudioClip audioMissNoteSound;
	public AudioClip audioBadNoteSound;
	public AudioClip audioSuperGoodNoteSound;
	public AudioClip audioSuperBadNoteSound;
	public AudioClip audioSoloStart;
	public AudioClip audioSoloEnd;
	public AudioClip audioSpeedUpStart;
	public AudioClip audioSpeedDownStart;
	public AudioClip audioBadSound;
	public AudioClip audioBadSound2;


	public int noteCounter;
	public int soloNoteCounter;
	public int missNoteCounter;
	public int badNoteCounter;
	public int superNoteCounter;
	public int shieldCounter;
	public GameObject plusNumber;
	public GameObject minusNumber;
	public GameObject superPlusNumber;
	public GameObject superMinusNumber;

	public bool spawnAllNotesWithShield;
	private float spawnAllNotesWithShieldStartTime;
	private float spawnAllNotesWithShieldDuration;
	public List<GameObject> copieOfAllMidiNotes = new List<GameObject> ();

	/// <summary>
	/// Index 0 is the left limit and index 1 the right limit; adaptLayoutToScreenSize always sets
	/// them as a symmetric pair.
	/// </summary>
	public float[] boundariesX = new float[2];

	public bool spawnCharacter = true;

	public bool pyranhasActive;
	public float monsterNoisesVolume = 1;

	public GameObject mainCamera;
	public bool shieldsAllowedToSpawn = true;
	public bool rollingEnabled = true;

	public bool skullNoteHit = false;

	//memorize to which comboText there are triggered. This prevents from the same combotext triggered repeatedly if the player
	//send the needle up and down multiple times once it has passed that particular crossLevel
	private bool[] hasTriggered = new bool [6];

	void Awake () {
		manager = GameObject.FindGameObjectWithTag ("GameManager");
		
		if (spawnCharacter) {
			GameObject body = GameObject.FindGameObjectWithTag ("Player");
			// Passing true keeps the prefab's world position and rotation while parenting it under
			// the Player body.
			GameObject character = Instantiate (characters [0], body.transform, true);
			playerAnimator = character.GetComponent<Animator> ();

			GameObject trailObject = GameObject.FindGameObjectWithTag ("Trail");
			trailRenderer = trailObject.GetComponent<LineRenderer> ();
		}
	}

	// Use this for initialization
	void Start () {
		pitchValue = 1;
		noteMoveSpeed = startNoteMoveSpeed;

		scoreLabel = GameObject.Find ("ScoreLabel");
		highScoreLabel = GameObject.Find ("HighScoreLabel");

		// Orthographic sorting orders transparent sprites by depth along the view direction rather
		// than by distance from the camera.
		for (int i=0; i<sceneCamera.Length; i++) {
			sceneCamera [i].transparencySortMode = TransparencySortMode.Orthographic;
		}

		Screen.orientation = ScreenOrientation.Portrait;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		movementLayerAnimator = movementLayer.GetComponent<Animator> ();

		currentGroove = 0;

		for (int i=0; i<hasTriggered.Length; i++) {
			hasTriggered [i] = false;
		}

		scoreText = scoreLabel.GetComponent<TextMesh> ();
		scoreText.text = "0";
		highScoreText = highScoreLabel.GetComponent<TextMesh> ();
		highScoreText.text = "0";
		midiSeqKaraokeScript = GameObject.FindGameObjectWithTag ("MIDIUnifiedKaraoke").GetComponent<MidiSeqKaraokeScript> ();

		if (manager != null) {
			GameManagerScript managerScript = manager.GetComponent<GameManagerScript> ();
			// PlayerPrefs key built from song and melody numbers; it must match the key text used
			// when the score is stored, character for character. GetInt returns 0 when the key is
			// absent.
			string levelName = "HighScore Level: " + managerScript.songSelection + "Melody: " + managerScript.melodySelection;

			highScoreText = highScoreLabel.GetComponent<TextMesh> ();
			int newHighScoreNumber = PlayerPrefs.GetInt (levelName); 
			// Flat table index of melodySelection - 1 + songSelection * 2. For example, song 1
			// with melody 2 gives 2 - 1 + 2 = 3. The label shows whichever is larger, the stored
			// score or this target.
			int highScoreToBeat = managerScript.scoreToBeat [managerScript.melodySelection - 1 + (managerScript.songSelection * 2)];
			if (newHighScoreNumber > highScoreToBeat) {
				highScoreText.text = newHighScoreNumber.ToString ();
			} else {
				highScoreText.text = highScoreToBeat.ToString ();
			}
			// Gives a cycle of three values. Song 0 gives 5 * 3 + 28 = 43, song 1 gives 5 * 6 + 28
			// = 58, song 2 gives 73, and song 3 wraps back to 43.
			midiSeqKaraokeScript.badnoteLimiter = 5f * ((managerScript.songSelection % 3 + 1) * 3f) + 28f;
		}

		// Runs before the needle start is read, so the position it caches comes after any layout
		// move.
		adaptLayoutToScreenSize ();

		needleStartX = grooveNeedle.transform.localPosition.x;
		needleStep = 0.06666667f;
		currentNeedleOffset = -needleStep * 15.0f;


	}

	/// <summary>
	/// Chooses the play width, player size and note scale from the aspect ratio, then pushes the
	/// limits into the sequencer, the tilt script and the top collider. Screen.width is assigned to
	/// a float first, so the ratio uses float division.
	/// </summary>
	void adaptLayoutToScreenSize(){
		float width =  Screen.width;
		float height = Screen.height;
		boundariesX [0] = -4;
		boundariesX [1] = 4;

		GameObject unifiedMidi = GameObject.FindWithTag("MIDIUnifiedKaraoke");
		MidiSeqKaraokeScript unifiedMidiScript = unifiedMidi.GetComponent<MidiSeqKaraokeScript>();
		GameObject player = GameObject.FindWithTag ("Player");
		TiltScript playerScript = player.GetComponent<TiltScript> ();
		float playerSize = 0.1f;

		// Narrow screens below 0.65 (for example 9/16 = 0.5625) get limits of ±2.5, a player
		// factor of 0.15 and notes at 0.8 scale. Ratios from 0.65 up to 0.74 get ±3.25, 0.125 and
		// 0.9. Anything wider keeps ±4 and 0.1, and leaves both note multipliers as they were.
		if (width/height < 0.65) {
			boundariesX [0] = -2.5f;
			boundariesX [1] = 2.5f;

			GameObject grooveMeterObject = GameObject.Find ("groovemeter");
			grooveMeterObject.transform.position = new Vector3 (-1.5035f, 6.793f, 1.1051f);
			grooveMeterObject.transform.localScale = new Vector3 (0.8250904f, 0.8250904f, 0.8250904f);

			GameObject scoreplane = GameObject.Find ("ScorePlane");
			scoreplane.transform.position = new Vector3 (2.46f, 6.788f, 1.2272f);
			scoreplane.transform.localScale = new Vector3 (0.2327894f, 0.009993381f, 0.2519173f);

			playerSize = 0.15f;

			unifiedMidiScript.noteLocalScaleMultiplier = 0.8f;
			noteScaleMultiplier = unifiedMidiScript.noteLocalScaleMultiplier;
		} else if (width/height < 0.74) {
			boundariesX [0] = -3.25f;
			boundariesX [1] = 3.25f;

			GameObject grooveMeterObject = GameObject.Find ("groovemeter");
			grooveMeterObject.transform.position = new Vector3 (-2.0918f, 6.747f, 1.104f);
			grooveMeterObject.transform.localScale = new Vector3 (0.8978075f, 0.8978075f, 0.8978075f);

			GameObject scoreplane = GameObject.Find ("ScorePlane");
			scoreplane.transform.position = new Vector3 (2.77f, 6.73f, 1.23f);
			scoreplane.transform.localScale = new Vector3 (0.2491758f, 0.01069683f, 0.2696502f);

			playerSize = 0.125f;

			unifiedMidiScript.noteLocalScaleMultiplier = 0.9f;
			noteScaleMultiplier = unifiedMidiScript.noteLocalScaleMultiplier;
		}

		unifiedMidiScript.minScreenX = boundariesX [0];
		unifiedMidiScript.maxScreenX = boundariesX [1];


		playerScript.minScreenX = boundariesX[0];
		playerScript.maxScreenX = boundariesX[1];
		// Player scale is the right limit times the factor: 2.5 * 0.15 = 0.375, 3.25 * 0.125 =
		// 0.40625, or 4 * 0.1 = 0.4.
		player.transform.localScale = new Vector3(boundariesX[1] * playerSize, boundariesX[1] * playerSize, boundariesX[1] * playerSize);
		playerScript.playerHalfXSize = player.transform.localScale.x / 2;
		GameObject topCollider = GameObject.FindWithTag("TopCollider");
		ColliderPlaysNotes colliderScript = topCollider.GetComponent<ColliderPlaysNotes>();
		// Called last, after the limits and the player scale are both set.
		colliderScript.setColliderPositionAndSize ();
	}
	// Update is called once per frame
	void Update () {
		drawNeedle ();


	}

	void FixedUpdate(){
		//if allnotes should respawn with shield for some time
		if ((spawnAllNotesWithShieldStartTime + spawnAllNotesWithShieldDuration) < Time.time &&  spawnAllNotesWithShield){
			spawnAllNotesWithShield = false;
		}
	}
	/// <summary>
	/// Scales the movement animation so that its length minus 5 seconds spans the whole music clip.
	/// A 110.7 s state truncates to 110, and with a 210 s clip the speed is 105 / 210 = 0.5. The
	/// power-ups reuse movementLayerLength, so before this runs they use the default of 110.
	/// </summary>
	public void setMovementAnimationLayerSpeed(){
		MidiSeqKaraokeScript midiKaraokeScript = midiUnifiedKaraoke.GetComponent<MidiSeqKaraokeScript>();
		movementLayerLength = (int)movementLayerAnimator.GetCurrentAnimatorStateInfo (0).length;
		movementLayerAnimator.speed = (movementLayerLength-5) / midiKaraokeScript.musicClip.length;
	}

	/// <summary>
	/// Fires at most one combo band per call. Band i covers comboLevels[i] up to comboLevels[i+1],
	/// and the last band is open-ended. Each band shows its text only once until resetTriggers runs
	/// on a miss. With levels {5,10,20,40} and a combo of 12, band 1 fires. A combo that skips past
	/// a band never shows that band. comboLevels needs at least four ascending entries and
	/// comboTexts at least four.
	/// </summary>
	void CheckForCombos(){
		if (comboLevels [0] <= currentCombo && currentCombo < comboLevels [1] && hasTriggered[0] == false) {
			DisplayComboRank(0);
			hasTriggered[0] = true;
			playerAnimator.SetTrigger ("good");
			StartCoroutine (playExtraAudioAfterTime(audioSuperGoodNoteSound, 0.1f));
		} else if (comboLevels [1] <= currentCombo && currentCombo < comboLevels [2] && hasTriggered[1] == false) {
			DisplayComboRank(1);
			hasTriggered[1] = true;
			playerAnimator.SetTrigger ("good");
			StartCoroutine (playExtraAudioAfterTime(audioSuperGoodNoteSound, 0.1f));
		} else if (comboLevels [2] <= currentCombo && currentCombo < comboLevels [3] && hasTriggered[2] == false) {
			DisplayComboRank(2);
			hasTriggered[2] = true;
			playerAnimator.SetTrigger ("good");
			StartCoroutine (playExtraAudioAfterTime(audioSuperGoodNoteSound, 0.1f));
		} else if (comboLevels [3] <= currentCombo && hasTriggered[3] == false) {
			DisplayComboRank(3);
			hasTriggered [3] = true;
			playerAnimator.SetTrigger ("good");
			StartCoroutine (playExtraAudioAfterTime(audioSuperGoodNoteSound, 0.1f));
		} else if (currentCombo <= comboLevels [0]) {//the lowest level has been reached
			//do nothing
		}
		drawNeedle ();
	}
	/// <summary>
	/// Handles a hit. It checks combo bands, plays the hit animation (plus the solo variant during
	/// solo), updates the groove, shows currentScore and then refreshes the meter circles.
	/// </summary>
	public void AddScore(){
		CheckForCombos ();
		playerAnimator.SetTrigger ("good");
		if (soloModeIsActive) {
			playerAnimator.SetTrigger ("solohit");
		}


		updateGroove (true, false);
		scoreText.text = currentScore.ToString ();

		// The high-score check runs after the score text is refreshed, so a hit that beats the
		// record updates both labels in the same call.
		checkAndUpdateHighScore ();

		updateGrooveMeterCircles ();
	}
	/// <summary>
	/// Handles a miss or a bad note. With playSound false, only the groove and the display change.
	/// A bad note plays its sound without the "bad" animation trigger, while a plain miss plays
	/// both. All sounds share one AudioSource, so a new clip cuts off the one playing.
	/// </summary>
	public void LowerScore(bool badNoteHit, bool playSound){
		AudioSource audio = gameObject.GetComponent<AudioSource> ();

		if (badNoteHit && playSound) {
			audio.clip = audioBadNoteSound;
			audio.volume = 1 * monsterNoisesVolume;
			audio.Play ();
		} else if (playSound){
			audio.clip = audioMissNoteSound;
			audio.volume = 1 * monsterNoisesVolume;
			playerAnimator.SetTrigger ("bad");
			audio.Play ();
		} 
		updateGroove (false, badNoteHit);
		scoreText.text = currentScore.ToString ();
		updateGrooveMeterCircles ();

	}

	/// <summary>
	/// Removal uses a second list because changing midiGameObjects inside its own foreach would
	/// throw. Null entries are collected too, so destroyed notes are pruned from the list in the
	/// same pass.
	/// </summary>
	void destroyAllSoloNotes(){
		List<GameObject> notesToBeRemoved = new List<GameObject>();
		foreach (GameObject go in midiSeqKaraokeScript.midiGameObjects) {
			if (go != null) {
				midiNoteObject midiNoteObjectScript = go.GetComponent<midiNoteObject> ();
				if (midiNoteObjectScript.soloNote) { //is it a solo note?
					addParticleToGameObject (go);
					notesToBeRemoved.Add (go);
				}
			} else {
				notesToBeRemoved.Add (go);
			}
		}
		foreach (GameObject go in notesToBeRemoved) {
			midiSeqKaraokeScript.midiGameObjects.Remove (go);
			Destroy (go);
		}

	}

	/// <summary>
	/// Spawns a burst at the note's x and y with z fixed at 1.0, tinted with the note sprite's
	/// current color. Reading renderer.material gives this particle its own material copy. The
	/// burst object is destroyed after 2 seconds.
	/// </summary>
	void addParticleToGameObject(GameObject go){
		midiNoteObject mnoScript = (midiNoteObject)go.GetComponent(typeof(midiNoteObject));
		GameObject newParticleGO = Instantiate(NoteHitParticle, new Vector3(go.transform.position.x, go.transform.position.y,1.0f), go.transform.rotation);

		SpriteRenderer mnoSpriteRenderer = mnoScript.NoteSprite.GetComponent<SpriteRenderer>();

		Color noteColor = mnoSpriteRenderer.color;
		ParticleSystem particleSystem = newParticleGO.GetComponent<ParticleSystem>();
		Renderer renderer = newParticleGO.GetComponent<Renderer>();
		renderer.material.color = noteColor;
		particleSystem.Play ();

		Destroy (newParticleGO, 2.0f);

	}

	/// <summary>
	/// The high-score label is the only store being compared, parsed back from its text each call.
	/// This works because every write to it in this class comes from an int. The hat animation
	/// plays only on the first call that beats the record, and only for scene numbers 1 to 3.
	/// </summary>
	public void checkAndUpdateHighScore(){
		if (currentScore > int.Parse (highScoreText.text)) {
			highScoreText.text = currentScore.ToString ();
			if (!newHighScoreSet) {
				newHighScoreSet = true;
				GameObject hatObject = GameObject.FindGameObjectWithTag ("Hat");
				hatObject.SetActive (true);
				Animator hatAnimation = hatObject.GetComponent<Animator> ();
				if (sceneNumber == 1) {
					hatAnimation.Play ("character_dadi_hat2_animation");
				} else if (sceneNumber == 2) {
					hatAnimation.Play ("character_dadi_hat1_animation");
				} else if (sceneNumber == 3) {
					hatAnimation.Play ("character_dadi_hat3_animation");
				}
			}
		}
	}
	/// <summary>
	/// Spawns a copy of the combo text object at that object's own position and rotation.
	/// </summary>
	void DisplayComboRank(int comboLevel){
		Instantiate (comboTexts [comboLevel], comboTexts [comboLevel].transform.position, comboTexts [comboLevel].transform.rotation);
	}

	void resetTriggers(){
		hasTriggered [0] = false;
		hasTriggered [1] = false;
		hasTriggered [2] = false;
		hasTriggered [3] = false;
	
	}

	/// <summary>
	/// Lerp with a factor of deltaTime * speed closes a fixed share of the remaining gap each
	/// frame. At 60 fps and a speed of 1, that is about 1.7 percent per frame, so the needle eases
	/// toward its target rather than snapping.
	/// </summary>
	void drawNeedle(){
		Vector3 tempVector = new Vector3 (needleStartX + currentNeedleOffset, grooveNeedle.transform.localPosition.y, grooveNeedle.transform.localPosition.z);
		grooveNeedle.transform.localPosition = Vector3.Lerp (grooveNeedle.transform.localPosition, tempVector, Time.deltaTime * grooveNeedleSpeed);
	}
	/// <summary>
	/// direction true means a hit. A hit acts only when currentGroove is at or beyond either end of
	/// the meter; inside that range it leaves both currentGroove and the needle unchanged. At or
	/// past the top it clamps to the circle count, then starts solo or counts a solo hit. At 0 or
	/// below it calls endSolo(false), which outside solo only resets the needle and schedules the
	/// normal trail.
	/// </summary>
	void updateGroove(bool direction, bool badNoteHit){
		if (direction) {
			if (currentGroove >= grooveMeterCircles.Length) {
				currentGroove = grooveMeterCircles.Length;
				if (soloModeIsActive == false) {
					startSolo ();
					playerAnimator.SetTrigger ("entersolo");

				} else {
					soloNoteHit++;
				}
			} else if (currentGroove <= 0) {
				currentGroove = 0;
				endSolo (false);
			}
		} else {
			// Any miss breaks the combo and re-arms all combo texts.
			currentCombo = 0;
			resetTriggers ();
			// The penalty is 50 for a bad note, 10 in solo and 5 otherwise. For example, 20
			// becomes 15, and the offset becomes 15 * 1/15 - 1 = 0. A drop to zero or below ends
			// solo, as a bad ending if solo was active. The offset then lands at -1, the same
			// resting point endSolo sets.
			if (currentGroove > 0) {
				if (badNoteHit) {
					currentGroove = currentGroove - 50;
				} else if(soloModeIsActive) {
					currentGroove = currentGroove - 10;
				} else {
					currentGroove = currentGroove - 5;
				}

				StartCoroutine (shakeGrooveMeter ());
				if (currentGroove <= 0) {
					currentGroove = 0;
					if (soloModeIsActive == true) {
						
						endSolo (true);
					} else {
						endSolo (false);
					}

					currentGroove = 0;
				}
				currentNeedleOffset = needleStep * currentGroove - 1;
			}
		}

	}
	/// <summary>
	/// Each circle below currentGroove is lit. In solo, the lit circles cycle through five colors,
	/// so circle 6 takes 6 % 5 = 1, which is grooveColor2. Outside solo they all use the note
	/// color. Every other circle gets the missing color.
	/// </summary>
	void updateGrooveMeterCircles(){
		int i = 0;
		foreach (GameObject go in grooveMeterCircles) {
			if (soloModeIsActive && i<currentGroove) {
				Color[] grooveColors = new Color[]{ grooveColor, grooveColor2, grooveColor3, grooveColor4, grooveSoloColor };
				go.GetComponent<SpriteRenderer> ().color = grooveColors [i % grooveColors.Length];
			} else if (i < currentGroove && currentGroove > 0) {
				go.GetComponent<SpriteRenderer> ().color = grooveNoteColor;
			} else {
				go.GetComponent<SpriteRenderer> ().color = grooveMissingColor;
			}
			++i;
		}
	}

	/// <summary>
	/// Does nothing if solo is already on or a two-player game is running. soloTransition stays
	/// true until the trail coroutine swaps in material 1 after midiOffsetToMusic seconds, so the
	/// visual change lines up with the delay between MIDI and music.
	/// </summary>
	public void startSolo(){
		if (!soloModeIsActive && !twoPlayerGameActive) {
			playerAnimator.SetTrigger ("good");
			MidiSeqKaraokeScript midiKaraokeScript = midiUnifiedKaraoke.GetComponent<MidiSeqKaraokeScript>();
			midiKaraokeScript.charInstrNumber = 2;

			soloModeIsActive = true;
			midiKaraokeScript.soloTransition=true;
			midiKaraokeScript.soloModeIsActive = soloModeIsActive;

			StartCoroutine(playExtraAudioAfterTime(audioSoloStart, 0.1f));
			StartCoroutine (activateTrailMatNrAfterTime (1, midiKaraokeScript.midiOffsetToMusic));
			StartCoroutine (shakeGrooveMeter ());

			//Start Particle:
			GameObject grooveMeterSoloParticle = GameObject.FindGameObjectWithTag ("GrooveParticle");
			ParticleSystem grooveMeterSoloParticleSystem = grooveMeterSoloParticle.GetComponent<ParticleSystem> ();
			// Clear before Play restarts the burst from empty even if an earlier one is still
			// alive.
			grooveMeterSoloParticleSystem.Clear ();
			grooveMeterSoloParticleSystem.Play ();
		}
	}

	/// <summary>
	/// Moves the meter's parent up and down by 0.04 four times, 0.04 s apart (about 0.32 s in all).
	/// Each up is paired with a down, so a single run ends where it started.
	/// </summary>
	IEnumerator shakeGrooveMeter(){
		yield return new WaitForSeconds (0.04f);
		grooveMeterCircles [0].transform.parent.localPosition = new Vector3 (grooveMeterCircles [0].transform.parent.localPosition.x, grooveMeterCircles [0].transform.parent.localPosition.y + 0.04f, grooveMeterCircles [0].transform.parent.localPosition.z);
		yield return new WaitForSeconds (0.04f);
		grooveMeterCircles [0].transform.parent.localPosition = new Vector3 (grooveMeterCircles [0].transform.parent.localPosition.x, grooveMeterCircles [0].transform.parent.localPosition.y - 0.04f, grooveMeterCircles [0].transform.parent.localPosition.z);
		yield return new WaitForSeconds (0.04f);
		grooveMeterCircles [0].transform.parent.localPosition = new Vector3 (grooveMeterCircles [0].transform.parent.localPosition.x, grooveMeterCircles [0].transform.parent.localPosition.y + 0.04f, grooveMeterCircles [0].transform.parent.localPosition.z);
		yield return new WaitForSeconds (0.04f);
		grooveMeterCircles [0].transform.parent.localPosition = new Vector3 (grooveMeterCircles [0].transform.parent.localPosition.x, grooveMeterCircles [0].transform.parent.localPosition.y - 0.04f, grooveMeterCircles [0].transform.parent.localPosition.z);
		yield return new WaitForSeconds (0.04f);
		grooveMeterCircles [0].transform.parent.localPosition = new Vector3 (grooveMeterCircles [0].transform.parent.localPosition.x, grooveMeterCircles [0].transform.parent.localPosition.y + 0.04f, grooveMeterCircles [0].transform.parent.localPosition.z);
		yield return new WaitForSeconds (0.04f);
		grooveMeterCircles [0].transform.parent.localPosition = new Vector3 (grooveMeterCircles [0].transform.parent.localPosition.x, grooveMeterCircles [0].transform.parent.localPosition.y - 0.04f, grooveMeterCircles [0].transform.parent.localPosition.z);
		yield return new WaitForSeconds (0.04f);
		grooveMeterCircles [0].transform.parent.localPosition = new Vector3 (grooveMeterCircles [0].transform.parent.localPosition.x, grooveMeterCircles [0].transform.parent.localPosition.y + 0.04f, grooveMeterCircles [0].transform.parent.localPosition.z);
		yield return new WaitForSeconds (0.04f);
		grooveMeterCircles [0].transform.parent.localPosition = new Vector3 (grooveMeterCircles [0].transform.parent.localPosition.x, grooveMeterCircles [0].transform.parent.localPosition.y - 0.04f, grooveMeterCircles [0].transform.parent.localPosition.z);
	}

	/// <summary>
	/// Also ends the solo transition. Both startSolo and endSolo rely on this to clear
	/// soloTransition after the MIDI offset.
	/// </summary>
	IEnumerator activateTrailMatNrAfterTime(int trailMatNr, float time){
		yield return new WaitForSeconds (time);
		trailRenderer.sharedMaterial = trailMaterials [trailMatNr];
		midiSeqKaraokeScript.soloTransition = false;
	}
	/// <summary>
	/// Always sends the needle back to its -1 resting offset. If solo was active, it restores
	/// instrument 3 for melody 2 and 1 otherwise (or 1 with no GameManager), then plays the exit
	/// animation and end sound after 2 s.
	/// </summary>
	public void endSolo (bool badEnding){
		currentNeedleOffset = -needleStep * 15.0f;
		
		if (soloModeIsActive) {
			MidiSeqKaraokeScript midiKaraokeScript = midiUnifiedKaraoke.GetComponent<MidiSeqKaraokeScript>();
			if (manager != null) {
				GameManagerScript managerScript = (GameManagerScript)manager.GetComponent (typeof(GameManagerScript));
				if (managerScript.melodySelection == 2) {
					midiKaraokeScript.charInstrNumber = 3;
				} else {
					midiKaraokeScript.charInstrNumber = 1;
				}
			} else {
				midiKaraokeScript.charInstrNumber = 1;
			}
			soloModeIsActive = false;
			midiKaraokeScript.soloModeIsActive = soloModeIsActive;

			Invoke ("stopSoloAnimation", 2.0f);
			StartCoroutine(playExtraAudioAfterTime(audioSoloEnd, 2.0f));

		}
		// A bad ending blows up every remaining solo note, plays the explosion at 0.75 volume,
		// resets the trail at once and mutes the solo and vocal tracks. A clean ending only zeroes
		// the solo hit count.
		if (badEnding) {

				
			destroyAllSoloNotes ();

			AudioSource audio = gameObject.GetComponent<AudioSource> ();
			audio.volume = 0.75f;
			audio.clip = audioExplosion;
			audio.Play ();

			trailRenderer.sharedMaterial = trailMaterials [0];
			playerAnimator.SetTrigger ("bad");
			midiSeqKaraokeScript.audioSolo.volume = 0;
			midiSeqKaraokeScript.audioVocals.volume = 0;
		} else {
			soloNoteHit = 0;
		}

		// Runs in every case, so trail material 0 and a cleared soloTransition follow after the
		// MIDI offset, even when the trail was already reset above.
		StartCoroutine (activateTrailMatNrAfterTime (0, midiSeqKaraokeScript.midiOffsetToMusic));


	}

	void stopSoloAnimation(){
		playerAnimator.SetTrigger ("exitsolo");
	}

	/// <summary>
	/// Public entry point so other objects can schedule a delayed sound through this object's
	/// coroutines.
	/// </summary>
	public void playExtraAudioAfterTimeUsingCoroutine(AudioClip audioClip, float time){
		StartCoroutine (playExtraAudioAfterTime(audioClip, time));
	}
	/// <summary>
	/// Uses the same AudioSource as the hit and miss sounds, so whichever clip starts last is the
	/// one heard.
	/// </summary>
	IEnumerator playExtraAudioAfterTime(AudioClip audioClip, float time)
	{
		yield return new WaitForSeconds(time);
		AudioSource audio = gameObject.GetComponent<AudioSource> ();
		audio.volume = 1 * monsterNoisesVolume;
		audio.clip = audioClip;
		audio.Play ();
	}

	/// <summary>
	/// Only records the value in pitchValue.
	/// </summary>
	void changePitch(float newPitchValue){
		pitchValue = newPitchValue;
		
	}

	/// <summary>
	/// Slows notes, pitch and the movement layer to 0.85 for 8 seconds; a base speed of 4 becomes
	/// 3.4. Each call starts its own restore, and each restore sets the base values no matter which
	/// speed change is active at that moment.
	/// </summary>
	public void powerUpSlowDownSpeed(){
		//Play Music
		AudioSource audio = gameObject.GetComponent<AudioSource> ();
		audio.clip = audioSuperGoodNoteSound;
		audio.volume = 1 * monsterNoisesVolume;
		audio.Play ();

		activateSuperNoteEffect(2);
		changePitch (0.85f);
		noteMoveSpeed = startNoteMoveSpeed * 0.85f;
		movementLayerAnimator.speed =  (movementLayerLength-5) / midiSeqKaraokeScript.musicClip.length * 0.85f;
		StartCoroutine (speedPowerUpFinished (8.0f));
	}
	/// <summary>
	/// Same as the slow-down with a factor of 1.15, so a base speed of 4 becomes 4.6. It shows
	/// effect index 3 instead of 2.
	/// </summary>
	public void powerUpSpeedUp(){
		//Play Music
		AudioSource audio = gameObject.GetComponent<AudioSource> ();
		audio.clip = audioSuperGoodNoteSound;
		audio.volume = 1 * monsterNoisesVolume;
		audio.Play ();

		activateSuperNoteEffect(3);
		changePitch (1.15f);
		noteMoveSpeed = startNoteMoveSpeed * 1.15f;
		movementLayerAnimator.speed =  (movementLayerLength-5) / midiSeqKaraokeScript.musicClip.length * 1.15f;
		StartCoroutine (speedPowerUpFinished (8.0f));
	}
	/// <summary>
	/// Plays the sound and shows effect 1 only; no scale value is changed here.
	/// </summary>
	public void powerUpBiggerNotes(){
		//Play Music
		AudioSource audio = gameObject.GetComponent<AudioSource> ();
		audio.clip = audioSuperGoodNoteSound;
		audio.volume = 1 * monsterNoisesVolume;
		audio.Play ();

		activateSuperNoteEffect(1);
	}
	/// <summary>
	/// Bad notes grow to 1.3 for 8 seconds. The restore uses noteScaleMultiplier rather than 1, so
	/// on narrow screens they return to 0.8.
	/// </summary>
	public void powerUpBiggerBadNotes(){
		//Play Music
		AudioSource audio = gameObject.GetComponent<AudioSource> ();
		audio.clip = audioSuperGoodNoteSound;
		audio.volume = 1 * monsterNoisesVolume;
		audio.Play ();

		activateSuperNoteEffect(0);
		midiSeqKaraokeScript.badNoteLocalScaleMultiplier = 1.3f;
		pyranhasActive = true;
		StartCoroutine (badNoteSizePowerUpFinished (8.0f));

	}
	/// <summary>
	/// Only plays the bad power-up sound.
	/// </summary>
	public void powerUpsmallerNotes(){
		//Play Music
		AudioSource audio = gameObject.GetComponent<AudioSource> ();
		audio.clip = audioSuperBadNoteSound;
		audio.volume = 1 * monsterNoisesVolume;
		audio.Play ();

	}

	/// <summary>
	/// Runs once per scene because of the skullNoteHit guard. It plays the player's own
	/// AudioSource, hides the head, freezes the movement layer, flags every live note as stopped,
	/// stops the sequencer and stops whichever of the three tracks is playing.
	/// </summary>
	public void powerUpSkullNote(){
		if (!skullNoteHit) {
			GameObject player = GameObject.FindGameObjectWithTag ("Player");
			AudioSource source = player.GetComponent<AudioSource> ();
			source.Play ();
			skullNoteHit = true;

			GameObject playerHead = GameObject.FindGameObjectWithTag ("PlayerHead");
			playerHead.SetActive (false);

			movementLayer.GetComponent<Animator> ().StopPlayback ();
			movementLayer.GetComponent<Animator> ().enabled = false;
		
			MidiSeqKaraokeScript midiKaraokeScript = midiUnifiedKaraoke.GetComponent<MidiSeqKaraokeScript> ();
			foreach (GameObject midiNoteGO in midiKaraokeScript.midiGameObjects) {
				if (midiNoteGO != null) {
					midiNoteObject midiNoteObjectScript = midiNoteGO.GetComponent<midiNoteObject> ();
					midiNoteObjectScript.noteStopped = true;
				
				}
			}
			midiKaraokeScript.Stop ();
			if (midiKaraokeScript.audioVocals.isPlaying) {
				midiKaraokeScript.audioVocals.Stop ();
			}
			if (midiKaraokeScript.audioVocals2.isPlaying) {
				midiKaraokeScript.audioVocals2.Stop ();
			}
			if (midiKaraokeScript.audioSolo.isPlaying) {
				midiKaraokeScript.audioSolo.Stop ();
			}

		}

	}

	/// <summary>
	/// Waits, then asks the GameManager to load the selected scene; with no GameManager it does
	/// nothing.
	/// </summary>
	IEnumerator restartLevel(float afterTime){
		yield return new WaitForSeconds (afterTime);
		GameObject gameManager = GameObject.FindGameObjectWithTag ("GameManager");
		if (gameManager != null) {
			GameManagerScript gameManagerScript = gameManager.GetComponent<GameManagerScript> ();
			gameManagerScript.goToSelectedScene ();
		}
	}

	/// <summary>
	/// superNoteEffects needs at least four entries: 0 for bigger bad notes, 1 for bigger notes, 2
	/// for slow-down and 3 for speed-up.
	/// </summary>
	void activateSuperNoteEffect(int index){
		superNoteEffects [index].SetActive (true);
	}

	/// <summary>
	/// Calls setOriginalSize on every live note so the notes match the restored multiplier; null
	/// entries are skipped.
	/// </summary>
	void correctSizeOfNotes(){
		foreach (GameObject midiNote in midiSeqKaraokeScript.midiGameObjects) {
			if (midiNote != null) {
				midiNoteObject midiNoteScript = midiNote.GetComponent<midiNoteObject> ();
				midiNoteScript.setOriginalSize ();
				midiNote.transform.localScale = new Vector3 (midiNoteScript.transform.localScale.x, midiNoteScript.transform.localScale.y, midiNoteScript.transform.localScale.z);
			}
		}
	}
		

	IEnumerator speedPowerUpFinished(float time){
		yield return new WaitForSeconds (time);
		changePitch (1f);
		noteMoveSpeed = startNoteMoveSpeed;
		movementLayerAnimator.speed = (movementLayerLength-5) / midiSeqKaraokeScript.musicClip.length;
	}

	/// <summary>
	/// Restores the normal note multiplier and then resizes notes already on screen, in that order,
	/// so the resize sees the restored value.
	/// </summary>
	IEnumerator noteSizePowerUpFinished(float time){
		yield return new WaitForSeconds (time);
		midiSeqKaraokeScript.noteLocalScaleMultiplier = noteScaleMultiplier;
		correctSizeOfNotes ();
	}

	IEnumerator badNoteSizePowerUpFinished(float time){
		yield return new WaitForSeconds (time);
		midiSeqKaraokeScript.badNoteLocalScaleMultiplier = noteScaleMultiplier;
		pyranhasActive = false;
	}

	/// <summary>
	/// Copies the six run counters into UI Text objects found by name. A missing object name throws
	/// a NullReferenceException.
	/// </summary>
	public void endGameShowAllCollectedNotes(){
		GameObject.Find ("NotesText").GetComponent<Text>().text = noteCounter.ToString ();
		GameObject.Find ("SoloNotesText").GetComponent<Text>().text = soloNoteCounter.ToString ();
		GameObject.Find ("NotesMissText").GetComponent<Text>().text = missNoteCounter.ToString ();
		GameObject.Find ("SuperNotesText").GetComponent<Text>().text = superNoteCounter.ToString ();
		GameObject.Find ("BadNotesText").GetComponent<Text>().text = badNoteCounter.ToString ();
		GameObject.Find ("ShieldsText").GetComponent<Text>().text = shieldCounter.ToString ();
	}

	/// <summary>
	/// Calling again restarts the window from now with the new length; FixedUpdate clears the flag
	/// when it ends.
	/// </summary>
	public void startSpawningAllNotesWithShield(float forTime){
		spawnAllNotesWithShieldStartTime = Time.time;
		spawnAllNotesWithShieldDuration = forTime;
		spawnAllNotesWithShield = true;
	}

	/// <summary>
	/// Only sets the duration on the camera's CameraShake component; the shake itself happens in
	/// that component.
	/// </summary>
	public void shakeCamera(float time){
		mainCamera.GetComponent<CameraShake>().shakeDuration = time;
	}

}
