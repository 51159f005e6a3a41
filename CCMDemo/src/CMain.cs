/*
 * Creates the wrapper, hands it to the main form, runs the message loop until that form closes,
 * then disposes the wrapper; exceptions reaching here appear in an error box.
 */
using System;
using System.Windows.Forms;

namespace CCM_Demo
{
    class CMain
    {
        [STAThread]
        static void Main(string[] args)
        {
            try
            {
                using (ufOpcSvrCustWrapper.ufOPCSvrCustMgrWrapper apiWrapper = new ufOpcSvrCustWrapper.ufOPCSvrCustMgrWrapper())
                {
                    Application.EnableVisualStyles();
                    // Must run before any window is created, so it precedes constructing the form.
                    Application.SetCompatibleTextRenderingDefault(false);
                    Application.Run(new ccmDemo(apiWrapper));
                }
            }
            catch (Exception Xcp)
            {
                MessageBox.Show(Xcp.Message, Xcp.GetType().Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
