namespace ConfigWizard
{
	/// <summary>
	/// Adds no members or behavior of its own to Form.
	/// </summary>
	public class CfrmCCMShortManual : System.Windows.Forms.Form
	{
	}
}
