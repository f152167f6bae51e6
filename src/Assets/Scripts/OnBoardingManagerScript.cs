/*
 * Runs a tutorial as a chain of steps checked every frame. Each boolean flag marks one finished
 * step, and the else-if chain in Update only tests the first unfinished one, so steps complete
 * strictly in order. Finishing a step hides its prompt, shows the next prompt, plays the praise
 * animation and, for note steps, activates the notes the next step watches. Progress comes from
 * the player's x position, from notes being destroyed, from a bad note passing y 5, and from the
 * TapScript on eventSystem reporting a roll and its axis. The flags are never reset.
 */
using UnityEngine;

public class OnBoardingManagerScript : MonoBehaviour
{
    public GameObject tiltLeftObject;
    bool tiltLeft = false;
    public GameObject tiltRightObject;
    bool tiltRight = false;

    public GameObject catchNotesObject;
    bool catchNotes = false;
    public GameObject avoidBadNotesObject;
    bool avoidBadNotes = false;

    public GameObject swipeLeftObject;
    bool swipeLeft = false;
    public GameObject swipeRightObject;
    bool swipeRight = false;

    public GameObject tapShieldsObject;
    bool tapShields = false;

    public GameObject player;


    public GameObject flyByGoodJob;

    public GameObject[] midiNoteObjects;
    public GameObject[] badMidiNoteObjects;
    float midiNotesSpeed;
    public GameObject[] shieldedNotes;

    public GameObject eventSystem;

    // Start is called before the first frame update
    void Start()
    {
        // Only the first prompt is shown here; every later prompt is activated by Update as the
        // steps before it complete.
        tiltLeftObject.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        if (!tiltLeft)
        {
            // The tilt thresholds are symmetric: x of -1.6 passes this step, -1.4 does not, and
            // the next step needs 1.5 or more.
            if (player.transform.position.x <= -1.5f)
            {
                tiltLeft = true;
                tiltLeftObject.SetActive(false);
                playGoodJobAnimation();
                tiltRightObject.SetActive(true);
            }
        } else if (!tiltRight)
        {
            if (player.transform.position.x >= 1.5f)
            {
                tiltRight = true;
                tiltRightObject.SetActive(false);
                playGoodJobAnimation();

                catchNotesObject.SetActive(true);
                // Activates the good notes so the next step can wait for all of them to be
                // destroyed.
                moveNotes();
            }
        } else if (!catchNotes)
        {
            // Unity's == makes a destroyed object compare equal to null, so this counts destroyed
            // notes. The step ends only when the count reaches the array length, for example on
            // the third null of three notes. An empty array never ends it, because the loop body
            // never runs.
            int checkIfAllNotesDone = 0;
            foreach (var noteObject in midiNoteObjects)
            {
                if (noteObject == null)
                {
                    checkIfAllNotesDone++;
                    if (checkIfAllNotesDone == midiNoteObjects.Length)
                    {
                        catchNotes = true;
                        catchNotesObject.SetActive(false);
                        avoidBadNotesObject.SetActive(true);
                        playGoodJobAnimation();
                        moveBadNotes();
                    }
                } else
                {
                    if (noteObject.transform.position.y < 2.4f)
                    {
                        print("Missing fix");
                    }
                }
            }
        } else if (!avoidBadNotes)
        {
            // Unlike the good notes, the first bad note found destroyed or above y 5 ends the
            // step, and break keeps the transition from running more than once.
            foreach (var noteObject in badMidiNoteObjects)
            {
                if (noteObject == null)
                {
                    avoidBadNotes = true;
                    avoidBadNotesObject.SetActive(false);
                    tapShieldsObject.SetActive(true);
                    playGoodJobAnimation();

                    moveShieldedNotes();
                    break;
                } else
                {
                    if (noteObject.transform.position.y > 5)
                    {
                        avoidBadNotes = true;
                        avoidBadNotesObject.SetActive(false);
                        tapShieldsObject.SetActive(true);
                        playGoodJobAnimation();

                        moveShieldedNotes();
                        break;
                    }
                }
            }
        } else if (!tapShields)
        {
            // Same counting as the good notes: the step ends only once every shielded note has
            // been destroyed.
            int checkIfAllShieldsDone = 0;
            foreach (var noteObject in shieldedNotes)
            {
                if (noteObject == null)
                {
                    checkIfAllShieldsDone++;
                    if (checkIfAllShieldsDone == shieldedNotes.Length)
                    {
                        tapShields = true;
                        tapShieldsObject.SetActive(false);

                        swipeLeftObject.SetActive(true);
                        playGoodJobAnimation();
                    }
                }
                else
                {
                    if (noteObject.transform.position.y >= 1.8f && noteObject.GetComponent<midiNoteObject>().shield.activeSelf)
                    {
                        print("Missing fix");
                    }
                    else if (noteObject.transform.position.y >= 2.4f)
                    {
                        print("Missing fix");
                    }
                    else
                    {
                        print("Missing fix");
                    }
                }
            }
        } else if (!swipeLeft)
        {
            // TapScript's rollCharacter flag plus a rollAxis of Vector3.back completes the
            // swipe-left step; the next step needs Vector3.forward.
            if (eventSystem.GetComponent<TapScript>().rollCharacter)
            {
                if (eventSystem.GetComponent<TapScript>().rollAxis == Vector3.back)
                {
                    swipeLeft = true;
                    swipeLeftObject.SetActive(false);
                   
                    swipeRightObject.SetActive(true);
                    playGoodJobAnimation();
                }
            }
        } else if (!swipeRight)
        {
            if (eventSystem.GetComponent<TapScript>().rollCharacter)
            {
                if (eventSystem.GetComponent<TapScript>().rollAxis == Vector3.forward)
                {
                    swipeRight = true;
                    swipeRightObject.SetActive(false);

                    // This is the final step; no further prompt is activated.
                    playGoodJobAnimation();
                }
            }
        }
    }

    /// <summary>
    /// Deactivating and reactivating the object restarts its Animator, so repeated calls replay the
    /// animation from the start.
    /// </summary>
    void playGoodJobAnimation()
    {
        flyByGoodJob.SetActive(false);
        flyByGoodJob.SetActive(true);
        flyByGoodJob.GetComponent<Animator>().speed = 1;
        flyByGoodJob.GetComponent<Animator>().enabled = true;
    }

    /// <summary>
    /// This and the two methods below only activate the objects in their arrays.
    /// </summary>
    void moveNotes()
    {
        foreach (var noteObject in midiNoteObjects)
        {
            noteObject.SetActive(true);
      }
    }

    void moveBadNotes()
    {
        foreach (var noteObject in badMidiNoteObjects)
        {
            noteObject.SetActive(true);
        }
    }

    void moveShieldedNotes()
    {
        foreach (var noteObject in shieldedNotes)
        {
            noteObject.SetActive(true);
        }
    }
}
