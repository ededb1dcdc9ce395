using UnityEngine;

/// <summary>
/// Counts sleep down each frame; nothing runs after the check.
/// </summary>
public class scriptCutScene : MonoBehaviour
{
    private int sleep = -1;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        sleep--;
        if (sleep > 1)
        {
            return;
        }
    }
}
