/*
 * A quicksand tile that pushes grounded Actors whose centre is within 0.15 units upward, on both
 * enter and every stay frame. The push rate comes from parameter 56 per second. Subclasses
 * override only EffectActor to push in other directions.
 */
using UnityEngine;

public class QuickSandTrap_Up : TrapBase
{
    protected Animator animator;

    protected bool canEffect;

    protected virtual void Awake()
    {
        animator = GetComponentInChildren<Animator>();
        canEffect = false;
    }

    protected virtual void Update()
    {
        // Called every frame, so a new PlayQuickSandAnimation is queued each frame. After the
        // first second, Idle is replayed every frame.
        Invoke("PlayQuickSandAnimation", 1f);
    }

    protected virtual void PlayQuickSandAnimation()
    {
        animator.Play("Idle");
    }

    protected virtual void OnTriggerEnter2D(Collider2D collision)
    {
        Actor actor = collision.GetComponent<Actor>();
        // Flying actors are never pushed.
        if (actor != null && !actor.isFly && Vector2.Distance(actor.transform.position, transform.position) < 0.15f)
        {
            EffectActor(actor);
        }
    }

    protected virtual void OnTriggerStay2D(Collider2D collision)
    {
        Actor actor = collision.GetComponent<Actor>();
        if (actor != null && !actor.isFly && Vector2.Distance(actor.transform.position, transform.position) < 0.15f)
        {
            EffectActor(actor);
        }
    }

    protected virtual void EffectActor(Actor actor)
    {
        // Moves the actor by parameter 56 times deltaTime, which makes the configured value a
        // distance per second.
        actor.transform.position = new Vector2(actor.transform.position.x, actor.transform.position.y + float.Parse(ParameterCFG.items["56"].Value) * Time.deltaTime);
    }
}
