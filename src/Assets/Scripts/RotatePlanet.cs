/*
 * Spins a planet about its local z axis. While the mouse is held and this planet's number matches
 * the scene chosen in the game manager, horizontal mouse motion turns it directly. On every frame
 * it also coasts in the last drag direction, at a speed that settles near 0.5 degrees per frame.
 * Coasting is skipped while an assigned planetLock object is active.
 */
using UnityEngine;

public class RotatePlanet : MonoBehaviour
{
    public int currentPlanet;
    private float f_lastX;
    private float f_difX = 0.5f;
    private int i_direction =1;
    public GameObject planetLock;
    public GameObject gameManager;
    private GameManagerScript GM;

    // Start is called before the first frame update
    void Start()
    {
        gameManager = GameObject.FindGameObjectWithTag("GameManager");
        GM = gameManager.GetComponent<GameManagerScript>();
    }

    // Update is called once per frame
    void Update()
    {
        int planetIndex;

        if(GM.selectedScene == GM.scene1Name)
        {
            planetIndex = 1;
        }
        else if (GM.selectedScene == GM.scene2Name)
        {
            planetIndex = 2;
        }
        else if (GM.selectedScene == GM.scene3Name)
        {
            planetIndex = 3;
        }
        else
        {
            // Any scene name that matches none of the three maps to planet 2.
            planetIndex = 2;
        }

        if (Input.GetMouseButtonDown(0))    //화면을 누를때 
        {
            // A new press zeroes the speed, and the coast code below then adds 0.05 per frame
            // until the speed nears 0.5.
            f_difX = 0;
        }
        else if (Input.GetMouseButton(0) && currentPlanet == planetIndex)      //화면을 누루는 동안
        {
            f_difX = Mathf.Abs(f_lastX - Input.GetAxis("Mouse X"));

            if (f_lastX < Input.GetAxis("Mouse X"))      //좌에서 우로
            {
                i_direction = -1;     
                transform.Rotate(Vector3.forward, f_difX);
            }
            if (f_lastX > Input.GetAxis("Mouse X"))     //우에서 좌로
            {
                i_direction = 1;
                transform.Rotate(Vector3.forward, -f_difX);
            }

            f_lastX = -(Input.GetAxis("Mouse X"));
        }

        if (planetLock != null)
        {
            if(planetLock.activeSelf == false)
            {
                // Speed above 0.5 loses 1% per frame and speed below it gains 0.05, so 2.0 becomes
                // 1.98 and 0.2 becomes 0.25, converging around 0.5.
                if (f_difX > 0.5f)
                {
                    f_difX -= f_difX * 0.01f;
                }
                if(f_difX < 0.5f)
                {
                    f_difX += 0.05f;
                }

                transform.Rotate(Vector3.forward, -f_difX * i_direction);
            }
            
        }
        else
        {
            if (f_difX > 0.5f)
            {
                f_difX -= f_difX * 0.01f;
            }
            if (f_difX < 0.5f)
            {
                f_difX += 0.05f;
            }

            transform.Rotate(Vector3.forward, -f_difX * i_direction);
        }
    }
}
