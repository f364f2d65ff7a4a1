/*
 * Caches parsed config by normalized path: AI trees, skill event keys and effect templates, all
 * held in one lazily created instance. Each Add method parses the XML and stores the result, and
 * the matching TryToGet method looks it up under the same normalized key. AI trees and event keys
 * replace '/' and '\' with '_' and lowercase the path. Effect templates are only lowercased.
 * ClearCache empties all three caches.
 */
using JDRModel;
using JDRModel.AITree;
using TalnoTec.IXRANOWorld.Elements;
using System;
using System.Collections.Generic;
using System.Xml;

namespace TalnoTec.IXRANOWorld.CommonData
{
    /// <summary>
    /// XmlConfig 配置管理
    /// 包含事件触发系统管理、
    /// 技能配置、模板、表达式等
    /// </summary>
    public class XmlDocConfigManager
    {
        private static XmlDocConfigManager _singleton;

        /// <summary>
        /// Optional hook that turns a path and XML text into an XmlDocument. When it is null,
        /// GetConfig parses the text itself.
        /// </summary>
        public Func<string, string, XmlDocument> GetConfigXmlDocumentMethod;

        /// <summary>
        /// Normalizes to "aitrees_defaulttree" on lookup.
        /// </summary>
        public const string DEFAULT_AI = "AITrees/DefaultTree";
        private Dictionary<string, JDREffectTemplate> _effectTemplate = new Dictionary<string, JDREffectTemplate>();
        /// <summary>
        /// 配置缓存
        /// </summary>
        private Dictionary<string, TreeNode> _Aitrees = new Dictionary<string, TreeNode>();
        private XmlDocConfigManager() { }

        /// <summary>
        /// 单例
        /// </summary>
        public static XmlDocConfigManager Singleton
        {
            get
            {
                // Created on first access; the private constructor blocks other instances.
                if (_singleton == null)
                    _singleton = new XmlDocConfigManager();
                return _singleton;
            }
        }

        /// <summary>
        /// 单例
        ///<see cref="Singleton"></see>
        /// </summary>
        public static XmlDocConfigManager S
        {
            // A shorter name for Singleton; both return the same instance.
            get
            {
                return Singleton;
            }
        }
        
        /// <summary>
        /// 默认Ai行为
        /// </summary>
        /// <returns></returns>
        public TreeNode GetDefaultAI()
        {
            TreeNode treenode;
           // Returns null until a tree has been added under the default path.
           TryToGetAiTree(DEFAULT_AI, out treenode);
            return treenode;
        }
        /// <summary>
        /// 通过路径获取ai行为
        /// </summary>
        /// <param name="path"></param>
        /// <param name="node"></param>
        /// <returns></returns>
        public bool TryToGetAiTree(string path, out TreeNode node)
        {
            // 去掉路径中特殊的符号
            path = (path.Replace('/', '_').Replace('\\', '_')).ToLower();
            // Example: "AITrees/DefaultTree" and "aitrees\defaulttree" both become
            // "aitrees_defaulttree".
            return _Aitrees.TryGetValue(path, out node);
        }
        /// <summary>
        /// 添加AI缓存
        /// </summary>
        /// <param name="path">资源路径</param>
        /// <param name="xml">xml文本</param>
        /// <returns></returns>
        public TreeNode AddAiTree(string path, string xml)
        {
            // A parse failure or an already used path lands in the catch, which logs and returns
            // null. The tree is not cached then.
            try
            {
                // 去掉路径中特殊的符号
                path = (path.Replace('/', '_').Replace('\\', '_')).ToLower();
                var ai = XmlParser.DeSerialize<TreeNode>(xml);
                _Aitrees.Add(path, ai);
                return ai;
            }
            catch (Exception e)
            {
                JDRDebug.LogError("LoadAitree:" + path);
                JDRDebug.LogError(e.ToString());
            }
            return null;
        }
        /// <summary>
        /// Skill event keys, cached under the same normalized path form as AI trees.
        /// </summary>
        private Dictionary<string, JDRSkillEvent> _eventKey = new Dictionary<string, JDRSkillEvent>();
        public bool TryToGetEventKey(string path, out JDRSkillEvent eKey)
        {
            path = (path.Replace('/', '_').Replace('\\', '_')).ToLower();
            return _eventKey.TryGetValue(path, out eKey);
        }

        /// <summary>
        /// Has no try, so bad XML or an already used path throws to the caller.
        /// </summary>
        public JDRSkillEvent AddEventKey(string path, string xml)
        {
            path = (path.Replace('/', '_').Replace('\\', '_')).ToLower();
            var doc = new XmlDocument();
            // With no resolver, the XML cannot pull in external resources while loading.
            doc.XmlResolver = null;
            doc.LoadXml(xml);
            var itKey = new JDRSkillEvent(doc);
            _eventKey.Add(path, itKey);
            return itKey;
        }
        /// <summary>
        /// 清除缓存
        /// </summary>
        public void ClearCache()
        {
            _effectTemplate.Clear();
            _Aitrees.Clear();
            _eventKey.Clear();
        }

        /// <summary>
        /// Only lowercased, so slashes must match the ones given to AddEffectTemplate.
        /// </summary>
        public bool TryToGetEffectTemplate(string path, out JDREffectTemplate doc)
        {
            path = path.ToLower();
            return _effectTemplate.TryGetValue(path, out doc);
        }
        /// <summary>
        /// 添加模板缓存
        /// </summary>
        /// <param name="path">资源路径</param>
        /// <param name="xml">xml文本</param>
        /// <returns></returns>
        public JDREffectTemplate AddEffectTemplate(string path, string xml, string name)
        {
            // The catch here covers failures in GetConfig. AddServerEffect catches and logs its
            // own errors and returns null.
            try
            {
                path = path.ToLower();
                var xmlDoc = GetConfig(path, xml);
                var effectTemplate = AddServerEffect(path, name, xmlDoc);
                return effectTemplate;
            }
            catch (Exception e)
            {
                JDRDebug.LogError("LoadXmlError:" + path);
                JDRDebug.LogError(e.ToString());
            }
            return null;
        }

        public JDREffectTemplate AddServerEffect(string path, string name, XmlDocument xmlDoc)
        {
            try
            {
                // Lowercasing again changes nothing for paths that come from AddEffectTemplate;
                // direct callers get the same key form.
                path = path.ToLower();
                var effectTemplate = new JDREffectTemplate(name, xmlDoc);
                // An already used path throws here, is logged, and gives null.
                _effectTemplate.Add(path, effectTemplate);
                return effectTemplate;
            }
            catch (Exception e)
            {
                JDRDebug.LogError("LoadXmlError:" + path);
                JDRDebug.LogError(e.ToString());
            }
            return null;
        }
        public XmlDocument GetConfig(string path, string xmlText)
        {
            // With no hook set, the text is parsed locally with external resolution turned off.
            if (GetConfigXmlDocumentMethod == null)
            {
                var temp = new XmlDocument();
                temp.XmlResolver = null;
                temp.LoadXml(xmlText);
                return temp;
            }
            // Path and text go to the hook unchanged. What it returns, null included, is returned
            // as is.
            XmlDocument doc = GetConfigXmlDocumentMethod(path, xmlText);
            return doc;
        }
    }
}
