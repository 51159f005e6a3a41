using System;
using System.IO;
using System.Reflection;
using System.Xml;

namespace CPPBridge
{
	public class CUtils
	{
		/// <summary>
		/// Reads the global options from GlobalOptions.xml beside this assembly, one attribute on
		/// the document element for each value. A missing file or attribute throws.
		/// </summary>
		public static void LoadGlobalOptions(out string sECPath, out SFlag eDCOMFlags, out string lpszKeyContainer, out string sGlobalOptionFile, out SFlag eDefaultAccessPermissionFlags, out string lpszDefaultAccessPermission, out SFlag eDefaultLaunchPermissionFlags, out string lpszDefaultLaunchPermission, out SFlag eMachineAccessPermissionFlags, out string lpszMachineAccessRestriction, out SFlag eMachineLaunchPermissionFlags, out string lpszMachineLaunchRestriction)
		{
			sGlobalOptionFile = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "GlobalOptions.xml");
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.LoadXml(File.ReadAllText(sGlobalOptionFile));
			XmlAttributeCollection options = doc.DocumentElement.Attributes;

			sECPath = options["ECPath"].Value;
			eDCOMFlags = Flag(options["DCOMFlags"]);
			lpszKeyContainer = options["KeyContainer"].Value;
			eDefaultAccessPermissionFlags = Flag(options["DefaultAccessPermissionFlags"]);
			lpszDefaultAccessPermission = options["DefaultAccessPermission"].Value;
			eDefaultLaunchPermissionFlags = Flag(options["DefaultLaunchPermissionFlags"]);
			lpszDefaultLaunchPermission = options["DefaultLaunchPermission"].Value;
			eMachineAccessPermissionFlags = Flag(options["MachineAccessPermissionFlags"]);
			lpszMachineAccessRestriction = options["MachineAccessRestriction"].Value;
			eMachineLaunchPermissionFlags = Flag(options["MachineLaunchPermissionFlags"]);
			lpszMachineLaunchRestriction = options["MachineLaunchRestriction"].Value;
		}

		private static SFlag Flag(XmlAttribute option)
		{
			return (SFlag)int.Parse(option.Value);
		}
	}
}
