/*
 * Connects the platform login SDK, the game server login and the Android activity. Awake caches
 * the current Unity activity and subscribes to the SDK login event. A successful login stores the
 * LoginRet and a platform token, tries the server login and dispatches Net_LoginPlatformSuccess.
 * ConnectServer sends the login only when the network is connected and a login result is stored,
 * so it can be called again after connecting. Payment, Midas setup and APK install forward to Java
 * methods on the activity by name; PaySuccess takes the shop id back as a string.
 */
using Msdk;
using UnityEngine;

public class SDKManager : Singleton<SDKManager>
{
    private AndroidJavaClass androidJavaClass;
    private AndroidJavaObject androidJavaObject;

    LoginRet loginRet = null;
    string token = string.Empty;

    public void Awake()
    {
        // PC debug mode is switched on with no platform check.
        WGPlatform.SetPCDebug(true);
        androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");


        // Login results arrive only through this subscription.
        MsdkEvent.Instance.LoginEvent += LoginCallBack;
    }

    private void LoginCallBack(LoginRet loginRet_)
    {
        Debug.Log(loginRet_.ToString());

        // Only the success flag is handled; any other flag leaves loginRet and token as they were.
        switch (loginRet_.flag)
        {
            case WGPlatform.eFlag_Succ:
                {
                    if (loginRet_.platform == (int)ePlatform.WX_Platform)
                    {
                        // WeChat reads token type 3 and QQ reads type 2. Any other platform leaves
                        // token unchanged.
                        token = loginRet_.GetTokenByType(3);
                    }
                    else if (loginRet_.platform == (int)ePlatform.QQ_Platform)
                    {
                        token = loginRet_.GetTokenByType(2);
                    }

                    // Must be stored before ConnectServer, which reads loginRet to choose the
                    // platform and open id.
                    loginRet = loginRet_;

                    ConnectServer();

                    EventSystem.DispatchEvent(EventType.Net_LoginPlatformSuccess, null);
                }
                break;
            default:
                {
                    break;
                }
        };
    }

    /// <summary>
    /// Becomes true after the first successful login and is never reset here.
    /// </summary>
    public bool IsLoginPlatform
    {
        get
        {
            return loginRet != null;
        }
    }

    public void ConnectServer()
    {
        // If the network is not connected yet, nothing is sent, and the call must be repeated once
        // it is.
        if (NetProxy.isConnected)
        {
            if (loginRet != null)
            {
                //连接游戏服务器
                if (loginRet.platform == (int)ePlatform.WX_Platform)
                {
                    NetSend.LoginUser(Platform.Wechat, loginRet.open_id);
                }
                else if (loginRet.platform == (int)ePlatform.QQ_Platform)
                {
                    NetSend.LoginUser(Platform.Qq, loginRet.open_id);
                }
            }
        }
    }

    public static void MidasInit(string openId, string token)
    {
        // Goes through the singleton instance, so Awake must already have cached the activity.
        Singleton<SDKManager>.Instance.androidJavaObject.Call("MidasInit", new object[] { openId, token });
    }

    public void Pay(ShopVo shopVo)
    {
        // The second argument joins AndroidId, Price and Num with '*', for example "a*6*1".
        androidJavaObject.Call("Pay", new object[] { shopVo.AndroidId, shopVo.AndroidId + "*" + shopVo.Price + "*" + shopVo.Num, shopVo.ShopId });
    }

    public void PaySuccess(string shopId)
    {
        // uint.Parse throws if shopId is not a non-negative integer string.
        ItemUtil.BuySuccess(uint.Parse(shopId));
    }

    public void InstallApk(string path)
    {
        androidJavaObject.Call("InstallApk", new object[] { path });
    }
}
