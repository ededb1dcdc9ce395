/*
 * Empty MonoBehaviour: it declares no fields or methods, so it adds no behavior.
 */
using UnityEngine;

public class scriptSaveFileHandler2019 : MonoBehaviour
{
   
}
