/*
 * Declares no members, so it does nothing when attached to an object.
 */
using UnityEngine;

public class DveriNaF1 : MonoBehaviour
{
}
