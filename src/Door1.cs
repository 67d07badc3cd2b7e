/*
 * Open sends the stored flag to the animator's isOpen parameter, then inverts it.
 */
using PathCreation;
using UnityEngine;


public class Door1 : MonoBehaviour
{
    private bool _isOpen;
    public Animator _animator;
    public void Open()
    {
        _animator.SetBool ( "isOpen", _isOpen);
        _isOpen = ! _isOpen;
    }

}
