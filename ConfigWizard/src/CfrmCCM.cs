/*
 * Generates a client control module project from templates kept under the application folder. The
 * user picks a module type (EXE or DLL), a language, a tool and a project name. Clicking generate
 * creates a folder named after the project, copies template files into it and, for some choices,
 * renders a source file from DefaultAddressSpace.xml through an XSL stylesheet. It then opens the
 * resulting project file through the shell. The radio handlers cascade: a type change resets the
 * language, a language change resets the tool, and a tool change resets the project name, which in
 * turn refreshes the read-only path box.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml.Xsl;
using System.IO;
using System.Xml.XPath;
using System.Reflection;
using System.Diagnostics;

namespace ConfigWizard
{
	public class CfrmCCM : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button btnNext;
		private System.Windows.Forms.ImageList ilAddrspace;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton rbDLL;
		private System.Windows.Forms.RadioButton rbEXE;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.RadioButton rbVB;
		private System.Windows.Forms.RadioButton rbCPP;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Button btnOpenProject;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox edProjName;
		private System.Windows.Forms.Label label6;
		private System.ComponentModel.IContainer components;
		public CfrmCCM()
		{
			// Setting an already checked button raises no CheckedChanged, so the cascade is
			// started directly here to set the enabled states, the default language and tool, and
			// a default name.
			InitializeComponent();

			rbEXE.Checked = true;
			this.Icon = ConfigWizard.Resource1.MainIcon;
			CcmTypeChanged();
		}
		public void GetSelection(out bool bDLL, out bool bCPP, out bool bVS6, out string strProject)
		{
			// bCPP is just "Visual Basic not checked", so a C# selection also reports true.
			bDLL = !this.rbEXE.Checked;
			bCPP = !this.rbVB.Checked;
			bVS6 = this.rbVS6.Checked;
			strProject = this.edProjName.Text.Trim();
		}
		/// <summary>
		/// Copies only the top-level files of strSrcDir and skips any with an .xsl extension in any
		/// letter case, so "a.XSL" is left out too. File.Copy is called without overwrite, so a
		/// file already present in strDestDir throws. strDestDir must already exist.
		/// </summary>
		private void CopyFiles(string strSrcDir, string strDestDir)
		{
			string[] astrFile = Directory.GetFiles(strSrcDir);

			foreach(string strFile in astrFile)
			{
				FileInfo oInfo = new FileInfo(strFile);
				if(!oInfo.Extension.Equals(".xsl", StringComparison.CurrentCultureIgnoreCase))
						File.Copy(strFile, strDestDir + "\\" + oInfo.Name);
			}
		}
		/// <summary>
		/// Compiles the stylesheet at strXSL, applies it to the XML file at strXML and writes the
		/// output to strDest.
		/// </summary>
		private void GenFile(string strXML, string strXSL, string strDest)
		{
			XslCompiledTransform xslt = new XslCompiledTransform();
			xslt.Load(strXSL); // Stylesheet file.
			xslt.Transform(strXML, strDest); // XML file.
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		/// <summary>
		/// btnNext carries DialogResult.Yes, so clicking it closes the dialog and ends the loop in
		/// Main. btnOpenProject is the AcceptButton, so pressing Enter starts generation.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CfrmCCM));
			this.ilAddrspace = new System.Windows.Forms.ImageList(this.components);
			this.label1 = new System.Windows.Forms.Label();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.label2 = new System.Windows.Forms.Label();
			this.btnNext = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.rbEXE = new System.Windows.Forms.RadioButton();
			this.rbDLL = new System.Windows.Forms.RadioButton();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.rbCSharp = new System.Windows.Forms.RadioButton();
			this.rbVB = new System.Windows.Forms.RadioButton();
			this.rbCPP = new System.Windows.Forms.RadioButton();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.rbVS2010Exp = new System.Windows.Forms.RadioButton();
			this.btnOpenProject = new System.Windows.Forms.Button();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.edProjName = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.edProjPath = new System.Windows.Forms.TextBox();
			this.rbVS2005 = new System.Windows.Forms.RadioButton();
			this.rbVS2003 = new System.Windows.Forms.RadioButton();
			this.rbVS6 = new System.Windows.Forms.RadioButton();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.SuspendLayout();
			// 
			// ilAddrspace
			// 
			this.ilAddrspace.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilAddrspace.ImageStream")));
			this.ilAddrspace.TransparentColor = System.Drawing.Color.Transparent;
			this.ilAddrspace.Images.SetKeyName(0, "");
			this.ilAddrspace.Images.SetKeyName(1, "");
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.label1.Location = new System.Drawing.Point(24, 24);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(496, 23);
			this.label1.TabIndex = 1;
			this.label1.Text = "Implement client control module";
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(24, 56);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(40, 40);
			this.pictureBox1.TabIndex = 2;
			this.pictureBox1.TabStop = false;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(80, 56);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(440, 40);
			this.label2.TabIndex = 3;
			this.label2.Text = "Client control module (CCM) provides data for the items specified \r\non the previo" +
    "us step. Also, CCM actually processes OPC client write requests.";
			// 
			// btnNext
			// 
			this.btnNext.DialogResult = System.Windows.Forms.DialogResult.Yes;
			this.btnNext.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnNext.Location = new System.Drawing.Point(439, 377);
			this.btnNext.Name = "btnNext";
			this.btnNext.Size = new System.Drawing.Size(104, 23);
			this.btnNext.TabIndex = 8;
			this.btnNext.Text = "Close";
			this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.rbEXE);
			this.groupBox1.Controls.Add(this.rbDLL);
			this.groupBox1.Location = new System.Drawing.Point(24, 110);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(148, 139);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "CCM type";
			// 
			// rbEXE
			// 
			this.rbEXE.AutoSize = true;
			this.rbEXE.Checked = true;
			this.rbEXE.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.rbEXE.Location = new System.Drawing.Point(17, 72);
			this.rbEXE.Name = "rbEXE";
			this.rbEXE.Size = new System.Drawing.Size(45, 17);
			this.rbEXE.TabIndex = 1;
			this.rbEXE.TabStop = true;
			this.rbEXE.Text = "EXE";
			this.rbEXE.UseVisualStyleBackColor = true;
			this.rbEXE.CheckedChanged += new System.EventHandler(this.rbTypeChanged);
			// 
			// rbDLL
			// 
			this.rbDLL.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.rbDLL.Location = new System.Drawing.Point(18, 20);
			this.rbDLL.Name = "rbDLL";
			this.rbDLL.Size = new System.Drawing.Size(124, 46);
			this.rbDLL.TabIndex = 0;
			this.rbDLL.Text = "DLL (deprecated, for compatibility only)";
			this.rbDLL.UseVisualStyleBackColor = true;
			this.rbDLL.CheckedChanged += new System.EventHandler(this.rbTypeChanged);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.rbCSharp);
			this.groupBox2.Controls.Add(this.rbVB);
			this.groupBox2.Controls.Add(this.rbCPP);
			this.groupBox2.Location = new System.Drawing.Point(178, 110);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(114, 139);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Language";
			// 
			// rbCSharp
			// 
			this.rbCSharp.AutoSize = true;
			this.rbCSharp.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.rbCSharp.Location = new System.Drawing.Point(17, 72);
			this.rbCSharp.Name = "rbCSharp";
			this.rbCSharp.Size = new System.Drawing.Size(38, 17);
			this.rbCSharp.TabIndex = 2;
			this.rbCSharp.Text = "C#";
			this.rbCSharp.UseVisualStyleBackColor = true;
			this.rbCSharp.CheckedChanged += new System.EventHandler(this.rbLanguageChanged);
			// 
			// rbVB
			// 
			this.rbVB.AutoSize = true;
			this.rbVB.Checked = true;
			this.rbVB.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.rbVB.Location = new System.Drawing.Point(17, 47);
			this.rbVB.Name = "rbVB";
			this.rbVB.Size = new System.Drawing.Size(81, 17);
			this.rbVB.TabIndex = 1;
			this.rbVB.TabStop = true;
			this.rbVB.Text = "Visual Basic";
			this.rbVB.UseVisualStyleBackColor = true;
			this.rbVB.CheckedChanged += new System.EventHandler(this.rbLanguageChanged);
			// 
			// rbCPP
			// 
			this.rbCPP.AutoSize = true;
			this.rbCPP.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.rbCPP.Location = new System.Drawing.Point(18, 20);
			this.rbCPP.Name = "rbCPP";
			this.rbCPP.Size = new System.Drawing.Size(43, 17);
			this.rbCPP.TabIndex = 0;
			this.rbCPP.Text = "C++";
			this.rbCPP.UseVisualStyleBackColor = true;
			this.rbCPP.CheckedChanged += new System.EventHandler(this.rbLanguageChanged);
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.rbVS2010Exp);
			this.groupBox3.Controls.Add(this.rbVS2005);
			this.groupBox3.Controls.Add(this.rbVS6);
			this.groupBox3.Controls.Add(this.rbVS2003);
			this.groupBox3.Location = new System.Drawing.Point(298, 110);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(245, 139);
			this.groupBox3.TabIndex = 2;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Tool";
			// 
			// rbVS2010Exp
			// 
			this.rbVS2010Exp.Location = new System.Drawing.Point(21, 92);
			this.rbVS2010Exp.Name = "rbVS2010Exp";
			this.rbVS2010Exp.Size = new System.Drawing.Size(201, 41);
			this.rbVS2010Exp.TabIndex = 3;
			this.rbVS2010Exp.TabStop = true;
			this.rbVS2010Exp.Text = "Ms Visual Studio 2013/2015/2017 Express or Full";
			this.rbVS2010Exp.UseVisualStyleBackColor = true;
			this.rbVS2010Exp.CheckedChanged += new System.EventHandler(this.rbToolChanged);
			// 
			// btnOpenProject
			// 
			this.btnOpenProject.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnOpenProject.Location = new System.Drawing.Point(166, 377);
			this.btnOpenProject.Name = "btnOpenProject";
			this.btnOpenProject.Size = new System.Drawing.Size(265, 23);
			this.btnOpenProject.TabIndex = 5;
			this.btnOpenProject.Text = "Generate and open the project";
			this.btnOpenProject.UseVisualStyleBackColor = true;
			this.btnOpenProject.Click += new System.EventHandler(this.btnOpenProject_Click);
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(21, 324);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(522, 26);
			this.label4.TabIndex = 19;
			this.label4.Text = "The generated project can be changed any time. When DLL selected the OPC server m" +
    "ust be stopped to change CCM. EXE can be changed without stopping.";
			this.label4.Click += new System.EventHandler(this.label4_Click);
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(24, 268);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(72, 13);
			this.label5.TabIndex = 20;
			this.label5.Text = "Project name:";
			// 
			// edProjName
			// 
			this.edProjName.Location = new System.Drawing.Point(113, 265);
			this.edProjName.Name = "edProjName";
			this.edProjName.Size = new System.Drawing.Size(430, 20);
			this.edProjName.TabIndex = 3;
			this.edProjName.TextChanged += new System.EventHandler(this.edProjName_TextChanged);
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(24, 291);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(83, 13);
			this.label6.TabIndex = 21;
			this.label6.Text = "Project file path:";
			// 
			// edProjPath
			// 
			this.edProjPath.Location = new System.Drawing.Point(113, 288);
			this.edProjPath.Name = "edProjPath";
			this.edProjPath.ReadOnly = true;
			this.edProjPath.Size = new System.Drawing.Size(430, 20);
			this.edProjPath.TabIndex = 4;
			// 
			// rbVS2005
			// 
			this.rbVS2005.AutoSize = true;
			this.rbVS2005.Location = new System.Drawing.Point(21, 68);
			this.rbVS2005.Name = "rbVS2005";
			this.rbVS2005.Size = new System.Drawing.Size(130, 17);
			this.rbVS2005.TabIndex = 0;
			this.rbVS2005.TabStop = true;
			this.rbVS2005.Text = "Ms Visual Studio 2005";
			this.rbVS2005.UseVisualStyleBackColor = true;
			this.rbVS2005.CheckedChanged += new System.EventHandler(this.rbToolChanged);
			// 
			// rbVS2003
			// 
			this.rbVS2003.AutoSize = true;
			this.rbVS2003.Location = new System.Drawing.Point(21, 44);
			this.rbVS2003.Name = "rbVS2003";
			this.rbVS2003.Size = new System.Drawing.Size(130, 17);
			this.rbVS2003.TabIndex = 1;
			this.rbVS2003.TabStop = true;
			this.rbVS2003.Text = "Ms Visual Studio 2003";
			this.rbVS2003.UseVisualStyleBackColor = true;
			this.rbVS2003.CheckedChanged += new System.EventHandler(this.rbToolChanged);
			// 
			// rbVS6
			// 
			this.rbVS6.AutoSize = true;
			this.rbVS6.Location = new System.Drawing.Point(21, 20);
			this.rbVS6.Name = "rbVS6";
			this.rbVS6.Size = new System.Drawing.Size(112, 17);
			this.rbVS6.TabIndex = 2;
			this.rbVS6.TabStop = true;
			this.rbVS6.Text = "Ms Visual Studio 6";
			this.rbVS6.UseVisualStyleBackColor = true;
			this.rbVS6.CheckedChanged += new System.EventHandler(this.rbToolChanged);
			// 
			// CfrmCCM
			// 
			this.AcceptButton = this.btnOpenProject;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(565, 420);
			this.Controls.Add(this.edProjPath);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.edProjName);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.btnOpenProject);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.btnNext);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CfrmCCM";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "evveZo CCM (Client Control Module) Generator";
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		private void btnOpenProject_Click(object sender, System.EventArgs ea)
		{
			try
			{
				// Writing the trimmed text back raises edProjName_TextChanged, so the path box
				// matches the name that is used.
				edProjName.Text = edProjName.Text.Trim();
				if(edProjName.Text.Length == 0)
				{
					MessageBox.Show("Please, enter the 'Project name'.", "Generate", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				string strPath = System.IO.Path.Combine(Application.StartupPath, edProjName.Text);
				// Retry checks again, so the user can move or delete the folder while the prompt
				// is open. Cancel leaves without creating anything.
				while(Directory.Exists(strPath))
				{
					DialogResult dlgRes = MessageBox.Show("Project with the same name already exists.\n\nMove or delete it and try again or enter another project name.", "Generate", MessageBoxButtons.RetryCancel, MessageBoxIcon.Error);
					if(dlgRes == DialogResult.Retry){}
					else
						return;
				}
				// The folder must exist before any CopyFiles call. Any exception after this point
				// leaves it in place, so generating again with the same name reaches the prompt
				// above.
				Directory.CreateDirectory(strPath);
				
				string strProject;
				// EXE accepts Visual Basic, C# or C++. DLL accepts only C++. Each Generate method
				// returns the project file name relative to the new folder.
				if(rbEXE.Checked)
				{
					if(rbVB.Checked)
					{
						strProject = GenerateExeVb();
					}
					else if(rbCSharp.Checked)
					{
						strProject = GenerateExeCs();
					}
					else if(rbCPP.Checked)
					{
						strProject = GenerateExeCpp();
					}
					else
						throw new Exception("Selected language isn't supported.");
				}
				else if(rbDLL.Checked)
				{
                    if (rbCPP.Checked)
                        strProject = GenerateDllCpp();
                    else
                        throw new Exception("Selected language isn't supported.");
				}
				else 
					throw new Exception("Selected type isn't supported.");

			#region Try to launch project
				// This has its own catch, so a failed launch keeps the generated files and shows
				// only a hint.
				try
				{
					Process process1 = new System.Diagnostics.Process();
					System.Diagnostics.ProcessStartInfo processInfo =
						new System.Diagnostics.ProcessStartInfo(Application.StartupPath
						+ "\\"
						+ edProjName.Text
						+ "\\"
						+ strProject);
					// With the shell, the project file opens in whatever application is registered
					// for its extension, such as .vcproj or .vbp.
					processInfo.UseShellExecute = true;
					process1.StartInfo = processInfo;
					process1.Start();
					// Releases the handle to the started program, which keeps running.
					process1.Dispose();
				}
				catch(Exception e)
				{
					MessageBox.Show("Probably you have not installed the tool you selected.\n\n" + CUtils.GetMessage(e)
						, "Generate", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			#endregion
			}
			catch(Exception e)
			{
				// Errors from validation, copying or the XSL transform land here.
				MessageBox.Show(CUtils.GetMessage(e), "Exception...", 
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

        /// <summary>
        /// Copies the shared DLL files and renders CufCCM.cpp first, then adds the files for the
        /// chosen tool. VS2003 and VS2005 return the same project name from different template
        /// folders. The 2013+ entry is disabled for DLL, so the else throws only if no other tool
        /// is checked.
        /// </summary>
        private string GenerateDllCpp()
        {
            #region Copy common files

            CopyFiles(Application.StartupPath + "\\Template\\DLL_Common"
                , Application.StartupPath + "\\" + edProjName.Text);
            GenFile(Application.StartupPath + "\\DefaultAddressSpace.xml"
                , Application.StartupPath + "\\Template\\DLL_Common\\CufCCM.cpp.xsl"
                , Application.StartupPath + "\\" + edProjName.Text + "\\CufCCM.cpp");
            #endregion
            string strProject;
            if (rbVS6.Checked)
            {
                #region Copy VC6 files
                CopyFiles(Application.StartupPath + "\\Template\\CCM_DLL_VC6"
                    , Application.StartupPath + "\\" + edProjName.Text);
                #endregion
                strProject = "VC6_DLL.dsw";
            }
            else if (rbVS2003.Checked)
            {

                #region Copy VC2003 files
                CopyFiles(Application.StartupPath + "\\Template\\CCM_DLL"
                    , Application.StartupPath + "\\" + edProjName.Text);
                #endregion
                strProject = "DLLSample.vcproj";
            }
            else if (rbVS2005.Checked)
            {
                #region Copy VC2005 files
                CopyFiles(Application.StartupPath + "\\Template\\CCM_DLL_VC2005"
                    , Application.StartupPath + "\\" + edProjName.Text);
                #endregion
                strProject = "DLLSample.vcproj";
            }
            else
            {
                throw new Exception("Selected tool isn't supported.");

            }
            return strProject;
        }

        /// <summary>
        /// The VS6, 2003 and 2005 branches copy tool files first, then fall through to the shared
        /// files and the generated CufCCM.cpp. The 2013+ branch returns early, so only
        /// CCM_EXE_VC2010EX is copied and no file is rendered.
        /// </summary>
        private string GenerateExeCpp()
        {
            string strProject;
            if (rbVS6.Checked)
            {
                #region Copy VC6 files
                CopyFiles(Application.StartupPath + "\\Template\\CCM_EXE_VC6"
                    , Application.StartupPath + "\\" + edProjName.Text);
                #endregion
                strProject = "SampleCCM_EXE_VC6.dsw";
            }
            else if (rbVS2003.Checked)
            {
                #region Copy VC2003 files
                CopyFiles(Application.StartupPath + "\\Template\\CCM_EXE_VC"
                    , Application.StartupPath + "\\" + edProjName.Text);
                #endregion
                strProject = "SampleCOMClient_VC.vcproj";
            }
            else if (rbVS2005.Checked)
            {
                #region Copy VC2005 files
                CopyFiles(Application.StartupPath + "\\Template\\CCM_EXE_VC2005"
                    , Application.StartupPath + "\\" + edProjName.Text);
                #endregion
                strProject = "SampleCOMClient_VC.vcproj";
            }
            else if (rbVS2010Exp.Checked)
            {
                #region Copy VC2010Exp files
                CopyFiles(Application.StartupPath + "\\Template\\CCM_EXE_VC2010EX"
                    , Application.StartupPath + "\\" + edProjName.Text);
                #endregion
                return "CCM.vcxproj";
            }
            else
            {
                throw new Exception("Selected tool isn't supported.");
            }

            #region Copy common files

            CopyFiles(Application.StartupPath + "\\Template\\EXE_VC_Common"
                , Application.StartupPath + "\\" + edProjName.Text);
            GenFile(Application.StartupPath + "\\DefaultAddressSpace.xml"
                , Application.StartupPath + "\\Template\\EXE_VC_Common\\CufCCM.cpp.xsl"
                , Application.StartupPath + "\\" + edProjName.Text + "\\CufCCM.cpp");
            #endregion

            return strProject;
        }

        /// <summary>
        /// There is no VS6 branch, so VS6 with C# throws. For 2003 and 2005 the stylesheet is read
        /// from the template folder, since CopyFiles does not copy .xsl files into the project.
        /// </summary>
        string GenerateExeCs()
        {
            string strProject;
            if (rbVS2003.Checked)// 2003
            {
                #region Copy VS2003 files
                CopyFiles(Application.StartupPath + "\\Template\\CCM_EXE_CS"
                    , Application.StartupPath + "\\" + edProjName.Text);
                GenFile(Application.StartupPath + "\\DefaultAddressSpace.xml"
                    , Application.StartupPath + "\\Template\\CCM_EXE_CS\\ufCCM.cs.xsl"
                    , Application.StartupPath + "\\" + edProjName.Text + "\\ufCCM.cs");
                #endregion
                strProject = "CS_CCM.csproj";
            }
            else if (rbVS2005.Checked)// 2005
            {
                #region Copy VS2005 files
                CopyFiles(Application.StartupPath + "\\Template\\CCM_EXE_CS2005"
                    , Application.StartupPath + "\\" + edProjName.Text);
                GenFile(Application.StartupPath + "\\DefaultAddressSpace.xml"
                    , Application.StartupPath + "\\Template\\CCM_EXE_CS2005\\ufCCM.cs.xsl"
                    , Application.StartupPath + "\\" + edProjName.Text + "\\ufCCM.cs");
                #endregion
                strProject = "CS_CCM.csproj";
            }
            else if (rbVS2010Exp.Checked)
            {
                #region Copy VS2010Exp files
                CopyFiles(Application.StartupPath + "\\Template\\CCM_EXE_CS2010EX"
                    , Application.StartupPath + "\\" + edProjName.Text);
                #endregion
                strProject = "CCM.csproj";
            }
            else
            {
                throw new Exception("Selected tool isn't supported.");
            }
            return strProject;
        }

		/// <summary>
		/// VS6 yields a .vbp file, while 2003 and 2005 yield Project1.vbproj. The 2013+ branch only
		/// copies files. Path.Combine builds the same paths as the concatenation used in the other
		/// branches.
		/// </summary>
		string GenerateExeVb()
		{
			string strProject;
			if (rbVS6.Checked)
			{
                #region Copy VS6 files
                CopyFiles(Application.StartupPath + "\\Template\\CCM_EXE_VB6"
					, Application.StartupPath + "\\" + edProjName.Text);
				GenFile(Application.StartupPath + "\\DefaultAddressSpace.xml"
					, Application.StartupPath + "\\Template\\CCM_EXE_VB6\\CufCCM.cls.xsl"
					, Application.StartupPath + "\\" + edProjName.Text + "\\CufCCM.cls");
				#endregion
				strProject = "Project1.vbp";
			}
			else if (rbVS2003.Checked)// 2003
			{
                #region Copy VS2003 files
                CopyFiles(Application.StartupPath + "\\Template\\CCM_EXE_VB"
					, Application.StartupPath + "\\" + edProjName.Text);
				GenFile(Application.StartupPath + "\\DefaultAddressSpace.xml"
					, Application.StartupPath + "\\Template\\CCM_EXE_VB\\CufCCM.vb.xsl"
					, Application.StartupPath + "\\" + edProjName.Text + "\\CufCCM.vb");
				#endregion
				strProject = "Project1.vbproj";
			}
			else if (rbVS2005.Checked)// 2005
			{
                #region Copy VS2005 files
                CopyFiles(Application.StartupPath + "\\Template\\CCM_EXE_VB2005"
					, Application.StartupPath + "\\" + edProjName.Text);
				GenFile(Application.StartupPath + "\\DefaultAddressSpace.xml"
					, Application.StartupPath + "\\Template\\CCM_EXE_VB2005\\CufCCM.vb.xsl"
					, Application.StartupPath + "\\" + edProjName.Text + "\\CufCCM.vb");
				#endregion
				strProject = "Project1.vbproj";
			}
			else if (rbVS2010Exp.Checked)
			{
                #region Copy VS2010Exp files
                CopyFiles(Path.Combine(Application.StartupPath, "Template\\CCM_EXE_VB2010EX")
					, Path.Combine(Application.StartupPath, edProjName.Text));
				#endregion
				strProject = "CCM.vbproj";
			}
			else
			{
				throw new Exception("Selected tool isn't supported.");
			}
			return strProject;
		}
		private void btShowReadme_Click(object sender, System.EventArgs ea)
		{
			try
			{
				// Show is modeless, so this dialog stays usable while the manual is open.
				new CfrmCCMShortManual().Show();
			}
			catch(Exception e)
			{
				MessageBox.Show(CUtils.GetMessage(e), "Exception...", 
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Switching between EXE and DLL raises CheckedChanged on both buttons, so the cascade runs
		/// twice. The second pass reaches the same state.
		/// </summary>
		private void rbTypeChanged(object sender, System.EventArgs e)
		{
			try
			{
				CcmTypeChanged();
			}
			catch(Exception excp)
			{
				CUtils.ShowException(excp);
			}
		}
		/// <summary>
		/// DLL allows only C++ and selects it. EXE enables all three languages and selects Visual
		/// Basic. If the chosen language was already checked, no CheckedChanged fires, so the
		/// direct call below keeps the tool and name in step.
		/// </summary>
		private void CcmTypeChanged()
		{
			if (rbDLL.Checked)
			{
				this.rbCPP.Enabled = true;
				this.rbVB.Enabled = false;
				this.rbCSharp.Enabled = false;
				this.rbCPP.Checked = true;
			}
			else if (rbEXE.Checked)
			{
				this.rbCPP.Enabled = true;
				this.rbVB.Enabled = true;
				this.rbCSharp.Enabled = true;
				this.rbVB.Checked = true;
			}
			CcmLanguageChanged();
		}

		void rbLanguageChanged(object sender, System.EventArgs e)
		{
			try
			{
				CcmLanguageChanged();
			}
			catch(Exception excp)
			{
				CUtils.ShowException(excp);
			}
		}
		/// <summary>
		/// DLL with C++ enables VS6, 2003 and 2005 and selects 2005. For EXE in any language, only
		/// the 2013/2015/2017 entry is enabled and checked, so EXE plus Visual Basic leads
		/// GenerateExeVb to return CCM.vbproj.
		/// </summary>
		private void CcmLanguageChanged()
		{
			if (rbDLL.Checked)
			{
				if (rbCPP.Checked)
				{
					this.rbVS2005.Enabled = true;
					this.rbVS2003.Enabled = true;
					this.rbVS6.Enabled = true;
					this.rbVS2010Exp.Enabled = false;
				}
				else
				{
					this.rbVS2005.Enabled = false;
					this.rbVS2003.Enabled = false;
					this.rbVS6.Enabled = false;
					this.rbVS2010Exp.Enabled = false;
				}
				this.rbVS2005.Checked = true;
			}
			else
			{
				this.rbVS2005.Enabled = false;
				this.rbVS2003.Enabled = false;
				this.rbVS6.Enabled = false;
				this.rbVS2010Exp.Enabled = true;
				this.rbVS2010Exp.Checked = true;
			}
			// The call runs even when checking the tool above raised no event, so a reset always
			// ends with a new default name.
			CcmToolChanged();
		}

		void rbToolChanged(object sender, System.EventArgs e)
		{
			try
			{
				CcmToolChanged();
			}
			catch(Exception excp)
			{
				CUtils.ShowException(excp);
			}
		}
		/// <summary>
		/// Every type, language or tool change overwrites any name the user typed. "HH" is the
		/// 24-hour clock, so 09:05 and 21:05 on the same day give different names.
		/// </summary>
		void CcmToolChanged()
		{
			this.edProjName.Text = "CCM_" + DateTime.Now.ToString("yyyyMMdd-HHmm");
		}

		private void edProjName_TextChanged(object sender, System.EventArgs e)
		{
			// Shows the untrimmed text. Path.Combine returns a rooted name such as "C:\p"
			// unchanged.
			this.edProjPath.Text = Path.Combine(Application.StartupPath, edProjName.Text);
		}

		/// <summary>
		/// Closing comes from the button's DialogResult, not from this handler.
		/// </summary>
		private void btnNext_Click(object sender, System.EventArgs e)
		{

		}
		private RadioButton rbCSharp;
		private RadioButton rbVS2003;
		private RadioButton rbVS2005;
		private RadioButton rbVS6;
		private RadioButton rbVS2010Exp;
		private TextBox edProjPath;

		private void label4_Click(object sender, EventArgs e)
		{

		}
	}
}
