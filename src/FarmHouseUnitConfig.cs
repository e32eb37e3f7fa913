/*
 * Asset holding tuning for experience and grass buffs, each with an inspector multiplier of 1 to 3
 * and a duration.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "FarmHouseUnitConfig",menuName = "GameConfig/FarmHouseUnitConfig")]
public class FarmHouseUnitConfig : ScriptableObject
{
    public FarmHouseUnitData _data;

    [Range(1f,3f)]
    public float expBuffFactor = 2f;

    public float expBuffDuration = 120f;

    [Range(1f, 3f)]
    public float grassBuffFactor = 2f;

    public float grassBuffDuration = 120f;
}

/// <summary>
/// Mutable on/off flags and remaining times for each buff, kept apart from the fixed tuning.
/// </summary>
public class FarmHouseUnitData
{
    public bool expBuffState;
    public bool grassBuffState;

    public float expBuffTimeLeft;
    public float grassBuffTimeLeft;
}
