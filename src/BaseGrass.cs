/*
 * A grass patch loses hit points when a collider tagged as a weapon enters its trigger, and each
 * hit can spawn a pooled particle effect. At zero hit points it hides itself, credits grass and
 * experience to the player, and can revive after a delay. InitGrass must run before any hit,
 * because it loads the shared config and sets the method names that Invoke later calls by string.
 * Subclasses hook in through OnInit, OnDamage, OnDead and OnRebirth. OnDamage runs after the
 * hit-point decrement and before the death check, so a subclass sees the new value.
 */
using System.Collections.Generic;
using DORLABEX.Util;
using UnityEngine;

public class BaseGrass : MonoBehaviour
{
    
    [SerializeField]
    protected Transform _objRoot;
    [SerializeField]
    protected MeshRenderer _selfRenderer;
    [SerializeField]
    protected Collider _selfCollider;
    [SerializeField]
    protected float _fxCreateHeight = 0.4f;
    [SerializeField]
    private float rebirthTime = 5;
    
    [SerializeField]
    protected int _currentHp;
    /// <summary>
    /// Amount added to the player's grass and to the global cut total on each death; grassExp is
    /// the experience added at the same time.
    /// </summary>
    protected int grassVolume = 1;
    protected int grassExp = 2;
    
    private string _weaponTag = "Weapon";
    private string _safeAreaTag = "SafeArea";
    public bool autoRebirthOn;
    private bool isDead;
    
    private GrassConfig _config;
    private ParticleSystem fxObj;
    /// <summary>
    /// Effects waiting to go back to the pool, in creation order; each CreateFx schedules exactly
    /// one PushFx, so queue length and pending invokes stay equal.
    /// </summary>
    private Queue<ParticleSystem> _pendingFx = new Queue<ParticleSystem>();
    private string _rebirthMethodName;
    private string _pushFxMethodName;
    
    public BaseGrass InitGrass()
    {
        // A base hit-point value of 1 means one hit kills, unless a subclass's OnInit sets another
        // value.
        _currentHp = 1;
        _rebirthMethodName = "Rebirth";
        _pushFxMethodName = "PushFx";
        _config = MBSingleton<DataManager>.Instance.grassConfig;
        OnInit();
        return this;
    }

    protected virtual void OnInit()
    {
        
    }
    
    #region 基础触发方法

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag(_weaponTag))
        {
            // A dead patch ignores weapon hits until Rebirth clears the flag.
            if (isDead) return;
            Damage();    
        }

        // A safe-area contact returns the whole object to the pool, whether it is alive or dead.
        if (other.CompareTag(_safeAreaTag))
        {
            SetNull();
        }
        
    }

    public void SetScale(Vector3 scale)
    {
        _objRoot.transform.localScale = scale;
    }

    public void SetColliderActive(bool active)
    {
        _selfCollider.enabled = active;
    }
    
    #endregion
    
    #region 受击方法

    public void Damage()
    {
        _currentHp--;
        OnDamage();
        
        // 割草光频繁切换导致创建大量粒子，暂时处理
        if (!GroundManager.isCreating)
            CreateFx();
        
        if (_currentHp <= 0)
        {
            Dead();
        }
    }

    private void CreateFx()
    {
        // fxObj only holds the latest effect; the queue is what tracks each effect until it is
        // returned.
        fxObj = MonoPool.Allocate<ParticleSystem>(_config.m_deadFx.gameObject, null);
        var selfPos = transform.position;
        fxObj.transform.position = new Vector3(selfPos.x, _fxCreateHeight, selfPos.z);
        fxObj.Play();
        // Each effect goes back to the pool one second after its hit, oldest first.
        _pendingFx.Enqueue(fxObj);
        Invoke(_pushFxMethodName, 1f);
    }

    private void PushFx()
    {
        _pendingFx.Dequeue().gameObject.Push();
    }

    protected virtual void OnDamage()
    {
        
    }

    #endregion

    #region 死亡方法

    private void Dead()
    {
        _currentHp = 0;
        isDead = true;
        // The renderer and collider are switched off rather than the GameObject, so the object
        // stays active and the pending Rebirth invoke can still run.
        _selfRenderer.enabled = false;
        _selfCollider.enabled = false;
        MBSingleton<DataManager>.Instance.AddPlayerCurrentGrass(grassVolume);
        MBSingleton<DataManager>.Instance.AddPlayerCurrentExp(grassExp);
        GlobalParameters.CuttingGrassTotal += grassVolume;
        OnDead();
        // Without autoRebirthOn the patch stays dead and hidden.
        if(!autoRebirthOn)
            return;

        Invoke(_rebirthMethodName, rebirthTime);
    }

    private void SetNull()
    {
        gameObject.Push();
    }

    protected virtual void OnDead()
    {
        
    }
    
    #endregion

    #region 重生方法

    public void Rebirth()
    {
        _currentHp = 1;
        _selfRenderer.enabled = true;
        _selfCollider.enabled = true;
        isDead = false;
        // Cancelling here stops a timed rebirth that is still pending from firing a second time
        // when Rebirth is called directly.
        CancelInvoke(_rebirthMethodName);
        OnRebirth();
    }

    protected virtual void OnRebirth()
    {
        
    }
    
    #endregion
}
