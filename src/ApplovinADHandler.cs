/*
 * Empty BaseADHandler subclass; every ad call uses the base methods.
 */
using UnityEngine;

public class ApplovinADHandler : BaseADHandler
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
