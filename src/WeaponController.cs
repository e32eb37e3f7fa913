/*
 * Spins the weapon head and tracks whether it is cutting grass: each trigger contact with a
 * Grass-tagged collider plays the effect if it was idle and restarts a 0.2-second timeout, which
 * clears IsCutting and stops the effect once contacts stop.
 */
using UnityEngine;
public class WeaponController : MonoBehaviour
{
    public WeaponName m_WeaponName;
    public WeaponType m_WeaponType;
    [SerializeField] public EasyWheelController m_wheelController;
    public Transform weaponHead;
    public ParticleSystem weaponFx;
    public float speed = 6f;
    public Vector3 Direction;
    string checkMethodName;
    string grassTag;
    Collider _selfCollider;
    Collider SelfCollider
    {
        get
        {
            if (_selfCollider == null)
            {
                _selfCollider = GetComponent<Collider>();
            }
            return _selfCollider;
        }
    }

    public bool IsCutting { set; get; }

    private void Awake()
    {
        IsCutting = false;
        checkMethodName = nameof(UpdateCuttingState);
        grassTag = "Grass";
    }

    void Update()
    {
        // Rotates in local space; for example Direction (0,1,0) with speed 6 turns 6 degrees per
        // second around Y.
        weaponHead.Rotate(Direction * (speed * Time.deltaTime));
    }

    public void SetWeaponActiveState(bool state)
    {
        SelfCollider.enabled = state;
    }


    void OnGrassTriggerEnter()
    {
        if (!IsCutting && weaponFx != null)
        {
             weaponFx.Play();
        }

        IsCutting = true;
        // Cancelling first leaves one pending timeout, so cutting ends 0.2 seconds after the last
        // contact.
        CancelInvoke(checkMethodName);
        Invoke(checkMethodName, 0.2f);
    }

    void UpdateCuttingState()
    {
        IsCutting = false;
        if (weaponFx != null)
        {
            weaponFx.Stop();
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag(grassTag))
        {
            OnGrassTriggerEnter();
        }
    }
}
