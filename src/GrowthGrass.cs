/*
 * A grass patch takes _hp hits, shrinking its renderer's scale by a fixed step on each non-fatal
 * hit and switching to the damaged material once hit points drop below full. Between hits, the
 * collider is disabled for _invincibleTime. The step is 1/(hp+1): with hp 3 it is 0.25, so the
 * scale goes 1, 0.75, 0.5, and the third hit kills.
 */
using DORLABEX.Util;
using UnityEngine;

public class GrowthGrass : BaseGrass
{
    #region 组件

    public Material[] m_grassMat;
    [SerializeField, Range(1,10)]
    private int _hp = 3;
    [SerializeField]
    private float _invincibleTime = 1;

    private string _reDamageMethodName;
    private Vector3 _dmgVal = new Vector3(0, 0.25f, 0);
    #endregion

    #region 方法

    protected override void OnInit()
    {
        _reDamageMethodName = "ReDmg";
        _currentHp = _hp;
        // The step is derived here and again in OnRebirth, so a changed _hp is picked up on either
        // path.
        _dmgVal.y = 1.0f / (_hp + 1);
    }
    
    protected override void OnDamage()
    {
        RefreshGrassMeshByHp();
        // On the fatal hit, no invulnerability timer starts; the base class's death handling
        // follows.
        if (_currentHp <= 0) return;
        _selfCollider.enabled = false;
        Invoke(_reDamageMethodName, _invincibleTime);
    }

    protected override void OnRebirth()
    {
        _currentHp = _hp;
        // One step per hp plus the step taken at rebirth, so the last living height stays above
        // zero (0.25 with hp 3).
        _dmgVal.y = (1.0f / (_hp + 1));
        // The scale restarts at one, and the refresh below takes off one step even at full hit
        // points; only the material switch there is skipped.
        _selfRenderer.transform.localScale = Vector3.one;
        _selfRenderer.material = m_grassMat[0];
        RefreshGrassMeshByHp();
    }

    private void ReDmg()
    {
        _selfCollider.enabled = true;
    }

    private void RefreshGrassMeshByHp()
    {
        if (_currentHp <= 0) return;
        _selfRenderer.transform.localScale -= _dmgVal;
        // Full hit points keep the current material; any lower value uses the second one.
        if (_currentHp != _hp)
        {
            _selfRenderer.material = m_grassMat[1];
        }
    }
    #endregion
    
}
