/*
 * Slides toward End at a speed that starts at 2. After 3.5 seconds the speed rises by 0.08 every
 * 0.3 seconds. Fans read the speed through getSpeed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class RhythmBar : MonoBehaviour
{
    public Transform Init, End;
    private float speed = 2f;

    void Start()
    {
        InvokeRepeating("increaseSpeed", 3.5f, 0.3f);
    }

    void Update()
    {
        transform.position = Vector3.MoveTowards(transform.position, End.position, speed*Time.deltaTime);
    }

    public void increaseSpeed() {
        speed += 0.08f;
    }

    public float getSpeed() {
        return speed;
    }
}
