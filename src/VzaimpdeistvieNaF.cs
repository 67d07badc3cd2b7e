/*
 * Empty MonoBehaviour with no fields or methods, so it has no effect.
 */
using UnityEngine;

public class VzaimpdeistvieNaF : MonoBehaviour
{
}
