/*
 * Holds a single string between callers: StoreString overwrites it and RetrieveString returns the
 * last stored value.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class scriptMemory : MonoBehaviour
{
    string str0 = "";
    int int0 = 0;
    float flo0 = 0f;

    public void StoreString(string s) { str0 = s; }

    public string RetrieveString() { return str0; }
}
