/*
 * Caches the child count, which is updated only when RefreshShow is called.
 */
using UnityEngine;

public class ShowChildCount : MonoBehaviour
{
    public int Count { get; set; }

    public void RefreshShow()
    {
        Count = transform.childCount;
    }
}
