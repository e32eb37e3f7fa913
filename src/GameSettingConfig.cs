/*
 * Asset of boolean game settings: high quality, linear move mode and debug mode start on, and
 * grass-ground auto-creation starts off.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "GameSettingConfig", menuName = "GameConfig/GameSettingConfig")]
public class GameSettingConfig : ScriptableObject
{
    public bool defaultAutoCreateGrassGround;

    public bool defaultHighQuality = true;

    public bool defaultLinearMoveMode = true;

    public bool debugMode = true;
}
