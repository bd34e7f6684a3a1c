/*
 * Keeps at most one terrain piece per grid cell through a static registry shared by all instances,
 * and removes a piece when it touches a water, lava or mud layer. Start registers the piece and
 * destroys any earlier one in the same cell. OnDestroy unregisters a piece only if it still holds
 * the slot, because the replaced piece's OnDestroy runs after the newcomer has taken it.
 */
using System.Collections.Generic;
using UnityEngine;

public class PondTerrain : MonoBehaviour
{
    public static Dictionary<int, PondTerrain> pondSubList = new Dictionary<int, PondTerrain>();

    public MapEditorItemType itemType;
    private int pos;

    private void Start()
    {
        Vector2 grid = MapManager.GetGrid(transform.position);
        // Same key as PondMine uses: cell (4,9) becomes 4009.
        pos = (int)grid.x * 1000 + (int)grid.y;
        if (pondSubList.ContainsKey(pos))
        {
            Destroy(pondSubList[pos].gameObject);
            pondSubList[pos] = this;
        }
        else
        {
            pondSubList.Add(pos, this);
        }
    }

    public void SetData(SkillLevelVo skillLevelVo, MapEditorItemType type)
    {
        itemType = type;
    }

    protected void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.layer.IsWater())
        {
            Destroy(gameObject);
        }
        else if (collision.gameObject.layer.IsLava())
        {
            Destroy(gameObject);
        }
        else if (collision.gameObject.layer.IsMud())
        {
            Destroy(gameObject);
        }
    }

    protected void OnDestroy()
    {
        if (pondSubList.ContainsKey(pos) && pondSubList[pos] == this)
        {
            pondSubList.Remove(pos);
        }
    }
}
