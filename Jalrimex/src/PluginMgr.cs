/*
 * Creates plugin objects from assemblies named in an XML settings file stored beside the running
 * assembly. LoadPlugin first calls ReadPluginFile to collect the Assembly attribute of each
 * element matched by the section path. It then calls GetPlugin once per name, so the returned list
 * has one entry per listed assembly, in file order. GetPlugin matches types by interface name only
 * and returns default(T) when nothing matches, so an entry can be null for reference types.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Xml;
using System.Reflection;

namespace Jalrimex
{
    public class PluginMgr
    {

        /// <summary>
        /// 플러그인(실제 작업을 수행할 라이브러리)을 읽어들임
        /// </summary>
        /// <param name="pluginFileName">플러그인파일 명을 나타내는 텍스트 파일</param>
        /// <param name="sectionName">읽어들일 정보가 있는 node 이름</param>
        /// <returns></returns>
        public static List<T> LoadPlugin<T>(string pluginFileName, string sectionName)
        {
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            // Location is the assembly's file path; Path.Combine builds the settings and assembly
            // paths from its folder.
            string assemblyPath = Path.GetDirectoryName(executingAssembly.Location);

            // Receives the folder and the file name separately, and joins them itself.
            List<string> assemblys = ReadPluginFile(assemblyPath, pluginFileName, sectionName);
            List<T> plugins = new List<T>();

            for (int i = 0; i < assemblys.Count; i++)
            {
                // An entry is added even when GetPlugin finds no matching type, so the list count
                // always equals the number of names read.
                plugins.Add(GetPlugin<T>(assemblyPath, assemblys[i]));
            }

            return plugins;
        }


        private static List<string> ReadPluginFile(string pluginFilePath, string pluginFileName, string sectionName)
        {
            // When no folder is given, the file name is used as is and resolves against the
            // current directory.
            string plugInFilename = (pluginFilePath != null) ? Path.Combine(pluginFilePath, pluginFileName) : pluginFileName;

            XmlTextReader textReader = null;
            XmlDocument xmlDoc = null;

            List<string> assemblys = new List<string>();

            try
            {
                textReader = new XmlTextReader(plugInFilename);
                // Both the reader and the document get a null resolver, so external references
                // such as DTDs are not fetched while loading.
                textReader.XmlResolver = null;
                xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(textReader);

                // The section name is an XPath relative to the root element; for example "Plugin"
                // selects every child element named Plugin.
                XmlNodeList nodeList2 = xmlDoc.DocumentElement.SelectNodes(sectionName);
                foreach (XmlNode node in nodeList2)
                {
                    // A matched element without an Assembly attribute gives null here, and reading
                    // Value then throws.
                    XmlAttribute xmlAttr1 = node.Attributes["Assembly"];
                    assemblys.Add(xmlAttr1.Value);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Runs whether or not loading succeeded, so the file handle is released on error
                // too.
                if (textReader != null)
                {
                    textReader.Close();
                }
            }

            return assemblys;
        }


        /// <summary>
        /// 플러그인을 수행할 수 있는 쿨래스를 가져옴
        /// 플러그인 어셈블리의 특정 인터페이스 이름이 있는 지 찾는다.
        /// </summary>
        /// <param name="assemblyPath">어셈블리Path</param>
        /// <param name="fileName">어셈블리파일명</param>
        /// <returns></returns>
        public static T GetPlugin<T>(string assemblyPath, string fileName)
        {
            Assembly assembly = null;

            Type type = null;
            Type currType = typeof(T);   // 현재 인터페이스의 형식을 구함.

            try
            {
                string loadFileName = (assemblyPath != null) ? Path.Combine(assemblyPath, fileName) : fileName;
                assembly = Assembly.LoadFrom(loadFileName);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            // Scans every type in every module and checks all the interfaces each one implements.
            foreach (Module module in assembly.GetModules())
            {
                Type[] extractedTypes = module.GetTypes();
                for (int i = 0; i < extractedTypes.Length; i++)
                {
                    Type[] Interfaces = extractedTypes[i].GetInterfaces();
                    foreach (Type type2 in Interfaces)
                    {
                        // Only the simple name is compared, so a same-named interface from another
                        // namespace also matches; when several types match, the last one found
                        // wins.
                        if (type2.Name.Equals(currType.Name))
                            type = extractedTypes[i];
                    }
                }
            }

            if (type != null)
            {
                // Requires a public parameterless constructor on the found type; otherwise this
                // call throws.
                T plugin = (T)Activator.CreateInstance(type);
                return plugin;
            }

            return default(T);
        }

    }
}
