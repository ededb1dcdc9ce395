using UnityEngine;

/// <summary>
/// Touching it, while live, puts the player on playerLayer. Its own layer (classObject.layer)
/// decides where it is live.
/// </summary>
public class scriptSetPlayerLayer : classObject
{
    public int playerLayer;

    public int GetPlayerLayer()
    {
        return playerLayer;
    }
}
