/*
 * Sets up each window's lamps on Awake, then flips its light every 2 seconds and changes the
 * interior sprite to match LightOn, which MenuController reads on each click.
 */
using UnityEngine;

public class WindowController : MonoBehaviour
{
    public Window w;
    public float X;
    public bool LightOn;
    public GameObject[] lamps;
    public SpriteRenderer inside;
    void Awake()
    {
        // Gives the asset this object's lamps so the switch calls below act on them.
        w.Lamps = lamps;
        w.SwitchAllLamp(false);
        w.SwitchOneLamp();

        X = gameObject.transform.localPosition.x;

        InvokeRepeating("RandSwitch", 2f, 2f);
    }

    public void RandSwitch()
    {
        if (LightOn)
            Switch(false);
        else
            Switch(true);
    }
    public void Switch(bool _on)
    {
        if (_on)
        {
            LightOn = true;
            inside.sprite = w.inside[(int)Window.eInside.LightOn];
        }
        else
        {
            LightOn = false;
            inside.sprite = w.inside[(int)Window.eInside.LightOff];
        }
    }
}
