/*
 * On the first 2D collision, spawns one splash at the player's x and z and at this object's
 * height; hasRun blocks later collisions.
 */
using UnityEngine;

public class waterSplash : MonoBehaviour
{

    public GameObject splashPart;

    public GameObject player;
    private bool hasRun;

    // Use this for initialization
    void Start()
    {
        hasRun = false;
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        // Reset only in Start, so the splash spawns once per object.
        if (hasRun == false)
        {
            Instantiate(splashPart, new Vector3(player.transform.position.x, transform.position.y, player.transform.position.z), splashPart.transform.rotation);
            hasRun = true;
        }

    }

}
