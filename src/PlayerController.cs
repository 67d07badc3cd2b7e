/*
 * Moves a first-person CharacterController from the keyboard axes and the events of a PlayerInput,
 * turns the body with the mouse and pitches the child camera. Update runs movement and yaw, and
 * LateUpdate applies pitch after them. Speed lives in one field: the crouch, run and ladder
 * handlers set it, and Move resets it to walking speed when none of them applies. Trigger contacts
 * switch ladder climbing on and off. Entering the spot tagged pos1 starts a scripted scene that
 * pins the player to pos2 for 60 seconds and sets PlayScene on the Dolznosti found at start.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class GrabObjectClass
{
    public bool m_FreezeRotation;
    public float m_PickupRange = 3f;
    public float m_ThrowStrength = 50f;
    public float m_distance = 3f;
    public float m_maxDistanceGrab = 4f;
}

[Serializable]
public class ItemGrabClass
{
    public bool m_FreezeRotation;
    public float m_ItemPickupRange = 2f;
    public float m_ItemThrow = 45f;
    public float m_ItemDistance = 1f;
    public float m_ItemMaxGrab = 2.5f;
}

[Serializable]
public class DoorGrabClass
{
    public float m_DoorPickupRange = 2f;
    public float m_DoorThrow = 10f;
    public float m_DoorDistance = 2f;
    public float m_DoorMaxGrab = 3f;
}

[Serializable]
public class TagsClass
{
    public string m_InteractTag = "Interact";
    public string m_InteractItemsTag = "InteractItem";
    public string m_DoorsTag = "Door";
}

public class PlayerController : MonoBehaviour
{
   [SerializeField]
    private PlayerInput _playerInput;

    // Скорость движения
    [Header("Speed")]
    [SerializeField]
    private float _moveSpeed;
    [SerializeField]
    private float _runSpeed;
    [SerializeField]
    private float _crouchSpeed;

    [SerializeField]
    private float _jumpForce;

    // Параметры поворота

    [Header("Rotation Parameters")]
    [SerializeField]
    private float _rotationSpeedHorizontal;
    [SerializeField]
    private float _rotationSpeedVertical;
    [SerializeField]
    private float _minRotationX;
    [SerializeField]
    private float _maxRotationX;


    [Header("Parameters")]
    [SerializeField]
    private float _gravity;
    [SerializeField]
    private float _crouchHeight;


    private CharacterController _characterController;
    private Camera _camera;

    private float _defaultHeight;

    /// <summary>
    /// OnCrouch, OnRun, OnTriggerEnter and Move all write this, so the last writer wins until Move
    /// resets it.
    /// </summary>
    private float _currentSpeed;

    /// <summary>
    /// Velocity carried between frames: x and z are rebuilt from input every frame, while y keeps
    /// the jump impulse and the gravity built up so far.
    /// </summary>
    private Vector3 _moveDirection = Vector3.zero;

    private bool _isClimbing;

    /// <summary>
    /// Kept so that a new crouch or stand request can stop the running height change before
    /// starting its own.
    /// </summary>
    private Coroutine _crouchCoroutine;

    private float _changeHeightLerpSpeed = 5f;

    private const int LADDER_LAYER = 12;

    /// <summary>
    /// Length of the upward ray from the camera that must hit nothing before standing up can go on.
    /// </summary>
    private const float CROUCH_UP_DISTANCE = 0.3f;

    public Dolznosti dolznosti;
    public Transform pos2;
    public Transform pos3;
    public GameObject pos4;
    bool _isInScene;
    SC_MovingPlatform pla;
    /// <summary>
    /// Seconds spent pinned in the scene, compared against 60 in Update.
    /// </summary>
    float _sceneTimer;

    private void Start()
    {
        // Both lookups need objects tagged Player and Respawn in the scene when Start runs.
        pla = GameObject.FindGameObjectWithTag("Player").GetComponent<SC_MovingPlatform>();
        dolznosti = GameObject.FindGameObjectWithTag("Respawn").GetComponent<Dolznosti>();
        _characterController = GetComponent<CharacterController>();
        _camera = GetComponentInChildren<Camera>();

        _defaultHeight = _characterController.height;
    }

    private void OnEnable()
    {
        // These handlers are subscribed here and removed again in OnDisable.
        _playerInput.Crouch += OnCrouch;
        _playerInput.Jump += OnJump;
        _playerInput.Run += OnRun;
    }

    private void OnDisable()
    {
        
        _playerInput.Crouch -= OnCrouch;
        _playerInput.Jump -= OnJump;
        _playerInput.Run -= OnRun;
    }

    private void Update()
    {
        if (_isInScene == true)
        {
            transform.position = pos2.position;
            transform.rotation = pos2.rotation;
            // The controller stays off while pinned, so Move cannot shift the player away from
            // pos2.
            _characterController.enabled = false;
            _sceneTimer = _sceneTimer + Time.deltaTime;
            // After 60 seconds of frame time the player is released, which is about 3600 frames at
            // 60 fps.
            if ( _sceneTimer > 60 )
            {
                _characterController.enabled = true;
                _isInScene = false;
            }
        }
        else
        {
            _characterController.enabled = true;
        }
        Move();
        RotationHorizontal();
    }

    private void LateUpdate()
    {
        RotationVertical();
    }

    private void Move()
    {
        // Walking speed is restored only when crouch, run and climbing are all off; otherwise the
        // speed set by their handlers stays.
        if (!_playerInput.IsCrouch)
        {
            if (!_playerInput.IsRun && !_isClimbing)
            {
                _currentSpeed = _moveSpeed;
            }
        }

        float curSpeedX = Input.GetAxis("Horizontal") * _currentSpeed;
        float curSpeedY = Input.GetAxis("Vertical") * _currentSpeed;

        // Gravity builds up only while airborne and off a ladder; with a gravity of 9.81 and a
        // 0.02 s frame, y drops by about 0.196 each frame.
        if (!_characterController.isGrounded && !_isClimbing)
        {
            _moveDirection.y -= _gravity * Time.deltaTime;
        }


        // This is camera-relative input: holding forward at speed 5 gives 5 units per second along
        // the body's forward, and strafing adds along its right.
        var horizontalTranslation = transform.forward * curSpeedY + transform.right * curSpeedX;
        if (!_isClimbing)
        {
            _moveDirection.x = horizontalTranslation.x;
            _moveDirection.z = horizontalTranslation.z;
        }
        else if(_isClimbing && (curSpeedY < 0) && _characterController.isGrounded)
        {
            _moveDirection.x = horizontalTranslation.x;
            _moveDirection.z = horizontalTranslation.z;
        }
        else if(_isClimbing && !_playerInput.IsJump)
        {
            _moveDirection = new Vector3(0, curSpeedY, 0);
        }


        _characterController.Move(_moveDirection * Time.deltaTime); 
    }

    private void OnCrouch(bool isCrouch)
    {

        if (_isClimbing)
        {
            return;
        }
        if (isCrouch)
        {
            _currentSpeed = _crouchSpeed;

            // Stopping the earlier transition first keeps two coroutines from pulling the height
            // in opposite directions.
            if (_crouchCoroutine is not null)
            {
                StopCoroutine(_crouchCoroutine);
            }

            _crouchCoroutine = StartCoroutine(ChangeHeight(_crouchHeight));
        }
        else
        {
            if (_crouchCoroutine is not null)
            {
                StopCoroutine(_crouchCoroutine);
            }

            _crouchCoroutine = StartCoroutine(ChangeHeight(_defaultHeight));
        }
    }

    private void OnRun(bool isRun)
    {
        if (_isClimbing)
        {
            return;
        }

        // Run only takes effect when not crouching; releasing it falls back to walking speed
        // through Move.
        if (isRun && !_playerInput.IsCrouch)
        {
            _currentSpeed = _runSpeed;
        }
    }

    private void OnJump(bool isJump)
    {
        if (isJump && _characterController.isGrounded)
        {
            _moveDirection.y = _jumpForce;
        }
        // On a ladder, jump pushes along world x by the jump force.
        if (isJump && _isClimbing)
        {
            _moveDirection.x = _jumpForce;
        }
    }

    private void RotationHorizontal()
    {
        var mouseHorizontal = Input.GetAxis("Mouse X");
        transform.Rotate(Vector3.up * mouseHorizontal * _rotationSpeedHorizontal * Time.deltaTime);
    }

    private void RotationVertical()
    {
        var mouseVertical = Input.GetAxis("Mouse Y");
        // Rotating about Vector3.left makes positive Mouse Y tilt the camera upward.
        _camera.transform.Rotate(Vector3.left * mouseVertical * _rotationSpeedVertical * Time.deltaTime);
        var localEulerAngles = _camera.transform.localEulerAngles;
        localEulerAngles.x = ClampAngle(localEulerAngles.x, _minRotationX, _maxRotationX);
        // Zeroing y and z leaves the camera with pitch only, because yaw comes from the body.
        localEulerAngles.y = 0;
        localEulerAngles.z = 0;

        _camera.transform.localEulerAngles = localEulerAngles;
    }

    /// <summary>
    /// The angle arrives in 0 to 360 degrees, and min is taken as negative. With min -60 and max
    /// 60: 350 gives max(350, 300) = 350, 290 gives 300 (that is, -60), and 70 gives min(70, 60) =
    /// 60.
    /// </summary>
    private float ClampAngle(float angle, float min, float max)
    {
        if (angle < 0f)
        {
            angle = 360f + angle;
        }

        if (angle > 180f)
        {
            return Mathf.Max(angle, 360f + min);
        }

        return Mathf.Min(angle, max);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == LADDER_LAYER)
        {
            _isClimbing = true;

            // Ladder speed is half of walking speed, and Move does not reset it while climbing.
            _currentSpeed = (_moveSpeed / 2);
        }
        // PlayScene also starts the timed voice and flag sequence in AudioManage.
        if(other.gameObject.tag == "pos1")
        {
            dolznosti.UiObject4.SetActive(false);
            dolznosti.PlayScene = true;
            _isInScene = true;
            _sceneTimer = 0;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer == LADDER_LAYER)
        {
            _isClimbing = false;
        }
    }


    /// <summary>
    /// Each frame the height moves a fraction 5 × deltaTime of the remaining gap. For example,
    /// going from 2 to 1 with a 0.02 s frame gives 1.9. The loop ends once the height is within
    /// 0.0001 of the target.
    /// </summary>
    private IEnumerator ChangeHeight(float height)
    {
        while (Mathf.Abs(_characterController.height - height) > 0.0001f)
        {
            // Shrinking always proceeds, but growing waits while the ray above the camera hits
            // something, so the player stays low under a ceiling.
            if ((_characterController.height > height)
                || !Physics.Raycast(_camera.transform.position, transform.up, CROUCH_UP_DISTANCE))
            {
                _characterController.height = Mathf.Lerp(_characterController.height, height, _changeHeightLerpSpeed * Time.deltaTime);
            }

            yield return null;
        }
    }
}
