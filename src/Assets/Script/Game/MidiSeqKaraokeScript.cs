/*
 * Turns the midiFile bytes into timed note spawns. Start parses them with NAudio into a
 * time-sorted list of note-ons that have a matching note-off, plus a sorted list of tempo changes.
 * Update then runs a song clock scaled by speed and spawns each note whose start, converted from
 * ticks to seconds, has been reached. Each spawned note is placed on x by pitch, tagged by kind
 * and added to midiGameObjects, which ColliderPlaysNotes removes notes from.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NAudio.Midi;
using UnityEngine;

/*
 * Reads the song's MIDI file and spawns its notes in time: channel 1 melody 1, 2 solo, 3 melody 2, 4 bad notes, 5 to 10 super notes
 */
public class MidiSeqKaraokeScript : MonoBehaviour
{
    public byte[] midiFile;
    public GameObject notePrefab;
    public GameObject badNotePrefab;
    public GameObject[] superNotePrefabs;

    public AudioSource audioMusic;
    public AudioSource audioVocals;
    public AudioSource audioVocals2;
    public AudioSource audioSolo;
    public AudioClip musicClip;
    public List<GameObject> midiGameObjects = new List<GameObject>();

    public float midiOffsetToMusic = 2.5f;
    public bool midiFinished;
    /// <summary>
    /// Song clock in seconds since Start, advanced by deltaTime times speed; ColliderPlaysNotes
    /// subtracts midiOffsetToMusic from it to seek the audio.
    /// </summary>
    public float time;
    public float speed = 1;
    /// <summary>
    /// Percent chance, 0 to 100, that a channel 4 note spawns; at 30, roughly three in ten appear.
    /// </summary>
    public float badnoteLimiter = 100;
    public float noteLocalScaleMultiplier = 1;
    public float badNoteLocalScaleMultiplier = 1;
    public float minScreenX = -4;
    public float maxScreenX = 4;
    public int charInstrNumber = 1;
    public bool soloTransition;
    public bool soloModeIsActive;

    private List<NoteOnEvent> notes = new List<NoteOnEvent>();
    private List<TempoEvent> tempos = new List<TempoEvent>();
    private int ticksPerQuarterNote;
    private int lowestNote;
    private int highestNote;
    private int nextNote;
    private bool playing;
    private SceneManagerScript sceneM;

    void Start()
    {
        sceneM = GameObject.FindGameObjectWithTag("SceneManager").GetComponent<SceneManagerScript>();
        GameObject gameManager = GameObject.FindGameObjectWithTag("GameManager");
        // Without a GameManager in the scene the melody stays on channel 1.
        if (gameManager != null && gameManager.GetComponent<GameManagerScript>().melodySelection == 2)
        {
            charInstrNumber = 3;
        }
        if (midiFile != null)
        {
            readMidiFile();
            playing = true;
        }
    }

    void Update()
    {
        if (!playing)
        {
            return;
        }
        time += Time.deltaTime * speed;
        // A loop, not an if, so all notes that fall due within one frame spawn in that frame.
        while (nextNote < notes.Count && ticksToSeconds(notes[nextNote].AbsoluteTime) <= time)
        {
            spawnNote(notes[nextNote]);
            nextNote++;
        }
        // True once every note has spawned, not once they have left the screen; with no notes it
        // is true on the first playing frame.
        midiFinished = nextNote >= notes.Count;
    }

    public void Stop()
    {
        playing = false;
        audioMusic.Stop();
    }

    void readMidiFile()
    {
        MidiFile file = new MidiFile(new MemoryStream(midiFile), false);
        ticksPerQuarterNote = file.DeltaTicksPerQuarterNote;
        foreach (IList<MidiEvent> track in file.Events)
        {
            tempos.AddRange(track.OfType<TempoEvent>());
            // Notes without a note-off are dropped, since spawnNote needs OffEvent for the note's
            // length.
            notes.AddRange(track.Where(MidiEvent.IsNoteOn).Cast<NoteOnEvent>().Where(note => note.OffEvent != null));
        }
        // Tempo changes from all tracks are merged and sorted because ticksToSeconds walks them in
        // order and stops at the first one at or past the target tick.
        tempos = tempos.OrderBy(tempo => tempo.AbsoluteTime).ToList();
        notes = notes.OrderBy(note => note.AbsoluteTime).ToList();
        if (notes.Count > 0)
        {
            lowestNote = notes.Min(note => note.NoteNumber);
            highestNote = notes.Max(note => note.NoteNumber);
        }
    }

    float ticksToSeconds(long ticks)
    {
        double seconds = 0;
        long lastTick = 0;
        // The MIDI default of 500000 microseconds per quarter note holds until the first tempo
        // change. With 480 ticks per quarter, tick 960 gives 1.0 s; a change to 250000 at tick 480
        // makes it 0.5 + 0.25 = 0.75 s.
        double microsecondsPerQuarterNote = 500000;
        foreach (TempoEvent tempo in tempos)
        {
            if (tempo.AbsoluteTime >= ticks)
            {
                break;
            }
            seconds += (tempo.AbsoluteTime - lastTick) * microsecondsPerQuarterNote / ticksPerQuarterNote / 1000000.0;
            lastTick = tempo.AbsoluteTime;
            microsecondsPerQuarterNote = tempo.MicrosecondsPerQuarterNote;
        }
        return (float)(seconds + (ticks - lastTick) * microsecondsPerQuarterNote / ticksPerQuarterNote / 1000000.0);
    }

    void spawnNote(NoteOnEvent note)
    {
        GameObject prefab;
        if (note.Channel == charInstrNumber)
        {
            prefab = notePrefab;
        }
        else if (note.Channel == 4 && Random.Range(0f, 100f) < badnoteLimiter)
        {
            prefab = badNotePrefab;
        }
        else if (note.Channel >= 5 && note.Channel <= 10)
        {
            // Channels 5 to 10 map to superNotePrefabs[0] through [5], so the array needs six
            // entries.
            prefab = superNotePrefabs[note.Channel - 5];
        }
        else
        {
            return;
        }

        // Example: with notes 60 to 72 and screen bounds -4 and 4, note 66 gives 0.5 and x = 0; if
        // every note has the same pitch, each one sits in the middle.
        float pitchPosition = highestNote > lowestNote ? (note.NoteNumber - lowestNote) / (float)(highestNote - lowestNote) : 0.5f;
        float x = minScreenX + (maxScreenX - minScreenX) * pitchPosition;
        GameObject go = Instantiate(prefab, new Vector3(x, transform.position.y, transform.position.z), prefab.transform.rotation);
        midiNoteObject midiNoteObjectScript = go.GetComponent<midiNoteObject>();
        midiNoteObjectScript.instrument = note.Channel;
        midiNoteObjectScript.midiNoteNumber = note.NoteNumber;
        midiNoteObjectScript.volume = note.Velocity;
        midiNoteObjectScript.startTime = Time.time;
        midiNoteObjectScript.stopTime = Time.time + ticksToSeconds(note.OffEvent.AbsoluteTime) - ticksToSeconds(note.AbsoluteTime);

        if (prefab == notePrefab)
        {
            go.tag = "MidiObject";
            midiNoteObjectScript.soloNote = note.Channel == 2;
            midiNoteObjectScript.shield.SetActive(sceneM.spawnAllNotesWithShield);
            go.transform.localScale = prefab.transform.localScale * noteLocalScaleMultiplier;
        }
        else if (prefab == badNotePrefab)
        {
            go.tag = "BadMidiNotes";
            midiNoteObjectScript.badNote = true;
            midiNoteObjectScript.pyranha = sceneM.pyranhasActive;
            go.transform.localScale = prefab.transform.localScale * badNoteLocalScaleMultiplier;
            midiNoteObjectScript.checkAndRemoveIfCloseToAGameNoteObject(1f, false);
        }
        else
        {
            go.tag = "SuperMidiNotes";
            // Copying the prefab name drops the "(Clone)" suffix that Unity gives instantiated
            // objects.
            go.name = prefab.name;
            go.transform.localScale = prefab.transform.localScale * noteLocalScaleMultiplier;
        }
        midiGameObjects.Add(go);
    }
}
