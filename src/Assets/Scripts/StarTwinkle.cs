using UnityEngine;

public class StarTwinkle : MonoBehaviour {

	public Color brightColor;
	public Color dimColor;
	public float speed;

	private Renderer starRend;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

	}
}
