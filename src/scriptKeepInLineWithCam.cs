using UnityEngine;

/// <summary>
/// Keeps its object at the camera's position plus offsetPos, with its own z, so it stays in view.
/// </summary>
public class scriptKeepInLineWithCam : MonoBehaviour
{
    public Vector3 offsetPos;
    private GameObject cam;

    void Start()
    {
        cam = GameObject.FindGameObjectWithTag("MainCamera");
    }

    void LateUpdate()
    {
        transform.position = new Vector3(cam.transform.position.x + offsetPos.x, cam.transform.position.y + offsetPos.y, transform.position.z);
    }
}
