/*
 * Drives a NavMesh animal that, once activated, wanders and grazes on its own. Active enables the
 * agent and starts the StartBehaviour coroutine. Every _behaviourRate seconds, that coroutine
 * picks at random between walking to a nearby point and playing the eat animation. Update watches
 * only the walking case and switches to Idle when the agent reports arrival. Disable clears the
 * active flag, so Update stops checking, then turns the agent off and hides the object. Each state
 * change fires one hashed Animator trigger.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class BaseAnimal : MonoBehaviour
{
    public enum AnimalStatus
    {
        Idle,
        Move,
        Eat,
        Sell,
    }

    /// <summary>
    /// Trigger hashes are computed once and shared by all animals. ToMove, ToEat and ToIdle each
    /// fire one of them.
    /// </summary>
    private static readonly int Walk = Animator.StringToHash("Walk");
    private static readonly int Eat = Animator.StringToHash("Eat");
    private static readonly int Idle = Animator.StringToHash("Idle");

    [SerializeField] private NavMeshAgent _selfAgent;
    [SerializeField] private Animator _selfAnimator;
    [SerializeField] private AnimalType _animalType;
    /// <summary>
    /// This is the half-size of the wander box on X and Z; Y is not used. For example, (4, 0, 3)
    /// picks an X offset between 4 and -4 and a Z offset between 3 and -3 around the current
    /// position.
    /// </summary>
    [SerializeField] private Vector3 _moveOffset;

    /// <summary>
    /// Seconds between behaviour picks in StartBehaviour.
    /// </summary>
    private float _behaviourRate = 3f;

    /// <summary>
    /// Gates Update. Active sets it and Disable clears it.
    /// </summary>
    private bool _isActive;
    public AnimalStatus CurrentStatus { get; set; }


    public void Active()
    {
        _isActive = true;
        _selfAgent.enabled = true;
        CurrentStatus = AnimalStatus.Idle;
        StartCoroutine(StartBehaviour());
    }

    IEnumerator StartBehaviour()
    {
        // One WaitForSeconds is built and reused on every loop pass.
        WaitForSeconds waitRate = new WaitForSeconds(_behaviourRate);
        yield return new WaitForSeconds(1f);

        // Starting at 1 makes the first action after the one-second delay always a move.
        int index = 1;

        while (true)
        {
            switch (index)
            {
                case 1:
                    ToMove();
                    break;
                case 2:
                    ToEat();
                    break;
            }

            yield return waitRate;
            // The integer Random.Range excludes its upper bound, so index is 1 or 2. Moving and
            // eating have equal odds.
            index = Random.Range(1, 3);
        }
    }

    private void ToEat()
    {
        _selfAnimator.SetTrigger(Eat);
        CurrentStatus = AnimalStatus.Eat;
    }

    private void ToMove()
    {
        _selfAnimator.SetTrigger(Walk);

        CurrentStatus = AnimalStatus.Move;
        Vector3 targetMove = new Vector3(Random.Range(_moveOffset.x, _moveOffset.x * -1), 0,
            Random.Range(_moveOffset.z, _moveOffset.z * -1));
        // The offset is added to the current position, so each walk is relative to where the
        // animal already stands.
        _selfAgent.SetDestination(transform.position + targetMove);
    }

    private void ToIdle()
    {
        _selfAnimator.SetTrigger(Idle);

        CurrentStatus = AnimalStatus.Idle;
    }


    private void Update()
    {
        if (!_isActive)
        {
            return;
        }

        // Only Move ends on arrival. Eat keeps its status until the coroutine's next pick.
        if (CurrentStatus == AnimalStatus.Move && _selfAgent.IsArriveDestination())
        {
            ToIdle();
        }
    }

    public void Disable()
    {
        // The status is reset before hiding, so a later Active starts from Idle.
        CurrentStatus = AnimalStatus.Idle;
        _isActive = false;
        CancelInvoke();
        _selfAgent.enabled = false;
        gameObject.SetActive(false);
    }
}
