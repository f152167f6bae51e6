/*
 * Handles each object with a midiNoteObject that enters this trigger. The first one starts the
 * four music tracks at the point matching the karaoke clock. Arrivals are then dropped from the
 * spawned-note list and destroyed, and unplayed melody notes count as misses.
 * setColliderPositionAndSize sizes the box from the karaoke script's screen bounds.
 */
using UnityEngine;

/*
 * Trigger across the top of the play field: the first note that reaches it starts the music, good notes that reach it unplayed are missed
 */
public class ColliderPlaysNotes : MonoBehaviour
{
    public bool firstHitWasPlayer;
    private bool musicStarted;
    private MidiSeqKaraokeScript midiSeqKaraokeScript;
    private SceneManagerScript sceneM;

    void Awake()
    {
        midiSeqKaraokeScript = GameObject.FindGameObjectWithTag("MIDIUnifiedKaraoke").GetComponent<MidiSeqKaraokeScript>();
        sceneM = GameObject.FindGameObjectWithTag("SceneManager").GetComponent<SceneManagerScript>();
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        extraTriggerEnter2D(collision);
    }

    public void extraTriggerEnter2D(Collider2D collision)
    {
        midiNoteObject midiNoteObjectScript = collision.gameObject.GetComponent<midiNoteObject>();
        if (midiNoteObjectScript == null)
        {
            return;
        }
        if (!musicStarted)
        {
            musicStarted = true;
            // Example: a karaoke time of 3.0 with an offset of 2.5 seeks the tracks to 0.5 s; a
            // time below the offset is clamped to 0.
            float musicTime = Mathf.Max(0f, midiSeqKaraokeScript.time - midiSeqKaraokeScript.midiOffsetToMusic);
            foreach (AudioSource audio in new AudioSource[] { midiSeqKaraokeScript.audioMusic, midiSeqKaraokeScript.audioVocals, midiSeqKaraokeScript.audioVocals2, midiSeqKaraokeScript.audioSolo })
            {
                audio.Play();
                audio.time = musicTime;
            }
            sceneM.setMovementAnimationLayerSpeed();
        }
        // A set flag is spent on this arrival, which returns before the miss check and before
        // removal, so that object stays alive and stays in midiGameObjects.
        if (firstHitWasPlayer)
        {
            firstHitWasPlayer = false;
            return;
        }
        if (collision.gameObject.tag == "MidiObject" && !midiNoteObjectScript.notePlayed)
        {
            midiNoteObjectScript.noteMissed = true;
            sceneM.missNoteCounter += 1;
            sceneM.LowerScore(false, true);
        }
        midiSeqKaraokeScript.midiGameObjects.Remove(collision.gameObject);
        Destroy(collision.gameObject);
    }

    public void setColliderPositionAndSize()
    {
        BoxCollider2D box = GetComponent<BoxCollider2D>();
        float width = midiSeqKaraokeScript.maxScreenX - midiSeqKaraokeScript.minScreenX;
        float centreX = (midiSeqKaraokeScript.maxScreenX + midiSeqKaraokeScript.minScreenX) / 2;
        // Box size and offset are in local units, hence the division by scale; with bounds -4 and
        // 4 and a scale of 2 the width is (8 + 1) / 2 = 4.5, one unit wider than the spawn range.
        box.size = new Vector2((width + 1) / transform.localScale.x, box.size.y);
        box.offset = new Vector2((centreX - transform.position.x) / transform.localScale.x, box.offset.y);
    }
}
