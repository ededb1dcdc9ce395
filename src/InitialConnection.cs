/*
 * Empty message with no fields, so only its message id carries meaning.
 */
using UnityEngine;
using UnityEngine.Networking;

public class InitialConnection : MessageBase {

}
