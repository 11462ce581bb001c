/*
 * Holds score, high score, level and multiplier as static state that survives scene reloads and is
 * shared by every script.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UIElements;

public static class StaticValues
{
    public static int Score;
    public static int HighScore;
    public static List<WindowController> windowControllers;
    public static void AddScore()
    {
        Score += Mnoznik;
        // Ties count as a new high, so once the score has caught up the stored value is rewritten
        // on every scoring click.
        if(Score >= HighScore)
        {
            HighScore = Score;
            PlayerPrefs.SetInt(PlayerPrefsScore, HighScore);
        }
    }

    public static int Level = 1;
    public static int Mnoznik = 1;

    public static readonly int Level2 = 10;
    public static readonly int Level3 = 40;
    public static readonly int Level4 = 90;

    public static readonly string PlayerPrefsScore = "HighestScore";
}
