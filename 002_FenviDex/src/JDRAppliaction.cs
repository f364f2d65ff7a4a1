/*
 * Application-wide singleton that survives scene loads, registers itself in Awake as the resource
 * loader and as the logger for two logging interfaces, and drives the current battle gate. A gate
 * set by PrepareBattle is loaded by LoadBattle, entered by LoadingSceneFinish, ticked each frame
 * by Update, and exited when it is replaced or the object is destroyed. The loaders try asset
 * bundles first and fall back to Resources, with special sources for AI trees and for unit and
 * effect data. The remaining methods shut down or reconnect the various battle match clients.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using UnityEngine;
using UnityEngine.UI;
using XNet.Libs.Utility;
using JDRModel;
using TalnoTec;

public class JDRAppliaction : XSingleton<JDRAppliaction>,JDRModel.IResousceLoader,XNet.Libs.Utility.Loger,JDRModel.Loger
{
    public const string RES_ROOT = "Assets/Resources/";

    public JDRAppliaction()
    {

    }

    public IAIDebuger AIDebuger
    {
        get;
        internal set;
    }

    string aiStr = "AITrees";
    /// <summary>
    /// Drops ".tsv" and uses the path without "Configs/" as the asset name; for example,
    /// "Configs/Item.tsv" becomes path "Configs/Item" and name "Item", loaded with ".bytes".
    /// Returns null if the asset isn't found.
    /// </summary>
    public byte[] LoadBytes(string path, string ex)
    {
        path = path.Replace(".tsv", string.Empty);
        
        string ext = path.Replace("Configs/","");

        var txt =Bundle.single.LoadObject (ext,path,".bytes",false,false) as TextAsset;
        if (txt == null)
        {
            return null;
        }
        return txt.bytes;
    }

    public string LoadText(string path, string ex)
    {
        TextAsset txt = null;
        if (path.Contains(aiStr))
        {
            // Skips the seven letters of "AITrees" plus one separator; for example,
            // "AI/AITrees/Boss" gives "Boss", loaded from the "AITrees_package" bundle.
            string name = path.Substring(path.IndexOf(aiStr) + 8);
            txt = Bundle.single.LoadObject(name
                , aiStr + "_package" , string.Empty, false, false) as TextAsset;
        }
        else
        {
            // The Resources copy is loaded first and passed to BundleMgr as the default it can use
            // under the "Assets/Resources/" path.
            var defaultPrefab = Resources.Load<TextAsset>(path);
            txt = XSingleton<BundleMgr>.S.LoadAssetByNameUseDefault<TextAsset>(RES_ROOT + path, ex, defaultPrefab);
        }
        if (txt == null)
        {
            return null;
        }
        return txt.text;
    }

    public Texture LoadTexture(string path, string ex)
    {
        var defaultPrefab = Resources.Load<Texture>(path);
        var texture = XSingleton<BundleMgr>.S.LoadAssetByNameUseDefault<Texture>(RES_ROOT + path, ex, defaultPrefab);
        // If the bundle lookup returns null, Resources is tried again with the non-generic
        // overload; null is still returned when both fail.
        if (texture == null)
        {
            texture = Resources.Load(path, typeof(Texture)) as Texture;
        }
        return texture;
    }

    public GameObject LoadGameObj(string path, string ex)
    {
        var defaultPrefab = Resources.Load<GameObject>(path);
        var gameObj = XSingleton<BundleMgr>.S.LoadAssetByNameUseDefault<GameObject>(RES_ROOT + path, ex, defaultPrefab);
        if (gameObj == null)
        {
            gameObj = Resources.Load(path, typeof(GameObject)) as GameObject;
        }
        return gameObj;
    }

    public string LoadFromDataPath(string path, string ex)
    {
        // Takes the text after the last "/", such as "Hero01" from "Unit/Hero01". Unit and
        // effect-logic paths are served from memory by their managers; any other path is read from
        // disk under Application.dataPath, where a missing file throws.
        string basename = path.Substring(path.LastIndexOf("/")+1);
        if (path.StartsWith("Unit/"))
            return ContainerSys.EventContainer.single.GetAniEventsString(basename);
        else if (path.StartsWith("Effect/Template/LogicXml/"))
            return EffectSys.EffManager.single.GetLogicXmlString(basename);

        string filePath = System.IO.Path.Combine(Application.dataPath, path + ex);
        return System.IO.File.ReadAllText(filePath);
    }

    void Awake()
    {
        // Installs this object as the debug sink, the XNet logger and the resource loader, and
        // keeps it alive across scene loads.
        JDRDebug.Current = this;
        XNet.Libs.Utility.Debuger.Loger = this;
        JDRResourceManager.SetLoader(this);
        GameObject.DontDestroyOnLoad(this.gameObject);
        JDRDebug.Log("Appliaction Awake!");
    }

    public void ChangeGate(JDRGate gate)
    {
        // The outgoing gate is exited before the new one, which may be null, takes its place.
        if(Current != null)
        {
            Current.OnExit();
        }
        Current = gate;
    }

    public void PrepareBattle(string strIP, int Port,int dunID,int roomUID,string loginSessionKey,string loginUserKey)
    {
        // Only installs the gate; LoadBattle and then LoadingSceneFinish must follow to load and
        // enter it.
        XSingleton<JDRAppliaction>.S.ChangeGate(new RoomNotifyGate(strIP, Port, dunID, roomUID, loginSessionKey, loginUserKey));
    }

    public void LoadBattle()
    {
        if (Current == null)
            return;
        Current.DoLoad();
    }

    public void LoadingSceneFinish(TalnoTec.IXRANOWorld.CommonData.EDunType type)
    {
        if (Current == null)
            return;
        Current.OnEnter();
    }

    public void TerminateBattle()
    {
        // Exits all five match clients but leaves Current as it is.
        PVPMatchClient.single.OnExit();
        PKMatchClient.single.OnExit();
        BossMatchClient.single.OnExit();
        AdventureBossClient.single.OnExit();
        TeamLenusMatchClient.single.OnExit();
    }

    public void TerminateBattleWithOutByType(PartyType type)
    {
        // Clears the gate and exits every client except the one tied to the given party type:
        // TeamLenus keeps the 3v3 client, TeamTyrantBattle and TeamTrialBattle keep the boss
        // client, and AdA keeps the adventure boss client. PVP and PK are always exited.
        ChangeGate(null);
        PVPMatchClient.single.OnExit(); 
        PKMatchClient.single.OnExit(); 
        if (type != PartyType.TeamLenus)
        { 
            TeamLenusMatchClient.single.OnExit(); 
        }
        if (type != PartyType.TeamTyrantBattle && type != PartyType.TeamTrialBattle)
        {
            BossMatchClient.single.OnExit(); 
        }
        if (type != PartyType.AdA)
        {
            AdventureBossClient.single.OnExit(); 
        }

    }

    public IEnumerator GetFightingState()
    {
        //wait main ui
        while (null == PageMainUi.obj)
        {
            // Coroutine that waits a frame at a time until the main UI page exists, then asks the
            // server for the fighting state.
            yield return null;
        }
        FenviDex.JNetClient.Obj.GetFightingState_REQ();
    }

    public void HandleFightingState(BossFightServerInfo info)
    {
        if (info.IsFighting)
        {
            JDRMatchClient client = null;
            // Picks the match client for the server-reported dungeon type; unlisted types leave
            // client null and nothing reconnects.
            switch ((JDict.EDunType)info.DunType)
            {
                case JDict.EDunType.Lenus:
                    client = PVPMatchClient.single;
                    break;
                case JDict.EDunType.PK:
                    client = PKMatchClient.single;
                    break;
                case JDict.EDunType.PVP3V3:
                    client = TeamLenusMatchClient.single;
                    break;
                case JDict.EDunType.eBossAdventure:
                case JDict.EDunType.eTeamRaid:
                    client = AdventureBossClient.single;
                    break;
                case JDict.EDunType.eKinght:
                case JDict.EDunType.eKingChallenge:
                    client = BossMatchClient.single;
                    break;
                default:
                    break;
            }
            if (client != null)
            {
                // Marks a rejoined network battle and gives the client the reported type before it
                // connects.
                Info.NewNetBattle = true;
                client.Type = (JDict.EDunType)info.DunType;
                client.Connect();
            }
        }
    }

    void Update()
    {
        if (Current != null)
        {
            Current.OnTick();
        }
    }

    void OnApplicationQuit()
    {
        // Both quit and destroy route here; the second call finds Current already null and does
        // nothing.
        DoDestroy();
    }

    void OnDestroy()
    {
        DoDestroy();
    }

    void DoDestroy()
    {
        if (Current != null)
        {
            Current.OnExit();
        }
        Current = null;
    }

    void XNet.Libs.Utility.Loger.WriteLog(XNet.Libs.Utility.DebugerLog log)
    {
        switch (log.Type)
        {
            // XNet debug and information messages go out as warnings, errors as errors, and any
            // other type as plain logs.
            case LogerType.Debug: GameDebug.LogWarning(log.ToString()); break;
            case LogerType.Error: GameDebug.LogError(log.ToString()); break;
            case LogerType.Infomation: GameDebug.LogWarning(log.ToString()); break;
            default:
                GameDebug.Log(log.ToString());
                break;
        }
    }

    public JDRGate Current
    {
        get;
        private set;
    }


    bool JDRModel.Loger.IsLog(LogMsg.LogType type)
    {
        // Reports only Debug messages as loggable.
        return type == LogMsg.LogType.Debug;
    }

    void JDRModel.Loger.WriteLog(LogMsg msg)
    {
        switch (msg.Type)
        {
            // Information and warnings go to Unity's Debug.LogWarning, errors to Debug.LogError,
            // and other types to GameDebug.Log.
            case LogMsg.LogType.Infomation: Debug.LogWarning(msg.ToString()); break;
            case LogMsg.LogType.Error: Debug.LogError(msg.ToString()); break;
            case LogMsg.LogType.Warning: Debug.LogWarning(msg.ToString()); break;
            default:
                GameDebug.Log(msg.ToString());
                break;
        }
    }
}
