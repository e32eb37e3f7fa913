/*
 * Holds the barrier components found under this object's direct children and drives them together.
 * Awake subscribes to two global events: a rebirth event that calls Rebirth on each listed
 * barrier, and a level-state event that, for this LevelId only, toggles every barrier collider and
 * sets levelCollider to the opposite state. Init must run to fill the list; until then both
 * handlers act on nothing.
 */
using System.Collections.Generic;

using UnityEngine;

public class BarManager : MonoBehaviour
{
    public int LevelId;

    public List<BaseBar> m_barGroup = new List<BaseBar>();
    public Collider levelCollider;

    private void Awake()
    {
        GlobalEvent.onRebirthAllBar.Add(RebirthAll);
        GlobalEvent.setLevelActiveState.Add(OnSetLevelActiveState);
    }

    void OnSetLevelActiveState(int level, bool state)
    {
        if (LevelId == level)
        {
            SetAllBarColliderState(state);
            if (levelCollider != null)
            {
                // Opposite state: the level's own collider is on while its barriers are off.
                levelCollider.enabled = !state;
            }
        }
    }

    public void SetAllBarColliderState(bool state)
    {
        for (int i = 0; i < m_barGroup.Count; i++)
        {
            m_barGroup[i].SetColliderActive(state);
        }
    }

    public void Init()
    {
        if (m_barGroup.Count > 0)
        {
            m_barGroup.Clear();
        }
        for (int i = 0; i < transform.childCount; i++)
        {
            // One barrier is taken per direct child, the first found under it; a child without one
            // is skipped.
            var bar = transform.GetChild(i).GetComponentInChildren<BaseBar>();
            if (bar != null)
                m_barGroup.Add(bar);
        }
    }

    public void RebirthAll()
    {
        for (int i = 0; i < m_barGroup.Count; i++)
        {
            m_barGroup[i].Rebirth();
        }
    }
}
