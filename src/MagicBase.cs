using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of every skill's magic object. SkillManager.UseMagic instantiates the skill prefab and sets
/// caster, skillVo and position before Start. Start loads the skill's effects and starts the magic;
/// UpdateMagic then runs every frame. MagicDestory is the release (the press ends, or ClearMagic):
/// the object lives destroyTime more, Duration unless the skill sets it, and when it is destroyed
/// the caster is released if this is still its current magic.
/// </summary>
public class MagicBase : MonoBehaviour
{
    public Actor caster;
    public SkillLevelVo skillVo;
    public Vector3 position;
    public Vector2 attackDirect;
    public Dictionary<string, GameObject> magicRes = new Dictionary<string, GameObject>();
    /// <summary>
    /// The wanted aim: the stick (UpdateDirect) or the AI's target (AutoLockTarget). attackDirect
    /// follows it each frame.
    /// </summary>
    protected Vector2 endDirect;
    /// <summary>
    /// Way the AI caster faces, toward its target.
    /// </summary>
    protected Vector2 actorDirect;
    protected Actor target;
    /// <summary>
    /// Absolute time of the next tick.
    /// </summary>
    protected float damageTime;
    /// <summary>
    /// Seconds the object lives after the release.
    /// </summary>
    protected float destroyTime;
    /// <summary>
    /// Share of the old aim kept each frame: 0 follows endDirect at once, 0.99 turns slowly.
    /// </summary>
    protected float lerpValue;
    protected bool isReady;
    protected bool isLoadAllAssets;
    /// <summary>
    /// Set once the object is destroyed, for callbacks that still reach it.
    /// </summary>
    protected bool isDestory;
    protected GameObject rootGo;
    protected GameObject mainEffect;
    protected GameObject preEffect;
    protected GameObject castEffect;
    protected GameObject aimEffect;

    protected virtual void Awake()
    {
        rootGo = gameObject;
    }

    protected virtual void Start()
    {
        destroyTime = skillVo.Duration;
        // The aim starts as the caster's; with none yet, the way it faces.
        attackDirect = caster.attackDirect != Vector2.zero ? caster.attackDirect : caster.transform.eulerAngles.y == 0 ? Vector2.right : Vector2.left;
        endDirect = attackDirect;
        LoadAllAssets();
        StartMagic();
    }

    protected virtual void Update()
    {
        if (caster == null)
        {
            Destroy(gameObject);
            return;
        }
        UpdateMagic();
    }

    protected virtual void OnDestroy()
    {
        isDestory = true;
        Destroy(aimEffect);
        Destroy(preEffect);
        Destroy(castEffect);
        if (caster != null && caster.magicBase == this)
        {
            caster.magicBase = null;
            caster.hasCreateMagic = false;
        }
    }

    protected virtual void StartMagic()
    {
        PlayAudio();
        // The player's aim marker, moved by UpdateMagic.
        if (!caster.isAI && aimEffect == null && magicRes.ContainsKey("AimEffect"))
        {
            aimEffect = Instantiate(magicRes["AimEffect"]);
        }
    }

    protected virtual void UpdateMagic()
    {
        if (caster.isDead) return;

        if (caster.isAI)
        {
            AutoLockTarget();
            if (!caster.isLock || !caster.hasCreateMagic)
            {
                if (actorDirect.x > 0)
                {
                    caster.transform.eulerAngles = new Vector3(0, 0, 0);
                }
                else if (actorDirect.x < 0)
                {
                    caster.transform.eulerAngles = new Vector3(0, 180, 0);
                }
            }
        }
        else if (aimEffect != null)
        {
            aimEffect.transform.position = caster.attackPos.position + (Vector3)attackDirect.normalized * 0.1f;

            if (attackDirect.x > 0)
            {
                aimEffect.transform.eulerAngles = new Vector3(0, 180, Vector2.Angle(attackDirect.normalized, Vector2.up));
            }
            else
            {
                aimEffect.transform.eulerAngles = new Vector3(0, 0, Vector2.Angle(attackDirect.normalized, Vector2.up));
            }
        }
        UpdateAttackDirect();
    }

    /// <summary>
    /// The release. Skills that fire on release do so after this.
    /// </summary>
    public virtual void MagicDestory()
    {
        Destroy(gameObject, destroyTime);
    }

    /// <summary>
    /// Loads the skill's seven effects into magicRes; the list alternates label and resource name.
    /// </summary>
    protected virtual void LoadAllAssets()
    {
        Singleton<ResourceManager>.Instance.LoadEffect((name, go) =>
        {
            if (go != null)
            {
                magicRes[name] = go;
            }
        }, () =>
        {
            isLoadAllAssets = true;
        }, new List<string>
        {
            "AimEffect", skillVo.AimEffect,
            "PreEffect", skillVo.PreEffect,
            "CastEffect", skillVo.CastEffect,
            "HitEffect", skillVo.HitEffect,
            "MissEffect", skillVo.MissEffect,
            "MainEffect", skillVo.MainEffect,
            "SubEffect", skillVo.SubEffect
        });
    }

    protected virtual void PlayAudio()
    {
        Singleton<AudioManager>.Instance.Play(skillVo.MusicStart);
    }

    /// <summary>
    /// AI aim: toward the caster's living target.
    /// </summary>
    protected virtual void AutoLockTarget()
    {
        Actor lockTarget = caster.targetObject;
        if (lockTarget == null || lockTarget.isDead) return;
        endDirect = lockTarget.currPos - caster.attackPos.position;
        actorDirect = lockTarget.currPos - caster.currPos;
    }

    protected void UpdateAttackDirect()
    {
        attackDirect = Vector2.Lerp(endDirect, attackDirect, lerpValue);
    }

    /// <summary>
    /// Sets target to the nearest enemy within ShotRange, or null.
    /// </summary>
    protected void FindNearEnemy()
    {
        target = CommonUtil.FindEnemy(caster, caster.transform.position, skillVo.ShotRange * MapManager.textSize);
    }

    /// <summary>
    /// Angle of dir in degrees, counter-clockwise from the right.
    /// </summary>
    protected float GetAttackAngle(Vector2 dir)
    {
        return Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
    }

    /// <summary>
    /// Aim from outside: the player's stick, or Thrower.
    /// </summary>
    public void UpdateDirect(Vector2 dir)
    {
        endDirect = dir;
    }
}
