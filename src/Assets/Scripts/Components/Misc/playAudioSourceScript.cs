/*
 * Plays audio on request: one method plays this object's own AudioSource, the other plays the
 * ending music and then, through the SceneManager object's script, plays the good or bad sound and
 * animation trigger depending on whether a new high score was set.
 */
using UnityEngine;

public class playAudioSourceScript : MonoBehaviour {

    public AudioSource endingMusicAudioSource;
    
    // Use this for initialization
    void Start () {		
	}	
	// Update is called once per frame
	void Update () {		
	}

	public void playAudio(){	
		AudioSource audio = gameObject.GetComponent <AudioSource> ();
		audio.Play();
	}

    public void playEndingAudio()
    {

        SceneManagerScript SceneManagerScript = GameObject.Find("SceneManager").GetComponent<SceneManagerScript>();

        //AudioSnappshot to hear every instrument inkl. drums
        endingMusicAudioSource.Play();

        if (SceneManagerScript.newHighScoreSet)
        {
            SceneManagerScript.playExtraAudioAfterTimeUsingCoroutine(SceneManagerScript.audioSuperGoodNoteSound, 0.1f);
            SceneManagerScript.playerAnimator.SetTrigger("good");
            // Rolling is turned off in both branches.
            SceneManagerScript.rollingEnabled = false;

        }
        else
        {
            SceneManagerScript.playExtraAudioAfterTimeUsingCoroutine(SceneManagerScript.audioSuperBadNoteSound, 0.1f);
            SceneManagerScript.playerAnimator.SetTrigger("bad");
            SceneManagerScript.rollingEnabled = false;
        }
    }
}
