/*
 * Polls the configured keys and the mouse wheel every frame and turns them into events for press
 * and release, while mirroring the held state in public properties. Each event fires before its
 * property is updated, so a handler reading the property for the same key sees the state from
 * before the change. Attack raises an event only on press, and wheel scrolling raises NextWeapon
 * or PreviousWeapon by its sign.
 */
using UnityEngine;
using System;

public class PlayerInput : MonoBehaviour
{

    [SerializeField]
    private KeyCode _crouchButton;

    [SerializeField]
    private KeyCode _runButton;
    [SerializeField]
    private KeyCode _jumpButton;


    [SerializeField]
    private KeyCode _attackButton;

    [SerializeField]
    private KeyCode _nextWeapon;
    [SerializeField]
    private KeyCode _previousWeapon;

    public bool IsCrouch { get; private set; }
    public bool IsJump { get; private set; }
    public bool IsRun { get; private set; }
    public bool IsAttack { get; private set; }

    public event Action<bool> Crouch;
    public event Action<bool> Run;
    public event Action<bool> Jump;
    public event Action Attack;
    public event Action NextWeapon;
    public event Action PreviousWeapon;

    private void Update()
    {
        if (Input.GetKeyDown(_crouchButton))
        {
            Crouch?.Invoke(true);
            IsCrouch = true;
        }
        if (Input.GetKeyUp(_crouchButton))
        {
            Crouch?.Invoke(false);
            IsCrouch = false;
        }

        if (Input.GetKeyDown(_runButton))
        {
            Run?.Invoke(true);
            IsRun = true;
        }
        if (Input.GetKeyUp(_runButton))
        {
            Run?.Invoke(false);
            IsRun = false;
        }

        if (Input.GetKeyDown(_jumpButton))
        {
            Jump?.Invoke(true);
            IsJump = true;
        }
        if (Input.GetKeyUp(_jumpButton))
        {
            Jump?.Invoke(false);
            IsJump = false;
        }

        if (Input.GetKeyDown(_attackButton))
        {
            Attack?.Invoke();
            IsAttack = true;
        }
        if (Input.GetKeyUp(_attackButton))
        {
            IsAttack = false;
        }




        // Scrolling up gives a positive y and selects the next weapon; scrolling down selects the
        // previous one.
        if (Input.mouseScrollDelta.y > 0)
        {
            NextWeapon?.Invoke();
        }
        if (Input.mouseScrollDelta.y < 0)
        {
            PreviousWeapon?.Invoke();
        }
    }
}
