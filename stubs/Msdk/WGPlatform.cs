// Stand-in for the sign-in platform SDK (Msdk.WGPlatform): login always succeeds for the platform asked, with the
// open id from a setting; notices come from a data file; report events are logged. No sign-in service is rebuilt.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace Msdk
{
    public class WGPlatform
    {
        public const int eFlag_Succ = 0;

        /// <summary>Settings: the open id every login returns, and the notice file ({"scene": [{"msg_title", "msg_content"}]}).</summary>
        public static string OpenId = "player1";
        public static string NoticeFile = "data/notices.json";

        public static WGPlatform Instance { get; } = new WGPlatform();

        private static bool pcDebug;

        public static void SetPCDebug(bool debug)
        {
            pcDebug = debug;
        }

        public void Init()
        {
            UnityEngine.Debug.Log("Msdk: init" + (pcDebug ? " (PC debug)" : ""));
        }

        /// <summary>Raises MsdkEvent.LoginEvent with a successful login for the asked platform.</summary>
        public void WGLoginOpt(ePlatform platform, int overtime)
        {
            LoginRet ret = new LoginRet { flag = eFlag_Succ, platform = (int)platform, open_id = OpenId, token = Guid.NewGuid().ToString("N") };
            MsdkEvent.Instance.RaiseLogin(ret);
        }

        /// <summary>The notices of a scene from the notice file; none when it has no entry for the scene.</summary>
        public List<NoticeInfo> WGGetNoticeData(string scene)
        {
            List<NoticeInfo> notices = new List<NoticeInfo>();
            if (!File.Exists(NoticeFile)) return notices;
            using JsonDocument document = JsonDocument.Parse(File.ReadAllText(NoticeFile));
            if (!document.RootElement.TryGetProperty(scene, out JsonElement list)) return notices;
            foreach (JsonElement item in list.EnumerateArray())
            {
                notices.Add(new NoticeInfo { msg_title = item.GetProperty("msg_title").GetString(), msg_content = item.GetProperty("msg_content").GetString() });
            }
            return notices;
        }

        public void WGReportEvent(string name, Dictionary<string, string> parameters, bool isRealTime)
        {
            List<string> pairs = new List<string>();
            foreach (KeyValuePair<string, string> pair in parameters) pairs.Add(pair.Key + "=" + pair.Value);
            UnityEngine.Debug.Log("Msdk: report " + name + " " + string.Join(" ", pairs));
        }
    }
}
