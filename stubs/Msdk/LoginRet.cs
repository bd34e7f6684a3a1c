// Stand-in for the sign-in platform SDK (Msdk.LoginRet, ePlatform, NoticeInfo, MsdkEvent): the login result, the
// platform ids and the login event.
using System;

namespace Msdk
{
    /// <summary>Each platform under both of the names the game uses.</summary>
    public enum ePlatform
    {
        ePlatform_None = 0,
        ePlatform_Weixin = 1,
        WX_Platform = 1,
        ePlatform_QQ = 2,
        QQ_Platform = 2,
    }

    public class LoginRet
    {
        public int flag;
        public int platform;
        public string open_id;
        /// <summary>The session token of this login (one for every token type).</summary>
        internal string token;

        public string GetTokenByType(int type)
        {
            return token;
        }

        public override string ToString()
        {
            return "LoginRet flag=" + flag + " platform=" + (ePlatform)platform + " open_id=" + open_id;
        }
    }

    public class NoticeInfo
    {
        public string msg_title;
        public string msg_content;
    }

    public class MsdkEvent
    {
        public static MsdkEvent Instance { get; } = new MsdkEvent();

        public event Action<LoginRet> LoginEvent;

        internal void RaiseLogin(LoginRet ret)
        {
            LoginEvent?.Invoke(ret);
        }
    }
}
