/*
 * Shows the CCM generator dialog under a named mutex, reopening it whenever it closes with No; any
 * exception is reported and ends the program.
 */
using System;
using System.Windows.Forms;

namespace ConfigWizard
{
	public class CProgram
	{
		[STAThread]
		static void Main() 
		{
			try
			{
				using(System.Threading.Mutex mut = new System.Threading.Mutex(false, CPPBridge.CUtils.GetAppMutexName()))
				{
					CfrmCCM frm = new CfrmCCM();
					CfrmFinal frmFinal = new CfrmFinal();
					// Yes and every other result reach the break; only No shows the dialog again.
					while(true)
					{
						frm.ShowDialog();
						if(frm.DialogResult == DialogResult.Yes){}
						else if(frm.DialogResult == DialogResult.No)
						{
							continue;
						}
						break;
					}
				}
			}
			catch(Exception e)
			{
				CUtils.ShowException(e);
			}
		}
	}
}
