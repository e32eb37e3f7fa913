/*
 * The player is driven with a joystick through a CharacterController. It turns toward the stick
 * direction and eases its speed toward a normal or a cutting value, chosen from the current
 * weapon's state. Global events set whether the stick is held, switch weapon or skin, toggle every
 * weapon's active state, and play a level-up effect. InitPlayer registers these events and sets
 * the joystick, controller and weapon that FixedUpdate reads, so it must run first. A vehicle-type
 * weapon turns on driving mode, which sets the animator flag and, on a type change, shifts both
 * speed pairs by _drivingSpeedV2.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public bool IsLinearSpeed { get; set; } = true;

    /// <summary>
    /// Animator parameter ids are hashed once and shared by all instances.
    /// </summary>
    private static readonly int Driving = Animator.StringToHash("Driving");
    private static readonly int Blend = Animator.StringToHash("Blend");
    [SerializeField]
    private VariableJoystick m_joystick;
    [SerializeField]
    private Transform m_weaponRoot;
    [SerializeField]
    private Animator m_playerAnimator;
    
    [SerializeField]
    private WeaponController[] _weaponList;
    [SerializeField]
    private GameObject[] _skinList;
    
    [SerializeField]
    private ParticleSystem _levelUpFx;
    
    
    [SerializeField,Tooltip("移速，x 常规  y 割草中")]
    private Vector2 _moveSpeedV2 = new Vector2(5,3);
    [SerializeField,Tooltip("转速，x 常规  y 割草中")]
    private Vector2 _rotateSpeedV2 = new Vector2(5,3);
    [SerializeField,Tooltip("载具速度增量，同步转速")]
    private Vector2 _drivingSpeedV2 = new Vector2(7,4);

    [SerializeField]
    private float _angleRotate = 45f;
    
    private Transform _root;
    private CharacterController _character;

    private Vector3 _direction;
    
    private Vector3 _gravity;
    private Vector3 _zero;

    public WeaponType CurrentWeaponState;
    public WeaponController CurrentWeapon { get; set; }
    
    public float MoveSpeed { get; set; }
    public float FinalMoveSpeed { get; set; }
    public float FinalRotateSpeed { get; set; }
    public Quaternion LookRotation { get; set; }
    public bool IsDriving { get; set; }
    public bool CanMove { get; set; }

    #region 初始化

    public void InitPlayer()
    {
        // Before any input, this vector's squared length is 3, which PlayerMove would use as its
        // speed factor.
        _direction = Vector3.one;
        if (m_joystick == null)
        {
            m_joystick = FindObjectOfType<VariableJoystick>();
        }
        // The first child is the root that SwitchCtrMode offsets.
        _root = transform.GetChild(0);
        _character = GetComponent<CharacterController>();
        CurrentWeapon = _weaponList[0];
        GlobalEvent.onPlayerLevelUp.Add(OnPlayerLevelUp);
        GlobalEvent.onJoystickTouch.Add(OnJoystickInput);
        GlobalEvent.switchPlayerWeapon.Add(SwitchWeaponById);
        GlobalEvent.changePlayerSkin.Add(SwitchPlayerSkin);
        GlobalEvent.setCurrentWeaponActiveState.Add(SetCurrentWeaponActiveState);
        ChangeWeapon(_weaponList[0]);
    }
    
    #endregion

    #region EventAction

    private void OnJoystickInput(bool state)
    {
        CanMove = state;
    }

    #endregion

    private void FixedUpdate()
    {
        void PlayerMove(bool startMove)
        {
            // With IsLinearSpeed, speed scales with the squared stick deflection: a half-pushed
            // stick gives a factor of 0.25, so a MoveSpeed of 4 becomes 1, then is raised to 2
            // while the stick is held.
            var speedFactor = IsLinearSpeed ? _direction.sqrMagnitude : 1;
            FinalMoveSpeed =  speedFactor * MoveSpeed;
            if (startMove && FinalMoveSpeed < 2f)
            {
                FinalMoveSpeed = 2f;
            }
            m_playerAnimator.SetFloat(Blend, FinalMoveSpeed);
            // Movement always follows the current facing; the facing turns toward the stick
            // afterwards.
            _character.Move(_character.transform.forward * (FinalMoveSpeed*Time.fixedDeltaTime));
        }

        void LerpMoveSpeed(float target)
        {
            // Each fixed step closes 10% of the gap: from 0 toward 5, speed goes 0.5, then 0.95,
            // and so on.
            if (System.Math.Abs(MoveSpeed - target) > 0f )
            {
                MoveSpeed = Mathf.Lerp(MoveSpeed, target, 0.1f);
            }
        }
        
        if(CanMove)
        {
            _direction = new Vector3(m_joystick.Direction.x, 0, m_joystick.Direction.y);
            // With the stick held at its centre, the step ends here, so speed is neither eased nor
            // decayed.
            if (m_joystick.Direction == Vector2.zero)
                return;
            // The stick direction is rotated by _angleRotate (45 by default) around the up axis to
            // map stick axes onto world axes.
            _direction = Quaternion.AngleAxis(_angleRotate, Vector3.up) * _direction;

            // Gravity accumulates only while airborne and drops back to zero on touching ground.
            if (_character.isGrounded)
            {
                _gravity = _zero;
            }
            else
            {
                _gravity.y += Physics.gravity.y * Time.fixedDeltaTime;
                _character.Move(_gravity * Time.fixedDeltaTime);
            }
            
            LerpMoveSpeed(CurrentWeapon.IsCutting ? _moveSpeedV2.y : _moveSpeedV2.x);
            FinalRotateSpeed = CurrentWeapon.IsCutting ? _rotateSpeedV2.y : _rotateSpeedV2.x;
            PlayerMove(true);
            _direction.y = 0;
            LookRotation = Quaternion.LookRotation(_direction);
            // The turn covers fixedDeltaTime × speed of the remaining angle: at 0.02 s and speed
            // 5, that is 10% per step.
            _character.transform.rotation = Quaternion.Slerp(_character.transform.rotation, LookRotation, Time.fixedDeltaTime * FinalRotateSpeed);
            if (IsDriving)
            {
                CurrentWeapon.m_wheelController.SetWheelAngle(_direction); 
            }
            return;
        }

        // After release, speed decays by 15% per step until it is at most 0.01, still moving
        // forward, with no 2-unit minimum.
        if (MoveSpeed > 0.01f)
        {
            MoveSpeed = Mathf.Lerp(MoveSpeed, 0, 0.15f);
            PlayerMove(false);
        }
    }
    
    void SwitchPlayerSkin()
    {
        for (int i = 0; i < _skinList.Length; i++)
        {
            if (_skinList[i].activeSelf)
            {
                _skinList[i].SetActive(false);
                var nextIndex = i;
                // Advances to the next skin, wrapping from the last back to the first; if no skin
                // is active, nothing changes.
                if (nextIndex < _skinList.Length - 1)
                {
                    nextIndex++;
                }
                else
                {
                    nextIndex = 0;
                }
                _skinList[nextIndex].SetActive(true);
                break;
            }
        }
    }

    private void OnPlayerLevelUp(int level)
    {
        _levelUpFx.Play();
    }

    /// <summary>
    /// The named weapon is shown and every other weapon is hidden; the move state changes only
    /// when the weapon type differs from the current one.
    /// </summary>
    public void SwitchWeaponById(WeaponName weaponName)
    {
        if (CurrentWeapon.m_WeaponName == weaponName)
        {
            ExtentionFun.CLog("武器相同不可切换",Color.red);
            return;
        }

        foreach (var v in _weaponList)
        {
            if (v.m_WeaponName == weaponName)
            {
                // The type comparison is taken before ChangeWeapon overwrites CurrentWeaponState.
                var typeChanged = v.m_WeaponType != CurrentWeaponState;
                ChangeWeapon(v);
                if (typeChanged)
                    ChangeMoveState();
            }
            else
            {
                v.gameObject.SetActive(false);
            }
        }
    }

    void ChangeWeapon(WeaponController weapon)
    {
        CurrentWeaponState = weapon.m_WeaponType;
        weapon.gameObject.SetActive(true);
        CurrentWeapon = weapon;
        // 如果一个WeaponType增加多把镰刀则此处需要具体判断武器Id
        IsDriving = weapon.m_WeaponType == WeaponType.载具;
        m_playerAnimator.SetBool(Driving, IsDriving);
        // Listeners receive the driving flag and the new weapon's head.
        GlobalEvent.onChangeControllerState.Emit(IsDriving,CurrentWeapon.weaponHead);
    }
    
    void ChangeMoveState()
    {
        // This runs after ChangeWeapon has set IsDriving. Entering driving turns the move pair (5,
        // 3) into (12, 7), and leaving subtracts the same amounts; the rotation pair shifts by the
        // same increments.
        _moveSpeedV2 = ChangeSpeed(_moveSpeedV2);
        _rotateSpeedV2 = ChangeSpeed(_rotateSpeedV2);
        Vector2 ChangeSpeed(Vector2 from)
        {
            from.x += IsDriving ? _drivingSpeedV2.x: -_drivingSpeedV2.x;
            from.y += IsDriving ? _drivingSpeedV2.y: -_drivingSpeedV2.y;
            return from;
        }
    }

    private void SetCurrentWeaponActiveState(bool state)
    {
        for (int i = 0; i < _weaponList.Length; i++)
        {
            _weaponList[i].SetWeaponActiveState(state);
        }
    }
    
    /// <summary>
    /// 切换相机目标位置，在开始割草的时候
    /// </summary>
    /// <param name="isPlayerCenter"></param>
    public void SwitchCtrMode(bool isPlayerCenter)
    {
        // True centres the root; false moves it 1.45 units back along local z and sets the turn
        // speed to 2. FixedUpdate overwrites FinalRotateSpeed on every step while the stick is
        // held.
        _root.transform.localPosition =
            new Vector3(0, 0,
                isPlayerCenter ? 0 : -1.45f);
        FinalRotateSpeed = isPlayerCenter ? 5 : 2;
    }
}
