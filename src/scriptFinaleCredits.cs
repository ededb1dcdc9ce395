using UnityEngine;

/// <summary>
/// Scrolls three credit lists downward in an IMGUI pass.
/// </summary>
public class scriptFinaleCredits : MonoBehaviour
{
    private GameObject global;
    private string listA;
    private string listB;
    private string listC;
    private GUISkin style;
    private float creditOffset;

    // Use this for initialization
    void Start()
    {
        global = GameObject.FindGameObjectWithTag("Global");
        listA=global.GetComponent<scriptNPCData>().KeyToText("?C00000");
        listB=global.GetComponent<scriptNPCData>().KeyToText("?C00001");
        listC=global.GetComponent<scriptNPCData>().KeyToText("?C00002");
        style = global.GetComponent<scriptUIHandler>().chosenStyle;
    }
    void OnGUI()
    {
        GUI.skin = style;
        // OnGUI can run more than once per frame, so the offset can grow faster than real time.
        creditOffset += Time.deltaTime;
        // The three labels sit side by side in adjacent columns of equal width; the
        // offset moves them down by 0.1% of screen height per second.
        GUI.Label(new Rect(Screen.width * 0.2f, Screen.height * (0.2f + creditOffset / 1000.0f), Screen.width * 0.2f, Screen.height * 50f), listA);
        GUI.Label(new Rect(Screen.width * 0.4f, Screen.height * (0.2f + creditOffset / 1000.0f), Screen.width * 0.2f, Screen.height * 50f), listB);
        GUI.Label(new Rect(Screen.width * 0.6f, Screen.height * (0.2f + creditOffset / 1000.0f), Screen.width * 0.2f, Screen.height * 50f), listC);
    }
}
