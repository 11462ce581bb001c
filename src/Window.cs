/*
 * Asset holding lamp objects and the lit and dark interior sprites, with helpers that turn all
 * lamps on or off, or turn on one at random.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Window", menuName = "Window", order = 1)]
public class Window : ScriptableObject
{
    public int WindowID;
    public GameObject[] Lamps;

    public Sprite[] inside;
    public enum eInside
    {
        LightOn,
        LightOff
    }
    public void SwitchAllLamp(bool _switch)
    {
        foreach (var l in Lamps)
            l.SetActive(_switch);
    }

    public void SwitchOneLamp()
    {
        // The int overload excludes Lamps.Length, so x is a valid index when Lamps is not empty.
        var x = Random.Range(0, Lamps.Length);
        Lamps[x].SetActive(true);
    }
}
