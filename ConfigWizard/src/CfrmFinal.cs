namespace ConfigWizard
{
	/// <summary>
	/// Adds no members or behavior of its own to Form.
	/// </summary>
	public class CfrmFinal : System.Windows.Forms.Form
	{
	}
}
