using UnityEngine;

/// <summary>
/// Marker that pushes a block reaching it on in redirection; with captureCamera the camera
/// follows the block.
/// </summary>
public class scriptPushRedirect : MonoBehaviour
{
    public Vector3 redirection;
    public bool captureCamera;
}
