/*
 * Bends a LineRenderer trail after a character: each frame point 0 takes the character's x, and
 * each later point eases its x toward its neighbour's, so sideways moves ripple down the line.
 */
using UnityEngine;

public class MoveTrail : MonoBehaviour
{
    public int yMovement;
    public GameObject character;
    private LineRenderer line;

    public int linePositions;
    public float moveSpeed;
    public float scrollSpeed = 0.5f;

    // Start is called before the first frame update
    void Start()
    {
        line = GetComponent<LineRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        DrawLine();
    }

    private void DrawLine()
    {
        line.SetPosition(0, new Vector3(character.transform.position.x, line.GetPosition(0).y, line.GetPosition(0).z));

        for (int i = 1; i < linePositions; i++)
        {
            Vector3 a = new Vector3(line.GetPosition(i - 1).x, line.GetPosition(i).y, line.GetPosition(i).z);
            Vector3 b = line.GetPosition(i);
            // Lerp clamps t at 1, so once deltaTime*moveSpeed reaches 1 a point jumps straight to
            // its neighbour's x.
            line.SetPosition(i, Vector3.Lerp(b, a, Time.deltaTime * moveSpeed));
        }
    }
}
