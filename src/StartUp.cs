/*
 * Boots the game. Awake sets runtime options and starts the version request, and Update increments
 * the frame counter and drains the event queue each frame. The startup chain runs RequestVersion,
 * then VersionManager.CheckVersion, CheckComplete, LoadConfig and GameInit. GameInit finally
 * queues CheckVesionComplete for delivery on the next Update.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using MiniJSON;
using Msdk;

public class StartUp : Singleton<StartUp>
{
	void Awake()
	{
		// 日志系统
		Debug.logger.logEnabled = true;
		// 帧数
		Application.targetFrameRate = 60;
		// 后台
		Application.runInBackground = true;
		// 禁用锁屏
		Screen.sleepTimeout = -1;
		// 检查版本
		StartCoroutine(RequestVersion());
	}

	void Update()
	{
		GameData.frameCount++;
		EventSystem.Update();
	}

	private IEnumerator RequestVersion()
	{
		Singleton<Loading>.Instance.loginTxt.text = "检查资源版本...";
		string url = Define.VersionUrl;
		WWW www = new WWW(url);
		yield return www;
		Debug.Log(www.text);
		// On failure the request starts again in a new coroutine, and this repeats for as long as
		// it fails.
		if (www.error != null)
		{
			Debug.Log(www.error + " " + www.url);
			StartCoroutine(RequestVersion());
		}
		else
		{
			Dictionary<string, object> versionData = Json.Deserialize(www.text) as Dictionary<string, object>;
            string isForce = versionData["is_force"].ToString();
			VersionManager.Latest_Version = uint.Parse(versionData["android_version"].ToString());
			VersionManager.LatestUrl = versionData["apk_url"].ToString();
			VersionManager.Resource_Version = versionData["android_res_version"].ToString();
			VersionManager.ServerResUrl = versionData["android_res_url"].ToString();
			// A newer build with is_force "1" stops at the forced-update view; every other case
			// goes on to the resource check.
			if (VersionManager.Latest_Version > Define.Version)
            {
                if (isForce == "1")
                {
					Singleton<Loading>.Instance.loginTxt.text = string.Empty;
					Singleton<Loading>.Instance.forceUpdateView.SetActive(true);
                }
                else
				    CheckVersion();
            }
            else
				CheckVersion();
		}
	}

	public void CheckVersion()
	{
		Singleton<VersionManager>.Instance.CheckVersion(CheckComplete);
	}

	private void CheckComplete()
	{
		Singleton<Loading>.Instance.loginTxt.text = string.Empty;
		LoadConfig();
	}

	private void LoadConfig()
	{
		Singleton<ResourceManager>.Instance.LoadConfig((ab) =>
		{
			#region 读取配置文件
			CfgFiles.Init();
			// CfgFiles.Init must fill files first. Each key names a "key.bytes" asset in the
			// bundle, and that asset's bytes are passed to the matching table's Read.
			foreach(var item in CfgFiles.files)
			{
				TextAsset txt = ab.LoadAsset<TextAsset>(item.Key + ".bytes");
				System.IO.Stream stream = new System.IO.MemoryStream(txt.bytes);
				BinaryReader reader = new BinaryReader(stream);
				item.Value.Read(reader);
			}
			// Runs only after every table in CfgFiles.files has been read.
			GameInit();
			#endregion
		});
	}

	private void GameInit()
	{
		LanguageManager.Init();	
		WGPlatform.Instance.Init();
		Singleton<NetManager>.Instance.Connect();
		MathUtil.SetSeed(UnityEngine.Random.Range(1, 100000));
		AudioListener.pause = !LocalManager.isSound;
		EventSystem.DispatchEvent(EventType.CheckVesionComplete);
	}
}
