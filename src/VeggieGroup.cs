/*
 * Plays a harvest sequence over a fixed set of vegetables. Each BaseVeggie gets its index and two
 * callbacks: the first moves it to its cutting point and reveals the next one, and the second
 * counts finished veggies. When the count equals the number of cutting points, all veggies move to
 * their completion points. After 0.6 seconds _completeRoot is flown each LateUpdate toward the
 * on-screen cash icon, shrinking on the way, then hidden as a cash-collect event fires.
 */
using DG.Tweening;

using DORLABEX.Ease;
using DORLABEX.Movement;

using Mowing.UIPanel;

using UnityEngine;

public class VeggieGroup : MonoBehaviour
{
    [SerializeField] private BaseVeggie[] _groundVeggie;
    [SerializeField] private Transform[] _cuttingTrans;
    [SerializeField] private Transform[] _completeTrans;
    [SerializeField] private Transform _completeRoot;
    private int _currentCount = 0;

    private Vector3 targetPos;
    private LinearMoveParam _linearMoveParam;
    private bool startMove;
    private void Start()
    {
        for (int i = 0; i < _groundVeggie.Length; i++)
        {
            _groundVeggie[i].Init(i, GetVeggie, CheckComplete);
            // Only the first veggie starts visible; GetVeggie reveals the rest one at a time.
            if (i > 0)
            {
                _groundVeggie[i].gameObject.SetActive(false);
            }
        }
    }

    private void LateUpdate()
    {
        if (startMove)
        {
            MoveToLinear();
        }
    }

    public void MoveToLinear()
    {
        // The target is recomputed from the cash icon's screen position every frame, so the flight
        // follows the icon if the camera moves.
        targetPos = DLUtils.UIScreenToWorldPoint(GameManager.UIDirector.viewMasterCanvas, UIMainPanelV2.cashTrans.position, Camera.main);
        _linearMoveParam.endPoint = targetPos;
        _completeRoot.localScale = ExtentionFun.One - _linearMoveParam.progress * ExtentionFun.One;
        _completeRoot.position = Movements.Move(0.01f, _linearMoveParam);
        if (_linearMoveParam.progress >= _linearMoveParam.moveTime)
        {
            startMove = false;
            _completeRoot.gameObject.SetActive(false);
            GlobalEvent.onCollectCash.Emit();
        }
    }

    private void GetVeggie(int veggieIndex)
    {
        _groundVeggie[veggieIndex].MoveTo(_cuttingTrans[veggieIndex]);
        if (veggieIndex + 1 < _groundVeggie.Length)
        {
            _groundVeggie[veggieIndex + 1].gameObject.SetActive(true);
        }
    }

    private void CheckComplete()
    {
        _currentCount++;
        if (_currentCount == _cuttingTrans.Length)
        {
            GetComplete();
        }
    }

    private void GetComplete()
    {
        for (int i = 0; i < _groundVeggie.Length; i++)
        {
            _groundVeggie[i].MoveTo(_completeTrans[i], true);
        }

        DOVirtual.DelayedCall(0.6f, () => 
        {
            startMove = true;
            _linearMoveParam = new LinearMoveParam
            {
                startPoint = _completeRoot.position,
                endPoint = targetPos,
                moveTime = 1.0f,
                easeParam = new EaseParam
                {
                    easeType = EaseType.Sine_EaseIn
                }
            };
        });
    }
}
