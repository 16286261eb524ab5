using UnityEngine;

public class Wpress : MonoBehaviour
{
    public Sprite wUp;
    public Sprite wDown;
    // Start is called before the first frame update
    void Start()
    {
        GetComponent<SpriteRenderer>().sprite = wUp;
    }

    // Update is called once per frame
    void Update()
    {
        // Up is checked last, so a press and release in one frame leaves wUp showing.
        if(Input.GetKeyDown("w"))
        {
            GetComponent<SpriteRenderer>().sprite = wDown;
        }

        if (Input.GetKeyUp("w"))
        {
            GetComponent<SpriteRenderer>().sprite = wUp;            
        }
    }
}
