using UnityEngine;

/// <summary>
/// A thrown vinyl flies along its direction; it hits the first creep it touches and is destroyed,
/// or is destroyed once it leaves the camera's view.
/// </summary>
public class VinylController : MonoBehaviour
{
    public bool isFree;
    public int myPower = 1;
    public float speed = 12f;
    private Vector3 direction = Vector3.zero;

    public void GiveMeMyDirection(Vector3 _direction)
    {
        direction = _direction;
    }

    void Update()
    {
        transform.Translate(direction * speed * Time.deltaTime);

        Camera cam = Camera.main;
        float halfHeight = cam.orthographicSize;
        float halfWidth = halfHeight * Screen.width / Screen.height;
        Vector3 offset = transform.position - cam.transform.position;
        if (offset.y > halfHeight || offset.y < -halfHeight || offset.x > halfWidth || offset.x < -halfWidth)
        {
            Destroy(gameObject);
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Creep" && other.GetComponent<PathFindingCreep>() != null)
        {
            other.GetComponent<PathFindingCreep>().Shoot(myPower);
            GameObject.Find("Score_Panel").GetComponent<ComboController>().addOneToCurrentCombo();
            Destroy(gameObject);
        }
    }
}
