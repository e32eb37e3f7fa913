/*
 * Asset sharing grass resources: a death effect, a cash prefab, weapon heads, an attack range and
 * five materials. SetGrassGroundConfig overwrites the range and the first weapon head at runtime.
 * SyncMat pushes one texture, plus optional offset-scale values, into every material.
 */
using UnityEngine;
using UnityEngine.Serialization;

[CreateAssetMenu(fileName = "GrassConfig", menuName = "GameConfig/GrassConfig")]
public class GrassConfig : ScriptableObject
{
    public ParticleSystem m_deadFx;
    public FlyCash m_flyCash;

    public Transform[] m_weaponHead;

    /// <summary>
    /// Values saved under either listed former name load into this field.
    /// </summary>
    [Range(1.0f, 10.0f)]
    [FormerlySerializedAs("m_DefultAtkRange")]
    [FormerlySerializedAs("m_AtkRange")]
    public float m_DefaultAtkRange;    // 攻击范围

    /// <summary>
    /// Writes slot 0 only, so m_weaponHead must already hold at least one element.
    /// </summary>
    public void SetGrassGroundConfig(float radius,Transform weaponHead)
    {
        m_weaponHead[0] = weaponHead;
        m_DefaultAtkRange = radius;
    }


    #region mat
    public Material m_grassFxMat1;
    public Material m_grassFxMat;

    public Material m_grassMat;
    public Material m_grassAreaMat;
    public Material m_grassRootMat;

    private static readonly int MainTex = Shader.PropertyToID("_MainTex");
    private static readonly int SampleTex = Shader.PropertyToID("_SampleTex");
    private static readonly int Float = Shader.PropertyToID("_float");
    private static readonly int TexST = Shader.PropertyToID("_TexST");

    public void SyncMat(Texture map,Vector3 offsetAndScale)
    {
        m_grassFxMat1.SetTexture(MainTex, map);
        m_grassFxMat.SetTexture(MainTex, map);
        m_grassMat.SetTexture(SampleTex, map);
        m_grassAreaMat.SetTexture(MainTex, map);
        m_grassRootMat.SetTexture(MainTex, map);

        // A zero vector means only the textures change, and the existing shader vectors stay as
        // they are.
        if (offsetAndScale == Vector3.zero)
        {
            return;
        }

        // Only m_grassFxMat and m_grassMat are read, so the other three materials receive
        // m_grassFxMat's w component.
        var float1 = V4SetV3(m_grassFxMat, offsetAndScale, Float);
        var texST = V4SetV3(m_grassMat, offsetAndScale, TexST);

        m_grassFxMat1.SetVector(Float, float1);
        m_grassFxMat.SetVector(Float, float1);
        m_grassMat.SetVector(TexST, texST);
        m_grassAreaMat.SetVector(Float, float1);
        m_grassRootMat.SetVector(Float, float1);
    }

    /// <summary>
    /// Keeps the material's current w and replaces xyz. For example, a stored (0,0,1,7) with
    /// (0.5,0.5,2) gives (0.5,0.5,2,7).
    /// </summary>
    private Vector4 V4SetV3(Material mat, Vector3 v3, int id)
    {
        var result = mat.GetVector(id);
        result.x = v3.x;
        result.y = v3.y;
        result.z = v3.z;
        return result;
    }
    #endregion
}
