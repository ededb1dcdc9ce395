/*
 * Holds a single setting, dirUp, with no behaviour of its own.
 */
using UnityEngine;

public class scriptChangeSublayer : classObject
{
    //-1 : down
    //1 : up
    public int dirUp;
}
