/*
 * Handles the player touching falling note objects. Each trigger contact with a note-tagged object
 * runs noteHit. If the note belongs to this player's instrument, or is a bad or super note,
 * noteHit changes counters on the scene manager, can sound the note over MIDI, spawns particles
 * and floating numbers, applies a power-up chosen by the object's name, and then destroys the
 * note. Separately, Update calls updateSongTime every eleventh frame to keep the four audio tracks
 * in line with the karaoke sequencer's time. Resize power-ups set growPlayer or shrinkPlayer, and
 * eight seconds later a coroutine switches to normPlayer, which eases back to the scale recorded
 * in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ForieroEngine.MIDIUnified;

public class PlayerCollision : MonoBehaviour
{
    public int instrumentOffset;
    /// <summary>
    /// Only notes with this instrument number (plus solo, bad and super notes) are collected by
    /// this player; Start sets it to 3 for player 2 or for melody selection 2.
    /// </summary>
    public int characterPlaysInstrumentNr = 1;
    public int comboCount;
    public bool playMidiNotes;
    private SceneManagerScript sceneM;
    public GameObject comboText;
    private GameObject SceneManager;
    public GameObject trail;
    public GameObject NoteHitParticle;
    public GameObject soloHitParticle;
    public GameObject skullNote;
    private GameObject midiUnifiedKaraoke;
    private MidiSeqKaraokeScript midiSeqKaraokeScript;
    GameObject topCollider;
    ColliderPlaysNotes topColliderColliderPlaysNoteScript;
    /// <summary>
    /// Length in seconds of each resize ease; Update clamps currentLerpTime to it so the ease
    /// factor never passes 1.
    /// </summary>
    private float lerpTime = 0.75f;
    private float currentLerpTime;
    private bool growPlayer;
    private bool shrinkPlayer;
    private bool normPlayer;
    /// <summary>
    /// Rest scale, recorded in Start, that grow and shrink start from and that normalizing returns
    /// to.
    /// </summary>
    private Vector3 playerScale = new Vector3(0, 0, 0);
    /// <summary>
    /// Scale and position at the moment normalizing starts, used as the start point of the ease
    /// back.
    /// </summary>
    private Vector3 lastPlayerScale = new Vector3(0, 0, 0);
    private Vector3 lastPlayerPosition = new Vector3(0, 0, 0);
    private Vector3 originalPosition = new Vector3(0, 0, 0);
    public GameObject bubbleObject;
    private int updateCounter;
    // Use this for initialization
    void Start()
    {

        // Start needs objects tagged MIDIUnifiedKaraoke, SceneManager and TopCollider to exist,
        // because later calls use their components without null checks; the GameManager is
        // optional.
        midiUnifiedKaraoke = GameObject.FindGameObjectWithTag("MIDIUnifiedKaraoke");
        SceneManager = GameObject.FindGameObjectWithTag("SceneManager");
        sceneM = SceneManager.GetComponent<SceneManagerScript>();
        midiSeqKaraokeScript = midiUnifiedKaraoke.GetComponent<MidiSeqKaraokeScript>();

        GameObject gameManager = GameObject.FindGameObjectWithTag("GameManager");

        // Player 2 always collects instrument 3. Otherwise a GameManager with melodySelection 2
        // also selects 3. Failing both, the default of 1 stays.
        int playerNr = GetComponent<TiltScript>().playerNr;
        if (playerNr == 2) {
            characterPlaysInstrumentNr = 3;
        } else if( gameManager != null) { 
            GameManagerScript gameManagerScript = gameManager.GetComponent<GameManagerScript>();
            if (gameManagerScript.melodySelection == 2)
            {
                characterPlaysInstrumentNr = 3;
            }
        }

        topCollider = GameObject.FindWithTag("TopCollider");
        topColliderColliderPlaysNoteScript = topCollider.GetComponent<ColliderPlaysNotes>();

        // Recorded before any power-up can resize the player, so every ease is measured from the
        // true rest size and height.
        playerScale = this.transform.localScale;
        originalPosition = transform.localPosition;
    }

    // Update is called once per frame
    void Update()
    {
        // One clock shared by all three resize eases; every trigger resets it to one frame's delta
        // so the ease restarts.
        currentLerpTime += Time.deltaTime;
        if (currentLerpTime > lerpTime)
        {
            currentLerpTime = lerpTime;
        }

        if (Input.GetKeyDown(KeyCode.I))
        {
            instrumentOffset = instrumentOffset + 1;
        }


        // Resync runs with start time 0, which skips the offset nudge and only checks drift;
        // counter values 0 to 9 just count up, so the call lands on every eleventh frame.
        if(updateCounter >= 10)
        {
            updateSongTime(0);
            updateCounter = 0;
        } else
        {
            updateCounter++;
        }
        
        // Only one ease runs per frame, with grow first, then shrink, then norm; normalizePlayer
        // clears the grow and shrink flags when it starts norm.
        if (growPlayer)
        {
            growPlayerOverTime();
        }else if(shrinkPlayer)
        {
            shrinkPlayerOverTime();
        } else if (normPlayer)
        {
            normPlayerOverTime();
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        collisionTriggered(collision);
    }
    /// <summary>
    /// Stay also counts, so a note that is not accepted is checked again each frame it overlaps;
    /// accepted notes lose their collider at once.
    /// </summary>
    void OnTriggerStay2D(Collider2D collision)
    {
        collisionTriggered(collision);
    }

    void collisionTriggered(Collider2D collision)
    {
        if (collision.gameObject.tag == "MidiObject" || collision.gameObject.tag == "BadMidiNotes" || collision.gameObject.tag == "SuperMidiNotes")
        {
            
            // While the backing music is stopped, the contact is also passed to the top collider's
            // script, with firstHitWasPlayer set before the call.
            if (!midiSeqKaraokeScript.audioMusic.isPlaying)
            {
                topColliderColliderPlaysNoteScript.firstHitWasPlayer = true;
                topColliderColliderPlaysNoteScript.extraTriggerEnter2D(collision);
            }
            noteHit(collision.gameObject);
        }
    }

    IEnumerator noteHitDelay(float time, GameObject go)
    {
        yield return new WaitForSeconds(time);

        noteHit(go);
    }

    void noteHit(GameObject go)
    {
        midiNoteObject midiNoteObjectScript = (midiNoteObject)go.GetComponent(typeof(midiNoteObject));
        bool noDestroy = false;
        // Notes with instrument 2 match any player, because the local instrument is forced to 2
        // for them.
        int instrument = characterPlaysInstrumentNr;
        if (midiNoteObjectScript.instrument == 2)
        {
            instrument = 2;
        }

        // A note with another instrument and a normal tag falls through with no effect and stays
        // in play.
        if (instrument == midiNoteObjectScript.instrument || go.tag == "BadMidiNotes" || go.tag == "SuperMidiNotes")
        {
            // The note's start time drives the small offset correction in updateSongTime.
            updateSongTime(midiNoteObjectScript.startTime);
            
                sceneM.AddScore();
            if (playMidiNotes)
            {
                // Example: instrument 3 with an instrumentOffset of 1 plays on channel 4.
                int midiChannel = midiNoteObjectScript.instrument + instrumentOffset;
                ForieroEngine.MIDIUnified.MidiOut.NoteOn(midiNoteObjectScript.midiNoteNumber, midiNoteObjectScript.volume, midiChannel);
                // A negative length (stop before start) becomes a quarter second; a zero length
                // stays zero, so the note-off follows right away.
                float noteLength = midiNoteObjectScript.stopTime - midiNoteObjectScript.startTime;
                if(noteLength < 0)
                {
                    noteLength = 0.25f;
                }
               StartCoroutine(turnNoteOff(midiNoteObjectScript.midiNoteNumber, noteLength, midiChannel));
            }
            addParticleToGameObject(go);
            // The first check uses the tag. The following checks use the exact GameObject name to
            // pick a power-up. Ordinary notes then fall to the per-instrument branches.
            if (go.tag == "BadMidiNotes")
            {
                // A bad note mutes both vocal tracks and the solo track until a later good note
                // raises a volume again.
                sceneM.LowerScore(true, true);
                midiSeqKaraokeScript.audioVocals.volume = 0f;
                midiSeqKaraokeScript.audioSolo.volume = 0f;
                midiSeqKaraokeScript.audioVocals2.volume = 0f;
                sceneM.playerAnimator.SetTrigger("bad");
                spawnMinusNumber();
                sceneM.shakeCamera(0.75f);
            }
            else if (go.name == "superGoodNoteStarSpeedDown")
            {
                sceneM.powerUpSlowDownSpeed();
                sceneM.playerAnimator.SetTrigger("good");
                spawnSuperPlusNumberSlowDown();
                // Restarts the shared clock and starts growing; the coroutine begins easing back
                // to the rest size after 8 seconds.
                currentLerpTime = Time.deltaTime;
                growPlayer = true;
                StartCoroutine(normalizePlayer(8f));
            }
            else if (go.name == "superGoodNoteFireSpeedUp")
            {
                sceneM.powerUpSpeedUp();
                sceneM.playerAnimator.SetTrigger("good");
                spawnSuperPlusNumberFastForward();
                currentLerpTime = Time.deltaTime;
                shrinkPlayer = true;
                StartCoroutine(normalizePlayer(8f));
            }
            else if (go.name == "superGoodNoteDolphinBigPlayer")
            {
                sceneM.powerUpBiggerNotes();
                currentLerpTime = Time.deltaTime;
                growPlayer = true;
                StartCoroutine(normalizePlayer(8f));
                sceneM.playerAnimator.SetTrigger("good");
                spawnSuperPlusNumberFastForward();
            }
            else if (go.name == "superGoodNotePiranjaBigBadNotes")
            {
                sceneM.powerUpBiggerBadNotes();
                sceneM.playerAnimator.SetTrigger("good");
                spawnSuperPlusNumberFastForward();
            }
            else if (go.name == "superGoodNoteBubblesOnNotes")
            {
                foreach (GameObject midiNoteGameObject in midiSeqKaraokeScript.midiGameObjects)
                {

                }

                // Spawns ten bubbles at the note with a random sideways push from -125 to 124,
                // since the integer Range excludes its maximum; each bubble is destroyed after 5
                // seconds.
                int maxBubbles = 10;
                int bubbleCount = 0;
                sceneM.startSpawningAllNotesWithShield(5f);
                while(bubbleCount < maxBubbles)
                {
                    GameObject bubble = Instantiate(bubbleObject, go.transform.position, go.transform.rotation);
                    bubbleCount++;
                    int addForce = UnityEngine.Random.Range(0, 250) - 125;
                    bubble.GetComponent<Rigidbody2D>().AddForce(new Vector2(addForce, 0));
                    Destroy(bubble, 5f);
                }
           
            }
            else if (go.name == "superBadNoteSkullEndGame")
            {
                // Spawns a copy of the skull note at this note and starts its full-screen scale-up
                // before the scene manager applies the skull effect.
                GameObject midiObject = Instantiate(skullNote, go.transform.position, go.transform.rotation);
                midiNoteObject gameObjectMidiObjectScript = (midiNoteObject)midiObject.GetComponent(typeof(midiNoteObject));
                gameObjectMidiObjectScript.scaleUpToFullScreenSize(true);
                sceneM.powerUpSkullNote();
            }else if (midiNoteObjectScript.instrument == 1)
            {
                // A vocal note raises the first vocal track. In a single-player game it also mutes
                // the solo track, and it adds one to the note counter, combo, score and groove.
                midiSeqKaraokeScript.audioVocals.volume = 1f;
                if(!sceneM.twoPlayerGameActive) { midiSeqKaraokeScript.audioSolo.volume = 0f; }
                sceneM.noteCounter += 1;
                sceneM.currentCombo += 1;
                sceneM.currentScore += 1;
                sceneM.currentGroove += 1;
                sceneM.AddScore();
            }
            else if (midiNoteObjectScript.instrument == 2)
            {
                // A solo note adds two to the solo counter and the score, but lowers groove by
                // one. In single player it mutes the first vocal track.
                midiSeqKaraokeScript.audioSolo.volume = 1f;
                if (!sceneM.twoPlayerGameActive) { midiSeqKaraokeScript.audioVocals.volume = 0f; }
                sceneM.soloNoteCounter += 2;
                sceneM.currentCombo += 1;
                sceneM.currentScore += 2;
                sceneM.currentGroove-=1;
                sceneM.AddScore();
            } else if (midiNoteObjectScript.instrument == 3)
            {
                // In a two-player game, instrument 3 drives the second vocal track; otherwise it
                // uses the first vocal track.
                if (sceneM.twoPlayerGameActive)
                {
                    midiSeqKaraokeScript.audioVocals2.volume = 1f;
                }
                else
                {
                    midiSeqKaraokeScript.audioVocals.volume = 1f;
                }
                sceneM.noteCounter += 1;
                sceneM.currentCombo += 1;
                sceneM.currentScore += 1;
                sceneM.currentGroove += 1;
                sceneM.AddScore();
            }
            // Removing the collider first stops more trigger callbacks this frame. Removing the
            // note from the shared list keeps later scans from seeing it.
            midiNoteObjectScript.notePlayed = true;
            if (!noDestroy)
            {
                Destroy(go.GetComponent<BoxCollider2D>());
                midiSeqKaraokeScript.midiGameObjects.Remove(go);
                Destroy(go, 0.0f);
            }

        }

    }

    /// <summary>
    /// Solo notes get the solo particle. The effect is placed at the note's x and y with z fixed at
    /// 1.
    /// </summary>
    private void addParticleToGameObject(GameObject go)
    {
        midiNoteObject midiNoteObjectScript = (midiNoteObject)go.GetComponent(typeof(midiNoteObject));
        GameObject hitParticle;
        if (midiNoteObjectScript.soloNote)
        {
            hitParticle = soloHitParticle;
        } else
        {
            hitParticle = NoteHitParticle;
        }

            GameObject hitParticleObj = Instantiate(hitParticle, new Vector3(go.transform.position.x, go.transform.position.y, 1), go.transform.rotation);
        ParticleSystem particleSystem = hitParticleObj.GetComponent<ParticleSystem>();
        particleSystem.Play();
    }

    /// <summary>
    /// Moves the shared music offset 0.005 s toward how long the hit note has been live. Example:
    /// offset 2.000 and travel time 2.100 gives 2.005. Start time 0 skips this step.
    /// </summary>
    void updateSongTime(float noteStartTime)
    {
        float midiOffsetToMusic = midiSeqKaraokeScript.midiOffsetToMusic;
        if (noteStartTime > 0)
        {


            float noteTravelTime = Time.time - noteStartTime;
            if (noteTravelTime > midiOffsetToMusic)
            {
                midiOffsetToMusic+=0.005f;
                
            }
            else if (midiOffsetToMusic > noteTravelTime)
            {
                midiOffsetToMusic-=0.005f;
            }
        }

        midiSeqKaraokeScript.midiOffsetToMusic = midiOffsetToMusic;

        // Corrects only while the music plays and the MIDI sequence has not finished.
        if (midiSeqKaraokeScript.audioMusic.isPlaying && midiSeqKaraokeScript.midiFinished == false)
        {
            // Drift over half a second jumps all four tracks. Example: sequencer time 30, offset 2
            // and music time 27 give 29, which is below 29.5, so the tracks are set to 28.
            if (midiSeqKaraokeScript.audioMusic.time + midiOffsetToMusic < midiSeqKaraokeScript.time - 0.5f)
            {
                midiSeqKaraokeScript.audioMusic.time = midiSeqKaraokeScript.time - midiOffsetToMusic;
                midiSeqKaraokeScript.audioVocals.time = midiSeqKaraokeScript.time - midiOffsetToMusic;
                midiSeqKaraokeScript.audioVocals2.time = midiSeqKaraokeScript.time - midiOffsetToMusic;
                midiSeqKaraokeScript.audioSolo.time = midiSeqKaraokeScript.time - midiOffsetToMusic;
            }
            else if (midiSeqKaraokeScript.audioMusic.time + midiOffsetToMusic > midiSeqKaraokeScript.time + 0.5)
            {
                midiSeqKaraokeScript.audioMusic.time = midiSeqKaraokeScript.time - midiOffsetToMusic;
                midiSeqKaraokeScript.audioVocals.time = midiSeqKaraokeScript.time - midiOffsetToMusic;
                midiSeqKaraokeScript.audioVocals2.time = midiSeqKaraokeScript.time - midiOffsetToMusic;
                midiSeqKaraokeScript.audioSolo.time = midiSeqKaraokeScript.time - midiOffsetToMusic;
            }
            // Drift over 15 ms bends every track's pitch 0.0075 above or below pitchValue so the
            // audio catches up slowly; within that window the plain pitchValue is restored.
            if (midiSeqKaraokeScript.audioMusic.time + midiOffsetToMusic < midiSeqKaraokeScript.time - 0.015f)
            {
                midiSeqKaraokeScript.audioMusic.pitch = sceneM.pitchValue + 0.0075f;
                midiSeqKaraokeScript.audioVocals.pitch = sceneM.pitchValue + 0.0075f;
                midiSeqKaraokeScript.audioVocals2.pitch = sceneM.pitchValue + 0.0075f;

                midiSeqKaraokeScript.audioSolo.pitch = sceneM.pitchValue + 0.0075f;
            }
            else if (midiSeqKaraokeScript.audioMusic.time + midiOffsetToMusic > midiSeqKaraokeScript.time + 0.015)
            {
                midiSeqKaraokeScript.audioMusic.pitch = sceneM.pitchValue - 0.0075f;
                midiSeqKaraokeScript.audioVocals.pitch = sceneM.pitchValue - 0.0075f;
                midiSeqKaraokeScript.audioVocals2.pitch = sceneM.pitchValue - 0.0075f;

                midiSeqKaraokeScript.audioSolo.pitch = sceneM.pitchValue - 0.0075f;
            }
            else
            {
                midiSeqKaraokeScript.audioMusic.pitch = sceneM.pitchValue;
                midiSeqKaraokeScript.audioVocals.pitch = sceneM.pitchValue;
                midiSeqKaraokeScript.audioVocals2.pitch = sceneM.pitchValue;

                midiSeqKaraokeScript.audioSolo.pitch = sceneM.pitchValue;
            }
            // The sequencer's speed follows the same base pitch so both advance at one rate.
            midiSeqKaraokeScript.speed = sceneM.pitchValue;
        }
    }

    /// <summary>
    /// Sends the matching note-off on the same channel after the delay so the note doesn't hang.
    /// </summary>
    IEnumerator turnNoteOff(int noteNumber, float time, int instrumentChannel)
    {
        yield return new WaitForSeconds(time);

        ForieroEngine.MIDIUnified.MidiOut.NoteOff(noteNumber, instrumentChannel);
    }
    /// <summary>
    /// Mutes the first vocal track after the given delay.
    /// </summary>
    IEnumerator lowerVolumeAfter(float time)
    {
        yield return new WaitForSeconds(time);

        midiSeqKaraokeScript.audioVocals.volume = 0f;
    }
    /// <summary>
    /// Clamps a negative score back to zero before refreshing the display.
    /// </summary>
    void spawnPlusNumber()
    {
        GameObject plusNumber = Instantiate(sceneM.plusNumber, new Vector3(transform.position.x, transform.position.y, transform.position.z - 0.05f), transform.rotation);
        plusNumber.SetActive(true);
        if (sceneM.currentScore < 0)
        {
            sceneM.currentScore = 0;
        }
        sceneM.AddScore();
    }
    /// <summary>
    /// Adds 10 to score and superNoteCounter. If the score is still negative, the overshoot is
    /// subtracted, which adds it to the counter. Example: score -15 becomes -5, then 0, and the
    /// counter gains 15 in total.
    /// </summary>
    void spawnSuperPlusNumberFastForward()
    {
        GameObject plusNumber = Instantiate(sceneM.superPlusNumber, new Vector3(transform.position.x, transform.position.y, transform.position.z - 0.05f), transform.rotation);
        plusNumber.SetActive(true);
        sceneM.currentScore += 10;
        sceneM.superNoteCounter += 10;
        if (sceneM.currentScore < 0)
        {
            int negative = sceneM.currentScore;
            sceneM.superNoteCounter -= negative;
            sceneM.currentScore = 0;
        }
        sceneM.AddScore();
    }

    /// <summary>
    /// Same score rule as the fast-forward version, but the bonus goes to shieldCounter.
    /// </summary>
    void spawnSuperPlusNumberSlowDown()
    {
        GameObject plusNumber = Instantiate(sceneM.superPlusNumber, new Vector3(transform.position.x, transform.position.y, transform.position.z - 0.05f), transform.rotation);
        plusNumber.SetActive(true);
        sceneM.currentScore += 10;
        sceneM.shieldCounter += 10;
        if (sceneM.currentScore < 0)
        {
            int negative = sceneM.currentScore;
            sceneM.shieldCounter -= negative;
            sceneM.currentScore = 0;
        }
        sceneM.AddScore();
    }

    /// <summary>
    /// Takes 2 from score and badNoteCounter, then gives back any part that would push the score
    /// below zero. Example: score 1 becomes -1 and then 0, and badNoteCounter drops by 1 in net.
    /// </summary>
    void spawnMinusNumber()
    {
        GameObject minusNumber = Instantiate(sceneM.minusNumber, new Vector3(transform.position.x, transform.position.y, transform.position.z - 0.05f), transform.rotation);
        minusNumber.SetActive(true);
        sceneM.currentScore -= 2;
        sceneM.badNoteCounter -= 2;
        if (sceneM.currentScore < 0)
        {
            int negative = sceneM.currentScore;
            sceneM.badNoteCounter -= negative;
            sceneM.currentScore = 0;
        }
        sceneM.LowerScore(false, false);
    }
    /// <summary>
    /// Takes 10 from score and superNoteCounter, with the same clamp at zero.
    /// </summary>
    void spawnSuperMinusNumber()
    {
        GameObject minusNumber = Instantiate(sceneM.superMinusNumber, new Vector3(transform.position.x, transform.position.y, transform.position.z - 0.05f), transform.rotation);
        minusNumber.SetActive(true);
        sceneM.currentScore -= 10;
        sceneM.superNoteCounter -= 10;
        if (sceneM.currentScore < 0)
        {
            int negative = sceneM.currentScore;
            sceneM.superNoteCounter -= negative;
            sceneM.currentScore = 0;
        }
        sceneM.LowerScore(false, false);
    }

    /// <summary>
    /// Eases x and y from the rest scale to 1.5 times it with smootherstep; z is kept. Example:
    /// half the ease time gives t = 0.5 and a scale factor of 1.25.
    /// </summary>
    void growPlayerOverTime()
    {
        float t = currentLerpTime / lerpTime;
        // quint. easing in out - smootherstep           
        t = t * t * t * (t * (6f * t - 15f) + 10f);
        this.transform.localScale = Vector3.Lerp(new Vector3(playerScale.x, playerScale.y, playerScale.z), new Vector3(playerScale.x*1.5f, playerScale.y*1.5f, playerScale.z), t);
    }

    /// <summary>
    /// Eases to 0.7 times the rest scale and lowers local y by up to 0.4 from its original height,
    /// so the smaller player stays low.
    /// </summary>
    void shrinkPlayerOverTime()
    {

        float t = currentLerpTime / lerpTime;
        // quint. easing in out - smootherstep           
        t = t * t * t * (t * (6f * t - 15f) + 10f);
        this.transform.localScale = Vector3.Lerp(new Vector3(playerScale.x, playerScale.y, playerScale.z), new Vector3(playerScale.x * 0.7f, playerScale.y * 0.7f, playerScale.z), t);
        transform.localPosition = Vector3.Lerp(new Vector3(transform.localPosition.x, originalPosition.y, transform.localPosition.z), new Vector3(transform.localPosition.x, originalPosition.y - 0.4f, transform.localPosition.z), t);
    }
    /// <summary>
    /// After the delay, records the current scale and height as the start point, restarts the clock
    /// and hands Update over to normalizing.
    /// </summary>
    IEnumerator normalizePlayer(float timeDelay)
    {
        yield return new WaitForSeconds(timeDelay);
        lastPlayerScale = this.transform.localScale;
        lastPlayerPosition = transform.localPosition;
        currentLerpTime = Time.deltaTime;
        normPlayer = true;
        growPlayer = false;
        shrinkPlayer = false;
    }

    void normPlayerOverTime()
    {

        float t = currentLerpTime / lerpTime;
        // quint. easing in out - smootherstep           
        t = t * t * t * (t * (6f * t - 15f) + 10f);
        this.transform.localScale = Vector3.Lerp(new Vector3(lastPlayerScale.x, lastPlayerScale.y, lastPlayerScale.z), new Vector3(playerScale.x, playerScale.y, playerScale.z), t);
        transform.localPosition = Vector3.Lerp(new Vector3(transform.localPosition.x, lastPlayerPosition.y, transform.localPosition.z), new Vector3(transform.localPosition.x, originalPosition.y, transform.localPosition.z), t);
        // Lerp returns the exact end value at t = 1, so normalizing stops once the clamped clock
        // reaches lerpTime.
        if (this.transform.localScale == playerScale)
        {
            normPlayer = false;
        }
        
    }
}
