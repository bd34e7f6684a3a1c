/*
 * Shows queued dialogue lines in one panel. Each ShowDialogue event carries an object array:
 * element 0 picks queueing (true) or resetting (false), 1 is the text, 2 a colour hex, 3 an
 * optional head icon name and 4 the dialog icon name, and an optional sixth element is a display
 * time in seconds. ShowNext puts queued entries on screen one at a time. It advances when
 * QuickShow is called, or for a timed entry when Update sees the deadline pass. The static
 * isShowing flag tells later events whether to start the queue or let the entry wait.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Dialogue : MonoBehaviour
{
    /// <summary>
    /// Static, so every Dialogue instance shares it; it is set when an entry goes on screen and
    /// cleared when the queue empties or a reset event arrives.
    /// </summary>
    public static bool isShowing;
    public Image headIcon;
    public Image dialogIcon;

    public TextEx dialogueTxt;
    public GameObject main;
    public GameObject closeBg;

    /// <summary>
    /// True only while the entry on screen has a duration; showTime then holds the Time.time after
    /// which Update advances.
    /// </summary>
    bool showHasTime;
    float showTime;
    /// <summary>
    /// Raw event arrays in arrival order; index 0 is always the next one to show.
    /// </summary>
    List<object> showList = new List<object>();
    void Start()
    {
        main.SetActive(false);
        closeBg.SetActive(false);
    }

    void OnEnable()
    {
        EventSystem.AddEvent(EventType.ShowDialogue, OnShowDialogue);
    }

    void OnDisable()
    {
        EventSystem.RemoveEvent(EventType.ShowDialogue, OnShowDialogue);
    }

    void Update()
    {
        if (showHasTime)
        {
            if (Time.time > showTime)
            {
                ShowNext();
            }
        }

    }

    public void OnShowDialogue(EventData data)
    {
        object[] result = data.data as object[];
        // A true flag appends the entry and shows it at once only if nothing is on screen;
        // otherwise it waits for the current entry to be advanced.
        if ((bool)result[0])
        {
            showList.Add(data.data);
            if (!isShowing)
            {
                ShowNext();
            }
        }
        else
        {
            // A false flag drops everything queued. If the array carries more than the flag, it
            // replaces the current line at once; a one-element array just hides the panel.
            showList.Clear();
            isShowing = false;
            if (result.Length > 1)
            {
                showList.Add(data.data);
                ShowNext();
            }
            else
            {
                main.SetActive(false);
                closeBg.SetActive(false);
            }
        }
    }

    void ShowNext()
    {
        if (showList.Count > 0)
        {
            isShowing = true;
            main.SetActive(true);
            if (NetProxy.gameInfo.IsGuide)
            {
                closeBg.SetActive(true);
            }
            object[] data = showList[0] as object[];
            ShowNext(data);
            showList.RemoveAt(0);
            //__时间]5__
            if (data.Length > 5 && data.Length < 7)
            {
                showHasTime = true;
                showTime = Time.time + (float)data[5];
            }
            else
            {
                showHasTime = false;
            }
        }
        else
        {
            // Empty queue: hide the panel and clear both flags so the next queued event starts the
            // display again.
            main.SetActive(false);
            closeBg.SetActive(false);
            isShowing = false;
            showHasTime = false;
        }
    }

    void ShowNext(object[] datas)
    {
        main.SetActive(true);
        if (NetProxy.gameInfo.IsGuide)
        {
            closeBg.SetActive(true);
        }
        dialogueTxt.text = datas[1] as string;
        dialogueTxt.color = "<color=#" + datas[2] + ">";
        // The head icon is hidden when element 3 is null or empty; otherwise it is shown only when
        // the async load calls back.
        if (!string.IsNullOrEmpty(datas[3] as string))
        {
            Singleton<ResourceManager>.Instance.LoadMainIcon(datas[3] as string, (icon) =>
            {
                headIcon.sprite = icon;
                headIcon.gameObject.SetActive(true);
            });
        }
        else
        {
            headIcon.gameObject.SetActive(false);
        }
        Singleton<ResourceManager>.Instance.LoadMainIcon(datas[4] as string, (icon) =>
        {
            dialogIcon.sprite = icon;
        });

    }

    public void QuickShow()
    {
        // While the text is still being revealed, the first call shows all of it; the next call
        // advances to the following entry.
        if (dialogueTxt.show)
        {
            Singleton<AudioManager>.Instance.Play(AudioCFG.items["2001"].Value);
            dialogueTxt.ShowAll();
        }
        else
        {
            ShowNext();
        }
    }

}
