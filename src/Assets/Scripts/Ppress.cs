using UnityEngine;

public class Ppress : MonoBehaviour
{
    public Sprite pUp;
    public Sprite pDown;
    // Start is called before the first frame update
    void Start()
    {
        GetComponent<SpriteRenderer>().sprite = pUp;
    }

    // Update is called once per frame
    void Update()
    {
        // Up is checked last, so a press and release in one frame leaves pUp showing.
        if(Input.GetKeyDown("p"))
        {
            GetComponent<SpriteRenderer>().sprite = pDown;
        }

        if (Input.GetKeyUp("p"))
        {
            GetComponent<SpriteRenderer>().sprite = pUp;
        }
    }
}
