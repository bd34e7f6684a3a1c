/*
 * Shows one playable role's stats and unlock state, and lets the player unlock the role with
 * diamonds or switch to it. SetParameters passes the role id to UpdateData, which reads the role's
 * level-1 actor and player entries and sets the texts, icons and button. Unlock sends requests
 * through NetSend. Success events received while the panel is enabled either refresh it with an
 * unlock effect or close it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerView : MonoBehaviour
{
    public Text playerName;
    public Text playerDesc;
    public Text playerHp;
    public Text playerSpeed;
    public Text playerEnergy;
    public Text playerWeak;
    public Text playerFeeling;
    public Text playerFeelDesc;
    public Text playerDialog;

    public Text playerHpTxt;
    public Text playerSpeedTxt;
    public Text playerEnerygTxt;
    public Text playerWeakTxt;
    public Text playerFeelingTxt;
    public Text playerLockedTxt;
    public Text unlockBtnTxt;
    public Text costNum;
    public Image costIcon;
    public Image playerIcon;
    public Image playerBagIcon;
    public GameObject unlockBtn;
    public List<GameObject> playerDialogs;

    private ActorVo currActorVo;
    private PlayerVo currPlayerVo;

    private void OnEnable()
    {
        playerHpTxt.text = LanguageManager.GetText("210122");
        playerSpeedTxt.text = LanguageManager.GetText("210123");
        playerEnerygTxt.text = LanguageManager.GetText("210124");
        playerWeakTxt.text = LanguageManager.GetText("210125");
        playerFeelingTxt.text = LanguageManager.GetText("210126");
        playerLockedTxt.text = LanguageManager.GetText("210131");
        EventSystem.AddEvent(EventType.Net_UnlockRoleSuccess, OnUnlockSuccess);
        EventSystem.AddEvent(EventType.Net_ChangeRoleSuccess, OnChangeRoleSuccess);
    }

    private void OnDisable()
    {
        EventSystem.RemoveEvent(EventType.Net_UnlockRoleSuccess, OnUnlockSuccess);
        EventSystem.RemoveEvent(EventType.Net_ChangeRoleSuccess, OnChangeRoleSuccess);
    }

    private void SetParameters(object[] args)
    {
        // args[0] must be the role id as a string, such as "2". uint.Parse throws on anything
        // else.
        UpdateData(uint.Parse((string)args[0]));
    }

    private void UpdateData(uint roleId)
    {
        // The unlock button is hidden for the role already in use.
        unlockBtn.SetActive(!(GameData.myData.cfgId == roleId));
        currActorVo = ActorCFG.items[roleId + "_" + 1];
        currPlayerVo = PlayerCFG.items[roleId + "_" + 1];
        playerName.text = LanguageManager.GetText(currActorVo.Name);
        playerDesc.text = LanguageManager.GetText(currActorVo.Desc);
        playerHp.text = currActorVo.MaxHp.ToString();
        // Speed is shown as a truncated whole percentage, so 1.25 becomes 125.
        playerSpeed.text = ((int)(currActorVo.MoveSpeed * 100)).ToString();
        // Energy is the number of comma-separated entries, so three entries show "3".
        playerEnergy.text = currPlayerVo.SpEnergy.Split(',').Length.ToString();
        // The weakness text key is 100000 plus the attribute, so "3" gives "100003".
        playerWeak.text = LanguageManager.GetText((100000 + uint.Parse(currActorVo.WeaknessAttribute)).ToString());
        playerFeeling.text = LanguageManager.GetText("210014");
        playerFeelDesc.text = LanguageManager.GetText("210014");
        playerDialog.text = LanguageManager.GetText(currPlayerVo.Dialogue);
        // A refreshed panel always starts with the dialogue hidden, and ShowDialog reveals it
        // later.
        HideDialog();

        Singleton<ResourceManager>.Instance.LoadHeadIcon("UI_RIHead_" + currActorVo.Id, (sprite) =>
        {
            playerIcon.sprite = sprite;
        });
        Singleton<ResourceManager>.Instance.LoadHeadIcon("UI_RIDecoLeft" + currActorVo.Id, (sprite) =>
        {
            playerBagIcon.sprite = sprite;
        });

        // The panel starts with the locked look. Only the unlocked branch below clears it, so
        // every other case stays dark with the locked label.
        playerLockedTxt.gameObject.SetActive(true);
        playerIcon.color = Color.black;
        if (currPlayerVo.UnlockType == 0)
        {
            costNum.color = Color.white;
            costNum.text = string.Empty;
            costIcon.gameObject.SetActive(false);
            unlockBtnTxt.text = LanguageManager.GetText("210023");
        }
        else
        {
            // A role the player has already unlocked, or one with UnlockType 1, can be chosen
            // directly.
            if (NetProxy.gameInfo.UnlockActors.Contains(currActorVo.Id) || currPlayerVo.UnlockType == 1)
            {
                costNum.text = string.Empty;
                playerIcon.color = Color.white;
                costIcon.gameObject.SetActive(false);
                playerLockedTxt.gameObject.SetActive(false);
                unlockBtnTxt.text = LanguageManager.GetText("210009"); // 选择
            }
            else if (currPlayerVo.UnlockType == 2)
            {
                // The price is drawn in #d8441c when diamonds fall short and #2beeff otherwise. A
                // price of 300 against a balance of 200 uses the first colour.
                costNum.text = DataManager.Diamond < uint.Parse(currPlayerVo.UnlockValue) ? "<color=#d8441c>" + currPlayerVo.UnlockValue + "</color>" : "<color=#2beeff>" + currPlayerVo.UnlockValue + "</color>";
                Singleton<ResourceManager>.Instance.LoadMainIcon("Icon_Diamond", (icon) =>
                {
                    costIcon.sprite = icon;
                    costIcon.gameObject.SetActive(true);
                });
                unlockBtnTxt.text = LanguageManager.GetText("210052"); // 解锁
            }

        }
    }

    public void Unlock()
    {
        Singleton<AudioManager>.Instance.Play(AudioCFG.items["2001"].Value);
        // These branches mirror UpdateData, so the action matches the button text. The diamond
        // check is repeated before any request is sent.
        if (currPlayerVo.UnlockType == 0)
        {
            EventSystem.DispatchEvent(EventType.ShowMsg, LanguageManager.GetText("210023"));
        }
        else
        {
            if (NetProxy.gameInfo.UnlockActors.Contains(currActorVo.Id) || currPlayerVo.UnlockType == 1)
            {
                NetSend.ChangeRole(currActorVo.Id);
            }
            else if (currPlayerVo.UnlockType == 2)
            {
                if (uint.Parse(currPlayerVo.UnlockValue) > DataManager.Diamond)
                {
                    EventSystem.DispatchEvent(EventType.ShowMsg, LanguageManager.GetText("210185"));
                }
                else
                {
                    NetSend.UnlockRole(currActorVo.Id);
                }
            }
        }
    }
    
    public void OnChangeRoleSuccess(EventData eventData)
    {
        // Events for other roles are ignored, since the panel shows only one role.
        if ((uint)eventData.data == currActorVo.Id)
        {
            Close();
        }
    }

    public void OnUnlockSuccess(EventData eventData)
    {
        if ((uint)eventData.data == currActorVo.Id)
        {
            UpdateData(currActorVo.Id);
            Singleton<AudioManager>.Instance.Play(AudioCFG.items["2003"].Value);
            SkillManager.ShowEffect(playerIcon.transform.position, "UI_UnlockRole", 2);
            // Invoke finds the method by name, so renaming ShowDialog requires changing this
            // string. The half-second delay lets the unlock effect start first.
            Invoke("ShowDialog", 0.5f);
        }
    }

    public void ShowDialog()
    {
        int roleId = (int)currActorVo.Id;
        // Only roles 1 to 3 have a bubble, found at index roleId-1. Other roles show no dialogue.
        if (roleId == 1)
        {
            playerDialog.color = new Color(1, 1, 1, 1);
            playerDialog.gameObject.SetActive(true);
            playerDialogs[0].SetActive(true);
        } else if (roleId == 2)
        {
            playerDialog.color = new Color(1, 1, 1, 1);
            playerDialog.gameObject.SetActive(true);
            playerDialogs[1].SetActive(true);
        }
        else if (roleId == 3)
        {
            playerDialog.color = new Color(1, 1, 1, 1);
            playerDialog.gameObject.SetActive(true);
            playerDialogs[2].SetActive(true);
        }
    }

    public void HideDialog()
    {
        playerDialog.gameObject.SetActive(false);
        for (int i = playerDialogs.Count - 1;i > -1;i--)
        {
            playerDialogs[i].SetActive(false);
        }
    }

    public void Close()
    {
        Singleton<AudioManager>.Instance.Play(AudioCFG.items["2002"].Value);
        Singleton<WindowManager>.Instance.CloseWindow("PlayerView");
    }
}
