/*
 * Runs the scene's start order: the ground manager is initialized, then the player, and the grass
 * ground is built only when the game settings enable it by default.
 */
using UnityEngine;

public class GameFlowManager : MonoBehaviour
{
    [SerializeField]
    private GroundManager _groundManager;

    [SerializeField]
    private PlayerController _playerController;

    void Start()
    {
        _groundManager.Init();
        _playerController.InitPlayer();

        if (DataManager.Instance.gameSettingConfig.defaultAutoCreateGrassGround)
        {
            _groundManager.InitGround();
        }
    }
}
