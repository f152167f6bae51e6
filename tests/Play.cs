using System.IO;
using System.Linq;
using NAudio.Midi;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Drives the example's scenes through the stand-in's frame loop with the example's own commands.
static class Play
{
    /// <summary>
    /// Commands run one after another in the given order, so a "run" sees the effects of every
    /// command before it.
    /// </summary>
    public static void Do(params string[] commands)
    {
        foreach (string command in commands) Program.Command(command);
    }

    // The menu as the player first reaches it: after the first launch's onboarding.
    public static GameManagerScript Menu()
    {
        Scenes.Register();
        // The first load of StartMenuV2 lands in the onboarding, so it is skipped back to the menu
        // before the game manager is looked up.
        Do("load StartMenuV2", "run 0.1", "press SkipButton goToScene StartMenuV2", "run 0.1");
        return GameObject.FindWithTag("GameManager").GetComponent<GameManagerScript>();
    }

    // The ice world reached from the menu with a song, a melody and a MIDI file.
    public static SceneManagerScript World(string midiFile, int song = 0, int melody = 1)
    {
        GameManagerScript gameManager = Menu();
        Scenes.songFile = midiFile;
        gameManager.setSelectedScene(gameManager.scene1Name);
        gameManager.setSelectedSong(song);
        gameManager.setSelectedMelody(melody);
        gameManager.goToSelectedScene();
        // Gives the frame loop time to finish the scene change before the scene manager is looked
        // up.
        Do("run 0.05");
        return Get<SceneManagerScript>("SceneManager");
    }

    public static T Get<T>(string objectName) { return GameObject.Find(objectName).GetComponent<T>(); }

    public static MidiSeqKaraokeScript Sequencer() { return Get<MidiSeqKaraokeScript>("MIDIUnifiedKaraoke"); }

    public static GameObject[] Named(string name) { return Host.sceneObjects.Where(go => go.name == name).ToArray(); }

    // A MIDI file at 120 beats a minute: each note is (seconds, channel, note number), a quarter of a second long.
    // The notes 60 and 72 spawn at the field's left and right edges, 66 in its middle, where the player starts.
    public static string Song(params (float time, int channel, int note)[] notes) { return Song(new TempoEvent[0], notes); }

    public static string Song(TempoEvent[] tempoChanges, params (float time, int channel, int note)[] notes)
    {
        // At 480 ticks a quarter note and 500000 microseconds a quarter (120 beats a minute), one
        // second is 960 ticks: a note at 1.5 s starts at tick 1440, and its 240 ticks end it at
        // 1680.
        MidiEventCollection events = new MidiEventCollection(0, 480);
        events.AddEvent(new TempoEvent(500000, 0), 0);
        foreach (TempoEvent tempo in tempoChanges) events.AddEvent(tempo, 0);
        long end = 0;
        foreach (var note in notes)
        {
            NoteOnEvent on = new NoteOnEvent((long)(note.time * 960), note.channel, note.note, 100, 240);
            events.AddEvent(on, 0);
            events.AddEvent(on.OffEvent, 0);
            end = System.Math.Max(end, on.OffEvent.AbsoluteTime);
        }
        // The track ends at the latest note off, so no note is cut short.
        events.AddEvent(new MetaEvent(MetaEventType.EndTrack, 0, end), 0);
        events.PrepareForExport();
        // Each call writes a new temporary file and returns its path.
        string path = Path.GetTempFileName();
        MidiFile.Export(path, events);
        return path;
    }

    // The screen point of a world position, through the main camera (5 units high, at 0 0).
    public static string ScreenPoint(Vector3 position)
    {
        // The view is 10 units high and 10 * 1080 / 1920 = 5.625 units wide on a 1080 by 1920
        // screen, so (1.5, 2) maps to "828 1344" and the origin to "540 960".
        return System.Math.Round((position.x / (10f * 1080 / 1920) + 0.5f) * 1080) + " " + System.Math.Round((position.y / 10f + 0.5f) * 1920);
    }
}
