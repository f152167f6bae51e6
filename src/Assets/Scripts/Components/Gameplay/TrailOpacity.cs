using UnityEngine;

public class TrailOpacity : MonoBehaviour {

	private LineRenderer line;

	// Use this for initialization
	void Start () {

		line = gameObject.GetComponent <LineRenderer>();

		Color c = Color.white;
		c.a = 0;
		line.startColor = c;
		line.endColor = c;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
