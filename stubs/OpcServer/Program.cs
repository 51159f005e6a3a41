// Start of the CCM demo on this machine, where the wrapper cannot create the OPC server's COM
// object: the wrapper is bound to the in-memory stand-in, then this does what CCM_Demo.CMain does.
// Each line "write ITEM VALUE" on standard input is an OPC client's write of that item.
namespace Stubs
{
    using System;
    using System.Threading;
    using System.Windows.Forms;
    using CCM_Demo;
    using ufOpcSvrCustWrapper;

    class Program
    {
        [STAThread]
        static void Main()
        {
            OpcServer server = new OpcServer();
            try
            {
                using (ufOPCSvrCustMgrWrapper apiWrapper = server.CreateWrapper())
                {
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);
                    ccmDemo frm = new ccmDemo(apiWrapper);
                    frm.Shown += delegate { new Thread(() => ReadClientWrites(server, frm)) { IsBackground = true }.Start(); };
                    Application.Run(frm);
                }
            }
            catch (Exception Xcp)
            {
                MessageBox.Show(Xcp.Message, Xcp.GetType().Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Each write is made on the window's thread; its result is printed.
        /// </summary>
        static void ReadClientWrites(OpcServer server, Form frm)
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] words = line.Split(new[] { ' ' }, 3);
                if (words.Length < 3 || words[0] != "write")
                {
                    Console.WriteLine("Lines: write ITEM VALUE");
                    continue;
                }
                try
                {
                    Console.WriteLine("write " + words[1] + ": result " + frm.Invoke(new Func<int>(() => server.ClientWrite(words[1], words[2]))));
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.GetBaseException().Message);
                }
            }
        }
    }
}
