/*
 * Empty MonoBehaviour: Start and Update have no bodies, so attaching it adds no behaviour.
 */
using UnityEngine;

public class BallBirthCom : MonoBehaviour {

    void Start () {

    }

    void Update () {

    }
}
