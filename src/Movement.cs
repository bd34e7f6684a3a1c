using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Walks an actor along the map's path grid, or flies it straight. MoveTo/FlyTo are requests that go
/// through NetSend (the room plays them back on every client); Move/Fly do the walking.
/// </summary>
public class Movement : MonoBehaviour
{
    [HideInInspector]
    public bool arrive = true;

    private Actor actor;
    private List<Vector3> paths = new List<Vector3>();

    void Awake()
    {
        actor = GetComponent<Actor>();
    }

    public void MoveTo(Vector3 pos)
    {
        NetSend.MoveTo(actor.uid, pos);
    }

    public void FlyTo(Vector3 pos)
    {
        NetSend.FlyTo(actor.uid, pos);
    }

    /// <summary>
    /// Follows the path found on the grid, then steps onto pos itself; with no path found it heads
    /// straight for pos.
    /// </summary>
    public void Move(Vector2 pos)
    {
        paths = MapManager.FindPath(MapManager.GetGrid(transform.position), MapManager.GetGrid(pos), false) ?? new List<Vector3>();
        paths.Add(pos);
        Begin();
    }

    public void Fly(Vector2 pos)
    {
        paths = new List<Vector3> { pos };
        Begin();
    }

    public void Stop()
    {
        paths.Clear();
        if (!arrive)
        {
            arrive = true;
            Idle();
        }
    }

    private void Begin()
    {
        arrive = false;
        if (actor.magicBase == null && !actor.hasCreateMagic)
        {
            actor.animationManager.Play(AnimationName.Run);
        }
    }

    private void Idle()
    {
        if (actor.magicBase == null && !actor.hasCreateMagic && !actor.isDead)
        {
            actor.animationManager.Play(AnimationName.Idle);
        }
    }

    /// <summary>
    /// Moves at the actor's speed (the hero's formula: 0.018 a frame at 60 frames a second, on scaled time);
    /// a node counts as reached within 0.03.
    /// </summary>
    void Update()
    {
        if (arrive || actor.isDead || actor.isLock || actor.isStay || actor.actorData == null)
        {
            return;
        }
        float step = 0.018f * 60f * Time.deltaTime * actor.actorData.cfgVo.MoveSpeed * actor.speed * actor.attackSpeed * actor.actorData.moveSpeed;
        Vector3 direct = paths[0] - transform.position;
        direct.z = 0;
        if (direct.magnitude > Mathf.Max(step, 0.03f))
        {
            actor.UpdateDirect(direct);
            transform.position += direct.normalized * step;
            return;
        }
        transform.position = new Vector3(paths[0].x, paths[0].y, transform.position.z);
        paths.RemoveAt(0);
        if (paths.Count == 0)
        {
            arrive = true;
            Idle();
        }
    }
}
