/*
 * Shows a notice popup: the first notice the platform returns for id "847" if there is one,
 * otherwise localized fallback text. After one frame, once the text layout has its height,
 * ResetPosition sizes the scroll content and scrolls to the top.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BoardCastView : MonoBehaviour {
    public Text title;
    public Text content;
    public ScrollRect scrollRect;
    public RectTransform rectTransform;

    // Use this for initialization
    void OnEnable() {
        List<Msdk.NoticeInfo> infos = Msdk.WGPlatform.Instance.WGGetNoticeData("847");
        if(infos.Count > 0) {
            title.text = infos[0].msg_title;
            content.text = infos[0].msg_content;
        }
        else {
            title.text = LanguageManager.GetText("210219");
            content.text = LanguageManager.GetText("210184");
        }
        StartCoroutine(ResetPosition());
    }

    private IEnumerator ResetPosition() {
        // Waits a frame so the content's size reflects the new text before it is read.
        yield return null;
        // Content height is the text height plus 170, e.g. 430 for text that is 260 high.
        rectTransform.sizeDelta = new Vector2(1, 170 + content.rectTransform.sizeDelta.y);
        scrollRect.verticalNormalizedPosition = 1;
    }

    public void Close() {
        Singleton<WindowManager>.Instance.CloseWindow("BoardCastView");
    }
}
