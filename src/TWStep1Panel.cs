/*
 * Runs the first wizard page, where the user picks the member adapters. SetPROSet fills the
 * checked list in the order of the main window's m_AdapterObjects, so a row index is an adapter
 * index. Checking or unchecking a row adds or removes that adapter in m_MemberAdapterList. The
 * wizard reads that list to enable Next and to fill the step 3 combos.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Management.Infrastructure;

namespace Intel.Network
{
    /// <summary>
    /// Step 1 of the team wizard: the member adapters, checked among the main window's adapters.
    /// SetPROSet must be called before the list is used.
    /// </summary>
    public class TWStep1Panel : UserControl
    {
        // Member Vars
        PROSet m_PROSet;
        /// <summary>
        /// Kept in the order of checking. For example, checking row 2 and then row 0 gives [adapter
        /// 2, adapter 0].
        /// </summary>
        public List<CimInstance> m_MemberAdapterList = new List<CimInstance>();

        // Designer Vars
        private Label DescriptionLabel1;
        public CheckedListBox AdapterCheckedListBox;

        public TWStep1Panel()
        {
            InitializeComponent();

            // setup languages
            PROSet.ModifyControlLabel(DescriptionLabel1, OutputMessages.ACUTWStep1Desc);
        }

        public void SetPROSet(PROSet proset)
        {
            m_PROSet = proset;
            foreach (CimInstance adapter in m_PROSet.m_AdapterObjects)
            {
                AdapterCheckedListBox.Items.Add(adapter.CimInstanceProperties["OriginalDisplayName"].Value);
            }
        }

        private void AdapterCheckedListBox_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // ItemCheck fires before the check state changes, so NewValue, not CheckedItems, tells
            // which way the row is going.
            CimInstance adapter = m_PROSet.m_AdapterObjects[e.Index];
            if (e.NewValue == CheckState.Checked)
            {
                m_MemberAdapterList.Add(adapter);
            }
            else
            {
                m_MemberAdapterList.Remove(adapter);
            }
        }

        private void InitializeComponent()
        {
            this.DescriptionLabel1 = new Label();
            this.AdapterCheckedListBox = new CheckedListBox();
            this.SuspendLayout();
            // 
            // DescriptionLabel1
            // 
            this.DescriptionLabel1.AutoSize = true;
            this.DescriptionLabel1.Font = new Font("Intel Clear", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.DescriptionLabel1.ForeColor = SystemColors.ControlDarkDark;
            this.DescriptionLabel1.Location = new Point(10, 20);
            this.DescriptionLabel1.Name = "DescriptionLabel1";
            // 
            // AdapterCheckedListBox
            // 
            this.AdapterCheckedListBox.CheckOnClick = true;
            this.AdapterCheckedListBox.Font = new Font("Intel Clear", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.AdapterCheckedListBox.Location = new Point(20, 60);
            this.AdapterCheckedListBox.Name = "AdapterCheckedListBox";
            this.AdapterCheckedListBox.Size = new Size(533, 250);
            this.AdapterCheckedListBox.ItemCheck += new ItemCheckEventHandler(this.AdapterCheckedListBox_ItemCheck);
            // 
            // TWStep1Panel
            // 
            this.BackColor = Color.White;
            this.Controls.Add(this.DescriptionLabel1);
            this.Controls.Add(this.AdapterCheckedListBox);
            this.Name = "TWStep1Panel";
            this.Size = new Size(600, 341);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
