/*
 * Recycles bench sprites along a lane as the rhythm bar moves forward. When the bar is more than
 * 17 units past this bench, a new Bench prefab is created 38 units further right at the same
 * height. It gets this bench's key and bar and a sprite for its lane (q and o share one, w and p
 * the other). This bench is then destroyed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class RespawnBench : MonoBehaviour
{
    public RhythmBar bar;
    public string keyToPress;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        float distance = bar.transform.position.x - transform.position.x;

        if (distance > 17) {
            GameObject bench = Instantiate(Resources.Load("Bench")) as GameObject;
            bench.GetComponent<RespawnBench>().keyToPress = keyToPress;
            bench.GetComponent<RespawnBench>().bar = bar;

            if (keyToPress == "q" || keyToPress == "o") {
                bench.GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite> ("Fans/Bancadas_2");
            }

            if (keyToPress == "w" || keyToPress == "p") {
                bench.GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite> ("Fans/Bancadas_1");
            }
          
            bench.transform.position = new Vector3 (transform.position.x + 38f, transform.position.y, transform.position.z);
            Destroy (gameObject);
        }   
    }
}
