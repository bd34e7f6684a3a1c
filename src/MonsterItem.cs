/*
 * One tile in the monster catalogue. SetData binds a monster id, FreshData shows either its icon
 * or a placeholder, and SelectActor opens the detail view. The detail view opens only when the
 * monster has been killed.
 */
using UnityEngine;
using UnityEngine.UI;

public class MonsterItem : MonoBehaviour
{
	public Image icon;
	public GameObject nullObj;

	protected uint actorId;
	protected ActorVo actorVo;
	protected GameObject actorObj;

    protected uint killCount;

	public void SetData(uint id)
	{
		actorId = id;
		// Looks up the base configuration entry, formed as the id plus "_1", so id 12 reads
		// "12_1".
		actorVo = ActorCFG.items[actorId.ToString() + "_1"];
	}

    public virtual void FreshData()
    {
        Destroy(actorObj);
        // killCount is cached here, so SelectActor uses the value from the most recent refresh.
        killCount = DataManager.GetMonsterDieCount(actorId);
        if (killCount > 0)
        {
            nullObj.SetActive(false);
            icon.gameObject.SetActive(true);
            // The icon sprite arrives later through the callback. The tile is already switched to
            // icon mode before it loads.
            ResourceManager.Instance.LoadHeadIcon(actorVo.MonsterIcon, (sprite) =>
                {
					icon.sprite = sprite;
                });
        }
        else
        {
            nullObj.SetActive(true);
            icon.gameObject.SetActive(false);
        }
    }

	public void SelectActor()
	{
		// Needs both a bound id and at least one kill. Unbound or unseen tiles ignore clicks.
		if (actorId != 0 && killCount != 0)
		{
			AudioManager.Instance.Play(AudioCFG.items["2001"].Value);
			// Passes the uint id, which MonsterShowView unboxes as uint.
			WindowManager.Instance.OpenWindow("MonsterShowView", actorId);
		}
	}
}
