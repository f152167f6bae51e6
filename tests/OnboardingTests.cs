/*
 * Plays the first-launch tutorial with scripted tilts, waits and swipes, and checks which hint is
 * shown after each step, so each hint appears only once the one before it is done.
 */
using UnityEngine;
using Xunit;
using static Play;

public class OnboardingTests
{
    static bool Shown(string hint) { return GameObject.Find(hint) != null; }

    [Fact]
    public void TheTutorialTeachesEachStepInItsOrder()
    {
        Scenes.Register();
        Do("load StartMenuV2", "run 0.1");
        Assert.True(Shown("TiltLeft"));

        // Tilting the wrong way leaves the left-tilt hint in place.
        Do("tilt 0.5", "run 1");
        Assert.True(Shown("TiltLeft"));
        Do("tilt -0.5", "run 1");
        Assert.True(Shown("TiltRight"));
        Assert.True(Shown("GoodJob"));
        Do("tilt 0.5", "run 1", "tilt 0");
        Assert.True(Shown("CatchNotes"));
        Assert.Equal(3, GameObject.FindGameObjectsWithTag("MidiObject").Length);

        Do("run 3");
        Assert.True(Shown("AvoidBadNotes"));
        Do("run 3");
        Assert.True(Shown("TapShields"));
        Do("run 3");
        Assert.True(Shown("SwipeLeft"));

        // Swiping from x 300 to 800 goes right, so the swipe-left hint stays.
        Do("swipe 300 900 800 900", "run 0.5");
        Assert.True(Shown("SwipeLeft"));
        Do("swipe 800 900 300 900", "run 0.5");
        Assert.True(Shown("SwipeRight"));
        Do("swipe 300 900 800 900", "run 0.5");
        Assert.False(Shown("SwipeRight"));
        Assert.True(Shown("GoodJob"));
    }
}
