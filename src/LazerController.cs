/*
 * Each frame, moves the object down its own axis at speed units per second, keeping depth fixed.
 */
using UnityEngine;

public class LazerController : MonoBehaviour
{
    public float speed = 1;

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate(Vector3.down * Time.deltaTime * speed);
        // Resets z after the move, since a rotated object's local down can also shift its depth.
        transform.position = new Vector3(transform.position.x, transform.position.y, -0.2f);
    }
}
