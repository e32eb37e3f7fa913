/*
 * Moves this object's NavMeshAgent toward a target's current position. The agent component is
 * looked up lazily on first use and then cached.
 */
using UnityEngine;
using UnityEngine.AI;

public class NavAgentTest : MonoBehaviour
{
    NavMeshAgent _selfAgent;
    public NavMeshAgent SelfAgent
    {
        get
        {
            if(_selfAgent == null)
            {
                _selfAgent = GetComponent<NavMeshAgent>();
            }
            return _selfAgent;
        }
    }

    public void MoveTo(Transform target)
    {
        SelfAgent.SetDestination(target.position);
    }
}
