using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Play;

public class MenuTests
{
    [Fact]
    public void FirstLaunchOpensTheOnboardingAndLaterLaunchesTheMenu()
    {
        Scenes.Register();
        // On a first launch, loading the menu leads to the onboarding instead.
        Do("load StartMenuV2", "run 0.1");
        Assert.Equal("TestingOnboarding", Host.sceneName);

        Do("press SkipButton goToScene StartMenuV2", "run 0.1");
        Assert.Equal("StartMenuV2", Host.sceneName);
        Assert.True(Get<MenuManagerScript>("MenuManager").allowUserInput);
        // Once the onboarding has been skipped, a later load in the same run stays on the menu.
        Do("load StartMenuV2", "run 0.1");
        Assert.Equal("StartMenuV2", Host.sceneName);
    }

    [Fact]
    public void TouchingAPlanetSelectsItAndDeselectingBringsAllBack()
    {
        GameManagerScript gameManager = Menu();
        GameObject jungle = GameObject.Find("JunglePlanet");
        // 828 1344 is ScreenPoint of (1.5, 2), where the jungle planet rests when nothing is
        // selected.
        Do("touch 828 1344", "run 1.5");

        Assert.Equal(gameManager.scene2Name, gameManager.selectedScene);
        Assert.Equal(new Vector3(0, 1.5f, -6), jungle.transform.position);
        Assert.True(GameObject.Find("IcePlanet").transform.position.x < -100);
        Assert.True(GameObject.Find("VolcanoPlanet").transform.position.y > 100);
        Assert.Equal(new Vector2(200, 200), GameObject.Find("Song1").GetComponent<RectTransform>().sizeDelta);
        Assert.Equal("20", Get<Text>("Score11").text);
        Assert.Equal("30", Get<Text>("Score23").text);

        Do("press MenuManager deselectPlanet", "run 1.5");
        Assert.Equal(new Vector3(1.5f, 2, 0), jungle.transform.position);
        Assert.Equal(new Vector3(-1.5f, 2, 0), GameObject.Find("IcePlanet").transform.position);
        Assert.Equal(new Vector2(0, 0), GameObject.Find("Song1").GetComponent<RectTransform>().sizeDelta);
    }

    [Fact]
    public void ALockedMelodyIsRefusedAndAnOpenOneLoadsTheWorld()
    {
        GameManagerScript gameManager = Menu();
        // 540 768 is the screen point of world (0, -1). Melody 1 of song 1 is refused: choosing it
        // only plays audio, and a second later the menu is still loaded.
        Do("touch 540 768", "run 1.5", "press MenuManager setSelectedSong 1", "press MenuManager setSelectedMelodyAndChangeScene 1");
        Assert.True(Get<AudioSource>("MenuManager").isPlaying);
        Do("run 1");
        Assert.Equal("StartMenuV2", Host.sceneName);

        Do("press MenuManager setSelectedSong 0", "press MenuManager setSelectedMelodyAndChangeScene 2", "run 1");
        Assert.Equal(gameManager.scene3Name, Host.sceneName);
        Assert.Equal(6, gameManager.songSelection);
        Assert.Equal(2, gameManager.melodySelection);
        Assert.Equal(3, Sequencer().charInstrNumber);
    }

    [Fact]
    public void TheParentalGateOpensThePurchaseButtonsOnlyForALongHoldOfTheNamedNumber()
    {
        Menu();
        Do("press MenuManager startParentalGate");
        string[] numbers = { "zero", "one", "two", "three", "four", "five", "six", "seven", "eight", "nine" };
        // The fifth word of the instruction names the number; the right button is the one labelled
        // with its digit.
        string word = Get<Text>("InstructionText").text.Split(' ')[4];
        GameObject[] buttons = Enumerable.Range(1, 4).Select(i => GameObject.Find("Button" + i)).ToArray();
        GameObject right = buttons.Single(b => b.GetComponentInChildren<Text>().text == Array.IndexOf(numbers, word).ToString());
        GameObject wrong = buttons.First(b => b != right);
        GameObject purchaseButtons = GameObject.Find("MenuManager").GetComponent<MenuManagerScript>().IAPVolcanoButtons;

        // The third touch value is how long the press is held: 1 is too short even on the right
        // button, and 3 on a wrong button is refused as well.
        Do("touch 540 500 1", "press ParentalGateCanvas buttonReleased " + right.name);
        Assert.False(purchaseButtons.activeInHierarchy);
        Do("touch 540 500 3", "press ParentalGateCanvas buttonReleased " + wrong.name);
        Assert.False(purchaseButtons.activeInHierarchy);
        Do("touch 540 500 3", "press ParentalGateCanvas buttonReleased " + right.name);
        Assert.True(purchaseButtons.activeInHierarchy);

        Do("press MenuManager dismissIAP");
        // activeSelf checks that the buttons themselves are switched off, not just hidden by a
        // parent.
        Assert.False(purchaseButtons.activeSelf);
        Assert.Null(GameObject.Find("ParentalGateCanvas"));
    }

    [Fact]
    public void HighScoresCountCrownsThatUnlockMelodiesAndTheOtherDimension()
    {
        Menu();
        // The key has no space before "Melody"; it has to match exactly or the scores are not
        // found.
        for (int song = 0; song < 8; song++) PlayerPrefs.SetInt("HighScore Level: " + song + "Melody: 1", 31);
        Do("load StartMenuV2", "run 0.1");
        MenuManagerScript menu = Get<MenuManagerScript>("MenuManager");
        // 540 288 is the screen point of world (0, -3.5).
        Do("touch 540 288", "run 1.5");
        Assert.Equal(0, menu.dimension);

        // A score of 30 on song 8 is not enough but 31 is, so a crown needs more than 30, and
        // songs 0 to 7 alone do not switch the dimension.
        PlayerPrefs.SetInt("HighScore Level: 8Melody: 1", 30);
        Do("load StartMenuV2", "run 0.1", "touch 540 288", "run 1.5");
        Assert.Equal(0, menu.dimension);

        PlayerPrefs.SetInt("HighScore Level: 8Melody: 1", 31);
        Do("load StartMenuV2", "run 0.1", "touch 540 288", "run 1.5");
        menu = Get<MenuManagerScript>("MenuManager");
        Assert.Equal(1, menu.dimension);
        Assert.Equal(1, PlayerPrefs.GetInt("CollectedCrownInSongNr 8"));
        Assert.True(Get<Animator>("MainCamera").enabled);

        // 252 1344 is the ice planet's resting point (-1.5, 2).
        Do("touch 252 1344", "run 1.5");
        Assert.Equal(Color.white, Get<Image>("Melody12").color);
        Assert.Equal("31", Get<Text>("Score11").text);
        Do("press MenuManager setSelectedSong 1", "press MenuManager setSelectedMelodyAndChangeScene 1", "run 1");
        Assert.Equal("IceWorld", Host.sceneName);
    }

    [Fact]
    public void DraggingTurnsTheSelectedPlanetAndALockedPlanetStaysStill()
    {
        Menu();
        Do("touch 252 1344", "run 1.5");
        Quaternion ice = GameObject.Find("IcePlanet").transform.rotation;
        Quaternion unknown = GameObject.Find("UnknownPlanet").transform.rotation;
        Do("drag 2 0.2");
        Assert.True(Angle(ice, GameObject.Find("IcePlanet").transform.rotation) > 30);
        // Precision 1 compares after rounding to one decimal place, so the locked planet may turn
        // by only a fraction of a degree.
        Assert.Equal(0, Angle(unknown, GameObject.Find("UnknownPlanet").transform.rotation), 1);
    }

    static double Angle(Quaternion a, Quaternion b)
    {
        // q and -q are the same rotation, hence the absolute dot product; clamping to 1 keeps
        // float rounding from sending Acos to NaN.
        double dot = Math.Min(1, Math.Abs(a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w));
        return 2 * Math.Acos(dot) * 180 / Math.PI;
    }

    [Fact]
    public void TheWorldTriangleTurnsToAWorldAndLoadsIt()
    {
        Scenes.Register();
        Do("load WorldMenu", "run 0.1");
        GameManagerScript gameManager = GameObject.FindWithTag("GameManager").GetComponent<GameManagerScript>();
        Do("press WorldTriangle nextWorld", "run 2");
        Assert.Equal(gameManager.scene2Name, gameManager.selectedScene);
        // Each step turns the triangle a third of a turn; precision 0 compares after rounding to
        // whole degrees.
        Assert.Equal(120, GameObject.Find("WorldTriangle").transform.eulerAngles.y, 0);
        // Three more presses make four in all: one full cycle of three worlds plus one, so the
        // same world is selected again.
        Do("press WorldTriangle nextWorld", "run 2", "press WorldTriangle nextWorld", "run 2", "press WorldTriangle nextWorld", "run 2");
        Assert.Equal(gameManager.scene2Name, gameManager.selectedScene);

        Do("press WorldTriangle selectSong 4", "press WorldTriangle selectMelody 2", "press WorldTriangle selectInstrument 3");
        Assert.Equal(4, gameManager.songSelection);
        Assert.Equal(2, gameManager.melodySelection);
        Assert.Equal(3, gameManager.instrumentNr);

        Do("press WorldTriangle activateSongSelectionCanvas", "press MainCamera MoveCameraToSongSelection", "run 1.5");
        Assert.Null(GameObject.Find("WorldSelectionCanvas"));
        // After the move only the selected world's songs exist: the jungle song is fully visible
        // and the ice song is absent.
        Assert.Equal(1f, Get<CanvasGroup>("JungleSong1").alpha, 2);
        Assert.Null(GameObject.Find("IceSong1"));
        Assert.Equal(new Vector3(0, -5, 9), GameObject.Find("MainCamera").transform.position);

        Do("press WorldTriangle goToScene", "run 0.1");
        Assert.Equal(gameManager.scene2Name, Host.sceneName);
    }
}
