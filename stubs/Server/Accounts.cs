// Stand-in for the game's server (the real one is not rebuilt): the account store, kept in a JSON file.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Google.Protobuf;

/// <summary>
/// One player: the open id it signs in with, its GameInfo as the login reply carries it, and its mails.
/// </summary>
public class Account
{
    public string OpenId;
    public GameInfo Info;
    public List<MailInfo> Mails = new List<MailInfo>();
}

/// <summary>
/// Accounts by open id and by user id. The file holds {"nextUserId": n, "accounts": [{"openId", "gameInfo", "mails"}]},
/// the messages in protobuf's JSON form.
/// </summary>
public class Accounts
{
    public readonly Dictionary<uint, Account> ById = new Dictionary<uint, Account>();
    private readonly Dictionary<string, Account> byOpenId = new Dictionary<string, Account>();
    private readonly string file;
    private uint nextUserId = 10001;

    public Accounts(string file)
    {
        this.file = file;
        if (!File.Exists(file)) return;
        JsonNode root = JsonNode.Parse(File.ReadAllText(file));
        nextUserId = (uint)root["nextUserId"];
        foreach (JsonNode node in root["accounts"].AsArray())
        {
            Account account = new Account { OpenId = (string)node["openId"], Info = JsonParser.Default.Parse<GameInfo>(node["gameInfo"].ToJsonString()) };
            account.Mails.AddRange(node["mails"].AsArray().Select(mail => JsonParser.Default.Parse<MailInfo>(mail.ToJsonString())));
            Add(account);
        }
    }

    public Account Find(string openId)
    {
        return byOpenId.TryGetValue(openId, out Account account) ? account : null;
    }

    /// <summary>
    /// Gives the new account the next user id.
    /// </summary>
    public Account Create(string openId, GameInfo info)
    {
        info.UserId = nextUserId++;
        Account account = new Account { OpenId = openId, Info = info };
        Add(account);
        return account;
    }

    public void Save()
    {
        JsonArray list = new JsonArray();
        foreach (Account account in byOpenId.Values)
        {
            list.Add(new JsonObject
            {
                ["openId"] = account.OpenId,
                ["gameInfo"] = JsonNode.Parse(JsonFormatter.Default.Format(account.Info)),
                ["mails"] = new JsonArray(account.Mails.Select(mail => JsonNode.Parse(JsonFormatter.Default.Format(mail))).ToArray()),
            });
        }
        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
        File.WriteAllText(file, new JsonObject { ["nextUserId"] = nextUserId, ["accounts"] = list }.ToJsonString());
    }

    private void Add(Account account)
    {
        byOpenId[account.OpenId] = account;
        ById[account.Info.UserId] = account;
    }
}
