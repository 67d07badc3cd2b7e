/*
 * Has no members and runs no code when placed on an object.
 */
using UnityEngine;

public class VzaimpdeistvieNaF1 : MonoBehaviour
{
}
