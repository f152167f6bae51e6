using UnityEngine;

public class SetupScene : MonoBehaviour {


	public GameObject currentCharacter;
	private GameObject importedCharacter;
	public GameObject midiUnifiedKaraoke;

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
