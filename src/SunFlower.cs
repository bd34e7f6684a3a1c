/*
 * A healing pickup that drifts toward a random point and heals the first living, non-immune actor
 * it touches, then disappears. SetData must run before any contact, because the heal reads
 * skillVo. Touching a wall stops the drift by killing the tween.
 */
using DG.Tweening;
using UnityEngine;

public class SunFlower : MonoBehaviour
{
    public GameObject effect;

    SkillLevelVo skillVo;

    void Start()
    {
        Instantiate(effect, transform);
    }

    public void SetData(Actor actorObject, SkillLevelVo skillLevelVo)
    {
        skillVo = skillLevelVo;
        float duration = MathUtil.Range(3, 5, MathRandomEnum.Magic);
        // Each axis offset lies within ±ShotRange*textSize, so the target is somewhere in a square
        // around the start; the drift takes 3 to 5 seconds, and the flower stays 2 seconds past
        // its end.
        float x = MathUtil.Range(-1 * skillLevelVo.ShotRange * MapManager.textSize, skillLevelVo.ShotRange * MapManager.textSize, MathRandomEnum.Magic);
        float y = MathUtil.Range(-1 * skillLevelVo.ShotRange * MapManager.textSize, skillLevelVo.ShotRange * MapManager.textSize, MathRandomEnum.Magic);

        transform.DOMove(transform.position + new Vector3(x, y, 0), duration);

        Destroy(gameObject, duration + 2.0f);
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.layer.IsWall())
        {
            transform.DOKill();
        }
        else
        {
            Actor target = collision.GetComponent<Actor>();
            if (target != null)
            {
                if (!target.isDead && !target.isImmune)
                {
                    target.AddHp(CommonUtil.GetDamage(skillVo.BaseDamage));

                    Destroy(gameObject);
                }
            }
        }
    }
}
