/*
 * Shows or hides the MeshRenderer on each direct child only; deeper descendants and the object's
 * own renderer are left alone, and children without one are skipped.
 */
using UnityEngine;

public class MeshCtrl : MonoBehaviour
{
    void ShowAllMesh()
    {
        SetMeshShowState(true);
    }

    void HideAllMesh()
    {
        SetMeshShowState(false);
    }

    void SetMeshShowState(bool state)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            MeshRenderer target = transform.GetChild(i).GetComponent<MeshRenderer>();
            if (target != null)
            {
                target.enabled = state;
            }
        }
    }
}
