/*
 * Stops the game when it is lost and restarts it when R is pressed. lostGame freezes time, shows
 * this object's Text and the "TryAgain" Text, and starts a coroutine that waits for R. That
 * coroutine then calls restartGame, which hides both texts, reloads the active scene, restores
 * normal time and resets the static score.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    private bool over;

    public void lostGame() {
        Time.timeScale = 0f;
        GetComponent<Text>().enabled = true;
        GameObject tryAgain = GameObject.Find("TryAgain");
        tryAgain.GetComponent<Text>().enabled = true;
        over = true;

        StartCoroutine(WaitForKeyDown(KeyCode.R));
    }

    public void restartGame() {
        GameObject tryAgain = GameObject.Find("TryAgain");
        tryAgain.GetComponent<Text>().enabled = false;
        GetComponent<Text>().enabled = false;

        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        Time.timeScale = 1f;
        Startup.SCORE_POINTS = 0;
    }

    IEnumerator WaitForKeyDown(KeyCode keyCode)
    {
        // A coroutine that yields null resumes every rendered frame even when timeScale is 0, so
        // this key check keeps running while the game is frozen.
        while (!Input.GetKeyDown(keyCode))
            yield return null;
        restartGame();
    }
}
