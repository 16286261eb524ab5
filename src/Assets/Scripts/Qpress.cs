using UnityEngine;

public class Qpress : MonoBehaviour
{
    public Sprite qUp;
    public Sprite qDown;
    // Start is called before the first frame update
    void Start()
    {
        GetComponent<SpriteRenderer>().sprite = qUp;
    }

    // Update is called once per frame
    void Update()
    {
        // Up is checked last, so a press and release in one frame leaves qUp showing.
        if(Input.GetKeyDown("q"))
        {
            GetComponent<SpriteRenderer>().sprite = qDown;
        }

        if (Input.GetKeyUp("q"))
        {
            GetComponent<SpriteRenderer>().sprite = qUp;
        }
    }
}
