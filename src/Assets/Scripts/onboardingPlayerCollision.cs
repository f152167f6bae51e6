using UnityEngine;

public class onboardingPlayerCollision : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        collisionTriggered(collision);
    }

    void OnTriggerStay2D(Collider2D collision)
    {
        collisionTriggered(collision);
    }

    void collisionTriggered(Collider2D collision)
    {
        if (collision.gameObject.tag == "MidiObject" || collision.gameObject.tag == "BadMidiNotes")
        {
            Destroy(collision.gameObject);
        }
    }
}
