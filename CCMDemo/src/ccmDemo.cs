using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ufOpcSvrCustShared;

namespace CCM_Demo
{
	/// <summary>
	/// Provides item data to the OPC server and processes OPC client write requests: every write is
	/// logged, published as the item's value and accepted.
	/// </summary>
	public class ccmDemo : System.Windows.Forms.Form
	{
		/// <summary>
		/// The designer fields are created and laid out only by InitializeComponent, which the
		/// constructor must call before using any of them.
		/// </summary>
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ListView lvItems;
		private System.Windows.Forms.ColumnHeader chItemId;
		private System.Windows.Forms.ColumnHeader chValue;
		private System.Windows.Forms.ColumnHeader chQuality;
		private System.Windows.Forms.ColumnHeader chTime;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox edItemId;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox edValue;
		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.Button btnUpdate;
		private System.Windows.Forms.Button btnRemove;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ListBox lbWrites;
		private IufOPCSvrCustMgr server;

		public ccmDemo(IufOPCSvrCustMgr server)
		{
			InitializeComponent();

			this.server = server;
			// Subscribed before the first refresh, so a client write that arrives during
			// construction still reaches OnItemWrite.
			server.OnItemWrite += new ItemWriteDelegate(OnItemWrite);
			RefreshItems();
		}
		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.lvItems = new System.Windows.Forms.ListView();
			this.chItemId = new System.Windows.Forms.ColumnHeader();
			this.chValue = new System.Windows.Forms.ColumnHeader();
			this.chQuality = new System.Windows.Forms.ColumnHeader();
			this.chTime = new System.Windows.Forms.ColumnHeader();
			this.label2 = new System.Windows.Forms.Label();
			this.edItemId = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.edValue = new System.Windows.Forms.TextBox();
			this.btnAdd = new System.Windows.Forms.Button();
			this.btnUpdate = new System.Windows.Forms.Button();
			this.btnRemove = new System.Windows.Forms.Button();
			this.label4 = new System.Windows.Forms.Label();
			this.lbWrites = new System.Windows.Forms.ListBox();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 9);
			this.label1.Name = "label1";
			this.label1.Text = "Items:";
			// 
			// lvItems
			// 
			this.lvItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.chItemId,
			this.chValue,
			this.chQuality,
			this.chTime});
			this.lvItems.FullRowSelect = true;
			this.lvItems.Location = new System.Drawing.Point(12, 25);
			this.lvItems.Name = "lvItems";
			this.lvItems.Size = new System.Drawing.Size(496, 180);
			this.lvItems.TabIndex = 0;
			this.lvItems.View = System.Windows.Forms.View.Details;
			this.chItemId.Text = "Item ID";
			this.chItemId.Width = 120;
			this.chValue.Text = "Value";
			this.chValue.Width = 80;
			this.chQuality.Text = "Quality";
			this.chQuality.Width = 160;
			this.chTime.Text = "Time";
			this.chTime.Width = 130;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(12, 217);
			this.label2.Name = "label2";
			this.label2.Text = "Item ID:";
			// 
			// edItemId
			// 
			this.edItemId.Location = new System.Drawing.Point(70, 214);
			this.edItemId.Name = "edItemId";
			this.edItemId.Size = new System.Drawing.Size(180, 20);
			this.edItemId.TabIndex = 1;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(260, 217);
			this.label3.Name = "label3";
			this.label3.Text = "Value:";
			// 
			// edValue
			// 
			this.edValue.Location = new System.Drawing.Point(300, 214);
			this.edValue.Name = "edValue";
			this.edValue.Size = new System.Drawing.Size(208, 20);
			this.edValue.TabIndex = 2;
			// 
			// btnAdd
			// 
			this.btnAdd.Location = new System.Drawing.Point(12, 244);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(75, 23);
			this.btnAdd.TabIndex = 3;
			this.btnAdd.Text = "Add";
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// btnUpdate
			// 
			this.btnUpdate.Location = new System.Drawing.Point(93, 244);
			this.btnUpdate.Name = "btnUpdate";
			this.btnUpdate.Size = new System.Drawing.Size(75, 23);
			this.btnUpdate.TabIndex = 4;
			this.btnUpdate.Text = "Update";
			this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
			// 
			// btnRemove
			// 
			this.btnRemove.Location = new System.Drawing.Point(174, 244);
			this.btnRemove.Name = "btnRemove";
			this.btnRemove.Size = new System.Drawing.Size(75, 23);
			this.btnRemove.TabIndex = 5;
			this.btnRemove.Text = "Remove";
			this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(12, 278);
			this.label4.Name = "label4";
			this.label4.Text = "Client writes:";
			// 
			// lbWrites
			// 
			this.lbWrites.Location = new System.Drawing.Point(12, 294);
			this.lbWrites.Name = "lbWrites";
			this.lbWrites.Size = new System.Drawing.Size(496, 95);
			this.lbWrites.TabIndex = 6;
			// 
			// ccmDemo
			// 
			this.AcceptButton = this.btnUpdate;
			this.ClientSize = new System.Drawing.Size(520, 400);
			this.Controls.Add(this.lbWrites);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.btnRemove);
			this.Controls.Add(this.btnUpdate);
			this.Controls.Add(this.btnAdd);
			this.Controls.Add(this.edValue);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.edItemId);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.lvItems);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "ccmDemo";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "CCM Demo";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		/// <summary>
		/// Runs one item command on the trimmed id, which is written back, then refreshes the list.
		/// An empty id is refused with a message.
		/// </summary>
		private void ItemCommand(string strCaption, Action<string> command)
		{
			try
			{
				// The trimmed id is written back, so the box shows the id the command used.
				edItemId.Text = edItemId.Text.Trim();
				if(edItemId.Text.Length == 0)
				{
					MessageBox.Show("Please, enter the 'Item ID'.", strCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				// If the command throws, RefreshItems is skipped and the catch below reports the
				// exception type and message.
				command(edItemId.Text);
				RefreshItems();
			}
			catch(Exception e)
			{
				MessageBox.Show(e.Message, e.GetType().Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void btnAdd_Click(object sender, System.EventArgs ea)
		{
			// The value box text is added as a string item with good quality, even when the box is
			// empty.
			ItemCommand("Add", itemId => server.AddItem(itemId, VarEnum.VT_BSTR, edValue.Text, QualityEnum.OPC_QUALITY_GOOD, true, true, 1000, false));
		}

		private void btnUpdate_Click(object sender, System.EventArgs ea)
		{
			// The text is always passed as a string, whatever type the item was added with.
			ItemCommand("Update", itemId => server.UpdateItem(itemId, edValue.Text));
		}

		private void btnRemove_Click(object sender, System.EventArgs ea)
		{
			ItemCommand("Remove", itemId =>
			{
				// A false return means no item had that id; the list is still refreshed
				// afterwards.
				if(!server.RemoveItem(itemId))
					MessageBox.Show("The server holds no item '" + itemId + "'.", "Remove", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			});
		}

		/// <summary>
		/// A client's write is logged and published as the item's new value; 0 accepts it.
		/// </summary>
		private int OnItemWrite(string itemId, object value)
		{
			// Concatenation turns a null value into empty text.
			lbWrites.Items.Add(DateTime.Now.ToString("HH:mm:ss") + "  " + itemId + " = " + value);
			// The value is published before the refresh, so the list shows the written value.
			server.UpdateItem(itemId, value);
			RefreshItems();
			return 0;
		}

		private void RefreshItems()
		{
			// BeginUpdate and EndUpdate hold redrawing while the list is cleared and rebuilt;
			// clearing also drops the selection.
			lvItems.BeginUpdate();
			lvItems.Items.Clear();
			foreach(string itemId in server.GetAllItems())
			{
				OpcItem item = server.GetItem(itemId);
				// Convert.ToString turns a null value into empty text, and "HH" gives the time on
				// the 24-hour clock.
				lvItems.Items.Add(new ListViewItem(new string[] { item.itemId, Convert.ToString(item.value), item.quality.ToString(), item.time.ToString("yyyy-MM-dd HH:mm:ss") }));
			}
			lvItems.EndUpdate();
		}
	}
}
