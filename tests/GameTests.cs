using System.Collections.Generic;
using System.Linq;
using ForieroEngine.MIDIUnified;
using NAudio.Midi;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class GameTests
{
    [Fact]
    public void NotesSpawnFromTheMidiFileAndTheFirstToReachTheTopStartsTheMusic()
    {
        SceneManagerScript scene = World(Song((1f, 1, 60), (2f, 1, 72), (4f, 1, 60)));
        MidiSeqKaraokeScript sequencer = Sequencer();
        Do("run 0.9");
        Assert.Empty(Named("Note(Clone)"));
        Do("run 0.2");
        Assert.Single(Named("Note(Clone)"));
        Assert.Equal(-2.5f, Named("Note(Clone)")[0].transform.position.x, 2);
        Do("run 2");
        Assert.False(sequencer.audioMusic.isPlaying);
        Do("run 0.5");
        Assert.True(sequencer.audioMusic.isPlaying);
        Assert.Equal(1, scene.missNoteCounter);
        sequencer.audioMusic.time = sequencer.audioVocals2.time = 0f;
        Do("run 0.2");
        Assert.Equal(sequencer.time - sequencer.midiOffsetToMusic, sequencer.audioVocals2.time, 0.05);
        Do("run 0.8");
        Assert.Equal(sequencer.time - sequencer.midiOffsetToMusic, sequencer.audioMusic.time, 0.05);
        Assert.True(sequencer.midiFinished);
    }

    [Fact]
    public void TiltMovesThePlayerInsideBoundsThatFollowTheScreenShape()
    {
        World(Song((1f, 1, 60)));
        GameObject player = GameObject.Find("Player");
        Do("tilt 0.5", "run 2");
        Assert.InRange(player.transform.position.x, 2.5f, 2.6f);
        Do("tilt -0.5", "run 3");
        Assert.InRange(player.transform.position.x, -2.6f, -2.5f);

        Host.SetScreen(1080, 1500);
        Do("load IceWorld", "tilt 0.5", "run 2");
        Assert.InRange(GameObject.Find("Player").transform.position.x, 3.25f, 3.35f);
    }

    [Fact]
    public void CaughtNotesRaiseScoreAndGrooveAndPlayThroughMidiOut()
    {
        List<(int, int, int)> messages = new List<(int, int, int)>();
        ShortMessageEventHandler listen = (command, data1, data2) => messages.Add((command, data1, data2));
        MidiOut.ShortMessageEvent += listen;
        SceneManagerScript scene = World(Song((1f, 1, 66)));
        MidiSeqKaraokeScript sequencer = Sequencer();
        Do("run 2");
        MidiOut.ShortMessageEvent -= listen;

        Assert.Equal(1, scene.noteCounter);
        Assert.Equal(1, scene.currentScore);
        Assert.Equal(1, scene.currentGroove);
        Assert.Equal("1", Get<TextMesh>("ScoreLabel").text);
        Assert.Equal(1f, sequencer.audioVocals.volume);
        Assert.Equal(new[] { (0x91, 66, 100), (0x81, 66, 0) }, messages);
        Assert.True(sequencer.audioMusic.isPlaying);
        Assert.Equal(0, scene.missNoteCounter);
        Assert.False(GameObject.Find("TopCollider").GetComponent<ColliderPlaysNotes>().firstHitWasPlayer);
    }

    [Fact]
    public void CombosShowAndAScorePastTheHighScoreShowsItAndTheHat()
    {
        SceneManagerScript scene = World(Song(Enumerable.Range(0, 7).Select(i => (1f + i * 0.4f, 1, 66)).ToArray()));
        Do("run 3.7");
        Assert.Single(Named("ComboGood(Clone)"));
        Assert.Equal("20", Get<TextMesh>("HighScoreLabel").text);
        scene.currentScore = 20;
        Do("run 0.5");
        Assert.Equal("21", Get<TextMesh>("HighScoreLabel").text);
        Assert.True(scene.newHighScoreSet);
        Assert.True(GameObject.Find("Hat").activeSelf);
    }

    [Fact]
    public void BadNotesLowerScoreAndGrooveShakeTheCameraAndNeverTakeTheScoreBelowZero()
    {
        SceneManagerScript scene = World(Song((1f, 4, 66), (3f, 4, 66), (3f, 1, 60), (3f, 1, 72)));
        MidiSeqKaraokeScript sequencer = Sequencer();
        sequencer.badnoteLimiter = 100;
        scene.currentScore = 5;
        scene.currentGroove = 8;
        Do("run 1.65");
        Assert.Equal(3, scene.currentScore);
        Assert.Equal(0, scene.currentGroove);
        Assert.Equal(0f, sequencer.audioVocals.volume);
        Assert.Equal(scene.audioBadNoteSound, Get<AudioSource>("SceneManager").clip);
        Assert.NotEqual(new Vector3(0, 0, -10), GameObject.Find("MainCamera").transform.position);
        Do("run 1");
        Assert.Equal(new Vector3(0, 0, -10), GameObject.Find("MainCamera").transform.position);

        scene.currentScore = 1;
        Do("run 1.2");
        Assert.Equal(0, scene.currentScore);
    }

    [Fact]
    public void AFullGrooveMeterStartsSoloAndLosingItInSoloEndsItBadly()
    {
        (float, int, int)[] notes = Enumerable.Range(0, 10).Select(i => (1f + i * 0.3f, 1, 66))
            .Concat(Enumerable.Range(0, 3).Select(i => (5f + i * 0.3f, 2, 66)))
            .Concat(new[] { (6.4f, 2, 60), (6.45f, 2, 72), (6.5f, 4, 66) }).ToArray();
        SceneManagerScript scene = World(Song(notes));
        MidiSeqKaraokeScript sequencer = Sequencer();
        sequencer.badnoteLimiter = 100;
        LineRenderer trail = Get<LineRenderer>("Trail");
        Do("run 4.5");
        Assert.True(scene.soloModeIsActive);
        Assert.Equal(2, sequencer.charInstrNumber);
        Do("run 2.5");
        Assert.Equal("TrailSolo", trail.sharedMaterial.name);
        Assert.Equal(6, scene.soloNoteCounter);
        Assert.Equal(2, Named("Note(Clone)").Length);

        Do("run 0.3");
        Assert.False(scene.soloModeIsActive);
        Assert.Equal(1, sequencer.charInstrNumber);
        Assert.Empty(Named("Note(Clone)"));
        Assert.Equal(0f, sequencer.audioSolo.volume);
        Do("run 2.6");
        Assert.Equal("TrailNormal", trail.sharedMaterial.name);
    }

    [Fact]
    public void ASuperNoteOrThePowerUpButtonSlowsTheSongDownForEightSeconds()
    {
        SceneManagerScript scene = World(Song((1f, 5, 66), (1f, 1, 60), (1f, 1, 72)));
        GameObject player = GameObject.Find("Player");
        Vector3 size = player.transform.localScale;
        Do("run 1.65");
        Assert.Equal(0.85f, scene.pitchValue);
        Assert.Equal(10, scene.currentScore);
        Assert.True(GameObject.Find("EffectSlowDown").activeSelf);
        Do("run 1");
        Assert.Equal(new Vector3(size.x * 1.5f, size.y * 1.5f, size.z), player.transform.localScale);
        Assert.Equal((110 - 5) / Sequencer().musicClip.length * 0.85f, Get<Animator>("MovementLayer").speed, 0.001);
        Do("run 8");
        Assert.Equal(1f, scene.pitchValue);
        Assert.Equal(size, player.transform.localScale);

        Do("press PowerUpButton powerUpButtonPressed");
        Assert.Equal(0.85f, scene.pitchValue);
    }

    [Fact]
    public void EachSuperNoteHasItsPowerUp()
    {
        SceneManagerScript scene = World(Song((1f, 6, 66), (2f, 7, 66), (3f, 8, 66), (3.5f, 4, 60), (5f, 9, 66), (6f, 1, 60), (7f, 10, 66), (7f, 1, 72)));
        MidiSeqKaraokeScript sequencer = Sequencer();
        sequencer.badnoteLimiter = 100;
        GameObject player = GameObject.Find("Player");
        Vector3 size = player.transform.localScale;
        Do("run 1.65");
        Assert.Equal(1.15f, scene.pitchValue);
        Do("run 1");
        Assert.True(GameObject.Find("EffectBigPlayer").activeSelf);
        Assert.True(player.transform.localScale.x > size.x);

        Do("run 1");
        Assert.True(scene.pyranhasActive);
        Assert.Equal(1.3f, sequencer.badNoteLocalScaleMultiplier);
        GameObject piranha = Named("BadNote(Clone)").Single();
        Assert.True(piranha.GetComponent<midiNoteObject>().pyranha);
        float x = piranha.transform.position.x;
        Do("run 0.1");
        Assert.True(piranha.transform.position.x > x);

        Do("run 2");
        Assert.True(scene.spawnAllNotesWithShield);
        Assert.Equal(10, Named("Bubble(Clone)").Length);
        Do("run 0.5");
        Assert.True(Named("Note(Clone)").Single().GetComponent<midiNoteObject>().shield.activeSelf);

        Do("run 1.5");
        Assert.True(scene.skullNoteHit);
        Assert.Empty(GameObject.FindGameObjectsWithTag("PlayerHead"));
        Assert.False(sequencer.audioMusic.isPlaying);
        Assert.False(Get<Animator>("MovementLayer").enabled);
        Vector3 stopped = Named("Note(Clone)")[0].transform.position;
        Do("run 3");
        Assert.Equal(stopped, Named("Note(Clone)")[0].transform.position);
        Assert.False(scene.spawnAllNotesWithShield);
    }

    [Fact]
    public void TappingAShieldPopsItForTwoAndASwipeRollsTheCharacter()
    {
        SceneManagerScript scene = World(Song((1f, 1, 60), (1f, 1, 72)));
        scene.startSpawningAllNotesWithShield(5f);
        Do("run 1.5");
        GameObject note = Named("Note(Clone)")[0];
        Do("touch " + ScreenPoint(note.transform.position));
        Assert.False(note.GetComponent<midiNoteObject>().shield.activeSelf);
        Assert.Equal(2, scene.currentScore);
        Assert.Equal(2, scene.shieldCounter);
        Assert.True(Named("Note(Clone)")[1].GetComponent<midiNoteObject>().shield.activeSelf);

        GameObject player = GameObject.Find("Player");
        Do("swipe 800 900 400 900", "run 0.5");
        Assert.Equal(-1.95f, player.transform.position.x, 0.01);
        Assert.Equal(0f, GameObject.FindWithTag("PlayerHead").transform.eulerAngles.z);
        Do("swipe 400 900 800 900", "run 0.5");
        Assert.Equal(0f, player.transform.position.x, 0.01);
    }

    [Fact]
    public void TheEndTriggerShowsTheCountsAndKeepsANewHighScore()
    {
        SceneManagerScript scene = World(Song((1f, 1, 66), (1.5f, 1, 66), (2f, 1, 60), (2f, 1, 72)));
        scene.currentScore = 20;
        Do("run 6");
        Assert.Null(GameObject.Find("groovemeter"));
        Assert.Equal("2", Get<Text>("NotesText").text);
        Assert.Equal("2", Get<Text>("NotesMissText").text);
        Assert.Equal("22", Get<Text>("EndScore").text);
        Assert.Equal(22, PlayerPrefs.GetInt("HighScore Level: 0Melody: 1"));
        Do("run 1.1");
        Assert.Equal(Vector3.zero, GameObject.Find("SceneCanvas").transform.position);
        Assert.True(Get<playAudioSourceScript>("SceneCanvas").endingMusicAudioSource.isPlaying);
        Assert.False(scene.rollingEnabled);
    }

    [Fact]
    public void ATriggerForSomeSongsOnlyStaysOffInTheOthers()
    {
        World(Song((1f, 1, 66)), 3);
        Assert.NotNull(GameObject.Find("SongTrigger"));
        World(Song((1f, 1, 66)), 4);
        Assert.Null(GameObject.Find("SongTrigger"));
    }

    [Fact]
    public void TheEndScreenButtonsGoBackToTheMenuOrPlayAgain()
    {
        SceneManagerScript scene = World(Song((1f, 1, 66)));
        Do("run 2", "press RedoButton redoScene", "run 0.1");
        Assert.Equal("IceWorld", Host.sceneName);
        Assert.Equal(0, Get<SceneManagerScript>("SceneManager").currentScore);
        Do("press MenuButton goToScene StartMenuV2", "run 0.1");
        Assert.Equal("StartMenuV2", Host.sceneName);
        Assert.Single(GameObject.FindGameObjectsWithTag("GameManager"));
    }

    [Fact]
    public void EveryMidiNoteOnBecomesARisingObject()
    {
        World(Song((1f, 1, 66)));
        Do("run 2");
        GameObject[] balls = Named("MidiBall(Clone)");
        Assert.Single(balls);
        Assert.Equal(0.66f - 1, balls[0].transform.position.x, 3);
        MidiOut.NoteOn(70, 90, 3);
        MidiOut.NoteOff(70, 3);
        GameObject ball = Named("MidiBall(Clone)").Last();
        Assert.Equal(2, Named("MidiBall(Clone)").Length);
        float y = ball.transform.position.y;
        Do("run 1");
        Assert.True(ball.transform.position.y > y);
    }

    [Fact]
    public void TheTrailFollowsTheCharacterAndNotesSplashOnceOutOfTheWater()
    {
        World(Song((1f, 1, 60), (2f, 1, 72)));
        LineRenderer trail = Get<LineRenderer>("Trail");
        Quaternion planet = GameObject.Find("Planet").transform.rotation;
        Assert.Equal(0f, trail.startColor.a);
        Do("tilt 0.2", "run 1.5");
        Assert.Equal(GameObject.Find("Player").transform.position.x, trail.GetPosition(0).x);
        Assert.True(trail.GetPosition(3).x > 0);
        Assert.Single(Named("Splash(Clone)"));
        Do("run 1");
        Assert.Equal(2, Named("Splash(Clone)").Length);
        Assert.NotEqual(planet, GameObject.Find("Planet").transform.rotation);
    }

    [Fact]
    public void TheSequencerSpawnsThePlayersChannelThroughTheLimiterInTheFilesTempo()
    {
        TempoEvent slower = new TempoEvent(1000000, 960);
        SceneManagerScript scene = World(Song(new[] { slower }, (1.5f, 1, 60), (1.5f, 3, 66), (1.5f, 4, 72)), 0, 2);
        Sequencer().badnoteLimiter = 0;
        Do("run 1.9");
        Assert.Empty(Named("Note(Clone)"));
        Do("run 0.2");
        GameObject note = Named("Note(Clone)").Single();
        Assert.Equal(3, note.GetComponent<midiNoteObject>().instrument);
        Assert.Equal(0.5f, note.GetComponent<midiNoteObject>().stopTime - note.GetComponent<midiNoteObject>().startTime, 0.01);
        Assert.Empty(Named("BadNote(Clone)"));
    }
}
