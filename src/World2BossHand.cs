/*
 * Drives one boss hand through a repeating Move, Attack, Back cycle: for 2 seconds it follows the
 * player's height, then it sweeps sideways from posX1 to posX2, then it retracts to posX1. Each
 * frame the sprite is stretched between posX1 and the hand, so it looks like an extending arm.
 * During the sweep, contacts hurt actors and shields, break ice, or crack the boss's shell, and
 * some of these send both hands back through otherWorld2BossHand. Movement uses fixed steps per
 * frame, so the speed depends on frame rate.
 */
using UnityEngine;

public class World2BossHand : MonoBehaviour
{
    public bool left;

    /// <summary>
    /// These are set as offsets from the parent, and Start turns them into world coordinates. After
    /// Start they hold absolute positions.
    /// </summary>
    public float posX1;
    public float posX2;
    public float posY1;
    public float posY2;

    public GameObject shellBreakEffect;
    public GameObject hitEffect;
    public GameObject moveEffect;

    public World2Boss world2Boss;
    public SpriteRenderer spriteRenderer;

    public World2BossHand otherWorld2BossHand;

    World2BossHandStatus bossHandStatus;

    /// <summary>
    /// This is the time the current Move phase began. Move switches to Attack 2 seconds later.
    /// </summary>
    float moveTime;

    private void Start()
    {
        posX1 = transform.parent.position.x + posX1;
        posX2 = transform.parent.position.x + posX2;
        posY1 = transform.parent.position.y + posY1;
        posY2 = transform.parent.position.y + posY2;
        moveTime = Time.time;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "World2BossShell")
        {
            // Hitting the shell ends the boss's Stage3 immunity, hides the shell and retracts this
            // hand.
            world2Boss.isImmune = false;
            collision.gameObject.SetActive(false);
            SetHanStatus(World2BossHandStatus.Back);
            Destroy(Instantiate(shellBreakEffect, collision.transform.position, collision.transform.rotation), 2);
        }
        else if (collision.tag == "World2BossIce")
        {
            // Ice always breaks on contact. If it interrupts an attack, both hands retract.
            if (bossHandStatus == World2BossHandStatus.Attack)
            {
                SetHanStatus(World2BossHandStatus.Back);
                otherWorld2BossHand.SetHanStatus(World2BossHandStatus.Back);
                collision.GetComponent<World2BossIce>().Break();
            }
            else
            {
                collision.GetComponent<World2BossIce>().Break();
            }
            Destroy(Instantiate(hitEffect, transform), 2);
        }
        else
        {
            if (bossHandStatus == World2BossHandStatus.Attack)
            {
                Actor actor = collision.GetComponent<Actor>();

                // Each hit deals half the base damage of boss skill 0, and only to actors that are
                // alive and not immune.
                if (actor != null && !actor.isDead && !actor.isImmune)
                {
                    actor.ReduceHp(CommonUtil.GetDamage(world2Boss.actorData.skills[0].skillVo.BaseDamage) / 2, world2Boss.actorData.skills[0].skillVo.MianElement);
                }

                ShieldBase shield = collision.gameObject.GetComponent<ShieldBase>();
                // A shield takes half damage and stops the attack of both hands.
                if (shield != null)
                {
                    shield.ReduceHp(CommonUtil.GetDamage(world2Boss.actorData.skills[0].skillVo.BaseDamage) / 2);
                    SetHanStatus(World2BossHandStatus.Back);
                    otherWorld2BossHand.SetHanStatus(World2BossHandStatus.Back);
                    Destroy(Instantiate(shellBreakEffect, collision.transform), 2);
                }
            }
        }
    }

    private void Update()
    {
        if (bossHandStatus == World2BossHandStatus.Move)
        {
            // The hand follows the player's y by 0.01 per frame, but only while the player is
            // between posY1 and posY2.
            if (Time.time - moveTime > 2)
            {
                SetHanStatus(World2BossHandStatus.Attack);
            }
            else if (GameData.myself.currPos.y > posY1 && GameData.myself.currPos.y < posY2)
            {
                if (transform.position.y < GameData.myself.currPos.y)
                {
                    transform.position += Vector3.up * 0.01f;
                }
                else if (transform.position.y > GameData.myself.currPos.y)
                {
                    transform.position += Vector3.down * 0.01f;
                }
            }
        }
        else if (bossHandStatus == World2BossHandStatus.Attack)
        {
            if (left)
            {
                if (transform.position.x < posX2)
                {
                    transform.position += Vector3.right * 0.05f;
                }
                else
                {
                    Destroy(Instantiate(hitEffect, transform), 2);
                    SetHanStatus(World2BossHandStatus.Back);
                }

                // The arm sprite spans from posX1 to the hand. Example: posX1 2 and hand x 3 give
                // a width of 1.2 and local x -0.28 + (2 - 3) / 2 = -0.78.
                spriteRenderer.transform.localPosition = new Vector3(-0.28f + (posX1 - transform.position.x) / 2, 0, 0);
                spriteRenderer.size = new Vector2(transform.position.x - posX1 + 0.2f, 0.38f);
            }
            else
            {
                // The right hand moves left until it reaches posX2, and its width is measured as
                // posX1 minus the hand's x.
                if (transform.position.x > posX2)
                {
                    transform.position += Vector3.left * 0.05f;
                }
                else
                {
                    Destroy(Instantiate(hitEffect, transform), 2);
                    SetHanStatus(World2BossHandStatus.Back);
                }

                spriteRenderer.transform.localPosition = new Vector3(0.28f + (posX1 - transform.position.x) / 2, 0, 0);
                spriteRenderer.size = new Vector2(posX1 - transform.position.x + 0.2f, 0.38f);
            }
        }
        else if (bossHandStatus == World2BossHandStatus.Back)
        {
            if (left)
            {
                if (transform.position.x > posX1)
                {
                    // The hand retracts at 0.01 per frame, one fifth of the attack speed.
                    transform.position += Vector3.left * 0.01f;
                }
                else
                {
                    // Resetting moveTime here gives the next Move phase its full 2 seconds.
                    moveTime = Time.time;
                    SetHanStatus(World2BossHandStatus.Move);
                }
                spriteRenderer.transform.localPosition = new Vector3(-0.28f + (posX1 - transform.position.x) / 2, 0, 0);
                spriteRenderer.size = new Vector2(transform.position.x - posX1 + 0.2f, 0.38f);
            }
            else
            {
                if (transform.position.x < posX1)
                {
                    transform.position += Vector3.right * 0.01f;
                }
                else
                {
                    moveTime = Time.time;
                    SetHanStatus(World2BossHandStatus.Move);
                }
                spriteRenderer.transform.localPosition = new Vector3(0.28f + (posX1 - transform.position.x) / 2, 0, 0);
                spriteRenderer.size = new Vector2(posX1 - transform.position.x + 0.2f, 0.38f);
            }
        }
    }

    public void SetHanStatus(World2BossHandStatus status)
    {
        // moveEffect is hidden for every status except Attack, and this method never shows it.
        if (status != World2BossHandStatus.Attack)
            moveEffect.SetActive(false);

        bossHandStatus = status;
    }
}
