/*
 * Turns a set of inspector platform flags into one platform name string.
 */
using UnityEngine;

public class scriptPlatform : MonoBehaviour
{
    public bool android;
    public bool iphone;
    public bool ipad;
    public bool nx;
    public bool vita;
    public bool ps4;
    public bool mac;
    public bool pc = true;

    /// <summary>
    /// Each flag that is set overwrites the result, so the last true flag in check order wins. With
    /// the default pc and nx both true, the result is "nx". With no flags set, the result is an
    /// empty string.
    /// </summary>
    public string GetPlatform()
    {
        string platform = string.Empty;

        if(android == true)
        {
            platform = "android";
        }

        if (iphone == true)
        {
            platform = "iphone";
        }

        if (ipad == true)
        {
            platform = "ipad";
        }

        if (pc == true)
        {
            platform = "pc";
        }

        if (nx == true)
        {
            platform = "nx";
        }

        if (vita == true)
        {
            platform = "vita";
        }

        if (ps4 == true)
        {
            platform = "ps4";
        }

        if (mac == true)
        {
            platform = "mac";
        }

        return platform;
    }
}
