/*
 * Plain data holders for a condition's state and for attribute definitions registered per uint
 * category.
 */
using System;
using System.Runtime.InteropServices;

namespace ufOpcSvrCustShared
{
	public class OpcCondition
	{
		public string source;
		public string conditionName;
		public uint category;
		public bool active;
		public bool enabled;
		public bool acked;
        public string definition;
		public uint severity;
		public string description;
        public QualityEnum quality;
        public DateTime lastAckTime;
		public DateTime lastActive;
		public DateTime lastInactive;
		public string acknowledgerId;
		public string comment;
        /// <summary>
        /// The array is untyped, so its element types are not checked against any
        /// OpcConditionAttributeDef.varType.
        /// </summary>
        public object[] attrValues;
	}

    public class OpcConditionAttributeDef
    {
        public uint id;
        public string description;
        public VarEnum varType;
    }
}
