/*
 * Rolls the charged caster in a straight line until it strikes something, then explodes around it.
 * MagicDestory turns hold time into addPower and destroyTime. ExecuteAttack hides the caster and
 * sets isReady, and UpdateMagic then moves the caster and the magic along attackDirect. Contact
 * with a damage-layer object ends the roll by destroying the magic. OnDestroy restores the caster
 * and deals the explosion through DoDamage, whatever caused the destruction.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 技能-滚动 蓄力滚动，遇敌停止，然后引发爆炸
/// </summary>
public class Skill_Roll_Explosion : Skill_Capacity
{
    protected override void StartMagic()
    {
        base.StartMagic();
        Rigidbody2D rigidbody2D = gameObject.AddComponent<Rigidbody2D>();
        rigidbody2D.bodyType = RigidbodyType2D.Kinematic;
        CircleCollider2D collider2D = gameObject.AddComponent<CircleCollider2D>();
        collider2D.isTrigger = true;
        collider2D.radius = 0.04f;
        //法术出现的位置
        transform.position = caster.transform.position;

    }

    protected override void UpdateMagic()
    {
        base.UpdateMagic();

        if (isReady)
        {
            // A fixed step of BulletSpeed × 0.02 per update; the charge does not change the speed
            // here.
            caster.transform.position += ((Vector3)attackDirect.normalized) * skillVo.BulletSpeed * 0.02f;

            transform.position = caster.transform.position;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {

        if (LayerUtil.IsDamageLayer(collision.gameObject.layer))
        {
            Actor actor = collision.gameObject.GetComponent<Actor>();
            // Actors that CanDamage rejects are rolled through. Damage-layer objects without an
            // Actor component stop the roll.
            if (actor!=null)
            {
                if (!CommonUtil.CanDamage(caster, actor, skillVo))
                {
                    return;
                }
            }

            Destroy(gameObject);
        }
    }


    public override void MagicDestory()
    {
        addPower = Mathf.Min((Time.time - pressTime) / skillVo.ChargeTime, 1);
        destroyTime = skillVo.Duration + skillVo.ChargeTime*addPower;
        base.MagicDestory();
        if (!caster.isAI)
        {
            ExecuteAttack();
        }
    }


    protected override void ExecuteAttack()
    {
        if (!isLoadAllAssets) return;
        isReady = true;
        caster.isForbid = true;

        // The caster's obstacle collider is off and its body hidden while rolling; OnDestroy
        // undoes both.
        caster.obstacleCollider.enabled = false;
        caster.bodyRender.gameObject.SetActive(false);

      
            transform.position = caster.transform.position;


        if (magicRes.ContainsKey("MainEffect"))
        {
            Instantiate(magicRes["MainEffect"], transform);
        }
    }



    protected override void OnDestroy()
    {
        base.OnDestroy();

        caster.isForbid = false;
        caster.obstacleCollider.enabled = true;
        caster.bodyRender.gameObject.SetActive(true);

        // The explosion centres on the caster's final rolled position.
        DoDamage();
        
        if (magicRes.ContainsKey("SubEffect"))
        {
            Destroy(GameObject.Instantiate(magicRes["SubEffect"], caster.transform.position, Quaternion.identity), 2f);
        }
    }


    protected void DoDamage()
    {
        //伤害范围内的角色
        List<Actor> actorList = CommonUtil.DamageList(caster, skillVo, caster.transform.position, skillVo.DamageRange * MapManager.textSize);
        for (int i = actorList.Count - 1; i > -1; i--)
        {
            if (magicRes.ContainsKey("HitEffect"))
            {
                Destroy(GameObject.Instantiate(magicRes["HitEffect"], caster.transform.position, Quaternion.identity), 2f);
            }
            actorList[i].ReduceHp(caster, skillVo, (actorList[i].transform.position - caster.transform.position).normalized);

        }


        Vector2 cp = MapManager.GetGrid(caster.transform.position);
        // Scans the 19 × 19 cells around the caster's cell and passes those inside DamageRange ×
        // textSize to SceneManager.EnvirProcess.
        for (int j = -9; j < 10; j++)
        {
            for (int k = -9; k < 10; k++)
            {
                Vector2 data = MapManager.GetPos((int)cp.x + j, (int)cp.y + k);
                if (Vector2.Distance(caster.transform.position, data) < skillVo.DamageRange * MapManager.textSize)
                    SceneManager.EnvirProcess(data, skillVo.Display);
            }
        }
    }
}
