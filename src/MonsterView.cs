/*
 * Builds the monster catalogue once in Awake and refreshes every tile's kill state each time the
 * view is enabled. Config entries with MonsterType 0 fill the monster grid and entries with type 1
 * fill the boss grid. Tiles already in the lists are reused and only missing ones are
 * instantiated. After filling the grids, InitData stacks the monster grid, a separator line and
 * the boss grid vertically, and sizes the scroll content to fit.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class MonsterView : MonoBehaviour
{
	public Text titleText;
	public GameObject lineObj;
	public RectTransform rectTransform;
	public Grid monsterGird;
	public GameObject monsterItemPreafab;
	public Grid bossGrid;
	public GameObject bossItemPrefab;

	public List<MonsterItem> monsterList = new List<MonsterItem>();
	public List<MonsterItem> bossList = new List<MonsterItem>();

	void Awake()
	{
		// Runs before OnEnable on first activation, so the tiles exist before FreshData iterates
		// them.
		InitData();
	}

    void OnEnable()
    {
        FreshData();
        titleText.text = LanguageManager.GetText("210059");
    }

    void InitData()
    {
        List<MonsterBookVo> monsterVos = 
            MonsterBookCFG.items.Where(vo => (vo.MonsterType == 0)).ToList();
        for (int i = 0; i < monsterVos.Count; i++)
        {
            // Reuses tiles assigned in the inspector and creates new ones only when the config
            // lists more entries. Surplus existing tiles keep whatever data they already had.
            if (i >= monsterList.Count)
            {
                MonsterItem item = Instantiate(monsterItemPreafab, monsterGird.transform)
                    .GetComponent<MonsterItem>();
                monsterList.Add(item);
            }
            monsterList[i].SetData(monsterVos[i].Id);
        }
        monsterGird.ResetPosition();

		List<MonsterBookVo> bossVos = 
			MonsterBookCFG.items.Where(vo => (vo.MonsterType == 1)).ToList();
		for (int i = 0; i < bossVos.Count; i++)
		{
			if (i >= bossList.Count)
			{
				MonsterItem item = Instantiate(bossItemPrefab, bossGrid.transform)
					.GetComponent<MonsterItem>();
				bossList.Add(item);
			}
			bossList[i].SetData(bossVos[i].Id);
		}
		bossGrid.ResetPosition();

		// Rows times row size; e.g. 10 monsters, 4 per line, width 120: 3 rows, 360.
		int monsterH = (int)(Mathf.CeilToInt((float)monsterVos.Count / monsterGird.lineCount) * monsterGird.width);
		int bossH = (int)(Mathf.CeilToInt((float)bossVos.Count / bossGrid.lineCount) * bossGrid.width);
		monsterGird.transform.localPosition = new Vector3(-595, -13, 0);

        // The separator sits 95 units below the bottom of the monster grid, and the boss grid
        // starts 125 units below it.
        lineObj.transform.localPosition = new Vector3(1,
            monsterGird.transform.localPosition.y - monsterH - 95, 0);
        bossGrid.transform.localPosition = new Vector3(-461,monsterGird.transform.localPosition.y - monsterH - 125, 0);
        // The content height is both grid heights plus 201 units of fixed spacing, so the scroll
        // range matches the stacked layout.
        rectTransform.sizeDelta = new Vector2(1, monsterH + bossH + 201);
    }

    /// <summary>
    /// 刷新怪物数据
    /// </summary>
    void FreshData()
    {
        for (int i = 0; i < monsterList.Count; i++)
        {
            monsterList[i].FreshData();
        }
		for (int i = 0; i < bossList.Count; i++)
		{
			bossList[i].FreshData();
		}
    }

	public void Close()
	{
		AudioManager.Instance.Play(AudioCFG.items["2002"].Value);
		WindowManager.Instance.CloseWindow("MonsterView");
	}
}
