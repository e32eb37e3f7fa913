using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 草坪管理器
/// One grass field: Create builds the patches over width x length at the density (patches per
/// unit), one row a frame; each frame the patches within effectRadius (XZ plane) of the cutting
/// object obstacles[0] are damaged.
/// </summary>
public class GrassManager : MonoBehaviour
{
    [Header("草预制体")]
    public BaseGrass grassPre;
    public float effectRadius = 1.6f;
    public Transform[] obstacles = new Transform[1];
    public float grassAreaWidth = 20;
    public float grassAreaLength = 20;
    public float grassDensity = 1;
    public float grassSize = 1;
    public float grassHeight = 1;

    private readonly List<BaseGrass> _grasses = new List<BaseGrass>();
    private readonly List<Collider> _colliders = new List<Collider>();

    public bool IsLoading { get; private set; }

    /// <summary>
    /// Takes the cut radius and weapon heads from the grass config, then builds the field over the
    /// next frames (IsLoading until the last row), reporting progress to the loading bar.
    /// </summary>
    public void Create(int index)
    {
        var config = MBSingleton<DataManager>.Instance.grassConfig;
        effectRadius = config.m_DefaultAtkRange;
        obstacles = config.m_weaponHead != null && config.m_weaponHead.Length > 0
            ? (Transform[])config.m_weaponHead.Clone()
            : new Transform[1];
        gameObject.name = "GrassField_" + index;
        IsLoading = true;
        StartCoroutine(Build());
    }

    private IEnumerator Build()
    {
        var cols = Mathf.Max(1, Mathf.RoundToInt(grassAreaWidth * grassDensity));
        var rows = Mathf.Max(1, Mathf.RoundToInt(grassAreaLength * grassDensity));
        var total = cols * rows;
        var scale = new Vector3(grassSize, grassHeight, grassSize);
        for (var r = 0; r < rows; r++)
        {
            var z = (r + 0.5f) * grassAreaLength / rows - grassAreaLength / 2;
            for (var c = 0; c < cols; c++)
            {
                var grass = Instantiate(grassPre, transform);
                grass.transform.localPosition = new Vector3((c + 0.5f) * grassAreaWidth / cols - grassAreaWidth / 2, 0, z);
                grass.InitGrass().autoRebirthOn = true;
                grass.SetScale(scale);
                _grasses.Add(grass);
                _colliders.Add(grass.GetComponentInChildren<Collider>());
            }
            GlobalEvent.updateLoadingBar.Emit(0, total, (r + 1) * cols);
            if (r < rows - 1)
            {
                yield return null;
            }
        }
        IsLoading = false;
    }

    private void Update()
    {
        var head = obstacles != null && obstacles.Length > 0 ? obstacles[0] : null;
        // A hidden weapon cuts nothing.
        if (head == null || !head.gameObject.activeInHierarchy)
        {
            return;
        }
        var center = head.position;
        var radiusSqr = effectRadius * effectRadius;
        for (var i = 0; i < _grasses.Count; i++)
        {
            var grass = _grasses[i];
            var col = _colliders[i];
            // A dead or invincible patch has its collider off.
            if (grass == null || col == null || !col.enabled || !grass.gameObject.activeInHierarchy)
            {
                continue;
            }
            var pos = grass.transform.position;
            var dx = pos.x - center.x;
            var dz = pos.z - center.z;
            if (dx * dx + dz * dz <= radiusSqr)
            {
                grass.Damage();
            }
        }
    }

    /// <summary>
    /// Brings every patch of this field back.
    /// </summary>
    public void RebirthAll()
    {
        foreach (var grass in _grasses)
        {
            if (grass != null)
            {
                grass.Rebirth();
            }
        }
    }
}
