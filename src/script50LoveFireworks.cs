/*
 * Holds a private dialogue array; its Update method has no statements.
 */
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;
using Rewired;
using TMPro;

public class script50LoveFireworks : classCutscene
{
    string[] dialogue;
	
	void Update ()
    {
    }
}
