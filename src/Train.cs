/*
 * Empty component with no fields or methods, so it adds no behaviour.
 */
using PathCreation;
using UnityEngine;


public class Train : MonoBehaviour
{

}
