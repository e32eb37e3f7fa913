/*
 * Child pieces are shown in proportion to the player's grass amount against their grass capacity.
 * More pieces light up on each grass-gained event, and the newest piece flashes briefly. When
 * saving starts, the lit pieces are walked from the top down, with one event per piece every 0.21
 * seconds carrying a share of the current amount. Awake sizes the piece array from the child count
 * and Start fills it, so the children's order sets the stacking order.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class GrassStackCtrl : MonoBehaviour
{
    private float stackCapacity;
    public Color flickColor = Color.white;
    
    private float grassCapacity = 1000;
    private int stackProgress;

    private GameObject[] grassStack;

    private int lastProgress = -1;

    private Coroutine _grassSaveCo;

    private Vector3 moveOffset = new Vector3(0,-0.25f,0);
    private int CurrentAmount => _playerData.grassAmount;

    private MeshRenderer _currentStack;

    Mowing.DataTemplate.PlayerDataTemplate _playerData;

    void Awake()
    {
        grassStack = new GameObject[transform.childCount];
        stackCapacity = grassStack.Length;
        grassCapacity = MBSingleton<DataManager>.Instance.PlayerData.grassCapacity;
        _playerData = MBSingleton<DataManager>.Instance.PlayerData;
    }
    
    void Start()
    {
        GlobalEvent.onPlayerGetGrass.Add(AddAmount);
        GlobalEvent.setSaveGrassState.Add(OnSaveGrassStateChanged);
        for (int i = 0; i < grassStack.Length; i++)
        {
            grassStack[i] = transform.GetChild(i).gameObject;
            grassStack[i].SetActive(false);
        }

        InitGrassStack();
    }

    void InitGrassStack()
    {
        // At or above capacity, every piece is shown.
        if (CurrentAmount >= grassCapacity)
        {
            stackProgress = grassStack.Length;
        }
        else
        {
            // Example: with 10 pieces, a capacity of 1000 and an amount of 250, ceil(2.5) = 3
            // pieces are shown.
            stackProgress = Mathf.CeilToInt(stackCapacity / grassCapacity * CurrentAmount);
        }
        for (int i = 0; i < stackProgress; i++)
        {
            grassStack[i].gameObject.SetActive(true);
        }
    }

    void AddAmount(int amount)
    {
        RefreshStack();
    }

    void OnSaveGrassStateChanged(bool state)
    {
        if (state)
        {
            // With no lit pieces, no save coroutine starts.
            if(stackProgress == 0) return;
            _grassSaveCo = StartCoroutine(SaveGrassIE());
        }
        else
        {
            if(_grassSaveCo != null)
                StopCoroutine(_grassSaveCo);
        }
    }
    
    IEnumerator SaveGrassIE()
    {
        var wait = new WaitForSeconds(0.21f);
        // Integer division: an amount of 250 over 3 pieces gives 83 each, while the bottom piece
        // (i == 0) gets whatever CurrentAmount is at that moment.
        var cutOffVal = CurrentAmount / stackProgress;
        for (int i = stackProgress - 1; i >= 0; i--)
        {
            if (i == 0) cutOffVal = CurrentAmount;
            GlobalEvent.saveGrassStackToHouse.Emit(grassStack[i].transform, cutOffVal);
            // The count drops per piece emitted, so a later RefreshStack works from the remaining
            // count.
            stackProgress--;
            if (stackProgress <= 0)
            {
                stackProgress = 0;
                lastProgress = 0;
            }
            yield return wait;
        }
    }
    
    void RefreshStack()
    {
        // At or above capacity, the refresh stops here and leaves the pieces unchanged.
        if (CurrentAmount >= grassCapacity)
        {
            ExtentionFun.CLog("草料数量超出计算上限");
            return;
        }

        stackProgress = Mathf.CeilToInt(stackCapacity / grassCapacity * CurrentAmount);
        // Any amount, including zero, shows at least one piece.
        if (stackProgress < 1)
        {
            stackProgress = 1;
        }
        // Pieces skipped by a large jump are enabled too; only the topmost newly reached piece
        // flashes.
        if (stackProgress != lastProgress)
        {
            if (stackProgress > grassStack.Length)
            {
                Debug.LogError("草垛进度超出上限");
                return;
            }
            // Example: lastProgress 2 and a new progress of 5 enable indices 2 and 3 in the loop,
            // then index 4 is enabled and flashes.
            var index = stackProgress - 1;
            for (int i = Mathf.Max(lastProgress, 0); i < index; i++)
                grassStack[i].gameObject.SetActive(true);
            grassStack[index].gameObject.SetActive(true);
            _currentStack = grassStack[index].GetComponentInChildren<MeshRenderer>();
            var sequence = DOTween.Sequence();
            // The flash goes to flickColor, then to black, 0.2 s each; reading .material gives
            // this renderer its own material instance.
            sequence.Append(_currentStack.material.DOColor(flickColor, 0.2f));
            sequence.Append(_currentStack.material.DOColor(Color.black, 0.2f));
            sequence.Play();
            lastProgress = stackProgress;
        }
    }
    
}
