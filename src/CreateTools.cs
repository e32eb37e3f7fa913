/*
 * Spawns numbered copies of createTarget as children. Each copy is placed either from stored
 * per-copy local poses or by offsetting its position and rotation by a step multiplied by its
 * index.
 */
using System.Collections.Generic;
using UnityEngine;

public class CreateTools : MonoBehaviour
{
    [Range(1,29)]
    public int createCount=1;
    public bool useOriginTransInfo;
    public GameObject createTarget;
    public Vector3 createStep;
    public Vector3 angleStep;


    public List<Vector3> originPosInfos = new List<Vector3>();
    public List<Vector3> originAngleInfos = new List<Vector3>();
    private GameObject _temp;
    public void StartCreate()
    {
        if (createTarget==null)
        {
            return;
        }
        // i starts at 1, so even the first copy is offset by one step; with createStep (0,0,2),
        // copy 3 moves 6 units along the parent's local z, and angleStep (0,15,0) adds 45 degrees
        // to its world y angle.
        for (int i = 1; i <= createCount; i++)
        {
            _temp = Instantiate(createTarget,createTarget.transform.position,createTarget.transform.rotation);
            _temp.transform.SetParent(transform);
            _temp.name = createTarget.name + i.ToString();
            if (useOriginTransInfo)
            {
                // This branch needs originPosInfos and originAngleInfos to hold at least
                // createCount entries, otherwise the index throws.
                _temp.transform.localPosition = originPosInfos[i-1];
                _temp.transform.localRotation = Quaternion.Euler(originAngleInfos[i-1]);
            }
            else
            {
                _temp.transform.localPosition += new Vector3(createStep.x * i, createStep.y * i, createStep.z * i);
                _temp.transform.eulerAngles += new Vector3(angleStep.x * i, angleStep.y * i, angleStep.z * i);
            }
        }
    }


    /// <summary>
    /// Records the local poses of the children from index 1 onward, skipping child 0, and switches
    /// StartCreate over to using them.
    /// </summary>
    private void SaveOriginTransInfo()
    {
        originPosInfos.Clear();
        originAngleInfos.Clear();
        useOriginTransInfo = true;
        for (int i = 1; i < this.transform.childCount; i++)
        {
            Transform temp = this.transform.GetChild(i);
            originPosInfos.Add(temp.localPosition);
            originAngleInfos.Add(temp.localRotation.eulerAngles);
        }
    }


}
