/*
 * Adapts the COM write callback to an ItemWriteDelegate. The delegate's return value becomes the
 * write result, or 0 when no delegate was given.
 */
namespace ufOpcSvrCustWrapper {
    using ufOpcSvrCustShared;
    internal class WriteProcessor : ufOPCSvrCust.IufWriteRequest {
        private ItemWriteDelegate itemDelegate;
        public WriteProcessor(ItemWriteDelegate itemDelegate) {
            this.itemDelegate = itemDelegate;
        }

        public void OnWriteRequest(string itemId, object value, ref int result) {
            if (itemDelegate != null)
                result = itemDelegate(itemId, value);
            else
                result = 0;

        }
    }
}
