/*
 * Open inverts the stored flag, then sends it to the animator's isOpen parameter.
 */
using PathCreation;
using UnityEngine;


public class Door1 : MonoBehaviour
{
    private bool _isOpen;
    public Animator _animator;
    public void Open()
    {
        _isOpen = ! _isOpen;
        _animator.SetBool ( "isOpen", _isOpen);
    }

}
