/*
 * Scene script that adds inspector arrays for top-level canvases and top-level view containers to
 * SceneScriptBase.
 */
using DORLABEX;
using DORLABEX.View;
using UnityEngine;

namespace Mowing
{
    public class MainScene : SceneScriptBase
    {
        [Header("顶层Canvas列表")]
        public Canvas[] topCanvas;

        [Header("顶层容器列表")]
        public ViewScriptBase[] topContainers;
    }
}
