/*
 * Mail window with two sub-views: a sorted list of mail titles and the contents of one opened
 * mail. ShowMailList sorts the shared mail list and fills reusable MailItem rows, creating more
 * from the prefab as needed. It also sizes the scroll content. A row's ReadMail sends a request,
 * and the Net_ReadMail reply reaches OnReadMail, which marks the title read locally and switches
 * to the detail view with its text and reward slots.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class MailView : MonoBehaviour {
    public GameObject subView1;
    public GameObject subView2;

    public Text titleTxt;

    //界面1
    public RectTransform rectTransform;
    /// <summary>
    /// Rows are only added here, never destroyed, and are reused across showings.
    /// </summary>
    public List<MailItem> mailItemList = new List<MailItem>();
    public GameObject mailItemPrefab;
    public ScrollRect scrollRect;
    public Grid mailGrid;

    //界面2
    public Text mailTitle;
    public Text mailContent;

    public List<MailRewardItem> mailRewardItems = new List<MailRewardItem>();
    public Grid rewardGrids;
    public Image readObj;
    void OnEnable()
    {
        titleTxt.text = LanguageManager.GetText("210221");
        ShowMailList();
        EventSystem.AddEvent(EventType.Net_ReadMail, OnReadMail);
    }

    void OnDisable()
    {
        EventSystem.RemoveEvent(EventType.Net_ReadMail, OnReadMail);
    }

    public void ShowMailList()
    {
        subView1.SetActive(true);
        subView2.SetActive(false);
        NetProxy.mailList.Sort(SortMail);

        // The first seven rows are always shown blank, so the list looks full even with fewer
        // mails; rows past seven stay hidden unless a mail fills them.
        for (int i = 0; i < mailItemList.Count; i++)
        {
            if (i < 7)
            {
                mailItemList[i].gameObject.SetActive(true);
                mailItemList[i].Clear();
            }
            else
            { mailItemList[i].gameObject.SetActive(false); }
        }
        for (int i = 0; i < NetProxy.mailList.Count; i++)
        {
            if (i >= mailItemList.Count)
            {
                mailItemList.Add(((GameObject)Instantiate(mailItemPrefab, mailGrid.transform)).GetComponent<MailItem>());
            }
            mailItemList[i].gameObject.SetActive(true);
            mailItemList[i].SetData(NetProxy.mailList[i]);
        }
        // Content height = mail count × mailGrid.width; for example, 10 mails with a width of 100
        // give 1000.
        rectTransform.sizeDelta = new Vector2(1, NetProxy.mailList.Count * mailGrid.width);
        mailGrid.ResetPosition();
        // Jumps to the top; scrolling is turned on only when there are more than seven mails.
        scrollRect.verticalNormalizedPosition = 1;
        scrollRect.vertical = NetProxy.mailList.Count > 7;
    }

    //查看邮件
    public void OnReadMail(EventData eventData)
    {
        MailInfo readMailInfo = eventData.data as MailInfo;
        // Marks the local title read, so the next ShowMailList sorts it below unread mail and
        // colours it as read; only the first match is changed.
        for (int i = 0; i < NetProxy.mailList.Count; i++)
        {
            if (NetProxy.mailList[i].MailId == readMailInfo.MailId)
            {
                NetProxy.mailList[i].IsRead = true;
                break;
            }
        }
        subView1.SetActive(false);
        subView2.SetActive(true);
        mailTitle.text = readMailInfo.MailTitle;
        mailContent.text = readMailInfo.MailContent;
        // Reward slots are fixed in number: rewards beyond the slot count are not shown, and spare
        // slots are hidden.
        for (int i = 0; i < mailRewardItems.Count; i++)
        {
            if (i >= readMailInfo.MailItems.Count)
            {
                mailRewardItems[i].gameObject.SetActive(false);
            }
            else
            {
                mailRewardItems[i].gameObject.SetActive(true);
                mailRewardItems[i].SetData(readMailInfo.MailItems[i]);
            }
        }
        // Mail that was already read shows the mark still; a first read fades alpha 0.5→1 and
        // shrinks scale 2.5→1 over 0.2 s, and the 1.5 scale set here is replaced once the scale
        // tween runs.
        if (readMailInfo.IsRead)
        {
            readObj.transform.localScale = Vector3.one;
            readObj.color = Color.white;
        }
        else
        {
            readObj.transform.localScale = Vector3.one * 1.5f;
            readObj.color = new Color(1, 1, 1, 0.5f);
            DOTween.To(() => 0.5f, x => { readObj.color = new Color(1, 1, 1, x); }, 1f, 0.2f);
            DOTween.To(() => 2.5f, x => { readObj.transform.localScale = Vector3.one * x; }, 1, 0.2f).SetEase(Ease.InCirc);
        }

        rewardGrids.ResetPosition();
    }

    public void Close()
    {
        Singleton<WindowManager>.Instance.CloseWindow("MailView");
    }

    int SortMail(MailTitle a, MailTitle b)
    {
        // Unread mail sorts before read mail; within the same state, the larger MailSendTime comes
        // first, and ties return 1.
        if (a.IsRead && !b.IsRead)
        {
            return 1;
        }
        else if (!a.IsRead && b.IsRead)
        {
            return -1;
        }
        else
        {
            return (a.MailSendTime > b.MailSendTime) ? -1 : 1;
        }
    }
}
