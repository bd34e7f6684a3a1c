/*
 * Login and loading screen, kept as a singleton. A finished version check shows the platform login
 * buttons if the SDK is not yet logged in, and platform login success hides them again. User login
 * success enters the game: it opens UIRoot, then the main UI, then either the home or the saved
 * level. ForceUpdate downloads a new package with progress shown by Update, saves it and hands the
 * file to the SDK to install. FadeDisable and Reset hide and restore the screen.
 */
using System.Collections;
using System.IO;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

    public class Loading : Singleton<Loading>
    {
        public Text loginTxt;
        public GameObject forceUpdateView;
        public GameObject loadView;
        public GameObject loginView;
        public GameObject platform;
        public GameObject enterGameBtn;
        /// <summary>
        /// FadeDisable and Reset drive its alpha; Awake fetches it, so the component must sit on
        /// this same object.
        /// </summary>
        private CanvasGroup canvasGroup;

        private WWW apkWWW;

        private void Awake()
        {
            enterGameBtn.SetActive(false);
            canvasGroup = GetComponent<CanvasGroup>();
            // Subscribed in Awake and removed in OnDisable.
            EventSystem.AddEvent(EventType.CheckVesionComplete, OnCheckVesionComplete);
            EventSystem.AddEvent(EventType.Net_LoginPlatformSuccess, LoginPlatformSuccess);
            EventSystem.AddEvent(EventType.Net_LoginUserSuccess, LoginUserSuccess);
        }

        private void OnEnable()
        {
            // Exactly one of the two views is shown: the login view only in the login scene, the
            // load view otherwise.
            loadView.SetActive(Singleton<MapManager>.Instance.sceneType != SceneType.Login);
            loginView.SetActive(Singleton<MapManager>.Instance.sceneType == SceneType.Login);
        }

        void OnDisable()
        {
            EventSystem.RemoveEvent(EventType.CheckVesionComplete, OnCheckVesionComplete);
            EventSystem.RemoveEvent(EventType.Net_LoginPlatformSuccess, LoginPlatformSuccess);
            EventSystem.RemoveEvent(EventType.Net_LoginUserSuccess, LoginUserSuccess);
        }

        /// <summary>
        /// True only while the download request is pending; Update reads apkWWW.progress, so this
        /// flag is set only after apkWWW is assigned.
        /// </summary>
        bool isDownLoading;
        void Update()
        {
            if (isDownLoading)
            {
                // Progress runs from 0 to 1 and is multiplied by 100 and truncated, so 0.437 shows
                // 43%.
                loginTxt.text = "正在下载新版本中(" + (int)(apkWWW.progress * 100) + "%)";
            }
        }

        //已检查版本
        public void OnCheckVesionComplete(EventData data)
        {
            if (!Singleton<SDKManager>.Instance.IsLoginPlatform)
            {
                platform.SetActive(true);
            }
        }
        //平台登陆成功
        public void LoginPlatformSuccess(EventData data)
        {
            platform.SetActive(false);
            if (NetProxy.isServerLimit)
            {
                loginTxt.text = LanguageManager.GetText("210238");
            }
            else
            {
                loginTxt.text = string.Empty;
            }
        }

        public void LoginUserSuccess(EventData data)
        {
            enterGameBtn.SetActive(true);
            // The button is shown and then hidden at once by EnterGame, so entering does not wait
            // for a press.
            EnterGame();
        }

        public void LoginWX()
        {
            // The two login calls differ only in the platform value; 20 is passed as it stands.
            Msdk.WGPlatform.Instance.WGLoginOpt(Msdk.ePlatform.ePlatform_Weixin, 20);
        }

        public void LoginQQ()
        {
            Msdk.WGPlatform.Instance.WGLoginOpt(Msdk.ePlatform.ePlatform_QQ, 20);
        }

        /// <summary>
        /// 强制更新
        /// </summary>
        public void ForceUpdate()
        {
            StartCoroutine(DownLoad());
        }

        private IEnumerator DownLoad()
        {
            loginTxt.text = "正在下载新版本中...";
            forceUpdateView.SetActive(false);
            // The latest version is added as a query string, so each version gets a distinct URL.
            apkWWW = new WWW(VersionManager.LatestUrl + "?" + VersionManager.Latest_Version);
            isDownLoading = true;
            yield return apkWWW;
            // An error, a null body or an empty body counts as failure: progress display stops and
            // the update prompt comes back so the player can try again.
            if (!string.IsNullOrEmpty(apkWWW.error) || apkWWW.bytes == null || apkWWW.bytes.Length == 0)
            {
                isDownLoading = false;
                loginTxt.text = string.Empty;
                forceUpdateView.SetActive(true);
                yield break;
            }
            // Writes the whole body to a fixed path in persistent storage, replacing any earlier
            // file, before asking the SDK to install it.
            FileInfo file = new FileInfo(Application.persistentDataPath + "/game.apk");
            Stream stream = file.Create();
            stream.Write(apkWWW.bytes, 0, apkWWW.bytes.Length);
            stream.Close();
            stream.Dispose();
            yield return null;
            isDownLoading = false;
            Singleton<SDKManager>.Instance.InstallApk(Application.persistentDataPath + "/game.apk");
            yield return null;
        }

        public void EnterGame()
        {
            enterGameBtn.SetActive(false);
            Singleton<UIManager>.Instance.OpenView("UIRoot", () =>
            {
                Singleton<WindowManager>.Instance.OpenWindow("MainUI");
                // Level and world are copied before entering so Enter or EnterHome read current
                // values; level 1 with world level 1 goes to the home instead.
                Singleton<MapManager>.Instance.currLevel = NetProxy.shortInfo.Level;
                Singleton<MapManager>.Instance.currWorld = NetProxy.shortInfo.World;
                Singleton<MapManager>.Instance.currWorldLevel = NetProxy.shortInfo.WorldLevel;
                if (Singleton<MapManager>.Instance.currLevel == 1 && Singleton<MapManager>.Instance.currWorldLevel == 1)
                {
                    Singleton<MapManager>.Instance.EnterHome();
                }
                else
                {
                    Singleton<MapManager>.Instance.Enter();
                }
            });
        }

        public void FadeDisable(TweenCallback callBack)
        {
            // Fades alpha from 1 to 0 over 0.7 s with a slow-start ease, then deactivates the
            // object and calls callBack; Reset sets alpha back to 1, since the fade leaves it at
            // 0.
            DOTween.To(() => 1f, x => { canvasGroup.alpha = x; }, 0f, 0.7f).SetEase(Ease.InExpo).OnComplete(() =>
            {
                gameObject.SetActive(false);
                callBack();
            });
        }

        public void Reset()
        {
            canvasGroup.alpha = 1;
            gameObject.SetActive(true);
        }
    }
