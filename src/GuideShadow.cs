/*
 * Plays a scripted ambush once this object starts: StartAI, launched from Start, shakes the
 * camera, appears, dashes at the player, shows two dialogue lines, takes element 2 from the
 * player's elements and saves the list, then vanishes and raises the GuideEnd step before
 * destroying itself. Every beat is timed with fixed WaitForSeconds while DOTween moves run
 * alongside. Background music is switched while the object is enabled and switched again on
 * disable, which the final Destroy also causes.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class GuideShadow : MonoBehaviour
{
    public GameObject appearEffect;
    public GameObject disappearEffect;
    public GameObject hitEffect;
    public GameObject slashEffect;
    public GameObject guideNpc;
    public GameObject amazingEffect;
    public GameObject waterEffect;
    public GameObject lifeEffect;
    public GameObject lightEffect;
    public GameObject body;
    /// <summary>
    /// movePos is where it runs to and later reappears; initPos is where it runs off to before
    /// vanishing.
    /// </summary>
    public Vector3 initPos;
    public Vector3 movePos;
    AnimationManager animationManager;

    private void Awake()
    {
        animationManager = GetComponent<AnimationManager>();
    }

    void Start()
    {
        StartCoroutine(StartAI());
    }

    private void OnEnable()
    {
        // Tracks are looked up in AudioCFG by key and played looping.
        Singleton<AudioManager>.Instance.musicAudioPlayer.Play(AudioCFG.items["1002"].Value, true);
    }

    private void OnDisable()
    {
        Singleton<AudioManager>.Instance.musicAudioPlayer.Play(AudioCFG.items["1004"].Value, true);
    }

    IEnumerator StartAI()
    {
        UpdateDirect(GameData.myself.transform.position - transform.position);
        // Camera movement is held off during the one-second shake and allowed again after 1.5
        // seconds.
        Singleton<CameraManager>.Instance.canCameraMove = false;
        Singleton<CameraManager>.Instance.transform.DOShakePosition(1, 0.3f);

        yield return new WaitForSeconds(1.5f);
        Singleton<CameraManager>.Instance.canCameraMove = true;
        Destroy(Instantiate(appearEffect, transform.position, Quaternion.identity), 2.0f);
        yield return new WaitForSeconds(0.5f);
        body.SetActive(true);
        yield return new WaitForSeconds(1);

        animationManager.Play(AnimationName.Run);
        transform.DOMove(movePos, 0.5f);
        UpdateDirect(movePos - transform.position);
        yield return new WaitForSeconds(0.5f);
        animationManager.Play(AnimationName.Idle);

        yield return new WaitForSeconds(1);

        EventSystem.DispatchEvent(EventType.ShowDialogue,
            new object[] { true, LanguageManager.GetText("170028"), "ffda0a", "Icon_QT_Devil", "UI_RIQTDevil" });
        yield return new WaitForSeconds(2);

        EventSystem.DispatchEvent(EventType.ShowDialogue, new object[] { false });
        yield return new WaitForSeconds(1.5f);

        animationManager.Play(AnimationName.Skill_Attack1);
        Vector2 dir = GameData.myself.transform.position - transform.position;
        // Casts toward the player against wall layers for the distance plus two tiles. With no hit
        // the target is that full length along the same line, so a shadow at (0,0), a player at
        // (3,0) and a textSize of 1 give (5,0); a hit stops the dash at the wall point.
        RaycastHit2D hitPoint =
            Physics2D.Raycast(transform.position, dir, dir.magnitude + 2.0f * MapManager.textSize,
                LayerUtil.WallMasks());
        var targetPos = hitPoint.point.magnitude == 0 ? transform.position + (Vector3)dir.normalized * (dir.magnitude + 2.0f * MapManager.textSize) : (Vector3)hitPoint.point;
        // Parented to the shadow so the slash travels with the dash.
        Destroy(Instantiate(slashEffect, transform), 2.0f);
        transform.DOMove(targetPos, 0.5f);

        yield return new WaitForSeconds(0.3f);
        // Lands 0.3 s into the 0.5 s dash, at the player's currPos.
        Destroy(Instantiate(hitEffect, GameData.myself.currPos, Quaternion.identity), 2.0f);
        yield return new WaitForSeconds(0.2f);
        animationManager.Play(AnimationName.Idle);
        yield return new WaitForSeconds(0.5f);

        UpdateDirect(movePos - transform.position);
        yield return new WaitForSeconds(0.5f);

        Destroy(Instantiate(amazingEffect, guideNpc.transform), 1);
        Destroy(Instantiate(amazingEffect, GameData.myself.transform), 1);
        yield return new WaitForSeconds(0.5f);

        // The life effect flies from the player to 0.3 above the shadow in 0.5 s, then is removed.
        var life = Instantiate(lifeEffect, GameData.myself.transform.position, Quaternion.identity);
        life.transform.position = GameData.myself.transform.position;
        life.transform.DOMove(transform.position + Vector3.up * 0.3f, 0.5f);
        yield return new WaitForSeconds(0.5f);
        Destroy(life);

        // Element 2 is removed, the list is saved through DataManager, and UpdateElement tells
        // listeners to refresh.
        GameData.myData.elements.Remove(2);
        DataManager.SetElements(GameData.myData.elements);

        EventSystem.DispatchEvent(EventType.UpdateElement);
        yield return new WaitForSeconds(1);

        EventSystem.DispatchEvent(EventType.ShowDialogue,
            new object[] { true, LanguageManager.GetText("170030"), "ffda0a", "Icon_QT_Devil", "UI_RIQTDevil" });
        yield return new WaitForSeconds(2);

        EventSystem.DispatchEvent(EventType.ShowDialogue, new object[] { false });
        yield return new WaitForSeconds(1);

        // Vanishes, is moved to movePos while hidden, and reappears there.
        animationManager.Play(AnimationName.Disappear);
        yield return new WaitForSeconds(0.5f);
        body.SetActive(false);
        Destroy(Instantiate(disappearEffect, transform.position, Quaternion.identity), 2.0f);
        transform.position = movePos;
        yield return new WaitForSeconds(0.5f);
        body.SetActive(true);
        animationManager.Play(AnimationName.Idle);
        Destroy(Instantiate(appearEffect, transform.position, Quaternion.identity), 2.0f);
        yield return new WaitForSeconds(0.5f);

        animationManager.Play(AnimationName.Run);
        // Run is replaced by Disappear at once, so it fades while the move to initPos runs.
        transform.DOMove(initPos, 0.5f);
        animationManager.Play(AnimationName.Disappear);
        yield return new WaitForSeconds(0.5f);
        body.SetActive(false);
        Destroy(Instantiate(disappearEffect, transform.position, Quaternion.identity), 2.0f);
        yield return new WaitForSeconds(0.5f);
        // GuideEnd is handled by GuideNpc.OnUpdateGuideStep, which unfreezes the player; the
        // camera goes back to the player and this object is destroyed.
        EventSystem.DispatchEvent(EventType.UpdateGuideStep, GuideStepEnum.GuideEnd);
        Singleton<CameraManager>.Instance.SetTarget(GameData.myself.transform);
        Destroy(gameObject);
    }

    void UpdateDirect(Vector2 value)
    {
        // Faces right for positive x and left, with y rotated 180, for negative x; zero leaves the
        // facing unchanged.
        if (value.x > 0)
        {
            transform.eulerAngles = new Vector3(0, 0, 0);
        }
        else if (value.x < 0)
        {
            transform.eulerAngles = new Vector3(0, 180, 0);
        }
    }
}
