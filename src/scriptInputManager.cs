using UnityEngine;
using Rewired;

/// <summary>
/// The game's buttons, read from the input library's player 0. A press reads as down for the
/// whole frame it happened in, from Update and OnGUI alike, and reading it does not use it up.
/// </summary>
public class scriptInputManager : MonoBehaviour
{
    // Actions: accept, cancel, select, enter, up, down, left, right, use, monAction, monSelect.
    public bool OnButtonDown(string action)
    {
        return ReInput.players.GetPlayer(0).GetButtonDown(action);
    }

    public bool OnButtonHold(string action)
    {
        return ReInput.players.GetPlayer(0).GetButton(action);
    }
}
