/*
 * Drives the planet-selection menu: each frame it advances two eased timers, moves a tapped planet
 * to the front while physics impulses push the other on-screen objects aside, and grows or shrinks
 * the song, melody and crown buttons of a canvas. Scores read from PlayerPrefs are compared with
 * the target table of a shared GameManagerScript, which decides the crown texts, which melody
 * buttons are active and how many crowns allow the dimension switch. selectPlanet and
 * deselectPlanet form a pair guarded by thingsAreMoving, and they share the saved start position
 * and scale, the object position arrays and the timers with movePlanets and the coroutines.
 * Purchase offers, a parental gate and scene changes are opened from here by toggling canvases and
 * calling the game manager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class MenuManagerScript : MonoBehaviour {

    // Pre-fabs and stuff that should be managed by this script
    public GameObject icePlanet;
    public GameObject icePlanetAnimals;
    /// <summary>
    /// Arrays ending in 2 hold the small animals searched by findAnimalClosestToCamera; each Big
    /// array holds one large version per small animal, matched by index.
    /// </summary>
    public GameObject[] icePlanetAnimals2;
    public GameObject[] icePlanetAnimalsBig;
    public GameObject junglePlanet;
    public GameObject junglePlanetAnimals;
    public GameObject[] junglePlanetAnimals2;
    public GameObject[] junglePlanetAnimalsBig;
    public GameObject volcanoPlanet;
    public GameObject volcanoPlanetAnimals;
    public GameObject[] volcanoPlanetAnimals2;
    public GameObject[] volcanoPlanetAnimalsBig;
    public GameObject unknownPlanet;
    public GameObject SongSelectedSoundObject;

    /// <summary>
    /// 0 is ice, 1 jungle and 2 volcano, as set by the touch handling; multiplied by 3 it gives the
    /// planet's first global song number.
    /// </summary>
    public int selectedPlanetNr = 1;
    public GameObject selectedPlanet;
    /// <summary>
    /// Holds the planet being sent back after deselectPlanet, and movePlanets animates it only
    /// while selectedPlanet is null; it is only ever reassigned, never cleared, so once its lerp
    /// ends it stays pinned at the saved start position and scale.
    /// </summary>
    GameObject selectedPlanetTmp;
    /// <summary>
    /// Captured in selectPlanet before the planet moves; both the forward lerp and the return lerp
    /// read these.
    /// </summary>
    Vector3 selectedPlanetStartPosition;
    Vector3 selectedPlanetStartScale;
    /// <summary>
    /// Every non-null entry other than the selected planet needs a Rigidbody, because it is pushed
    /// with an impulse; null entries are skipped and take no slot in the position arrays.
    /// </summary>
    public GameObject[] onScreenObjects;

    /// <summary>
    /// Positions before the push, which are the targets of the return; the Tmp array holds where
    /// the objects were when deselection started. Both are indexed by the count of non-null entries
    /// before each object.
    /// </summary>
    Vector3[] onScreenObjectsPosition;
    Vector3[] onScreenObjectsPositionTmp;

    /// <summary>
    /// Duration in seconds of the planet, object and animal lerps, timed by currentLerpTime;
    /// lerp2Time is the duration of the canvas buttons, timed by currentLerp2Time.
    /// </summary>
    float lerpTime = 0.75f;
    float lerp2Time = 0.4f;

    /// <summary>
    /// Both timers are restarted by assigning Time.deltaTime rather than zero, so each animation
    /// begins one frame in.
    /// </summary>
    float currentLerpTime;
    float currentLerp2Time;

    /// <summary>
    /// Set for lerpTime + 0.45 = 1.2 s after each select or deselect; while it is set, neither one
    /// can start again.
    /// </summary>
    bool thingsAreMoving = false;

    GameObject gameManager;
    public GameObject gameManagerPref;
    GameManagerScript gameManagerScript;

    GameObject debugWindow;
    public GameObject debugWindowPref;
    public bool debugging = false;

    private GameObject selectedAnimals;
    private Vector3 oldAnimalsScale;
    private Vector3 selectedAnimalsScale;

    public GameObject closestAnimalToCamera;

    public GameObject songAndMelodyCanvas;
    public GameObject IAPCanvas;
    public GameObject IAPJungle;
    public GameObject IAPJungleButtons;
    public GameObject IAPVolcano;
    public GameObject IAPVolcanoButtons;
    public GameObject parentalGateCanvas;

    /// <summary>
    /// When false, tapping that planet opens its purchase offer instead of selecting it, and
    /// updateCrownPlanetsLock shows the planet's lock object.
    /// </summary>
    bool unlockJunglePlanet = true;
    bool unlockVolcanoPlanet = true;

    /// <summary>
    /// True from stopMovingObjects until deselectPlanet; Update grows the buttons while it is true
    /// and shrinks them otherwise.
    /// </summary>
    public bool showSongAndMelodyCanvasButtons = false;
    bool showAnimalsAndButtons = false;

    public Sprite[] melodiesRed;
    public Sprite[] melodiesPurple;
    public Sprite[] melodiesYellow;
    public Sprite[] melodiesNoGlowPurple;
    public Sprite[] melodiesNoGlowRed;
    public Sprite[] melodiesNoGlowYellow;
    public Sprite[] songsRed;
    public Sprite[] songsPurple;
    public Sprite[] songsYellow;
    public Sprite[] characters;
    public GameObject dadiMenuChar;

    /// <summary>
    /// One flag per melody button, at index melody number - 1 + song-on-planet * 2; the first two,
    /// both melodies of a planet's first song, are never written, and updateScoreAndCrowns rewrites
    /// the other four.
    /// </summary>
    bool[] melodyButtonsActive = new bool[6] { true, true, false, false, false, false };

    public GameObject[] crowns;
    public Sprite crownSprite;
    public Sprite crownBlueSprite;
    public Sprite crownMissingSprite;
    public Sprite crownBlueMissingSprite;

    /// <summary>
    /// Original canvas positions of the crowns, matched to them by their order among the canvas
    /// children; crowns sit 50 units below these while hidden.
    /// </summary>
    List<Vector3> crownStartPositionList = new List<Vector3>();

    bool newCrownUnlocked = false;
    /// <summary>
    /// Songs whose high score beats their target in the current dimension, counted by
    /// updateCrownPlanetsLock; nine or more let the unknown planet switch dimension.
    /// </summary>
    int crownsUnlocked = 0;
    public GameObject[] volcanoPlanetCrowns;
    public GameObject volcanoLock;
    public GameObject[] iceWorldCrowns;
    public GameObject jungleLock;
    public GameObject[] jungleWorldCrowns;
    public GameObject unknownPlanetLock;

    public GameObject[] scoreTextsUI;

    public Color playerScoreColor;

    /// <summary>
    /// Either 0 or 1, toggled by changeDimension; it picks which melody updateCrownPlanetsLock
    /// checks and which tagged buttons growCanvasButtonsOverTime shows.
    /// </summary>
    public int dimension = 0;
    public GameObject planetsGO;

    /// <summary>
    /// Set in Awake when a GameManager already exists, so that Start refreshes crowns and locks at
    /// once and enables input.
    /// </summary>
    bool shouldUpdateCrownsAndLocksWithoutAnimation = false;

    /// <summary>
    /// Touches are ignored while this is false; Start sets it only on the re-entry path.
    /// </summary>
    public bool allowUserInput = false;

    void Awake () {

        // PlayerPrefs.GetInt returns 0 for an unset key, so the first launch counts 1 and loads
        // the onboarding scene. The count is stored either way, and the rest of Awake still runs
        // because LoadScene takes effect after this frame.
        int numberOfPlays = PlayerPrefs.GetInt("NumberOfPlays");
        numberOfPlays = numberOfPlays + 1;
        if (numberOfPlays == 1) {
            SceneManager.LoadScene("TestingOnboarding");
        }
        PlayerPrefs.SetInt("NumberOfPlays", numberOfPlays);

        // Finding a tagged GameManager means this is not a fresh start: the planets' Animator is
        // left as it is, and crowns and locks are refreshed in Start. Otherwise a new manager is
        // made from the prefab and the Animator is enabled.
        gameManager = GameObject.FindGameObjectWithTag("GameManager");
        if (gameManager == null) {
            gameManager = Instantiate(gameManagerPref);
            planetsGO.gameObject.GetComponent<Animator>().enabled = true;
        } else {
            shouldUpdateCrownsAndLocksWithoutAnimation = true;
        }

        // The debug window is kept across scene loads, and the tag lookup reuses an existing
        // window so a reload does not create a second one.
        if (debugging == true) {
            debugWindow = GameObject.FindGameObjectWithTag("DebugWindow");
            if (debugWindow == null) {
                debugWindow = Instantiate(debugWindowPref);
            }
            DontDestroyOnLoad(debugWindow);
        }
    }

	// Use this for initialization
	void Start () {
        // Runs before any lock update so that the stored purchase flags are already applied.
        checkIfPlayerHasAnyPurchase();
        Camera.main.transparencySortMode = TransparencySortMode.Orthographic;

        // Awake runs before Start, so gameManager is already set here.
        gameManagerScript = gameManager.GetComponent<GameManagerScript>();
        // Sized to the whole array, although only the leading slots for non-null objects are used.
        onScreenObjectsPosition = new Vector3[onScreenObjects.Length];
        onScreenObjectsPositionTmp = new Vector3[onScreenObjects.Length];

        // Both timers are still 0 here, so perc is 0: every button is set to its full size and
        // each crown's laid-out position is recorded before the first Update shrinks them.
        shrinkAllCanvasButtons();

        if (shouldUpdateCrownsAndLocksWithoutAnimation == true) {
            updateCrownPlanetsLock();
            allowUserInput = true;
        }
    }

    void checkIfPlayerHasAnyPurchase() {
        if (PlayerPrefs.GetInt("VolcanoUnlock") == 1) {
            unlockVolcanoPlanet = true;
        }
        if (PlayerPrefs.GetInt("JungleUnlock") == 1) {
            unlockJunglePlanet = true;
        }
    }

    void Update() { 
        // Lerp timer
        currentLerpTime += Time.deltaTime;
        if (currentLerpTime > lerpTime) {
            currentLerpTime = lerpTime;
        }

        // This timer stops at lerpTime (0.75 s) while the buttons divide by lerp2Time (0.4 s), so
        // their perc can pass 1 near the end. Vector2.Lerp and Vector3.Lerp clamp t to 0..1, which
        // holds each button at its target.
        currentLerp2Time += Time.deltaTime;
        if (currentLerp2Time > lerpTime) {
            currentLerp2Time = lerpTime;
        }

        // Move pre-fabs and other things
        movePlanets();

        // Runs on every frame, so a shown canvas keeps being set to full size and a hidden one to
        // zero.
        if (showSongAndMelodyCanvasButtons == true) {
            growCanvasButtonsOverTime();
        } else {
            // change size of buttons
            shrinkAllCanvasButtons();
        }

        // Input and picking stuff.
        for (int i = 0; i < Input.touchCount; ++i) {
            // Every active touch is raycast on every frame, not just new touches; only the
            // unknown-planet branch requires TouchPhase.Began, so one tap switches dimension only
            // once.
            Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(i).position);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit) && hit.collider != null) {
                if (allowUserInput == true) {
                    // Branch order matters: a selectable planet is checked before the
                    // locked-planet offers, and a tap on the planet that is already selected
                    // matches no branch.
                    if (hit.collider.gameObject == icePlanet && selectedPlanet != icePlanet) {
                        gameManagerScript.selectedScene = gameManagerScript.scene1Name;
                        selectedPlanetNr = 0;
                        selectPlanet(icePlanet);
                    } else if (hit.collider.gameObject == junglePlanet && selectedPlanet != junglePlanet && unlockJunglePlanet == true) {
                        gameManagerScript.selectedScene = gameManagerScript.scene2Name;
                        selectedPlanetNr = 1;
                        selectPlanet(junglePlanet);
                    } else if (hit.collider.gameObject == volcanoPlanet && selectedPlanet != volcanoPlanet && unlockVolcanoPlanet == true) {
                        gameManagerScript.selectedScene = gameManagerScript.scene3Name;
                        selectedPlanetNr = 2;
                        selectPlanet(volcanoPlanet);
                    } else if (hit.collider.gameObject == unknownPlanet && selectedPlanet != unknownPlanet && (crownsUnlocked >= 9 || dimension == 1) && Input.GetTouch(i).phase == TouchPhase.Began) {
                        changeDimension();
                    } else if (hit.collider.gameObject == junglePlanet && unlockJunglePlanet == false) {
                        IAPCanvas.SetActive(true);
                        IAPJungle.SetActive(true);
                        planetsGO.SetActive(false);
                        songAndMelodyCanvas.SetActive(false);
                    } else if (hit.collider.gameObject == volcanoPlanet && unlockVolcanoPlanet == false) {
                        IAPCanvas.SetActive(true);
                        IAPVolcano.SetActive(true);
                        planetsGO.SetActive(false);
                        songAndMelodyCanvas.SetActive(false);
                    }
                }
            }
        }

        // Animal scaling shares currentLerpTime with the planet and uses the same smootherstep
        // curve 6t^5 - 15t^4 + 10t^3; t = 0.25 gives about 0.10 and t = 0.5 gives exactly 0.5.
        if (selectedAnimals != null) {
            float perc = currentLerpTime / lerpTime;
            perc = perc * perc * perc * (perc * (6f * perc - 15f) + 10f);
            selectedAnimals.transform.localScale = Vector3.Lerp(oldAnimalsScale, selectedAnimalsScale, perc);
        }
    }

    /// <summary>
    /// Restores the menu from any purchase or parental-gate state, turning off both offers and
    /// their buttons whichever one was open.
    /// </summary>
    public void dismissIAP () {
        songAndMelodyCanvas.SetActive(true);
        planetsGO.SetActive(true);
        IAPJungle.SetActive(false);
        IAPVolcano.SetActive(false);
        IAPCanvas.SetActive(false);
        parentalGateCanvas.SetActive(false);
        IAPJungleButtons.SetActive(false);
        IAPVolcanoButtons.SetActive(false);
    }

    /// <summary>
    /// Hides the jungle lock through updateCrownPlanetsLock and stores JungleUnlock = 1, which
    /// checkIfPlayerHasAnyPurchase reads on the next Start.
    /// </summary>
    public void iAPJunglePurchased() {
        unlockJunglePlanet = true;
        updateCrownPlanetsLock();
        dismissIAP();
        PlayerPrefs.SetInt("JungleUnlock", 1);
    }

    /// <summary>
    /// Same steps as the jungle purchase, with the volcano lock and the VolcanoUnlock key.
    /// </summary>
    public void iAPVolcanoPurchased() {
        unlockVolcanoPlanet = true;
        updateCrownPlanetsLock();
        dismissIAP();
        PlayerPrefs.SetInt("VolcanoUnlock", 1);
    }

    /// <summary>
    /// Shows the jungle buttons if the jungle panel is active, otherwise the volcano buttons, and
    /// hides the other set.
    /// </summary>
    public void showIAPButtons() {
        if (IAPJungle.activeSelf == true) {
            IAPJungleButtons.SetActive(true);
            IAPVolcanoButtons.SetActive(false);
        } else if (IAPVolcano) {
            IAPVolcanoButtons.SetActive(true);
            IAPJungleButtons.SetActive(false);
        }
    }

    /// <summary>
    /// Swaps the purchase canvas for the parental gate and asks its ParentalGateScript to set up;
    /// dismissIAP hides the gate again.
    /// </summary>
    public void startParentalGate() {
        parentalGateCanvas.SetActive(true);
        IAPCanvas.SetActive(false);
        parentalGateCanvas.GetComponent<ParentalGateScript>().setupParentalGate();
    }

    /// <summary>
    /// Entering dimension 1 resets crownsUnlocked; going back to 0 leaves the count until the
    /// delayed lock update recounts it.
    /// </summary>
    void changeDimension() {
        if (dimension == 0) {
            dimension = 1;
            crownsUnlocked = 0;
        } else if (dimension == 1) {
            dimension = 0;
        }

        foreach (Transform button in songAndMelodyCanvas.transform) {
        }

        // Restarts the camera's wormhole state from normalized time 0; the crown and lock refresh
        // waits 1.25 s in the coroutine below.
        GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Animator>().enabled = true;
        GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Animator>().Play("CameraWormholeAnimation", -1, 0f);
        StartCoroutine(delayUpdateCrownsPlanetsLock());
    }

    IEnumerator delayUpdateCrownsPlanetsLock() {
        yield return new WaitForSeconds(1.25f);

        foreach (GameObject scoreTextUI in scoreTextsUI) {
            updateCrownPlanetsLock();
        }
    }

    /// <summary>
    /// Called on every frame from Update. With a planet selected it eases that planet to (0, 1.5,
    /// -6) at scale 0.25; otherwise it eases the last deselected planet back to its saved start and
    /// returns the pushed objects using the same perc.
    /// </summary>
    void movePlanets() {
        // Move planets
        if (selectedPlanet != null) {
            // Ani
            float perc = currentLerpTime / lerpTime;
            perc = perc * perc * perc * (perc * (6f * perc - 15f) + 10f);
            selectedPlanet.transform.position = Vector3.Lerp(selectedPlanetStartPosition, new Vector3(0f, 1.5f, -6f), perc);
            selectedPlanet.transform.localScale = Vector3.Lerp(selectedPlanetStartScale, new Vector3(0.25f, 0.25f, 0.25f), perc);
        } else if (selectedPlanetTmp != null) { // Welp movin back
            // Ani
            float perc = currentLerpTime / lerpTime;
            perc = perc * perc * perc * (perc * (6f * perc - 15f) + 10f);
            selectedPlanetTmp.transform.position = Vector3.Lerp(new Vector3(0f, 1.5f, -6f), selectedPlanetStartPosition, perc);
            selectedPlanetTmp.transform.localScale = Vector3.Lerp(new Vector3(0.25f, 0.25f, 0.25f), selectedPlanetStartScale, perc);

            moveAllThingsOnScreen();
        }
    }

    /// <summary>
    /// Starts only when nothing is selected and no move is in progress, so deselectPlanet must run
    /// before another planet can be picked.
    /// </summary>
    public void selectPlanet(GameObject planet) {
        if (selectedPlanet == null && thingsAreMoving == false) {
            thingsAreMoving = true;
            StartCoroutine(lateCallThingsAreMovingFalse(lerpTime + 0.45f));
            // Restarting the shared timer makes movePlanets start from perc near 0 at the saved
            // start.
            currentLerpTime = Time.deltaTime; // Start counting timer

            selectedPlanet = planet;
            // Start position and scale must be saved before the push and the score update below,
            // because movePlanets and the later return lerp both read them; the score and button
            // update runs while the canvas is still at size zero.
            selectedPlanetStartPosition = selectedPlanet.transform.position;
            selectedPlanetStartScale = selectedPlanet.transform.localScale;

            // Move this to the right or left depending on position
            moveAllThingsOffScreen();

            // Update melodies and crown.
            updateScoreAndCrowns();

            // The AudioSource on planetsGO plays on both select and deselect.
            planetsGO.GetComponent<AudioSource>().Play();
        }
    }

    public void deselectPlanet() {
        // Mirrors selectPlanet with the same 1.2 s guard; the selected planet becomes
        // selectedPlanetTmp so that movePlanets plays the return.
        if (selectedPlanet != null && thingsAreMoving == false) {
            thingsAreMoving = true;
            StartCoroutine(lateCallThingsAreMovingFalse(lerpTime + 0.45f));
            currentLerpTime = Time.deltaTime;

            selectedPlanetTmp = selectedPlanet;
            selectedPlanet = null;

            // Records where each object has drifted to, using the same null-skipping index as
            // moveAllThingsOffScreen so that slot i pairs with the position saved there.
            int i = 0;
            // Save off screen object position
            foreach (GameObject obj in onScreenObjects) {
                if (obj != null) {
                    onScreenObjectsPositionTmp[i] = obj.transform.position;

                    i++;
                }
            }

            currentLerp2Time = Time.deltaTime; //no reason to really but uh. sure.
            // Together with the button timer reset above, this makes Update shrink the canvas from
            // full size over lerp2Time.
            showSongAndMelodyCanvasButtons = false;
            planetsGO.GetComponent<AudioSource>().Play();
        }
    }

    // ###### Move all objects from centre to left or right
    void moveAllThingsOffScreen() {
        // Each non-null object's position, the selected planet's included, is saved under a
        // compact index so that moveAllThingsOnScreen can pair them later.
        int i = 0;
        foreach (GameObject obj in onScreenObjects) {
            if (obj != null) {
                onScreenObjectsPosition[i] = obj.transform.position;
                if (obj != selectedPlanet) {
                    // Objects left of centre get an impulse of 500 to the left and objects right
                    // of centre get one to the right; an object exactly at x = 0 is pushed upward
                    // instead.
                    if (obj.transform.position.x < 0) {
                        Rigidbody objRB = obj.GetComponent<Rigidbody>();
                        objRB.AddForce(-500f, 0f, 0f, ForceMode.Impulse);
                    } else if (obj.transform.position.x > 0) {
                        Rigidbody objRB = obj.GetComponent<Rigidbody>();
                        objRB.AddForce(500f, 0f, 0f, ForceMode.Impulse);
                    } else {
                        Rigidbody objRB = obj.GetComponent<Rigidbody>();
                        objRB.AddForce(0f, 500f, 0f, ForceMode.Impulse);
                    }
                }
                i++;
            }
        }
        // The push runs for 0.8 s before stopMovingObjects halts it, which is inside the 1.2 s
        // guard, so a deselect cannot start while the objects are still moving.
        StartCoroutine(stopMovingObjects());
    }

    // ###### Shrink the melody / song buttons.
    void shrinkAllCanvasButtons() {
        // Crowns are counted separately so that the n-th child named Crown uses the n-th saved
        // start position.
        int crownSongCounter = 0;
        dadiMenuChar.SetActive(false);

        // Each child eases from its full size (200, PlayerHead 350, Crown 100) down to zero on the
        // button timer.
        foreach (Transform menuObject in songAndMelodyCanvas.transform) {
            float perc = currentLerp2Time / lerp2Time;
            perc = perc * perc * perc * (perc * (6f * perc - 15f) + 10f);
            Vector2 menuObjectStartScale = new Vector2(200, 200);

            if (menuObject.gameObject.name == "PlayerHead") {
                menuObjectStartScale = new Vector2(350, 350);
            } else if (menuObject.gameObject.name == "Crown") {

                menuObjectStartScale = new Vector2(100, 100);
                // Until the list holds nine entries, each call appends the current position of
                // every crown it meets; the first call comes from Start with perc 0, so those
                // entries are the laid-out positions.
                if (crownStartPositionList.Count < 9) {
                    crownStartPositionList.Add(menuObject.gameObject.GetComponent<RectTransform>().position);
                }
                if (crownStartPositionList.Count > crownSongCounter) {
                    // Crowns slide from their start to 50 units lower as they shrink, and
                    // growCanvasButtonsOverTime moves them back.
                    menuObject.gameObject.GetComponent<RectTransform>().position = Vector3.Lerp(crownStartPositionList[crownSongCounter], new Vector3(crownStartPositionList[crownSongCounter].x, crownStartPositionList[crownSongCounter].y - 50f, crownStartPositionList[crownSongCounter].z), perc);
                }
                crownSongCounter++;
            } 

            // Help and login buttons keep their size whether the canvas is shown or hidden.
            if (menuObject.gameObject.name == "HelpButton" || menuObject.gameObject.name == "LoginButton") {
                // don't mess with them.
            } else {
                menuObject.gameObject.GetComponent<RectTransform>().sizeDelta = Vector2.Lerp(menuObjectStartScale, new Vector2(0f, 0f), perc);
            }

            if (menuObject.gameObject.GetComponent<RectTransform>().sizeDelta == new Vector2(0f, 0f)) {
            }
            // Score texts stay off while the canvas is hidden; delayShowScore turns them back on
            // 0.5 s after the canvas is shown.
            foreach(GameObject scoreTextUI in scoreTextsUI) {
                scoreTextUI.SetActive(false);
            }
        }
    }

    // ###### Grow the melody / song buttons.
    void growCanvasButtonsOverTime() {
        // Mirrors shrinkAllCanvasButtons with the same timer, curve and crown order, but sizes
        // grow from zero and crowns rise back to their saved positions.
        int crownSongCounter = 0;
        dadiMenuChar.SetActive(true);
        Animator dadiAnimator = dadiMenuChar.GetComponent<Animator>();
        // While visible, the menu character is cross-faded to its animation state with zero
        // transition time on every frame.
        dadiAnimator.CrossFade("character_dadi_menu_animation", 0f);
        foreach (Transform menuObject in songAndMelodyCanvas.transform) {
            float perc = currentLerp2Time / lerp2Time;
            perc = perc * perc * perc * (perc * (6f * perc - 15f) + 10f);
            Vector2 menuObjectStartScale = new Vector2(200, 200);
            bool objectActive = true;

            if (menuObject.gameObject.name == "PlayerHead") {
                menuObject.gameObject.GetComponent<Image>().enabled = false;
                menuObjectStartScale = new Vector2(350, 350);
            }

            // The background button grows to 2000 by 2000 instead of the 200 default.
            if (menuObject.gameObject.name == "BackgroundButton") {
                menuObjectStartScale = new Vector2(2000, 2000);
                objectActive = true;
            } else if (menuObject.gameObject.name == "Crown") {
                menuObjectStartScale = new Vector2(100, 100);
                if (crownStartPositionList.Count > crownSongCounter) {
                    menuObject.gameObject.GetComponent<RectTransform>().position = Vector3.Lerp(new Vector3(crownStartPositionList[crownSongCounter].x, crownStartPositionList[crownSongCounter].y - 50f, crownStartPositionList[crownSongCounter].z),crownStartPositionList[crownSongCounter], perc);
                }
                crownSongCounter++;
            } 
            
            // Buttons tagged for the other dimension still get the size animation, but their Image
            // and every child Text are disabled; each child of a tagged button needs a Text
            // component.
            if (menuObject.gameObject.tag == "Dimension0") {
                if (dimension == 1) {
                    objectActive = false;
                    foreach (Transform text in menuObject.transform) {
                        text.GetComponent<Text>().enabled = false;
                    }
                } else {
                    foreach (Transform text in menuObject.transform) {
                        text.GetComponent<Text>().enabled = true;
                    }
                }
            } else if (menuObject.gameObject.tag == "Dimension1") {
                if (dimension == 0) {
                    objectActive = false;
                    foreach (Transform text in menuObject.transform) {
                        text.GetComponent<Text>().enabled = false;
                    }
                } else {
                    foreach (Transform text in menuObject.transform) {
                        text.GetComponent<Text>().enabled = true;
                    }
                }
            }

            if (menuObject.gameObject.name == "HelpButton" || menuObject.gameObject.name == "LoginButton") {
                // don't mess with them.
            } else {
                // objectActive is false only for buttons of the other dimension, so every other
                // managed child has its Image enabled here.
                menuObject.gameObject.GetComponent<Image>().enabled = objectActive;
                menuObject.gameObject.GetComponent<RectTransform>().sizeDelta = Vector2.Lerp(new Vector2(0f, 0f), menuObjectStartScale, perc);
            }
        }
    }

    // ###### Update melodies and crown lock for songs.
    void updateScoreAndCrowns() {
        // Walks the crown slots in pairs, two melodies per song, from this planet's first song.
        // For the jungle planet (selectedPlanetNr 1), startNr is 3 and startElem 6: slot 0 reads
        // the key "HighScore Level: 3Melody: 1" against scoreToBeat[6], slot 1 reads melody 2
        // against [7], and slot 2 reads song 4 melody 1 against [8].
        int crownSongCounter = 0;
        int startNr = selectedPlanetNr * 3;
        int startElem = startNr * 2;
        int melodyNr = 1;
        bool melodyActive1 = false;
        bool melodyActive1b = false;
        bool melodyActive2 = false;
        bool melodyActive2b = false;
        // Get the current score for each song, each song has it's own crownslot
        foreach (GameObject crownSlot in crowns) {
            string keyName = "HighScore Level: " + (startNr) + "Melody: " + (melodyNr);
            int currentHighscore = PlayerPrefs.GetInt(keyName);

            // A score strictly above the target shows the player's score in playerScoreColor; an
            // equal or lower score shows the target in black. An unset key reads 0, so a target of
            // 0 or more is not beaten by it.
            if (gameManagerScript.scoreToBeat[startElem] < currentHighscore) {
                scoreTextsUI[crownSongCounter].GetComponent<Text>().text = "" + currentHighscore;
                scoreTextsUI[crownSongCounter].GetComponent<Text>().color = playerScoreColor;
                // Crown done. Show Melody
                if (melodyNr == 1) {
                    // Only the planet's first two songs unlock anything: startNr % 3 is the song
                    // on the planet, 0 sets the flags for song one and 1 sets the b flags for song
                    // two.
                    if (startNr%3 == 0) {
                        melodyActive1 = true;
                    } if (startNr%3 == 1) {
                        melodyActive1b = true;
                    }
                    
                } if (melodyNr == 2) {
                    if (startNr%3 == 0) {
                        melodyActive2 = true;
                    } if (startNr%3 == 1) {
                        melodyActive2b = true;
                    }
                }
            } else {
                scoreTextsUI[crownSongCounter].GetComponent<Text>().text = "" + gameManagerScript.scoreToBeat[startElem];
                scoreTextsUI[crownSongCounter].GetComponent<Text>().color = Color.black;
            }
            crownSongCounter++;
            melodyNr++;
            startElem++;
            // After melody 2 the count wraps to 1 and the next song starts, while startElem keeps
            // counting by one.
            if (melodyNr > 2) {
                melodyNr = 1; // its just the same number twice for melodyNr for melody to work
                startNr++;
            }
        }

        // If last melody slot in any song is unlocked then unlock the button, go from left down to last row of 6.
        foreach (Transform menuObject in songAndMelodyCanvas.transform) {
            // Song buttons and the first-song melody buttons take the planet's colour: red for
            // jungle, yellow for ice and purple for anything else.
            if (menuObject.gameObject.name == "Song1") {
                if (selectedPlanet == junglePlanet) {
                    menuObject.gameObject.GetComponent<Image>().sprite = songsRed[0];
                } else if (selectedPlanet == icePlanet) {
                    menuObject.gameObject.GetComponent<Image>().sprite = songsYellow[0];
                } else {
                    menuObject.gameObject.GetComponent<Image>().sprite = songsPurple[0];
                }
            } else if (menuObject.gameObject.name == "Song2") {
                if (selectedPlanet == junglePlanet) {
                    menuObject.gameObject.GetComponent<Image>().sprite = songsRed[1];
                } else if (selectedPlanet == icePlanet) {
                    menuObject.gameObject.GetComponent<Image>().sprite = songsYellow[1];
                } else {
                    menuObject.gameObject.GetComponent<Image>().sprite = songsPurple[1];
                }
            } else if (menuObject.gameObject.name == "Song3") {
                if (selectedPlanet == junglePlanet) {
                    menuObject.gameObject.GetComponent<Image>().sprite = songsRed[2];
                } else if (selectedPlanet == icePlanet) {
                    menuObject.gameObject.GetComponent<Image>().sprite = songsYellow[2];
                } else {
                    menuObject.gameObject.GetComponent<Image>().sprite = songsPurple[2];
                }
            } else if (menuObject.gameObject.name == "Melody11") {
                if (selectedPlanet == junglePlanet) {
                    menuObject.gameObject.GetComponent<Image>().sprite = melodiesRed[0];
                } else if (selectedPlanet == icePlanet) {
                    menuObject.gameObject.GetComponent<Image>().sprite = melodiesYellow[0];
                } else {
                    menuObject.gameObject.GetComponent<Image>().sprite = melodiesPurple[0];
                }
            } else if (menuObject.gameObject.name == "Melody21") {
                if (selectedPlanet == junglePlanet) {
                    menuObject.gameObject.GetComponent<Image>().sprite = melodiesRed[1];
                } else if (selectedPlanet == icePlanet) {
                    menuObject.gameObject.GetComponent<Image>().sprite = melodiesYellow[1];
                } else {
                    menuObject.gameObject.GetComponent<Image>().sprite = melodiesPurple[1];
                }
            } else if (menuObject.gameObject.name == "Melody12") {
                if (selectedPlanet == junglePlanet) {
                    menuObject.gameObject.GetComponent<Image>().sprite = melodiesNoGlowRed[0];
                } else if (selectedPlanet == icePlanet) {
                    menuObject.gameObject.GetComponent<Image>().sprite = melodiesNoGlowYellow[0];
                } else {
                    menuObject.gameObject.GetComponent<Image>().sprite = melodiesNoGlowPurple[0];
                }
            } else if (menuObject.gameObject.name == "Melody22") {
                if (selectedPlanet == junglePlanet) {
                    menuObject.gameObject.GetComponent<Image>().sprite = melodiesNoGlowRed[1];
                } else if (selectedPlanet == icePlanet) {
                    menuObject.gameObject.GetComponent<Image>().sprite = melodiesNoGlowYellow[1];
                } else {
                    menuObject.gameObject.GetComponent<Image>().sprite = melodiesNoGlowPurple[1];
                }
            } else if (menuObject.gameObject.name == "Melody13") {
                if (selectedPlanet == junglePlanet) {
                    menuObject.gameObject.GetComponent<Image>().sprite = melodiesNoGlowRed[0];
                } else if (selectedPlanet == icePlanet) {
                    menuObject.gameObject.GetComponent<Image>().sprite = melodiesNoGlowYellow[0];
                } else {
                    menuObject.gameObject.GetComponent<Image>().sprite = melodiesNoGlowPurple[0];
                }
            } else if (menuObject.gameObject.name == "Melody23") {
                if (selectedPlanet == junglePlanet) {
                    menuObject.gameObject.GetComponent<Image>().sprite = melodiesNoGlowRed[1];
                } else if (selectedPlanet == icePlanet) {
                    menuObject.gameObject.GetComponent<Image>().sprite = melodiesNoGlowYellow[1];
                } else {
                    menuObject.gameObject.GetComponent<Image>().sprite = melodiesNoGlowPurple[1];
                }
            }
            // Beating a melody on one song unlocks the same melody on the next song. Melody12
            // (melody 1, song 2) follows song one's melody 1 and sets slot 2, Melody22 sets slot
            // 3, and Melody13 and Melody23 follow song two and set slots 4 and 5. Locked buttons
            // are tinted to 0.25 grey.
            if (menuObject.gameObject.name == "Melody12") {
                if (melodyActive1) {
                    melodyButtonsActive[2] = true;
                    menuObject.gameObject.GetComponent<Image>().color = Color.white;
                    if (selectedPlanet == junglePlanet) {
                        menuObject.gameObject.GetComponent<Image>().sprite = melodiesRed[0];
                    } else if (selectedPlanet == icePlanet) {
                        menuObject.gameObject.GetComponent<Image>().sprite = melodiesYellow[0];
                    } else {
                        menuObject.gameObject.GetComponent<Image>().sprite = melodiesPurple[0];
                    }
                } else {
                    melodyButtonsActive[2] = false;
                    menuObject.gameObject.GetComponent<Image>().color = new Color(0.25f, 0.25f, 0.25f, 1f);
                }
            }
            if (menuObject.gameObject.name == "Melody22") {
                if (melodyActive2) {
                    melodyButtonsActive[3] = true;
                    menuObject.gameObject.GetComponent<Image>().color = Color.white;
                    if (selectedPlanet == junglePlanet) {
                        menuObject.gameObject.GetComponent<Image>().sprite = melodiesRed[1];
                    } else if (selectedPlanet == icePlanet) {
                        menuObject.gameObject.GetComponent<Image>().sprite = melodiesYellow[1];
                    } else {
                        menuObject.gameObject.GetComponent<Image>().sprite = melodiesPurple[1];
                    }
                } else {
                    melodyButtonsActive[3] = false;
                    menuObject.gameObject.GetComponent<Image>().color = new Color(0.25f, 0.25f, 0.25f, 1f);
                }
            }
            if (menuObject.gameObject.name == "Melody13") {
                if (melodyActive1b) {
                    melodyButtonsActive[4] = true;
                    menuObject.gameObject.GetComponent<Image>().color = Color.white;
                    if (selectedPlanet == junglePlanet) {
                        menuObject.gameObject.GetComponent<Image>().sprite = melodiesRed[0];
                    } else if (selectedPlanet == icePlanet) {
                        menuObject.gameObject.GetComponent<Image>().sprite = melodiesYellow[0];
                    } else {
                        menuObject.gameObject.GetComponent<Image>().sprite = melodiesPurple[0];
                    }
                } else {
                    melodyButtonsActive[4] = false;
                    menuObject.gameObject.GetComponent<Image>().color = new Color(0.25f, 0.25f, 0.25f, 1f);
                }
            }
            if (menuObject.gameObject.name == "Melody23") {
                if (melodyActive2b) {
                    melodyButtonsActive[5] = true;
                    menuObject.gameObject.GetComponent<Image>().color = Color.white;
                    if (selectedPlanet == junglePlanet) {
                        menuObject.gameObject.GetComponent<Image>().sprite = melodiesRed[1];
                    } else if (selectedPlanet == icePlanet) {
                        menuObject.gameObject.GetComponent<Image>().sprite = melodiesYellow[1];
                    } else {
                        menuObject.gameObject.GetComponent<Image>().sprite = melodiesPurple[1];
                    }
                } else {
                    melodyButtonsActive[5] = false;
                    menuObject.gameObject.GetComponent<Image>().color = new Color(0.25f, 0.25f, 0.25f, 1f);
                }
            }
        }
    }

    /// <summary>
    /// Counts crowns for the current dimension and resets the planet locks, scales and rotations. i
    /// steps by 2 through scoreToBeat, one entry per song, so startIndex is the global song number;
    /// dimension 0 checks melody 1 and dimension 1 checks melody 2.
    /// </summary>
    public void updateCrownPlanetsLock() {
        int startIndex = 0;
        int melodyStartNr = 1 + dimension;

        crownsUnlocked = 0;
        int latestCrownUnlocked = 99;
        // Sized for nine songs, so scoreToBeat may hold at most 18 entries.
        int[] tmpCrownsUnlocked = new int[9] { 0,0,0,0,0,0,0,0,0 };

        for (int i = 0; i < gameManagerScript.scoreToBeat.Length; i = i + 2) {

            string keyName = "HighScore Level: " + (startIndex) + "Melody: " + (melodyStartNr);
            int currentHighscore = PlayerPrefs.GetInt(keyName);

            if (gameManagerScript.scoreToBeat[i] < currentHighscore) {
                crownsUnlocked++;
                tmpCrownsUnlocked[startIndex] = 1;
                // The first time a song's crown is seen, it is marked in PlayerPrefs and recorded
                // in newCrownUnlocked and latestCrownUnlocked; later calls find the key set and
                // skip it.
                string collectedCrownSongKeyName = "CollectedCrownInSongNr " + startIndex;
                int collectedCrownInSong = PlayerPrefs.GetInt(collectedCrownSongKeyName);
                if (collectedCrownInSong == 0) {
                    newCrownUnlocked = true;
                    latestCrownUnlocked = startIndex;
                    PlayerPrefs.SetInt(collectedCrownSongKeyName, 1);
                }
            }
            startIndex++;
        }

        // Each planet gets the same scale whether locked or not; only the lock object differs.
        if (unlockVolcanoPlanet == true) {
            volcanoLock.SetActive(false);
            volcanoPlanet.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
        } else {
            volcanoPlanet.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
            volcanoLock.SetActive(true);
        }

        if (unlockJunglePlanet == true) {
            jungleLock.SetActive(false);
            junglePlanet.transform.localScale = new Vector3(0.225f, 0.225f, 0.225f);
        } else {
            junglePlanet.transform.localScale = new Vector3(0.225f, 0.225f, 0.225f);
            jungleLock.SetActive(true);
        }

        // These fixed rotations are reapplied on every refresh.
        volcanoPlanet.transform.rotation = Quaternion.Euler(90, 0, -30);
        icePlanet.transform.rotation = Quaternion.Euler(90, 0, 90);
    }

    /// <summary>
    /// Loads the credits scene after 2 s.
    /// </summary>
    IEnumerator delayShowCreditScene() {
        yield return new WaitForSeconds(2f);
        SceneManager.LoadScene("CreditsScene");
    }

    /// <summary>
    /// Applies the same toggles as tapping a locked planet in Update, after a 1 s wait.
    /// </summary>
    IEnumerator delayShowJungleIAP() {
        yield return new WaitForSeconds(1f);

        IAPCanvas.SetActive(true);
        IAPJungle.SetActive(true);
        planetsGO.SetActive(false);
        songAndMelodyCanvas.SetActive(false);
    }

    IEnumerator delayShowVolcanoIAP() {
        yield return new WaitForSeconds(1f);

        IAPCanvas.SetActive(true);
        IAPVolcano.SetActive(true);
        planetsGO.SetActive(false);
        songAndMelodyCanvas.SetActive(false);
    }

    IEnumerator delayShowScore() {
        yield return new WaitForSeconds(0.5f);

        foreach (GameObject scoreTextUI in scoreTextsUI) {
            scoreTextUI.SetActive(true);
        }
    }

    /// <summary>
    /// Only the linear velocity is zeroed, so the pushed objects stay where they drifted; those
    /// spots become the starting points of the return in deselectPlanet.
    /// </summary>
    IEnumerator stopMovingObjects() {
        yield return new WaitForSeconds(0.8f);
        foreach (GameObject obj in onScreenObjects) {
            if (obj != null && obj != selectedPlanet) {
                Rigidbody objRB = obj.GetComponent<Rigidbody>();
                objRB.velocity = Vector3.zero;
            }
        }

        // Restarting the button timer and setting the flag make Update grow the canvas from zero.
        currentLerp2Time = Time.deltaTime;
        showSongAndMelodyCanvasButtons = true;
        StartCoroutine(delayShowScore());
        songAndMelodyCanvas.SetActive(true);
    }

    /// <summary>
    /// Called on every frame from movePlanets during the return. The compact index pairs each
    /// object's drifted and saved positions, and the planet being returned is skipped because
    /// movePlanets moves it.
    /// </summary>
    void moveAllThingsOnScreen() {
        int i = 0;
        foreach (GameObject obj in onScreenObjects) {
            if (obj != null) {
                if (obj != selectedPlanetTmp) {
                    float perc = currentLerpTime / lerpTime;
                    perc = perc * perc * perc * (perc * (6f * perc - 15f) + 10f);
                    obj.transform.position = Vector3.Lerp(onScreenObjectsPositionTmp[i], onScreenObjectsPosition[i], perc);
                }
                i++;
            }
        }
    }

    /// <summary>
    /// Sets up the animal scaling in Update from 1 to 0.8 and blocks findAnimalClosestToCamera;
    /// progress comes from currentLerpTime, so the scaling plays only as far as that timer has left
    /// to run.
    /// </summary>
    void hideAnimalsOnPlanet(GameObject animals) {
        selectedAnimals = animals;
        oldAnimalsScale = new Vector3(1f, 1f, 1f);
        selectedAnimalsScale = new Vector3(0.8f, 0.8f, 0.8f);
        showAnimalsAndButtons = false;
    }

    IEnumerator lateCallThingsAreMovingFalse(float time) {
        yield return new WaitForSeconds(time);
        thingsAreMoving = false;
    }

    /// <summary>
    /// After 1 s, scales the given group from 0.8 back to 1 and allows the closest-animal search,
    /// but only if a planet is still selected.
    /// </summary>
    IEnumerator lateCallShowAnimalsOnPlanet(GameObject animals) {
        yield return new WaitForSeconds(1f);

        if (selectedPlanet != null) {
            if (animals != null) {
                selectedAnimals = animals;
                oldAnimalsScale = new Vector3(0.8f, 0.8f, 0.8f);
                selectedAnimalsScale = new Vector3(1f, 1f, 1f);
                showAnimalsAndButtons = true;
            }
        }
    }

    void FixedUpdate() {
        UpdateEveryNFrames(5);
    }

    void UpdateEveryNFrames(int repeatRate) {
        // Time.frameCount counts rendered frames, while FixedUpdate can run zero or several times
        // per rendered frame.
        if (Time.frameCount % repeatRate != 0) {
            return;
        }
    }

    /// <summary>
    /// Needs a selected planet, an animal group and showAnimalsAndButtons. Offsets 0, 3 and 6 are
    /// the planets' first global song numbers, so a jungle animal at index 1 selects song 4. A tie
    /// keeps the earlier animal because the test is strictly less.
    /// </summary>
    void findAnimalClosestToCamera() {
        if (selectedPlanet != null && selectedAnimals != null && showAnimalsAndButtons == true) {
            int animalToPlay = 0;
            GameObject[] animalArray = icePlanetAnimals2;
            GameObject[] animalArrayBig = icePlanetAnimalsBig;
            if (selectedPlanet == icePlanet) {
                animalArray = icePlanetAnimals2;
                animalArrayBig = icePlanetAnimalsBig;
                animalToPlay = 0;
            } else if (selectedPlanet == junglePlanet) {
                animalArray = junglePlanetAnimals2;
                animalArrayBig = junglePlanetAnimalsBig;
                animalToPlay = 3;
            } else if (selectedPlanet == volcanoPlanet) {
                animalArray = volcanoPlanetAnimals2;
                animalArrayBig = volcanoPlanetAnimalsBig;
                animalToPlay = 6;
            }
            float lowestDistance = 99999;
            int animalIndex = 0;
            int animalCounter = 0;
            // Every entry of the chosen array must be non-null.
            foreach (GameObject animal in animalArray) {
                float currDistance = Vector3.Distance(animal.transform.position, Camera.main.transform.position);
                if (currDistance < lowestDistance) {
                    lowestDistance = currDistance;
                    animalIndex = animalCounter;
                }
                animalCounter++;
            }

            // get what animal should be played now (0 = ice, 3 = jungle, 6 = volcano)
            animalToPlay = animalToPlay + animalIndex;
            print(animalToPlay);
            // Set what song is playing in gamemanager.
            closestAnimalToCamera = animalArray[animalIndex];

            gameManagerScript.setSelectedSong(animalToPlay);

            // Show big version of animal

            foreach (GameObject animal in animalArrayBig) {
                if (animal != null) {
                    if (animal != animalArrayBig[animalIndex]) {
                        animal.SetActive(false);
                    } else {
                        animal.SetActive(true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Deactivates every big animal on all three planets.
    /// </summary>
    void clearBigAnimalsOffScreen() {

        // All animalsArrays
        GameObject[] animalArrayBig;

        animalArrayBig = icePlanetAnimalsBig;
        foreach (GameObject animal in animalArrayBig) {
            if (animal != null) {
                animal.SetActive(false);
            }
        }

        animalArrayBig = junglePlanetAnimalsBig;
        foreach (GameObject animal in animalArrayBig) {
            if (animal != null) {
                animal.SetActive(false);
            }
        }

        animalArrayBig = volcanoPlanetAnimalsBig;
        foreach (GameObject animal in animalArrayBig) {
            if (animal != null) {
                animal.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Turns a song number on the current planet into a global one; song 1 on the volcano planet
    /// (2) gives 1 + 6 = 7.
    /// </summary>
    public void setSelectedSong(int songNr) {
        gameManagerScript.setSelectedSong(songNr + (selectedPlanetNr * 3));
    }

    public void setSelectedMelodyAndChangeScene(int melodyNr) {

        // songSelection % 3 is the song on the planet. With songSelection 4 and melodyNr 2 the
        // index is 2 + 1 * 2 - 1 = 3, the Melody22 flag, so melodyNr must be 1 or 2.
        int songOnPlanet = gameManagerScript.songSelection % 3;
        int buttonToPress = 0;

        buttonToPress = melodyNr + (songOnPlanet * 2) - 1;

        if (melodyButtonsActive[buttonToPress] == true) {
            gameManagerScript.setSelectedMelody(melodyNr);
            SongSelectedSoundObject.GetComponent<AudioSource>().Play();
            StartCoroutine(goToSelectedScene());
        } else {
            // A locked melody plays this object's own AudioSource and the menu stays open.
            gameObject.GetComponent<AudioSource>().Play();
        }
    }

    /// <summary>
    /// Waits 0.35 s after the selection sound starts before the game manager changes scene.
    /// </summary>
    IEnumerator goToSelectedScene () {
        yield return new WaitForSeconds(0.35f);
        gameManagerScript.goToSelectedScene();
    }
}
