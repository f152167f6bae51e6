using UnityEngine;
using ForieroEngine.MIDIUnified;

//Event for External use
public delegate void ShortMessageEventHandler (int Command, int Data1, int Data2);

/*
 * Receives Midi Short Messages and instantiates a Gameobject in the Scene according to each Midi note-on message
 */
public class MidiObjectSpawner : MonoBehaviour 
{

    //Gameobjcet to Instantiate or Prefab
    public GameObject midiNoteObject;

//BEGIN Unity Message
    void Start()
    {
        //Self Register at MidiOut Event
        MidiOut.ShortMessageEvent += ShortMessage;
    }
    void Update()
    {
    }

    void OnDestroy()
    {
        //Unregister
        MidiOut.ShortMessageEvent -= ShortMessage;
    }
//END Unity Messages Region

//BEGIN Local Methods Region
    void ShortMessage (int Command, int Data1, int Data2)
    {
        // Only note-on status bytes (high nibble 0x90, any channel) spawn an object. A note-on
        // with velocity 0 is treated as a note-off, so it is skipped.
        if ((Command & 0xF0) != 0x90 || Data2 == 0)
        {
            return;
        }
        var midiObject = Instantiate(midiNoteObject, transform);

        // The note number maps linearly to x. For example, note 60 gives 60*0.01-1 = -0.4, and
        // note 127 gives 0.27.
        midiObject.transform.position = new Vector3(Data1 *0.01f- 1, transform.position.y - 5, 0);

        Rigidbody2D body = midiObject.GetComponent<Rigidbody2D>();
        body.AddForce(transform.up * 50);
    }
}
