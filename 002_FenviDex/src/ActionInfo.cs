/*
 * Loads per-unit action settings from an XML TextAsset into a dictionary keyed by element name,
 * and serves them through a static single instance that survives scene loads. Awake registers the
 * first instance, reads the XML and then marks it initialised. Any later instance destroys its own
 * GameObject. Reload re-reads into the same dictionary, updating entries that already exist and
 * adding new ones. When the initialised instance is destroyed, it shuts down a series of network
 * and match clients.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using Object = UnityEngine.Object;

public class ActionInfo : MonoBehaviour
{
    [HideInInspector]
    public static ActionInfo single;
    /// <summary>
    /// Read uses this asset's name to look the XML up through BundleMgr and also passes the asset
    /// itself as the default. It must be assigned before Awake, because Read dereferences it.
    /// </summary>
    public TextAsset unit_xml = null;

    /// <summary>
    /// Set at the end of Awake, and only on the instance that became single. It stays false if Read
    /// throws before that point.
    /// </summary>
    protected bool m_bInit = false;

    /// <summary>
    /// Keyed by the XML element name, so two elements with the same tag share one entry, and the
    /// later one is read into it.
    /// </summary>
    Dictionary<string, ActionUnitInfo> dicActionUnit = new Dictionary<string, ActionUnitInfo>();

    /// <summary>
    /// Does nothing until Awake has set single. Entries missing from the new XML stay in the
    /// dictionary.
    /// </summary>
    public static void Reload()
    {
        if (single == null)
        {
            return;
        }

        single.Read();
    }

    public ActionUnitInfo GetUnit(string name_unit)
    {
        ActionUnitInfo unitInfo;
        // An unknown name logs an error and returns null, so callers need a null check.
        if (!dicActionUnit.TryGetValue(name_unit, out unitInfo))
        {
            GameDebug.LogError("Can not found action info '" + name_unit + "'");
            return null;
        }
        return unitInfo;
    }

    public void Read()
    {
        XmlDocument doc = new XmlDocument();
        string content = XSingleton<BundleMgr>.S.LoadAssetByNameUseDefault<UnityEngine.TextAsset>(unit_xml.name, ".xml",unit_xml).text;
        // Parse errors are thrown here, outside the try, and abort the whole read.
        doc.LoadXml(content);
        XmlElement root = doc.DocumentElement;
        XmlNodeList nodes = root.ChildNodes;
        try
        {
            foreach (XmlNode node in nodes)
            {
                XmlElement unit = node as XmlElement;
                // Child nodes that are not elements, such as comments or text, fail the cast and
                // are skipped with a warning.
                if (unit == null)
                {
                    GameDebug.LogWarning("cast error");
                    continue;
                }
                ActionUnitInfo info;
                // An existing entry is re-read through its own Read rather than replaced.
                if (dicActionUnit.TryGetValue(unit.Name, out info))
                {
                    info.Read(unit);
                }
                else
                {
                    dicActionUnit.Add(unit.Name, new ActionUnitInfo(unit));
                }
            }
        }
        catch(Exception e)
        {
            // An exception ends the loop. Units handled before it stay loaded, and the count below
            // is still logged.
            GameDebug.LogError(e.ToString());
        }
        GameDebug.Log(dicActionUnit.Count.ToString () + " of unit loaded..");
    }

    private void ExportToText()
    {
        // Builds one tab-separated line per unit, followed by one tab-terminated field per bound,
        // so line length varies with the bound count. The file under Application.dataPath is
        // overwritten on each call.
        string outStr = string.Empty;
        foreach (var iter in dicActionUnit)
        {
            var actionInfo = iter.Value;
            string str = string.Empty;
            str += actionInfo.id;
            str += "\t";
            str += actionInfo.move;
            str += "\t";
            str += actionInfo.run;
            str += "\t";
            str += actionInfo.max_atk;
            str += "\t";
            str += actionInfo.ground;
            str += "\t";
            str += actionInfo.heavy.ToString();
            str += "\t";
            str += actionInfo.smart_roll.ToString();
            str += "\t";
            str += actionInfo.static_angle.ToString();
            str += "\t";
            str += actionInfo.size.x + "," + actionInfo.size.y + "," + actionInfo.size.z;
            str += "\t";
            str += actionInfo.eff;
            str += "\t";
            str += actionInfo.effMove;
            str += "\t";
            str += actionInfo.roll_ani_time;
            str += "\t";
            str += actionInfo.def_ani_time;
            str += "\t";
            str += actionInfo.tagout_time;
            str += "\t";
            foreach (BoundInfo bound in actionInfo.listBound)
            {
                str += bound.ToString();
                str += "\t";
            }
            str += "\n";
            outStr += str;
        }

        File.WriteAllText(Application.dataPath + "/actionInfo.csv", outStr);

    }
    #region CallBack

    void Awake()
    {
        // A duplicate returns here before m_bInit is set, so its OnDestroy skips the client
        // shutdown.
        if (single != null)
        {
            GameObject.Destroy(gameObject);
            return;
        }

        single = this;
        GameObject.DontDestroyOnLoad(gameObject);
        Read();
        m_bInit = true;
    }

    /// <summary>
    /// Only the instance that finished Awake shuts down the network clients. A destroyed duplicate
    /// skips this and leaves single alone.
    /// </summary>
    void OnDestroy()
    {
        if (m_bInit)
        {
            GameDebug.Log("All Network shudown");
            FenviDex.JNetClient.Obj.Shutdown();
            PVPMatchClient.single.OnExit();
            PKMatchClient.single.OnExit();
            BossMatchClient.single.OnExit();
            AdventureBossClient.single.OnExit();
            TeamLenusMatchClient.single.OnExit();
            FenviDex.JP2PClient.Obj.Shutdown("Client Shutown Connect");
            FenviDex.JChatClient.Obj.Shutdown();
            FenviDex.JDRChatClient.single.OnExit();
            FenviDex.JGuildClient.Obj.Shutdown("Client Shutown Connect");
            FenviDex.JBossClient.Obj.Shutdown("Client Shutown Connect");
            FenviDex.JPKClient.Obj.Shutdown("Client Shutown Connect");
        }
        if (single == this)
        {
            single = null;
        }
    }
    #endregion
}
