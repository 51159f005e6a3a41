/*
 * Chooses the CLSID of the COM server the wrapper creates. A built-in default is replaced by the
 * CcmServer_CLSID attribute on the root of ufOPCSvrCust.ini.xml, read from beside the executing
 * assembly when that file exists.
 */
namespace ufOpcSvrCustWrapper {
    using System;
    using System.IO;
    using System.Reflection;
    using System.Xml;
     internal class Utils {
        public static Guid GetCcmServerClsid() {
            Guid clsid = new Guid("{B86CF547-469B-4f08-B65A-B9BAF9111E53}");

            string xmlFile = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "ufOPCSvrCust.ini.xml");
            if (File.Exists(xmlFile)) {
                // Any failure, such as a missing attribute or a malformed GUID, is swallowed and
                // leaves the default in place.
                try {
                    XmlDocument doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.LoadXml(File.ReadAllText(xmlFile));
                    clsid = new Guid(doc.DocumentElement.Attributes["CcmServer_CLSID"].Value);
                }
                catch { }
            }

            return clsid;
        }
    }
}
