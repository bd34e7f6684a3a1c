/*
 * Plays a world boss intro banner with DOTween and keeps the player locked through isForbid while
 * it is visible. OnEnable resets every part and starts the sequence. The background expands, the
 * head appears and shakes while the text slides in, and then guang shakes. The object hides itself
 * after about 2.8 seconds, and OnDisable then clears the lock.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class WorldBossAppear : MonoBehaviour {
    public GameObject bg;
    public GameObject head;
    public GameObject guang;
    public GameObject text;
    public GameObject black;

    void OnEnable() {
        black.SetActive(false);
        guang.SetActive(false);
        text.SetActive(false);
        head.SetActive(false);
        // The start scale and text position are reset here so the tweens replay from the same
        // place each time.
        bg.transform.localScale = new Vector3(1f, 0.2f, 1f);
        text.transform.localPosition = new Vector3(-957, -377, 0);
        StartCoroutine(ShowAnimotion());
        GameData.myself.isForbid = true;
    }

    void OnDisable() {
        GameData.myself.isForbid = false;
    }

    System.Collections.IEnumerator ShowAnimotion() {
        bg.transform.DOScale(Vector3.one, 0.3f);
        yield return new WaitForSeconds(0.5f);
        head.SetActive(true);
        text.SetActive(true);
        black.SetActive(true);
        head.transform.DOShakePosition(4f, 2f, 10);
        // Snapping is on, so the text moves in whole units.
        text.transform.DOLocalMove(new Vector3(179f, -177f, 0f), 0.2f, true);
        yield return new WaitForSeconds(0.3f);
        guang.SetActive(true);
        guang.transform.DOShakeScale(4f, 0.1f, 10);
        yield return new WaitForSeconds(2f);
        gameObject.SetActive(false);
    }
}
