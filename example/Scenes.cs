// The host's scenes, built in code as their scene files would hold them: only the objects, names, tags,
// components and field values that the scripts look up; art and sound are blank placeholders.
using System;
using System.IO;
using System.Linq;
using NAudio.Midi;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    public static string songFile;

    public static void Register()
    {
        songFile = Path.Combine(AppContext.BaseDirectory, "song.mid");
        GameManagerScript names = new GameManagerScript();
        Host.Reset();
        Host.RegisterScene("StartMenuV2", BuildMenu);
        Host.RegisterScene("WorldMenu", BuildWorldMenu);
        Host.RegisterScene(names.scene1Name, () => BuildWorld(1, false));
        Host.RegisterScene(names.scene2Name, () => BuildWorld(2, false));
        Host.RegisterScene(names.scene3Name, () => BuildWorld(3, false));
        Host.RegisterScene("TestingOnboarding", () => BuildWorld(1, true));
    }

    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, string tag = null)
    {
        GameObject go = new GameObject(name);
        if (tag != null) go.tag = tag;
        if (parent != null) go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static GameObject Prefab(GameObject go)
    {
        Host.MakePrefab(go);
        return go;
    }

    static GameObject Inactive(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    static BoxCollider2D Box(GameObject go, float width, float height, bool trigger)
    {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    static AudioSource Audio(GameObject go, AudioClip clip)
    {
        AudioSource source = go.AddComponent<AudioSource>();
        source.clip = clip;
        return source;
    }

    static AudioClip Sound(string name) { return Host.Clip(name, 1f); }

    static Text Label(string name, GameObject parent, string text = "", string tag = null)
    {
        Text label = Obj(name, parent, 0, 0, tag).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static GameObject GameManagerPrefab()
    {
        GameObject gameManager = Obj("GameManager", null, 0, 0, "GameManager");
        gameManager.AddComponent<GameManagerScript>();
        return Prefab(gameManager);
    }

    static Camera MainCamera()
    {
        GameObject cameraObject = Obj("MainCamera", null, 0, 0, "MainCamera");
        cameraObject.transform.localPosition = new Vector3(0, 0, -10);
        return cameraObject.AddComponent<Camera>();
    }

    static GameObject Particle(string name)
    {
        GameObject particle = Obj(name);
        particle.AddComponent<ParticleSystem>();
        particle.AddComponent<Renderer>();
        return Prefab(particle);
    }

    static GameObject NotePrefab(string name, string tag, bool shield, bool collider = true)
    {
        GameObject note = Obj(name, null, 0, 0, tag);
        note.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        midiNoteObject script = note.AddComponent<midiNoteObject>();
        script.NoteSprite = Obj("NoteSprite", note);
        script.NoteSprite.AddComponent<SpriteRenderer>();
        script.skullNoteGameObject = note;
        if (shield)
        {
            script.shield = Inactive(Obj("Shield", note, 0, 0, "MidiObject"));
            script.shield.AddComponent<BoxCollider>().size = new Vector3(0.7f, 0.7f, 1f);
        }
        if (collider) Box(note, 1f, 1f, false);
        note.AddComponent<Rigidbody2D>();
        waterSplash splash = note.AddComponent<waterSplash>();
        splash.splashPart = Particle("Splash");
        splash.player = note;
        return Prefab(note);
    }

    static float SongLength(byte[] midi)
    {
        MidiFile file = new MidiFile(new MemoryStream(midi), false);
        TempoEvent tempo = file.Events.SelectMany(track => track).OfType<TempoEvent>().FirstOrDefault();
        long lastTick = file.Events.SelectMany(track => track).Max(e => e.AbsoluteTime);
        return lastTick * (tempo == null ? 500000 : tempo.MicrosecondsPerQuarterNote) / 1000000f / file.DeltaTicksPerQuarterNote + 1f;
    }

    // The three world scenes, and the onboarding, which has their parts but no song.
    static void BuildWorld(int sceneNumber, bool onboarding)
    {
        GameObject gameManagerPref = GameManagerPrefab();
        Camera camera = MainCamera();
        camera.gameObject.AddComponent<CameraShake>();
        GameObject sceneManager = Obj("SceneManager", null, 0, 0, "SceneManager");
        SceneManagerScript sm = sceneManager.AddComponent<SceneManagerScript>();

        GameObject sequencer = Obj("MIDIUnifiedKaraoke", null, 0, -5, "MIDIUnifiedKaraoke");
        MidiSeqKaraokeScript seq = sequencer.AddComponent<MidiSeqKaraokeScript>();
        if (!onboarding) seq.midiFile = File.ReadAllBytes(songFile);
        seq.musicClip = Host.Clip("Music", onboarding ? 30f : SongLength(seq.midiFile));
        seq.audioMusic = Audio(Obj("Music", sequencer), seq.musicClip);
        seq.audioVocals = Audio(Obj("Vocals", sequencer), seq.musicClip);
        seq.audioVocals2 = Audio(Obj("Vocals2", sequencer), seq.musicClip);
        seq.audioSolo = Audio(Obj("Solo", sequencer), seq.musicClip);
        seq.midiOffsetToMusic = 2.5f;
        seq.notePrefab = NotePrefab("Note", "MidiObject", true);
        seq.badNotePrefab = NotePrefab("BadNote", "BadMidiNotes", false);
        seq.superNotePrefabs = new[] { "superGoodNoteStarSpeedDown", "superGoodNoteFireSpeedUp", "superGoodNoteDolphinBigPlayer",
            "superGoodNotePiranjaBigBadNotes", "superGoodNoteBubblesOnNotes", "superBadNoteSkullEndGame" }
            .Select(name => NotePrefab(name, "SuperMidiNotes", false)).ToArray();

        Box(Obj("Water", null, 0, -5.5f), 10f, 1.2f, false);
        GameObject topCollider = Obj("TopCollider", null, 0, 5, "TopCollider");
        Box(topCollider, 8f, 0.5f, true);
        topCollider.AddComponent<ColliderPlaysNotes>();

        GameObject player = Obj("Player", null, 0, -2, "Player");
        TiltScript tilt = player.AddComponent<TiltScript>();
        tilt.player = player;
        tilt.mainCamera = camera;
        tilt.speed = 0.2f;
        Box(player, 2f, 2f, true);
        player.AddComponent<Rigidbody2D>();
        Audio(player, Sound("SkullSound"));
        player.AddComponent<Animator>();
        GameObject trail = Obj("Trail", null, 0, 0, "Trail");
        if (onboarding)
        {
            player.AddComponent<onboardingPlayerCollision>();
        }
        else
        {
            PlayerCollision collision = player.AddComponent<PlayerCollision>();
            collision.playMidiNotes = true;
            collision.trail = trail;
            collision.NoteHitParticle = Particle("NoteHitParticle");
            collision.soloHitParticle = Particle("SoloHitParticle");
            collision.skullNote = NotePrefab("SkullNote", "Untagged", false, false);
            collision.bubbleObject = Prefab(Obj("Bubble"));
            collision.bubbleObject.AddComponent<Rigidbody2D>();
        }
        GameObject character = Obj("Character", null, 0, 0, "PlayerHead");
        character.AddComponent<Animator>();

        LineRenderer line = trail.AddComponent<LineRenderer>();
        line.positionCount = 4;
        for (int i = 0; i < 4; i++) line.SetPosition(i, new Vector3(0, -2.5f - i * 0.5f, 0));
        MoveTrail moveTrail = trail.AddComponent<MoveTrail>();
        moveTrail.character = player;
        moveTrail.linePositions = 4;
        moveTrail.moveSpeed = 10f;
        trail.AddComponent<TrailOpacity>();

        GameObject scorePlane = Obj("ScorePlane", null, 2.5f, 4.5f);
        Obj("ScoreLabel", scorePlane).AddComponent<TextMesh>();
        Obj("HighScoreLabel", scorePlane, 0, -0.5f).AddComponent<TextMesh>();
        GameObject grooveMeter = Obj("groovemeter", null, -1.5f, 4.5f);
        GameObject circles = Obj("Circles", grooveMeter);
        GameObject needle = Obj("GrooveNeedle", grooveMeter, 0, -0.3f);
        Obj("Hat", player, 0, 0.6f, "Hat").AddComponent<Animator>();
        Obj("GrooveParticle", grooveMeter, 0, 0, "GrooveParticle").AddComponent<ParticleSystem>();

        Audio(sceneManager, null);
        sm.characters = new[] { Prefab(character) };
        sm.grooveNeedle = needle;
        sm.midiUnifiedKaraoke = sequencer;
        sm.NoteHitParticle = Particle("NoteHitParticle");
        sm.trailMaterials = new[] { new Material { name = "TrailNormal" }, new Material { name = "TrailSolo" } };
        sm.superNoteEffects = new[] { "EffectBigBadNotes", "EffectBigPlayer", "EffectSlowDown", "EffectSpeedUp" }
            .Select(name => Inactive(Obj(name))).ToArray();
        sm.sceneNumber = sceneNumber;
        sm.sceneCamera = new[] { camera };
        sm.grooveMeterCircles = Enumerable.Range(1, 10).Select(i => Obj("Circle" + i, circles, i * 0.2f)).ToArray();
        foreach (GameObject circle in sm.grooveMeterCircles) circle.AddComponent<SpriteRenderer>();
        sm.comboLevels = new System.Collections.Generic.List<int> { 5, 10, 20, 30 };
        sm.comboTexts = new[] { "Good", "Great", "Super", "Mega" }.Select(name =>
        {
            GameObject combo = Obj("Combo" + name);
            combo.AddComponent<TextMesh>().text = name + " combo!";
            return Prefab(combo);
        }).ToList();
        sm.plusNumber = Prefab(Obj("PlusTwo"));
        sm.minusNumber = Prefab(Obj("MinusTwo"));
        sm.superPlusNumber = Prefab(Obj("PlusTen"));
        sm.superMinusNumber = Prefab(Obj("MinusTen"));
        sm.audioExplosion = Sound("Explosion");
        sm.audioMissNoteSound = Sound("MissNote");
        sm.audioBadNoteSound = Sound("BadNote");
        sm.audioSuperGoodNoteSound = Sound("SuperGood");
        sm.audioSuperBadNoteSound = Sound("SuperBad");
        sm.audioSoloStart = Sound("SoloStart");
        sm.audioSoloEnd = Sound("SoloEnd");
        sm.mainCamera = camera.gameObject;

        GameObject eventSystem = Obj("EventSystem");
        eventSystem.AddComponent<TapScript>().shieldExplosionParticle = Particle("ShieldExplosion").GetComponent<ParticleSystem>();
        Audio(eventSystem, Sound("PlusTwo"));

        GameObject movementLayer = Obj("MovementLayer");
        Host.SetClip(movementLayer.AddComponent<Animator>(), Vector3.zero, new Vector3(0, 110, 0), 110f, null);
        sm.movementLayer = movementLayer;

        if (onboarding)
        {
            OnBoardingManagerScript manager = Obj("OnBoardingManager").AddComponent<OnBoardingManagerScript>();
            GameObject hints = Obj("Hints");
            manager.tiltLeftObject = Inactive(Label("TiltLeft", hints, "Tilt your phone to the left").gameObject);
            manager.tiltRightObject = Inactive(Label("TiltRight", hints, "Tilt your phone to the right").gameObject);
            manager.catchNotesObject = Inactive(Label("CatchNotes", hints, "Catch the notes").gameObject);
            manager.avoidBadNotesObject = Inactive(Label("AvoidBadNotes", hints, "Avoid the bad notes").gameObject);
            manager.tapShieldsObject = Inactive(Label("TapShields", hints, "Tap the shields").gameObject);
            manager.swipeLeftObject = Inactive(Label("SwipeLeft", hints, "Swipe to the left").gameObject);
            manager.swipeRightObject = Inactive(Label("SwipeRight", hints, "Swipe to the right").gameObject);
            manager.flyByGoodJob = Inactive(Label("GoodJob", hints, "Good job!").gameObject);
            manager.flyByGoodJob.AddComponent<Animator>();
            manager.player = player;
            manager.eventSystem = eventSystem;
            manager.midiNoteObjects = new[] { -1f, 0f, 1f }.Select(x => PlacedNote(seq.notePrefab, "Note", x, -4f)).ToArray();
            manager.badMidiNoteObjects = new[] { -0.5f, 0.5f }.Select(x => PlacedNote(seq.badNotePrefab, "BadNote", x, -4f)).ToArray();
            manager.shieldedNotes = new[] { -1f, 1f }.Select(x => PlacedNote(seq.notePrefab, "ShieldedNote", x, -4f)).ToArray();
            foreach (GameObject note in manager.shieldedNotes) note.GetComponent<midiNoteObject>().shield.SetActive(true);
            QuitButton("SkipButton", null, gameManagerPref);
            return;
        }

        GameObject endTrigger = Obj("EndTrigger", movementLayer, 0, -2 - 105);
        endTrigger.AddComponent<TriggerAnimation>().isEndGameTrigger = true;
        Box(endTrigger, 10f, 0.5f, true);
        GameObject whale = Inactive(Obj("Whale", null, 3, 0));
        whale.AddComponent<Animator>();
        GameObject songTrigger = Obj("SongTrigger", movementLayer, 0, -2 - 52);
        TriggerAnimation whaleTrigger = songTrigger.AddComponent<TriggerAnimation>();
        whaleTrigger.animationToTrigger = whale;
        whaleTrigger.onlyUseTriggerInSpecificSongs = true;
        whaleTrigger.specificSongsNr = new[] { 1, 4, 7 };
        Box(songTrigger, 10f, 0.5f, true);

        GameObject canvas = Obj("SceneCanvas", null, 0, -20, "SceneCanvas");
        Animator canvasAnimator = canvas.AddComponent<Animator>();
        canvasAnimator.enabled = false;
        Host.SetClip(canvasAnimator, new Vector3(0, -20, 0), Vector3.zero, 1f, "playEndingAudio");
        canvas.AddComponent<playAudioSourceScript>().endingMusicAudioSource = Audio(canvas, Host.Clip("EndingMusic", 10f));
        foreach (string name in new[] { "NotesText", "SoloNotesText", "NotesMissText", "SuperNotesText", "BadNotesText", "ShieldsText" }) Label(name, canvas);
        Label("EndScore", canvas, "", "EndScore");
        QuitButton("MenuButton", canvas, gameManagerPref);
        QuitButton("RedoButton", canvas, gameManagerPref);

        Obj("PowerUpButton").AddComponent<powerUpButton>();
        GameObject spawner = Obj("MidiObjectSpawner", null, 0, 0);
        spawner.AddComponent<MidiObjectSpawner>().midiNoteObject = Prefab(Obj("MidiBall"));
        spawner.GetComponent<MidiObjectSpawner>().midiNoteObject.AddComponent<Rigidbody2D>();
        Obj("Planet", null, 0, 3).AddComponent<RotateScript>().rotationDirection = RotateScript.RotateDirection.y;
    }

    static GameObject PlacedNote(GameObject prefab, string name, float x, float y)
    {
        GameObject note = Inactive(UnityEngine.Object.Instantiate(prefab, new Vector3(x, y, 0), Quaternion.identity));
        note.name = name;
        return note;
    }

    static void QuitButton(string name, GameObject parent, GameObject gameManagerPref)
    {
        Obj(name, parent).AddComponent<quitGameScript>().gameManagerPref = gameManagerPref;
    }

    static GameObject UIButton(string name, GameObject parent)
    {
        GameObject button = Obj(name, parent);
        button.AddComponent<RectTransform>();
        button.AddComponent<Image>();
        return button;
    }

    static Sprite[] Sprites(string name, int count)
    {
        return Enumerable.Range(1, count).Select(i => new Sprite { name = name + i }).ToArray();
    }

    static GameObject Planet(string name, GameObject parent, float x, float y, int planetNr, GameObject planetLock)
    {
        GameObject planet = Obj(name, parent, x, y);
        planet.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
        planet.AddComponent<BoxCollider>().size = new Vector3(5, 5, 5);
        planet.AddComponent<Rigidbody>();
        RotatePlanet rotate = planet.AddComponent<RotatePlanet>();
        rotate.currentPlanet = planetNr;
        rotate.planetLock = planetLock;
        return planet;
    }

    // The planet menu: ice (-1.5, 2), jungle (1.5, 2), volcano (0, -1) and the unknown planet (0, -3.5), seen by a camera 5 units high.
    static void BuildMenu()
    {
        GameObject gameManagerPref = GameManagerPrefab();
        Camera camera = MainCamera();
        camera.gameObject.AddComponent<Animator>();

        GameObject menuManager = Obj("MenuManager");
        MenuManagerScript menu = menuManager.AddComponent<MenuManagerScript>();
        Audio(menuManager, Sound("Locked"));
        menu.gameManagerPref = gameManagerPref;
        menu.SongSelectedSoundObject = Obj("SongSelectedSound");
        Audio(menu.SongSelectedSoundObject, Sound("SongSelected"));

        GameObject planets = Obj("Planets");
        planets.AddComponent<Animator>().enabled = false;
        Audio(planets, Sound("PlanetWhoosh"));
        menu.planetsGO = planets;
        menu.jungleLock = Inactive(Obj("JungleLock", planets, 1.5f, 2));
        menu.volcanoLock = Inactive(Obj("VolcanoLock", planets, 0, -1));
        menu.unknownPlanetLock = Obj("UnknownPlanetLock", planets, 0, -3.5f);
        menu.icePlanet = Planet("IcePlanet", planets, -1.5f, 2, 1, null);
        menu.junglePlanet = Planet("JunglePlanet", planets, 1.5f, 2, 2, menu.jungleLock);
        menu.volcanoPlanet = Planet("VolcanoPlanet", planets, 0, -1, 3, menu.volcanoLock);
        menu.unknownPlanet = Planet("UnknownPlanet", planets, 0, -3.5f, 0, menu.unknownPlanetLock);
        GameObject title = Obj("Title", null, 0, 4);
        title.AddComponent<Rigidbody>();
        menu.onScreenObjects = new[] { menu.icePlanet, menu.junglePlanet, menu.volcanoPlanet, menu.unknownPlanet, title };

        menu.songsRed = Sprites("SongRed", 3);
        menu.songsPurple = Sprites("SongPurple", 3);
        menu.songsYellow = Sprites("SongYellow", 3);
        menu.melodiesRed = Sprites("MelodyRed", 2);
        menu.melodiesPurple = Sprites("MelodyPurple", 2);
        menu.melodiesYellow = Sprites("MelodyYellow", 2);
        menu.melodiesNoGlowRed = Sprites("MelodyNoGlowRed", 2);
        menu.melodiesNoGlowPurple = Sprites("MelodyNoGlowPurple", 2);
        menu.melodiesNoGlowYellow = Sprites("MelodyNoGlowYellow", 2);

        GameObject songCanvas = Obj("SongAndMelodyCanvas");
        menu.songAndMelodyCanvas = songCanvas;
        foreach (string name in new[] { "Song1", "Song2", "Song3", "Melody11", "Melody21", "Melody12", "Melody22", "Melody13", "Melody23", "PlayerHead", "BackgroundButton" }) UIButton(name, songCanvas);
        menu.crowns = Enumerable.Range(0, 6).Select(i => UIButton("Crown", songCanvas)).ToArray();
        UIButton("HelpButton", songCanvas);
        GameObject scores = Obj("ScoreTexts");
        menu.scoreTextsUI = new[] { "Score11", "Score21", "Score12", "Score22", "Score13", "Score23" }.Select(name => Label(name, scores).gameObject).ToArray();
        menu.dadiMenuChar = Obj("DadiMenuChar");
        menu.dadiMenuChar.AddComponent<Animator>();

        menu.IAPCanvas = Inactive(Obj("IAPCanvas"));
        menu.IAPJungle = Inactive(Obj("IAPJungle", menu.IAPCanvas));
        menu.IAPVolcano = Inactive(Obj("IAPVolcano", menu.IAPCanvas));
        menu.parentalGateCanvas = Inactive(Obj("ParentalGateCanvas"));
        menu.IAPJungleButtons = Inactive(Obj("IAPJungleButtons", menu.parentalGateCanvas));
        menu.IAPVolcanoButtons = Inactive(Obj("IAPVolcanoButtons", menu.parentalGateCanvas));
        ParentalGateScript gate = menu.parentalGateCanvas.AddComponent<ParentalGateScript>();
        GameObject[] buttons = Enumerable.Range(1, 4).Select(i =>
        {
            GameObject button = Obj("Button" + i, menu.parentalGateCanvas);
            Label("Number", button);
            return button;
        }).ToArray();
        gate.button1 = buttons[0];
        gate.button2 = buttons[1];
        gate.button3 = buttons[2];
        gate.button4 = buttons[3];
        gate.instructionText = Label("InstructionText", menu.parentalGateCanvas).gameObject;
    }

    // The world-triangle menu: a triangle of the three worlds and the canvases around it.
    static void BuildWorldMenu()
    {
        MainCamera().gameObject.AddComponent<cameraScript>();
        worldTriangleScript triangle = Obj("WorldTriangle").AddComponent<worldTriangleScript>();
        triangle.gameManagerPref = GameManagerPrefab();
        triangle.worldSelectionCanvas = Obj("WorldSelectionCanvas");
        triangle.startButtonCanvas = Inactive(Obj("StartButtonCanvas"));
        triangle.songSelectionCanvas = Inactive(Obj("SongSelectionCanvas"));
        triangle.instrumentSelectionCanvas = Inactive(Obj("InstrumentSelectionCanvas"));
        triangle.songButtons = new[] { "IceSong1", "IceSong2", "IceSong3", "JungleSong1", "JungleSong2", "JungleSong3", "VolcanoSong1", "VolcanoSong2", "VolcanoSong3" };
        foreach (string name in new[] { "RightArrow", "LeftArrow" }) Obj(name, triangle.worldSelectionCanvas).AddComponent<CanvasGroup>();
        Obj("StartButton", triangle.startButtonCanvas).AddComponent<CanvasGroup>().alpha = 0;
        foreach (string name in triangle.songButtons) Inactive(Obj(name, triangle.songSelectionCanvas)).AddComponent<CanvasGroup>().alpha = 0;
        foreach (string name in new[] { "Instrument1", "Instrument2", "Instrument3" }) Obj(name, triangle.instrumentSelectionCanvas).AddComponent<CanvasGroup>().alpha = 0;
    }
}
