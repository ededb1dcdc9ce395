/*
 * An empty MonoBehaviour that adds no fields or behaviour when attached.
 */
using UnityEngine;

public class scriptSQLiteHandler : MonoBehaviour {
}
