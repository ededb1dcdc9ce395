/*
 * When pushed, shows the first line of its message and walks the player one step in a fixed
 * direction, optionally only while the player holds something.
 */
using UnityEngine;

public class scriptPushback : MonoBehaviour {
    public string[] message;
    public bool pushBack = true;

    public int dir;
    public bool mustBeCarrying;

    private GameObject player;

    // Update is called once per frame
    void Update () {
		
	}

    public void Push()
    {
        // The player is looked up on the first push and cached for later calls.
        if (player == null)
        {
            player = GameObject.FindGameObjectWithTag("Player");
        }

        if (!mustBeCarrying || (mustBeCarrying && player.GetComponent<scriptOWPlayer>().GetHolding() != null))
        {
            GameObject globalObject = GameObject.FindGameObjectWithTag("Global");
            // Only message[0] is shown, after conversion through KeyToText.
            globalObject.GetComponent<scriptUIHandler>().ShowMessage(globalObject.GetComponent<scriptNPCData>().KeyToText(message[0]), true, string.Empty, false);

            Vector3 tempDir = Vector3.zero;
            // dir values 0 to 3 map to up, right, down and left; any other value leaves a zero
            // vector.
            switch (dir)
            {
                case 0:
                    tempDir = Vector3.up;
                    break;
                case 1:
                    tempDir = Vector3.right;
                    break;
                case 2:
                    tempDir = Vector3.down;
                    break;
                case 3:
                    tempDir = Vector3.left;
                    break;
            }
            player.GetComponent<scriptOWPlayer>().WalkTo(tempDir, 1);
        }
    }
}
