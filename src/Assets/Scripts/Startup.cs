/*
 * Static values that survive scene reloads, including the score that PlayerController adds to and
 * GameManager resets.
 */
using UnityEngine;

public class Startup{
    public static int NUM_FANS = 72;
    public static string[] keys = new string[] { "q", "w", "o", "p" };
    public static float[] y_axis = new float[] { 3.47f, 1.67f, 0.38f, -1.23f };

    public static int SCORE_POINTS = 0;

    public static int rand_val = 1;

    static Startup() {
        Debug.Log("StartedUp!");
    }
}
