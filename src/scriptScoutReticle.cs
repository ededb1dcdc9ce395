using UnityEngine;

/// <summary>
/// The aim shown while the follow monster scouts. It stands one cell ahead of the player in the
/// facing direction, and accept sends the follow monster off (scriptFollowMonster.SetToChase),
/// once. scriptOWPlayer.EndScout removes it.
/// </summary>
public class scriptScoutReticle : MonoBehaviour
{
    private GameObject global;
    private bool sent;

    void Start()
    {
        global = GameObject.FindGameObjectWithTag("Global");
    }

    /// <summary>
    /// Facing codes as the player's: 0 up, 1 right, 2 down, 3 left.
    /// </summary>
    public void SetDir(int d)
    {
        switch (d)
        {
        case 0:
            transform.position += Vector3.up;
            break;
        case 1:
            transform.position += Vector3.right;
            break;
        case 2:
            transform.position += Vector3.down;
            break;
        case 3:
            transform.position += Vector3.left;
            break;
        }
    }

    void Update()
    {
        if (!sent && global.GetComponent<scriptInputManager>().OnButtonDown("accept"))
        {
            GameObject.FindGameObjectWithTag("FollowMonster1").GetComponent<scriptFollowMonster>().SetToChase();
            sent = true;
        }
    }
}
