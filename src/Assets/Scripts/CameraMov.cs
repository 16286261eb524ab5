using UnityEngine;

public class CameraMov : MonoBehaviour
{
    public GameObject bar;

    public Vector3 offset;

    // Start is called before the first frame update
    void Start()
    {
        // Compute the distance between the camera and the bar
        offset = transform.position - bar.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        // Keeps the camera at the offset captured in Start, so it follows the bar.
        transform.position = bar.transform.position + offset;
    }
}
