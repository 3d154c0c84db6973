/*
 * Empty BaseADHandler subclass that inherits all base behavior.
 */
using UnityEngine;

public class GoogleADHandler : BaseADHandler
{
}
