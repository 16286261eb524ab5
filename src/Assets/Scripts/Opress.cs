using UnityEngine;

public class Opress : MonoBehaviour
{
    public Sprite oUp;
    public Sprite oDown;
    // Start is called before the first frame update
    void Start()
    {
        GetComponent<SpriteRenderer>().sprite = oUp;
    }

    // Update is called once per frame
    void Update()
    {
        // Up is checked last, so a press and release in one frame leaves oUp showing.
        if(Input.GetKeyDown("o"))
        {
            GetComponent<SpriteRenderer>().sprite = oDown;
        }

        if (Input.GetKeyUp("o"))
        {
            GetComponent<SpriteRenderer>().sprite = oUp;
        }
    }
}
