/*
 * Replays a jump animation at random intervals until Disappear plays the vanish animation and
 * destroys the object half a second later.
 */
using UnityEngine;

public class BlackMarketSprite : MonoBehaviour
{
    private Animator animator;

    private float jumpTime;

    private void Awake()
    {
        animator = GetComponent<Animator>();
    }

    private void Update()
    {
        if (Time.time > jumpTime)
        {
            // Schedules the next jump 2 to 4 seconds ahead.
            jumpTime = Time.time + Random.Range(2f, 4f);
            animator.Play(AnimationName.Jump);
        }
    }

    public void Disappear()
    {
        // Pushes the next jump 100 seconds out so Update does not replace the disappear animation
        // before destruction.
        jumpTime = Time.time + 100f;
        animator.Play(AnimationName.Disappear);
        StartCoroutine(Disappear_());
    }

    private System.Collections.IEnumerator Disappear_()
    {
        yield return new WaitForSeconds(0.5f);

        Destroy(gameObject);
    }
}
