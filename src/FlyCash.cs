/*
 * A cash pickup rises two units, then flies each frame toward the world point under a UI cash icon
 * while shrinking. On arrival it returns itself to the pool and adds its Cost to the global cash
 * total. Get starts the rise; when the rise completes, it builds the linear move parameters and
 * sets startMove, which LateUpdate checks before calling MoveToLinear. The target is recomputed
 * every frame, so the path keeps following the icon's projected position.
 */
using DG.Tweening;
using DORLABEX.Ease;
using DORLABEX.Movement;
using UnityEngine;

public class FlyCash : MonoBehaviour
{
    private Vector3 targetPos;
    
    public int Cost { get; set; }

    private Vector3 startPos;

    private LinearMoveParam _linearMoveParam;

    private CubicBezierMoveParam _cubicBezierParam;

    public bool startMove;
    
    public void Get(int cost = 1)
    {
        this.transform.localScale = Vector3.one;
        this.Cost = cost;
        // A rise of two units, to startPos.y.
        startPos = transform.position + new Vector3(0, 2f, 0);
        // The endPoint set below is whatever targetPos last held; MoveToLinear replaces it on
        // every frame before moving.
        transform.DOMoveY(startPos.y, 1f).SetEase(Ease.OutBack).onComplete = ()=>
        {
            startMove = true;
            _linearMoveParam = new LinearMoveParam()
            {
                startPoint = transform.position,
                endPoint = targetPos,
                moveTime = 1f,
                easeParam = new EaseParam()
                {
                    easeType = EaseType.Linear
                }
            };
        };
    }

    private void CollectOver()
    {
        startMove = false;
        
        transform.gameObject.Push();
        // After the push, the object is reparented under the pool's transform.
        transform.SetParent(MonoPool._pool.transform);
        
        GlobalParameters.CurrentCash += this.Cost;
        GlobalEvent.onCollectCash.Emit();
    }

    private void LateUpdate()
    {
        if(startMove)
            MoveToLinear();
    }

    public void MoveToLinear()
    {
        targetPos = DLUtils.UIScreenToWorldPoint(GameManager.UIDirector.viewMasterCanvas, Mowing.UIPanel.UIMainPanelV2.cashTrans.position, Camera.main);
        this._linearMoveParam.endPoint = targetPos;
        
        // Scale is one minus progress on each axis, so with a moveTime of 1 a progress of 0.25
        // gives a scale of 0.75, and arrival gives zero.
        transform.localScale = ExtentionFun.One - this._linearMoveParam.progress * ExtentionFun.One;
        transform.position = Movements.Move(0.01f,this._linearMoveParam);
        // Arrival is when progress reaches moveTime (1 second here); CollectOver then clears
        // startMove, so LateUpdate stops calling this method.
        if (_linearMoveParam.progress >= _linearMoveParam.moveTime)
        {
            CollectOver();
        }
    }

    /// <summary>
    /// Uses the same per-frame scheme as MoveToLinear, but moves along the cubic Bézier parameters,
    /// with the icon point as the last control point.
    /// </summary>
    public void MoveToBezier()
    {
        targetPos = DLUtils.UIScreenToWorldPoint(GameManager.UIDirector.viewMasterCanvas, Mowing.UIPanel.UIMainPanelV2.cashTrans.position, Camera.main);
        this._cubicBezierParam.point3 = targetPos;
        
        transform.localScale = ExtentionFun.One - this._cubicBezierParam.progress * ExtentionFun.One;
        transform.position = Movements.Move(0.01f,this._cubicBezierParam);
        
        ExtentionFun.CLog("当前进度贝塞尔" + _linearMoveParam.progress);
        if (_cubicBezierParam.progress >= _cubicBezierParam.moveTime)
        {
            CollectOver();
        }
    }
}
