/*
 * Runner control across three lanes, with jumping and a timed crouch. Movement turns A and D
 * presses into a target lane marker and slides the x position toward it each frame. Update adds a
 * ground-checked jump and a LeftShift crouch that blocks jumping for 0.75 s. Coin pickups call
 * PlayerCollectedCoin to play the second sound clip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Player : MonoBehaviour
{
    [SerializeField]
    private float _playerSpeed;
    [SerializeField]
    private float _jumpForce;
    private Rigidbody _playerRigidBody;
    private int _playerCurrentLoc;
    private int _indexLoc;
    [SerializeField]
    private GameObject[] _playerMoveLocations;
    private Vector3 _playerTargetLoc;
    /// <summary>
    /// True from a lane change until x reaches the target, so only one change is in flight at a
    /// time.
    /// </summary>
    private bool _playerMoving;
    public bool _canJump;
    [SerializeField]
    private AudioClip[] _playerSoundEffects;
    [SerializeField]
    private Animator _playerAnim;
    private Animator _playerColliderAnim;

    void Start()
    {
        _playerRigidBody = GetComponent<Rigidbody>();
        _playerColliderAnim = GetComponent<Animator>();
        _playerCurrentLoc = 0;
        _playerMoving = false;
        _canJump = true;
        // Lane index 1 is the middle entry of the three lane markers; _playerCurrentLoc runs from
        // -1 to 1 around it.
        _indexLoc = 1;
        _playerTargetLoc = _playerMoveLocations[_indexLoc].transform.position;
    }

    void Update()
    {
        Movement();

        if(Input.GetKeyDown(KeyCode.Space) && IsGrounded() && _canJump)
        {
           // The jump impulse is a fixed upward 5 with ForceMode.Impulse, applied only when
           // grounded and not crouching.
           _playerRigidBody.AddForce(new Vector3(0, 5, 0), ForceMode.Impulse);
            AudioManager.Instance.PlaySoundEffect(_playerSoundEffects[0]);
        }

        if (Input.GetKeyDown(KeyCode.LeftShift))
        {
            // Jumping stays blocked until PlayerShiftingDelay sets _canJump back after 0.75 s.
            _canJump = false;
            _playerAnim.SetTrigger("Sneak");
            _playerColliderAnim.SetTrigger("Sneak");
            // Velocity is zeroed so a jump in progress stops before the body is pulled down.
            _playerRigidBody.velocity = Vector3.zero;
            Vector3 targetPosition = new Vector3(transform.position.x, 1.01f, transform.position.z);
            // A single step rather than per-frame motion. With _playerSpeed 10 the y moves at most
            // 3 units toward 1.01 this frame.
            transform.position = Vector3.MoveTowards(transform.position, targetPosition, _playerSpeed * .3f);
            StartCoroutine(PlayerShiftingDelay());
        }                 
    }

    bool IsGrounded()
    {
        // Grounded means something is within 2 units along the body's local down direction from
        // its pivot.
        if(Physics.Raycast(transform.position, transform.TransformDirection(Vector3.down), 2))
        {
            return true;
        }
        return false;
    }

    IEnumerator PlayerShiftingDelay()
    {
        yield return new WaitForSeconds(.75f);
        _canJump = true;
    }

    void Movement()
    {

        if (Input.GetKeyDown(KeyCode.A))
        {
            // Moving left is allowed only from the middle (0) or right (1) lane. _indexLoc and
            // _playerCurrentLoc change together, so _indexLoc stays 0–2.
            if (_playerCurrentLoc == 0 || _playerCurrentLoc == 1)
            {
                if (!_playerMoving)
                {
                    _indexLoc -= 1;
                    _playerTargetLoc = _playerMoveLocations[_indexLoc].transform.position;
                    _playerCurrentLoc -= 1;
                    _playerMoving = true;
                }
            }
        }

        if (Input.GetKeyDown(KeyCode.D))
        {
            if (_playerCurrentLoc == 0 || _playerCurrentLoc == -1)
            {
                if (!_playerMoving)
                {
                    _indexLoc += 1;
                    _playerTargetLoc = _playerMoveLocations[_indexLoc].transform.position;
                    _playerCurrentLoc += 1;
                    _playerMoving = true;
                }
            }
        }
        // MoveTowards lands exactly on the target, so this exact float comparison does end the
        // move and accept the next key.
        if (transform.position.x == _playerTargetLoc.x)
        {
            _playerMoving = false;
        }
        Vector3 targetPosition = new Vector3(_playerTargetLoc.x, transform.position.y, transform.position.z);
        // Only x is steered here; y and z are left to physics and the jump and crouch code.
        transform.position = Vector3.MoveTowards(transform.position, targetPosition, _playerSpeed * Time.deltaTime);
    } 

    public void PlayerCollectedCoin()
    {
        AudioManager.Instance.PlaySoundEffect(_playerSoundEffects[1]);
    } 
}
