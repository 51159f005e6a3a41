/*
 * Plain data holder for one item's id, value, quality and timestamp.
 */
using System;

namespace ufOpcSvrCustShared
{
    public class OpcItem
    {
        public string itemId;
        public object value;
        public QualityEnum quality;
        public DateTime time;
    }
}
