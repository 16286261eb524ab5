/*
 * Runs one fan seat in a lane as the rhythm bar sweeps right past it. On spawn the fan picks a
 * random sprite pair. It may instead become the player's fan, with a chance that grows with bar
 * speed. A player fan scores when its lane key is pressed near the bar, or loses a life once the
 * bar has gone past. Other fans jump by themselves. Once the bar is 5 units past, the fan is
 * replaced by a new one further ahead.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour
{
    public bool alreadyJumped;
    public bool isNext;
    public RhythmBar bar;

    public Sprite fanJumping;
    public Sprite fanSitting;

    public float moveSpeed;
    public string keyToPress;

    public bool isPlayer;

    public ParticleSystem ps;

    // Jump part

    private Color originalColor;
    /// <summary>
    /// Half-width of the hit window on x. Points fall linearly from 100 when the distance is zero
    /// to about 0 at this edge.
    /// </summary>
    private float epsilon = 1.25f; // distance to both axes for the jump / music to happen

    public float jumpHeight = 0.15f;

    public bool canJump = true;

    private LifeManager lifeManager;
    private AudioManager audioManager;
    private bool barAlreadyPassed;

    // Start is called before the first frame update
    void Start()
    {
        audioManager = FindObjectOfType<AudioManager>();

        float barSpeed = bar.getSpeed();
        float percentage = Mathf.Round((barSpeed / 5f) * 100);

        originalColor = GetComponent<SpriteRenderer>().color;
        lifeManager = FindObjectOfType<LifeManager>();

        int max;
        if (percentage <= 100) {
            max = (int) percentage;
        } else {
            max = 100;
        }

        // >= max -> max

        int randomNumber = UnityEngine.Random.Range(1, max);

        // At the starting bar speed of 2, percentage is 40, so Random.Range(1, 40) gives 1 to 39.
        // max / 10 is integer division (4), so the player fan comes up 4 times in 39. From speed 5
        // on, the chance is 10 in 99.
        if (randomNumber <= Mathf.Round(max / 10)) {
            fanSitting = Resources.Load<Sprite>("Fans/Character16_1");
            fanJumping = Resources.Load<Sprite>("Fans/Character16_2");
            
            transform.position = new Vector3(transform.position.x - 0.1f, transform.position.y, transform.position.z);

            isPlayer = true;

        } else {
            // The integer Random.Range excludes its upper bound, so this picks characters 1 to 15.
            // Character 16 is loaded only by the player branch above.
            randomNumber = UnityEngine.Random.Range(1, 16);

            fanSitting = Resources.Load<Sprite>("Fans/Character" + (randomNumber) + "_1");
            fanJumping = Resources.Load<Sprite>("Fans/Character" + (randomNumber) + "_2");
        }

        GetComponent<SpriteRenderer>().sprite = fanSitting;

        if (isPlayer) {
            GameObject psObj = Instantiate(Resources.Load("PlayerParticles")) as GameObject;

            ps = psObj.GetComponent<ParticleSystem> ();
            ps.transform.position = gameObject.transform.position;
            ps.Play();
        }
    }

    // Update is called once per frame
    void Update()
    {
        float fanX = transform.position.x;
        float barX = bar.transform.position.x;

        // Check if bar has already passed the distance to move fan to the next spot

        IsNext(false);
        
        float distance = barX - fanX;

        // The bar is over 5 units past, so a replacement is placed 21.7 units ahead at the row
        // height for this key and given the key and bar. The return skips this frame's jump and
        // miss checks, because Destroy only takes effect at the end of the frame.
        if (distance > 5) {

            if (ps != null) {
                Destroy(ps.gameObject);
            }

            GameObject fan = Instantiate(Resources.Load("Fan")) as GameObject;

            float fanYAxis;

            if (keyToPress == "q") {
                fanYAxis = 3.5f;
            } else if (keyToPress == "w") {
                fanYAxis = 1.99f;
            } else if (keyToPress == "o") {
                fanYAxis = 0.45f;
            } else {
                fanYAxis = -1.15f;
            }

            fan.transform.position = new Vector3(transform.position.x + 21.7f, fanYAxis, transform.position.z);
            fan.GetComponent<PlayerController> ().keyToPress = keyToPress;
            fan.GetComponent<PlayerController> ().bar = bar;
            Destroy(gameObject);

            return;
        }

        // JUMP

        float absDist = Mathf.Abs(barX - fanX);

        if (absDist <= epsilon && absDist >= 0 && isPlayer && canJump) {
            if (Input.GetKeyDown(keyToPress)) {
                IsNext(true);

                Jump();

                addPoints(1f - (absDist / epsilon));
            }
        } else if (absDist <= 0.1 && !isPlayer) {
            Jump();
        }

        // A player fan that is still able to jump after the bar has passed has missed. It loses
        // one life only once, because barAlreadyPassed blocks later frames. The wave sound is
        // stopped, "oh" is played, and then the wave is restarted.
        if (isPlayer && !barAlreadyPassed && barPassed() && canJump) {
            barAlreadyPassed = true;

            lifeManager.TakeLife();
            audioManager.waveSound(false);
            audioManager.playOh();
            audioManager.waveSound(true);
        }
    }

    private void Jump()
    {
        if (canJump)
        {
            GetComponent<Rigidbody2D>().velocity = new Vector2(0, jumpHeight);
            GetComponent<SpriteRenderer>().sprite = fanJumping;
            canJump = false;
        }
    }

    /// <summary>
    /// True marks the fan as next and jumps only the first time. False, called at the start of
    /// every Update, clears isNext.
    /// </summary>
    private void IsNext(bool val)
    {
        if (val) {
            isNext = true;
        
            if (alreadyJumped == false) {
                Jump();

                alreadyJumped = true;
            }

            return;
        }

        isNext = false;
    }

    void ChangeColor(float r, float g, float b, float a)
    {
        GetComponent<SpriteRenderer>().color = new Color(r, g, b, a);
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Ground")
        {
            GetComponent<SpriteRenderer>().sprite = fanSitting;
        }
    }

    private void addPoints(float percentage) {
        Startup.SCORE_POINTS += (int) Math.Ceiling(percentage * 100);

        Text scoreText = GameObject.Find("Points").GetComponent<Text>();

        // Left-pads the score to six digits, so 345 becomes "000345PTS". With six or more digits,
        // zeros is 0 or negative and no padding is added.
        int zeros = 6 - System.Convert.ToString(Startup.SCORE_POINTS).Length;

        string padding = string.Empty;

        for (int i = 0; i < zeros; i++) {
            padding += "0";
        }

        scoreText.text = padding + Startup.SCORE_POINTS + "PTS";
    }

    private bool barPassed() {
        float barXPos = bar.transform.position.x;
        float fanXPos = gameObject.transform.position.x;

        float boxStartOffset = 0.75f;
        float characterFrontOffset = 0.5f;

        // Both branches check that the bar is more than 1.25 (0.75 + 0.5) past the fan. For
        // example, a fan at 2 and a bar at 3.3 gives 2.55 > 2.5.
        if (barXPos >= 0 && (barXPos - boxStartOffset) > (fanXPos + characterFrontOffset)) {
            return true;
        } else if (fanXPos < 0 && (barXPos - boxStartOffset)  > (fanXPos + characterFrontOffset)) {
            return true;
        }

        return false;
    }
}
