/// <summary>
/// Blow variant using the second loop animations that sweeps the cone in a circle. Once ready, each
/// update turns endDirect 10 degrees counter-clockwise before running the base update.
/// AutoLockTarget is empty, and OnDestroy clears the caster's isAnger flag.
/// </summary>
public class Skill_Blow_Anger : Skill_Blow
{
    protected override void StartMagic()
    {
        if (caster.isAI)
        {
            Destroy(gameObject, skillVo.Duration);
            caster.animationManager.Play(AnimationName.Skill_Loop_Attack2_Ready);
            Invoke("Attack", skillVo.ReadyTime);
        }
        else
        {
            base.StartMagic();
            ShowEffect();
        }
    }
    protected override void Attack()
    {
        if (caster.isDead)
        {
            Destroy(gameObject);
        }
        else
        {
            isReady = true;
            caster.animationManager.Play(AnimationName.Skill_Loop_Attack2);
            FindNearEnemy();
            if (target != null)
            {
                endDirect = target.currPos - caster.attackPos.position;
            }
            else
            {
                endDirect = caster.transform.eulerAngles.y == 0 ? UnityEngine.Vector2.right : UnityEngine.Vector2.left;
            }
            ShowEffect();
        }
    }
    protected override void UpdateMagic()
    {
        if (isReady)
        {
            // Rotating about the Z axis by 10 degrees per update makes a full turn every 36
            // updates.
            endDirect = UnityEngine.Quaternion.AngleAxis(10, UnityEngine.Vector3.forward) * endDirect;
            base.UpdateMagic();
        }
    }
    protected override void AutoLockTarget() { }
    protected override void OnDestroy()
    {
        base.OnDestroy();
        caster.isAnger = false;
    }
}
