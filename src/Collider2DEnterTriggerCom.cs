/*
 * Forwards this object's 2D trigger enter and exit events to optional callbacks, so other code can
 * react to contacts without its own MonoBehaviour. Callbacks that are not set are skipped.
 */
using System;
using UnityEngine;

public class Collider2DEnterTriggerCom :MonoBehaviour {

    public Action<Collider2D> onTriggerEnterCb;
    public Action<Collider2D> onTriggerExitCb;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (onTriggerEnterCb != null)
        {
            onTriggerEnterCb(collision);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (onTriggerExitCb != null)
        {
            onTriggerExitCb(collision);
        }
    }
}
