using UnityEngine;

/// <summary>
/// The stork lift's perch. Accept while standing on it opens the flight map (scriptMapStorkLift);
/// a raptor perch lets the cursor reach the southern points.
/// </summary>
public class scriptStorkLiftTrigger : MonoBehaviour
{
    public bool raptor;

    private GameObject global;
    private GameObject player;

    void Start()
    {
        global = GameObject.FindGameObjectWithTag("Global");
        player = GameObject.FindGameObjectWithTag("Player");
    }

    void Update()
    {
        if (GetComponent<scriptEvent>().IsLive() && GetComponent<scriptEvent>().isTriggered() && player.GetComponent<scriptOWPlayer>().GetCanMove() && global.GetComponent<scriptInputManager>().OnButtonDown("accept"))
        {
            global.GetComponent<scriptUIHandler>().ToggleFlight(true, raptor);
        }
    }
}
