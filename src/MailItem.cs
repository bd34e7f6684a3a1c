/*
 * One row of the mail list: SetData shows a mail's title and sets the colour and toggle from its
 * read state, ReadMail asks the server for that mail, and Clear empties the row for reuse.
 */
using UnityEngine;
using UnityEngine.UI;

public class MailItem : MonoBehaviour {
    public Text mailName;
    public Toggle toggle;

    MailTitle currMailTitle;

    public void SetData(MailTitle mailTitle)
    {
        currMailTitle = mailTitle;
        mailName.text = currMailTitle.MailTitle_;
        if (mailTitle.IsRead)
        {
            mailName.color = new Color(0.81f, 0.64f, 0.51f);
        }
        else
        {
            mailName.color = new Color(0.52f, 0.48f, 0.38f);
        }
        toggle.isOn = currMailTitle.IsRead;
    }

    public void ReadMail()
    {
        if (currMailTitle != null)
        {
            // A cleared row sends nothing; the reply comes back as a Net_ReadMail event, which
            // MailView.OnReadMail handles.
            NetSend.ReadMail(currMailTitle.MailId);
        }
    }

    public void Clear()
    {
        currMailTitle = null;
        mailName.text = string.Empty;
        toggle.isOn = false;
    }
}
