/*
 * Enemy kill zone on a child object: when a collider tagged Player, other than the parent enemy's
 * own collider, enters, it fires the parent Animator's "isShut" trigger and calls Shut on the
 * parent's ChuiController. Start caches the parent and its Animator, and entries are ignored while
 * no Animator was found.
 */
using UnityEngine;

public class MonsterKillZone : MonoBehaviour
{
    private GameObject parent;
    private Animator animator;

    private void Start()
    {
        parent = transform.parent.gameObject;

        if (!parent)
        {
            Debug.LogError("Can't get parent for object");
            return;
        }

        animator = parent.GetComponent<Animator>();

        if (!animator)
        {
            Debug.LogError("can not find 'Animator' component");
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        var enemyCollider = parent.GetComponent<Collider2D>();
        if (!other.CompareTag("Player") || enemyCollider == other)
        {
            return;
        }        

        if (!animator)
        {
            return;
        }

        // The trigger fires before the controller lookup, so the animation still plays if
        // ChuiController is missing.
        animator.SetTrigger("isShut");

        //Call ChuiController
        var controller = parent.GetComponent<ChuiController>();
        if (!controller)
        {
            Debug.LogError("can't get 'EnemyController'");
            return;
        }

        controller.Shut();
    }
}
