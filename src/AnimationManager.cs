/*
 * Wraps the first Animator found on this object or its children. It switches states by name, sets
 * playback speed, reads the current state's length and reads float parameters. A flag set in
 * OnDestroy stops Play from running afterwards.
 */
using UnityEngine;

public class AnimationManager : MonoBehaviour
{
    private bool isDestory = false;
    private Animator animator_;
    public Animator animator
    {
        get
        {
            if (animator_ == null)
            {
                // Looked up on first use and cached. If no Animator exists, the lookup repeats on
                // every access and null is returned.
                animator_ = GetComponentInChildren<Animator>();
            }
            return animator_;
        }
    }
    private void OnDestroy()
    {
        isDestory = true;
    }
    public string currName;
    public void Play(string name)
    {
        if (isDestory || animator == null) return;
        currName = name;
        animator.CrossFade(name, 0f);
    }

    public void SetSpeed(float speed)
    {
        animator.speed = speed;
    }

    public float GetCurrTime()
    {
        // Reads the state on layer 0. An infinite length is replaced with 0.5 seconds so callers
        // always get a finite wait.
        float time = animator.GetCurrentAnimatorStateInfo(0).length;
        if (float.IsInfinity(time))
        {
            time = 0.5f;
        }
        return time;
    }

    public float GetFloat(string s)
    {
        return animator.GetFloat(s);
    }
}
