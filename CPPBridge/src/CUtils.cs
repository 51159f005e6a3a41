using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Xml;

namespace CPPBridge
{
	public class CUtils
	{
		// The VARTYPEs that an item may have.
		private static readonly VarEnum[] aeSupportedTypes = { VarEnum.VT_BOOL, VarEnum.VT_I1, VarEnum.VT_UI1, VarEnum.VT_I2, VarEnum.VT_UI2, VarEnum.VT_I4,
		                                                       VarEnum.VT_UI4, VarEnum.VT_R4, VarEnum.VT_R8, VarEnum.VT_CY, VarEnum.VT_DATE, VarEnum.VT_BSTR };

		public static string GetAppMutexName()
		{
			return "CCM_ConfigWizard";
		}

		/// <summary>
		/// Adds each supported VARTYPE as a boxed int.
		/// </summary>
		public static void GetSupportedTypes(List<object> lstTypes)
		{
			foreach(VarEnum eType in aeSupportedTypes)
				lstTypes.Add((int)eType);
		}

		public static string ConvertVarTypeToString(int nType)
		{
			return ((VarEnum)nType).ToString();
		}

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
