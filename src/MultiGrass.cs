/*
 * A grass patch's hit points equal the number of meshes in m_grassMeshs. Each hit swaps in the
 * mesh at index hp-1 and the damaged material, then blocks further hits for _invincibleTime.
 * Example: with three meshes, a hit from 3 to 2 shows mesh index 1.
 */
using UnityEngine;

public class MultiGrass : BaseGrass
{
    #region 组件

    public Mesh[] m_grassMeshs;
    public Material[] m_grassMat;
    [SerializeField]
    private MeshFilter _selfMeshFilter;
    [SerializeField]
    private float _invincibleTime = 1;

    private string _reDamageMethodName;
    #endregion

    #region 方法

    protected override void OnInit()
    {
        _reDamageMethodName = "ReDmg";
        _currentHp = m_grassMeshs.Length;
    }
    
    protected override void OnDamage()
    {
        RefreshGrassMeshByHp();
        if (_currentHp <= 0) return;
        _selfCollider.enabled = false;
        Invoke(_reDamageMethodName, _invincibleTime);
    }

    protected override void OnRebirth()
    {
        // On rebirth, full hit points show the last mesh and the first material, since the
        // damaged-material switch is skipped at full value.
        _currentHp = m_grassMeshs.Length;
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
        _selfMeshFilter.mesh = m_grassMeshs[_currentHp - 1];
        if (_currentHp != m_grassMeshs.Length)
        {
            _selfRenderer.material = m_grassMat[1];
        }
    }
    #endregion
}
