namespace CPPBridge
{
	/// <summary>
	/// A combo box entry: the text it shows and the value it stands for.
	/// </summary>
	public class CComboBoxItem
	{
		public readonly string strText;
		public readonly int nValue;

		public CComboBoxItem(string strText, int nValue)
		{
			this.strText = strText;
			this.nValue = nValue;
		}

		public override string ToString()
		{
			return strText;
		}
	}
}
