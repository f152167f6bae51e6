/*
 * Keeps the menu's choices of scene, song, melody and instrument on an object that survives scene
 * loads, so the scene loaded by goToSelectedScene can read them; MidiSeqKaraokeScript reads
 * melodySelection to pick its melody channel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManagerScript : MonoBehaviour {

	public int songSelection;
	public int melodySelection = 1;
	public string selectedScene;

	public string scene1Name = "IceWorld";
	public string scene2Name = "JungleWorld";
	public string scene3Name = "VolcanoWorld";

	//score to beat for song s and melody m at [m - 1 + s * 2]
	public int[] scoreToBeat = new int[18] { 20, 20, 25, 25, 30, 30, 20, 20, 25, 25, 30, 30, 20, 20, 25, 25, 30, 30 };

	public int instrumentNr;

	void Awake () {
		// Without this, LoadScene would destroy the object and the choices it holds.
		DontDestroyOnLoad (gameObject);
	}

	public void setSelectedScene (string sceneName) {
		selectedScene = sceneName;
	}

	public void setSelectedSong (int songNr) {
		songSelection = songNr;
	}

	public void setSelectedMelody (int melodyNr) {
		melodySelection = melodyNr;
	}

	public void setInstrumentNr (int instrumentNumber) {
		instrumentNr = instrumentNumber;
	}

	public void goToSelectedScene () {
		SceneManager.LoadScene (selectedScene);
	}
}
