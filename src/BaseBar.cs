/*
 * Makes a grass bar fall over when a trigger tagged "Weapon" enters it. Damage turns the trigger
 * into a solid, gravity-driven body and pushes it up with a random sideways push and spin. Home
 * bars also spawn a pooled FlyCash. The first collision after that schedules Dead two seconds
 * later. Dead freezes the body, sinks it to y -0.5 over two seconds and then hides the mesh.
 * Rebirth cancels all of this and restores the Awake position and trigger setup. _isDead blocks a
 * second hit until then.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.AI;

public class BaseBar : MonoBehaviour
{
    public bool isHomeBar;

    public Vector3 offset;
    public float force = 6f;
    public Vector3 rotateForce;

    private Collider _selfCollider;
    private Rigidbody _selfRig;

    private MeshRenderer _selfMesh;


    /// <summary>
    /// This position is captured in Awake, and Rebirth moves the bar back to it.
    /// </summary>
    private Vector3 _originPos;

    private void Awake()
    {
        _config = DataManager.Instance.grassConfig;
        _selfCollider = GetComponent<Collider>();
        _selfRig = GetComponent<Rigidbody>();
        _selfMesh = GetComponent<MeshRenderer>();
        _originPos = transform.position;
    }

    /// <summary>
    /// Damage sets this and Rebirth clears it. While it is set, weapon triggers are ignored.
    /// </summary>
    private bool _isDead;

    private void OnTriggerEnter(Collider other)
    {
        if (_isDead)
        {
            return;
        }

        if (other.CompareTag("Weapon"))
        {
            Damage();
        }
    }

    public void SetColliderActive(bool active)
    {
        _selfCollider.enabled = active;
    }

    private void OnCollisionEnter(Collision other)
    {
        // This only fires once Damage has turned the collider solid, because triggers raise no
        // collision events. Dead runs two seconds later.
        Invoke(nameof(Dead), 2);
    }

    public void SetColor(Color target)
    {
       _selfMesh.material.color = target;
    }

    private void Damage()
    {
        // One random value scales both the sideways push and the torque. For example, 0.1 with
        // offset (1,0,0) and force 6 gives a force of (0.6, 6, 0).
        float direction = UnityEngine.Random.Range(-0.2f,0.2f);
        
        _selfCollider.isTrigger = false;
        _selfRig.useGravity = true;
        _selfRig.AddForce((Vector3.up + offset*direction) * force);
        _selfRig.AddTorque(rotateForce*direction);
        _isDead = true;
        if (!isHomeBar)
        {
            return;
        }
        // Only home bars spawn a pooled FlyCash at the bar's current position.
        MonoPool.Allocate<FlyCash>(_config.m_flyCash.gameObject, transform.position, Quaternion.identity, null).Get(1);
    }

    private GrassConfig _config;

    private Tween _moveTween;

    public void Rebirth()
    {
        // CancelInvoke drops a pending Dead. Kill(true) completes the sink tween so its onComplete
        // hides the mesh now; the mesh is re-enabled further down, so that order must stay.
        CancelInvoke();
        _moveTween.Kill(true);
        _isDead = false;
        _selfRig.isKinematic = true;
        _selfRig.isKinematic = false;
        _selfRig.useGravity = false;
        _selfCollider.enabled = true;
        _selfCollider.isTrigger = true;
        _selfMesh.enabled = true;
        transform.position = _originPos;
        // The rotation is reset to a fixed 90 degrees about Y rather than to a stored value.
        transform.localRotation = Quaternion.Euler(new Vector3(0, 90, 0));
    }

    private void Dead()
    {
        //dead效果
        _selfRig.useGravity = false;
        _selfRig.isKinematic = true;
        _selfCollider.enabled = false;
        // The tween goes to an absolute Y of -0.5, not a relative one. Rebirth keeps this handle
        // so it can stop the sink.
        _moveTween = transform.DOMoveY(-0.5f, 2);
        _moveTween.onComplete = delegate { _selfMesh.enabled = false; };
    }
}
