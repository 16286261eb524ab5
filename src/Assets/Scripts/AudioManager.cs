using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AudioManager : MonoBehaviour
{
    AudioSource wavePeople;
    AudioSource oh;

    // Start is called before the first frame update
    void Start()
    {
        // Both named objects must exist in the scene, or Find returns null and GetComponent
        // throws.
        wavePeople = GameObject.Find("wavePeople").GetComponent<AudioSource> ();
        wavePeople.Stop();
        wavePeople.enabled = true;

        oh = GameObject.Find("oh").GetComponent<AudioSource> ();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void playOh() {
        oh.Play();
    }

    public void waveSound(bool play) {
        if (play) {
            wavePeople.Play();
        } else {
            wavePeople.Stop();
        }
    }
}
