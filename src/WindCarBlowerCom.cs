/*
 * Toggles the wind car's visuals so that exactly one of blower and stop is active, according to
 * flag.
 */
using UnityEngine;

public class WindCarBlowerCom : MonoBehaviour {

    public GameObject blower;

    public GameObject stop;

    public void Blow(bool flag)
    {
        blower.SetActive(flag);
        stop.SetActive(!flag);
    }
}
