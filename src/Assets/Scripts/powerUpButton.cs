using UnityEngine;

public class powerUpButton : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void powerUpButtonPressed()
    {
        GameObject Scene = GameObject.FindGameObjectWithTag("SceneManager");
        SceneManagerScript SM = Scene.GetComponent<SceneManagerScript>();
        SM.powerUpSlowDownSpeed();
    }
}
