/*
 * Shows an element level-up result panel. SetParameters reads the element and the upgraded type,
 * fills three level gauges and two texts, loads the element icon, and then animates three sub
 * panels in with staggered DOTween tweens. Close works only after the last intro tween has
 * finished, and only once. It reverses the animation before asking WindowManager to close the
 * window by name.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AltarSuccessView : MonoBehaviour
{
	public GameObject sub1;
	public GameObject sub2;
	public GameObject sub3;
	public Image icon;
	public Image type1;
	public Image type2;
	public Image type3;
	public Text levelUpDesc1;
	public Text levelUpDesc2;
	private uint element;
	private uint upLevelType;
	private bool isReadyClose;
	private bool isClose;

	private void SetParameters(object[] args)
	{
		// Both arguments must be boxed uint values; unboxing a boxed int here would throw
		// InvalidCastException.
		element = (uint)args[0];
		upLevelType = (uint)args[1];

		isClose = false;
		isReadyClose = false;

		uint type1Level = DataManager.GetElementLevel(element,1);
		uint type2Level = DataManager.GetElementLevel(element,2);
		uint type3Level = DataManager.GetElementLevel(element, 3);

		// Each gauge adds 0.1111 per level on top of its own base value, e.g. a type1 level of 3
		// gives 0.41 + 0.3333 = 0.7433.
		type1.fillAmount = 0.41f + type1Level * 0.1111f;
		type2.fillAmount = 0.085f + type2Level * 0.1111f;
		type3.fillAmount = 0.25f + type3Level * 0.1111f;

		// The text key is 210110 plus upLevelType, so type 2 reads key "210112".
		levelUpDesc1.text = LanguageManager.GetText((uint.Parse("210110") + upLevelType).ToString());
		// The description row key is "element_type_level", using the element's current level for
		// that type.
		ElementLevelVo vo = ElementLevelCFG.items[element + "_" + upLevelType + "_" + DataManager.GetElementLevel(element, upLevelType)];
		levelUpDesc2.text = LanguageManager.GetText(vo.Desc);

		Singleton<ResourceManager>.Instance.LoadMainIcon("btn_spell_" + element, (image) =>
		{
			icon.sprite = image;
			icon.gameObject.SetActive(true);
		});

		sub1.transform.localScale = Vector3.zero;
		sub2.transform.localScale = Vector3.zero;
        sub3.transform.localPosition = new Vector3(0f, -500f, 0);

		// Intro order: sub1 scales in at once, sub2 after 0.5 s, and sub3 slides from y -500 to
		// -207 after 0.8 s. Each spawned effect is destroyed after 2 s.
		sub1.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.InOutBounce).onComplete = () =>{
			Singleton<ResourceManager>.Instance.LoadEffect("UI_NewPowerUP", (effect1) => {
				GameObject.Destroy(GameObject.Instantiate(effect1, icon.transform.position, Quaternion.identity), 2);
			});
		};
		
		sub2.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.InOutBounce).SetDelay(0.5f).onComplete = () =>{
			Singleton<ResourceManager>.Instance.LoadEffect("UI_NewPowerUPText", (effect2) => {
				GameObject.Destroy(GameObject.Instantiate(effect2, levelUpDesc1.transform.position, Quaternion.identity), 2);
			});
		};

		sub3.transform.DOLocalMove(new Vector3(0f, -207, 0), 0.2f).SetEase(Ease.InOutBounce).SetDelay(0.8f).onComplete = () => {
			isReadyClose = true;
		};
	}

	public void Close()
	{
		// isReadyClose blocks closing during the intro, and isClose stops a second call from
		// restarting the outro.
		if (isReadyClose && !isClose)
		{
			isClose = true;
			sub1.transform.DOScale(Vector2.zero, 0.3f);
			sub2.transform.DOScale(Vector2.zero, 0.3f);
            sub3.transform.DOLocalMove(new Vector3(0, -500, 0), 0.3f).onComplete = () =>
			{
				Singleton<WindowManager>.Instance.CloseWindow("AltarSuccessView");
			};
		}
	}
}
