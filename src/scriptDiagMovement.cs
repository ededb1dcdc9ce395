/*
 * Carries a single public integer, upwardDir, with no behaviour of its own.
 */
using UnityEngine;

public class scriptDiagMovement : MonoBehaviour
{
	public int upwardDir;
}
