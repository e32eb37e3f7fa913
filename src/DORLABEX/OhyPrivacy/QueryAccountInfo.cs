/*
 * Component whose Start is empty, so it does no work.
 */
using DORLABEX.OhayooAdapter;
using TMPro;
using UnityEngine;

namespace DORLABEX.OhyPrivacy
{
    public class QueryAccountInfo : MonoBehaviour
    {
        void Start()
        {
        }
    }
}
