/*
 * Holds one falling note's data (instrument, MIDI note number, volume, start and stop times). Each
 * physics step moves it up at the scene manager's noteMoveSpeed until noteStopped is set. Piranha
 * notes also zigzag within 1.5 units either side of originalPosition, and bad notes spin their
 * first child. Calling scaleUpToFullScreenSize(true) stops the note and starts easing
 * skullNoteGameObject to a fixed size and position. Update keeps calling it with false, which
 * carries the ease on once it has begun.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class midiNoteObject : MonoBehaviour
{
    public int instrument;
    public int midiNoteNumber;
    public int volume;
    public float startTime;
    public float stopTime;
    public GameObject NoteSprite;
    public bool badNote;
    public bool pyranha;
    public bool pyranhaDLeft;
    public bool notePlayed;
    public bool soloNote;
    public GameObject shield;
    GameObject sceneManager;
    SceneManagerScript sceneM;
    public bool noteMissed;
    public bool noteStopped;
    public float rotationSpeed = 100;
    bool scaleObjectToFullScreen;
    public GameObject skullNoteGameObject;
    private float lerpTime = 0.75f;
    private float currentLerpTime;
    public Vector3 originalSize = new Vector3(0, 0, 0);
    public Vector3 originalPosition = new Vector3(0, 0, 0);
    Vector3 scaleObjectToFullScreenStartPosition;
    // Use this for initialization
    void Start () {
        sceneManager = GameObject.FindGameObjectWithTag("SceneManager");
        sceneM = sceneManager.GetComponent<SceneManagerScript>();
        // Replaces the inspector value with a random integer speed from -150 to 149, so each bad
        // note spins its own way.
        rotationSpeed = UnityEngine.Random.Range(-150, 150);
    }
	
    void Update()
    {
        scaleUpToFullScreenSize(false);
    }
    void FixedUpdate () {
        if (!noteStopped)
        {
            transform.Translate(Vector3.up * Time.fixedDeltaTime * sceneM.noteMoveSpeed);
            if (pyranha)
            {
                // Moves right until x reaches original + 1.5, flips direction, then moves left
                // until original - 1.5, and repeats, at half the upward speed.
                if (originalPosition.x + 1.5f > transform.localPosition.x && pyranhaDLeft == false)
                {
                    transform.Translate(Vector3.right * Time.fixedDeltaTime * sceneM.noteMoveSpeed/2);
                }
                else if (originalPosition.x - 1.5f < transform.localPosition.x && pyranhaDLeft)
                {
                    transform.Translate(Vector3.left * Time.fixedDeltaTime * sceneM.noteMoveSpeed/2);
                } else if (pyranhaDLeft)
                {
                    pyranhaDLeft = false;
                }else
                {
                    pyranhaDLeft = true;
                }
            }

            if (badNote)
            {
                transform.GetChild(0).Rotate(Vector3.forward * Time.deltaTime * rotationSpeed);
            }
        }
    }

    public void checkAndRemoveIfCloseToAGameNoteObject(float minDistance, bool onlyCheckBadNotes)
    {
        StartCoroutine(lateCheckIfCloseToAGameNoteObject(0.2f, minDistance, onlyCheckBadNotes));
    }
    /// <summary>
    /// After 0.2 s, records the settled position as the zigzag centre. The note then destroys
    /// itself if any other listed note is within minDistance; when the flag is set, only bad notes
    /// count.
    /// </summary>
    IEnumerator lateCheckIfCloseToAGameNoteObject(float time, float minDistance, bool onlyCheckForBadNotes)
    {
        yield return new WaitForSeconds(time);
        MidiSeqKaraokeScript midiSeqKaraokeScript = GameObject.FindGameObjectWithTag("MIDIUnifiedKaraoke").GetComponent<MidiSeqKaraokeScript>();
        originalPosition = gameObject.transform.localPosition;
        foreach (GameObject go in midiSeqKaraokeScript.midiGameObjects)
        {
            if (go != null && go != gameObject)
            {
                if (onlyCheckForBadNotes && go.tag == "BadMidiNotes")
                {
                    float distance = Vector3.Distance(go.transform.position, gameObject.transform.position);
                    if (distance < minDistance)
                    {
                        Destroy(gameObject);
                    }
                }
                else if (!onlyCheckForBadNotes)
                {
                    float distance = Vector3.Distance(go.transform.position, gameObject.transform.position);
                    if (distance < minDistance)
                    {
                        Destroy(gameObject);
                    }

                }
            }

        }
    }

    public void setOriginalSize()
    {
        // A zero vector means "not set yet", so only the first call records the scale.
        if (originalSize == new Vector3(0, 0, 0))
        {
            originalSize = this.transform.localScale;
        }
    }
    public void initiateScalueUp()
    {
        StartCoroutine(scaleUpToFullScreenSizeAfterTime(0.1f));
    }

    IEnumerator scaleUpToFullScreenSizeAfterTime(float time)
    {
        yield return new WaitForSeconds(time);
        scaleUpToFullScreenSize(true);
    }
    public void scaleUpToFullScreenSize(bool startScaling)
    {
        // Starting records the start position; later calls only continue the ease. The note stays
        // stopped for good.
        if (startScaling || scaleObjectToFullScreen)
        {
            if (startScaling)
            {
                scaleObjectToFullScreenStartPosition = transform.position;
            }
            noteStopped = true;
            scaleObjectToFullScreen = true;
            // Uses its own 0.75 s clock, clamped so t stays at 1 once the ease is done.
            currentLerpTime += Time.deltaTime;
            if (currentLerpTime > lerpTime)
            {
                currentLerpTime = lerpTime;
            }

            float t = currentLerpTime / lerpTime;
            t = t * t * t * (t * (6f * t - 15f) + 10f);
            skullNoteGameObject.transform.localScale = Vector3.Lerp(originalSize, new Vector3(0.2885351f, 0.2885351f, 0.2885351f), t);
            skullNoteGameObject.transform.position = Vector3.Lerp(scaleObjectToFullScreenStartPosition, new Vector3(0, 1.46f, -6.4142f), t);
        }
    }
}
