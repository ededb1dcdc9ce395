/*
 * Carries a single public flag, stop, with no behaviour of its own.
 */
using UnityEngine;

public class scriptIceSet : classObject
{
    public bool stop;
}
