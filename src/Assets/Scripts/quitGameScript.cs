/*
 * Loads scenes through a GameManagerScript found by tag, instantiating gameManagerPref when none
 * exists.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class quitGameScript : MonoBehaviour
{
    public GameObject gameManagerPref;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void goToScene(string sceneName)
    {        
        GameObject gameManager = GameObject.FindGameObjectWithTag("GameManager");
        if(gameManager == null)
        {
            gameManager = Instantiate(gameManagerPref);
        }

        GameManagerScript GM = gameManager.GetComponent<GameManagerScript>();
        // selectedScene must be set before the load so that the manager knows the target.
        GM.selectedScene = sceneName;
        GM.goToSelectedScene();

    }

    public void redoScene()
    {
        GameObject gameManager = GameObject.FindGameObjectWithTag("GameManager");
        if (gameManager == null)
        {
            gameManager = Instantiate(gameManagerPref);
        }

        GameManagerScript GM = gameManager.GetComponent<GameManagerScript>();
        // Reloads whatever selectedScene the manager already holds; a newly instantiated manager
        // holds the prefab's value.
        GM.goToSelectedScene();

    }
}
