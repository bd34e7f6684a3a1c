using UnityEngine;

/// <summary>
/// Straight projectile that leaves a fire pond on the cell where it ends, on a hit or at the end of
/// its flight. The pond lasts Duration.
/// </summary>
public class Cast_Line_PondFire : Cast_Line_Normal
{
    protected override void Dispose(bool bol = false)
    {
        Vector2 grid = MapManager.GetGrid(transform.position);
        // Only cells of the map take a pond.
        if (Singleton<MapManager>.Instance.mapGird.ContainsKey((int)(grid.x * 1000) + (int)grid.y))
        {
            GameObject go = magicRes.ContainsKey("SubEffect") ? Instantiate(magicRes["SubEffect"]) : new GameObject();
            go.transform.position = MapManager.GetPos(grid);

            var rigidbody2D = go.AddComponent<Rigidbody2D>();
            rigidbody2D.bodyType = RigidbodyType2D.Kinematic;
            var collider2D = go.AddComponent<CircleCollider2D>();
            collider2D.radius = 0.12f;
            collider2D.isTrigger = true;

            AddPond(go);
            Destroy(go, skillVo.Duration);
        }
        base.Dispose(bol);
    }

    protected virtual void AddPond(GameObject go)
    {
        go.AddComponent<PondFire>().SetData(skillVo, caster);
    }
}
