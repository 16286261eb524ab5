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
            GameObject fan = Instantiate(Resources.Load("Bench")) as GameObject;
            fan.GetComponent<RespawnBench>().keyToPress = keyToPress;
            fan.GetComponent<RespawnBench>().bar = bar;

            if (keyToPress == "q" || keyToPress == "o") {
                fan.GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite> ("Fans/Bancadas_2");
            }

            if (keyToPress == "w" || keyToPress == "p") {
                fan.GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite> ("Fans/Bancadas_1");
            }
          
            fan.transform.position = new Vector3 (transform.position.x + 38f, transform.position.y, transform.position.z);
            Destroy (gameObject);
        }   
    }
}
