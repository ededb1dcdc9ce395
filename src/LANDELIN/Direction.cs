/*
 * Four directions plus None, which is zero and so the default.
 */
using UnityEngine;

namespace LANDELIN 
{
    public enum Direction
    {
        None,
        Up,
        Down,
        Right,
        Left,

    }
}
