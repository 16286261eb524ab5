/*
 * Tracks the player's remaining lives and writes the count into this object's Text every frame.
 * Each TakeLife call removes one life without going below zero. The text turns orange at 4 lives
 * and red at 2, and GameManager.lostGame is called when the count reaches 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class LifeManager : MonoBehaviour
{
    private int lifeCounter;
    private int playerNumber;
    private Text lifeText;

    public int startingLives = 5;
    private GameManager gameManager;

    // Start is called before the first frame update
    void Start()
    {
        lifeText = GetComponent<Text>();
        lifeCounter = startingLives;
        playerNumber = 0;
        gameManager = FindObjectOfType<GameManager>();
    }

    // Update is called once per frame
    void Update()
    {
        lifeText.text = lifeCounter.ToString();
    }

    public void TakeLife()
    {
        if (lifeCounter > 0) {
            lifeCounter -= 1;
        }
        
        if (lifeCounter == 4)
        {
            lifeText.color = new Color(1f, 0.5f, 0f);
        }

        if (lifeCounter == 2)
        {
            lifeText.color = new Color(1f, 0f, 0f);
        }

        if (lifeCounter == 0) {
            gameManager.lostGame();
        }
    }
}
