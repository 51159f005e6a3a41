/*
 * Adapts the COM acknowledgement callback to a ConditionAckedDelegate, which the wrapper registers
 * with the server.
 */
namespace ufOpcSvrCustWrapper {
    using System;
    using ufOpcSvrCustShared;
    internal class AeCallback : ufOPCSvrCust.IufAECallback {
        private ConditionAckedDelegate conditionDelegate;
        public AeCallback(ConditionAckedDelegate conditionDelegate) {
            this.conditionDelegate = conditionDelegate;
        }
        public void OnConditionAcked(string acknowledgerId, string comment, string source, string conditionName, DateTime activeTime) {
            if (conditionDelegate == null)
                return;

            // activeTime is dropped, and the delegate gets source, condition name, acknowledger
            // and comment in that order.
            conditionDelegate(source, conditionName, acknowledgerId, comment);
        }
    }
}
