/*
 * Shows and edits a team's connection monitoring settings as a WinForms panel: an on/off choice, a
 * probe interval and lists of target IPs. The constructor localizes the labels and shrinks the
 * button font until its text fits. SetTeamSettings must be called before any handler runs, since
 * every handler reads m_TeamSettings. Combo and interval changes are recorded in the shared
 * TeamSettings through UpdateModifiedSettingList. The button opens a ModifyTargetIPs dialog filled
 * from the ConnMonClients and ConnMonClientsDisabled settings.
 */
namespace Intel.Network
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;

    public class TeamSettingConnectionMonitoring : UserControl
    {
        private TeamSettings m_TeamSettings;
        /// <summary>
        /// Last value handled, as text: either a combo item such as "Enabled" or an interval such
        /// as "30". The combo and numeric handlers both compare against it and return early on a
        /// match.
        /// </summary>
        private string m_strValueSelected;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel CMPanel;
        private System.Windows.Forms.Label CMTargetIPAddresses;
        private System.Windows.Forms.Label CMProbeIntervelLabel;
        private System.Windows.Forms.Label CMCurrentValueLabel;
        public System.Windows.Forms.ComboBox CMCombobox;
        public System.Windows.Forms.NumericUpDown CMNumericUpDown;
        public System.Windows.Forms.ListBox CMListbox;
        public System.Windows.Forms.Button CMModifyTargetIPsButton;

        public TeamSettingConnectionMonitoring()
        {
            this.InitializeComponent();

            PROSet.ModifyControlLabel(this.CMCurrentValueLabel, OutputMessages.ACUCurrentValueLabel);
            PROSet.ModifyControlLabel(this.CMProbeIntervelLabel, OutputMessages.ACUProbeIntervalLabel);
            PROSet.ModifyControlLabel(this.CMTargetIPAddresses, OutputMessages.ACUTargetIPAddressLabel);
            PROSet.SetControlText(this.CMModifyTargetIPsButton, OutputMessages.ACUModifyTargetIPsText);

            // A localized label that wraps past one 20-pixel line pushes the list box down, and
            // the list shrinks so it still ends 5 pixels above the button. For example, label
            // bottom 154 gives list top 159 and, with button top 263, height 263 - 159 - 5 = 99.
            if (this.CMTargetIPAddresses.Height > 20)
            {
                this.CMListbox.Top = this.CMTargetIPAddresses.Bottom + 5;
                this.CMListbox.Height = this.CMModifyTargetIPsButton.Top - this.CMListbox.Top - 5;
            }

            System.Drawing.Font myFont = new System.Drawing.Font("Intel Clear", 9.749999f);
            System.Drawing.Size textSize = TextRenderer.MeasureText(this.CMModifyTargetIPsButton.Text, myFont);
            // Each pass lowers the font by 0.75 point until the measured text is narrower than the
            // button less an 8-pixel margin; at width 145 the text must measure under 137.
            while (textSize.Width >= (this.CMModifyTargetIPsButton.Width - 8))
            {
                float fontSize = this.CMModifyTargetIPsButton.Font.Size - 0.75f;
                // The replaced font is the button's own, from InitializeComponent or an earlier pass.
                System.Drawing.Font replacedFont = this.CMModifyTargetIPsButton.Font;
                PROSet.SetControlFont(this.CMModifyTargetIPsButton, new System.Drawing.Font("Intel Clear", fontSize));
                // Old fonts are disposed on every pass so only the newest pair stays alive, and
                // the last measuring font is disposed after the loop.
                replacedFont.Dispose();
                myFont.Dispose();
                myFont = new System.Drawing.Font("Intel Clear", fontSize);
                textSize = TextRenderer.MeasureText(this.CMModifyTargetIPsButton.Text, myFont);
            }
            myFont.Dispose();
        }

        public void SetTeamSettings(TeamSettings teamSettings)
        {
            this.m_TeamSettings = teamSettings;
        }

        private void CMCombobox_SelectedIndexChanged(object sender, EventArgs e)
        {
            var selectedItem = this.CMCombobox.SelectedItem.ToString();
            if (this.m_strValueSelected != null)
            {
                if (this.m_strValueSelected.Equals(selectedItem))
                {
                    return;
                }
            }

            // Any new choice, including "Disabled", enables these three controls;
            // ConnectionMonitoringDependency then runs after every such change.
            PROSet.SetControlEnabled(this.CMNumericUpDown, true);
            PROSet.SetControlEnabled(this.CMListbox, true);
            PROSet.SetControlEnabled(this.CMModifyTargetIPsButton, true);

            this.m_strValueSelected = selectedItem;

            var teamSetting = this.m_TeamSettings.m_SelectedTeamSetting;
            var descriptionMap = (string[])teamSetting.CimInstanceProperties["DescriptionMap"].Value;
            var possibleValues = (long[])teamSetting.CimInstanceProperties["PossibleValues"].Value;

            // DescriptionMap and PossibleValues are parallel arrays, so the text that matches
            // gives the value at the same index. With {"Disabled","Enabled"} and {0,1}, choosing
            // "Enabled" records 1. If no text matches, nothing is recorded.
            for (int i = 0; i < possibleValues.Count(); i++)
            {
                if (descriptionMap[i].Equals(selectedItem))
                {
                    this.m_TeamSettings.UpdateModifiedSettingList("RegistryValue", possibleValues[i], teamSetting);
                    break;
                }
            }

            this.m_TeamSettings.ConnectionMonitoringDependency();
        }

        private void CMModifyTargetIPsButton_Click(object sender, System.EventArgs e)
        {
            ModifyTargetIPs MTIPs = new ModifyTargetIPs(this);
            MTIPs.SetTeamSettings(this.m_TeamSettings);

            // Indexing Items[i] assumes the list view is empty here, so the i-th added IP lands at
            // index i and can be checked.
            string[] EnabledTargetIPList = (string[])Array.Find(this.m_TeamSettings.m_TeamSettings, setting => setting.CimInstanceProperties["RegistryKeyword"].Value.ToString().Equals("ConnMonClients")).CimInstanceProperties["RegistryValue"].Value;
            for (int i = 0; i < EnabledTargetIPList.Length; i++)
            {
                PROSet.CheckListViewAddItems(MTIPs.TargetIPAddressCheckListView, new System.Windows.Forms.ListViewItem(new string[] { "", EnabledTargetIPList[i], "" }));
                MTIPs.TargetIPAddressCheckListView.Items[i].Checked = true;
            }

            // Disabled IPs are added after the enabled ones and stay unchecked.
            string[] DisabledTargetIPList = (string[])Array.Find(this.m_TeamSettings.m_TeamSettings, setting => setting.CimInstanceProperties["RegistryKeyword"].Value.ToString().Equals("ConnMonClientsDisabled")).CimInstanceProperties["RegistryValue"].Value;

            foreach (string IP in DisabledTargetIPList)
            {
                PROSet.CheckListViewAddItems(MTIPs.TargetIPAddressCheckListView, new System.Windows.Forms.ListViewItem(new string[] { "", IP, "" }));
            }

            MTIPs.IPTextbox.Text = "";

            MTIPs.TargetIPAddressCheckListView.RemoveMessage = OutputMessages.ACUTargetIPRemoveMsg;
            MTIPs.TargetIPAddressCheckListView.RemoveCaption = OutputMessages.ACUTargetIPCaption;

            // ShowDialog blocks until the dialog closes, and the dialog is disposed right after.
            MTIPs.ShowDialog();
            MTIPs.Dispose();
        }

        private void CMNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (this.m_strValueSelected != null)
            {
                if (this.m_strValueSelected.Equals(this.CMNumericUpDown.Value.ToString()))
                {
                    return;
                }
            }

            this.m_strValueSelected = this.CMNumericUpDown.Value.ToString();

            // The interval goes to the setting keyed ConnMonInterval, found in the full list. The
            // combo handler uses the selected setting instead.
            var intervalSetting = Array.Find(this.m_TeamSettings.m_TeamSettings, setting => setting.CimInstanceProperties["RegistryKeyword"].Value.ToString().Equals("ConnMonInterval"));
            this.m_TeamSettings.UpdateModifiedSettingList("RegistryValue", this.CMNumericUpDown.Value, intervalSetting);
        }

        /// <summary>
        /// Only records the current value as text, without touching the settings, so a later
        /// ValueChanged carrying the same value returns early.
        /// </summary>
        private void CMNumericUpDown_KeyUp(object sender, KeyEventArgs e)
        {
            if (this.m_strValueSelected != null && this.m_strValueSelected.Equals(this.CMNumericUpDown.Value.ToString()))
            {
                return;
            }
            this.m_strValueSelected = this.CMNumericUpDown.Value.ToString();
        }

        private void CMModifyTargetIPsButton_MouseEnter(object sender, EventArgs e)
        {
            // The cursor is set on the whole user control while the pointer is over the button,
            // and MouseLeave restores it.
            this.Cursor = Cursors.Hand;
        }

        private void CMModifyTargetIPsButton_MouseLeave(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Default;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The button width of 145 and the label heights of 20 set here are the figures the
        /// constructor's fitting and wrapping checks compare against.
        /// </summary>
        private void InitializeComponent()
        {
            this.CMPanel = new System.Windows.Forms.Panel();
            this.CMModifyTargetIPsButton = new System.Windows.Forms.Button();
            this.CMTargetIPAddresses = new System.Windows.Forms.Label();
            this.CMListbox = new System.Windows.Forms.ListBox();
            this.CMProbeIntervelLabel = new System.Windows.Forms.Label();
            this.CMCombobox = new System.Windows.Forms.ComboBox();
            this.CMCurrentValueLabel = new System.Windows.Forms.Label();
            this.CMNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.CMPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CMNumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // CMPanel
            // 
            this.CMPanel.Controls.Add(this.CMModifyTargetIPsButton);
            this.CMPanel.Controls.Add(this.CMTargetIPAddresses);
            this.CMPanel.Controls.Add(this.CMListbox);
            this.CMPanel.Controls.Add(this.CMProbeIntervelLabel);
            this.CMPanel.Controls.Add(this.CMCombobox);
            this.CMPanel.Controls.Add(this.CMCurrentValueLabel);
            this.CMPanel.Controls.Add(this.CMNumericUpDown);
            this.CMPanel.Location = new System.Drawing.Point(0, 0);
            this.CMPanel.Name = "CMPanel";
            this.CMPanel.Size = new System.Drawing.Size(155, 297);
            this.CMPanel.TabIndex = 6;
            // 
            // CMModifyTargetIPsButton
            // 
            this.CMModifyTargetIPsButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.CMModifyTargetIPsButton.Font = new System.Drawing.Font("Intel Clear", 9.749999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CMModifyTargetIPsButton.Location = new System.Drawing.Point(7, 263);
            this.CMModifyTargetIPsButton.Name = "CMModifyTargetIPsButton";
            this.CMModifyTargetIPsButton.Size = new System.Drawing.Size(145, 31);
            this.CMModifyTargetIPsButton.TabIndex = 43;
            this.CMModifyTargetIPsButton.Text = "Modify Target IPs";
            this.CMModifyTargetIPsButton.UseVisualStyleBackColor = true;
            this.CMModifyTargetIPsButton.Click += new System.EventHandler(this.CMModifyTargetIPsButton_Click);
            this.CMModifyTargetIPsButton.MouseEnter += new System.EventHandler(this.CMModifyTargetIPsButton_MouseEnter);
            this.CMModifyTargetIPsButton.MouseLeave += new System.EventHandler(this.CMModifyTargetIPsButton_MouseLeave);
            // 
            // CMTargetIPAddresses
            // 
            this.CMTargetIPAddresses.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.CMTargetIPAddresses.AutoSize = true;
            this.CMTargetIPAddresses.Font = new System.Drawing.Font("Intel Clear", 9.749999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CMTargetIPAddresses.Location = new System.Drawing.Point(5, 114);
            this.CMTargetIPAddresses.MaximumSize = new System.Drawing.Size(155, 0);
            this.CMTargetIPAddresses.Name = "CMTargetIPAddresses";
            this.CMTargetIPAddresses.Size = new System.Drawing.Size(129, 20);
            this.CMTargetIPAddresses.TabIndex = 49;
            this.CMTargetIPAddresses.Text = "Target IP Addresses:";
            // 
            // CMListbox
            // 
            this.CMListbox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.CMListbox.Font = new System.Drawing.Font("Intel Clear", 8.249999F);
            this.CMListbox.FormattingEnabled = true;
            this.CMListbox.ItemHeight = 19;
            this.CMListbox.Location = new System.Drawing.Point(7, 137);
            this.CMListbox.Name = "CMListbox";
            this.CMListbox.Size = new System.Drawing.Size(145, 118);
            this.CMListbox.Sorted = true;
            this.CMListbox.TabIndex = 48;
            // 
            // CMProbeIntervelLabel
            // 
            this.CMProbeIntervelLabel.AutoSize = true;
            this.CMProbeIntervelLabel.Font = new System.Drawing.Font("Intel Clear", 9.749999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CMProbeIntervelLabel.Location = new System.Drawing.Point(5, 59);
            this.CMProbeIntervelLabel.Name = "CMProbeIntervelLabel";
            this.CMProbeIntervelLabel.Size = new System.Drawing.Size(99, 20);
            this.CMProbeIntervelLabel.TabIndex = 46;
            this.CMProbeIntervelLabel.Text = "Probe Interval:";
            // 
            // CMCombobox
            // 
            this.CMCombobox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CMCombobox.Font = new System.Drawing.Font("Intel Clear", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CMCombobox.FormattingEnabled = true;
            this.CMCombobox.Items.AddRange(new object[] {
            "Disabled",
            "Enabled"});
            this.CMCombobox.Location = new System.Drawing.Point(7, 26);
            this.CMCombobox.Name = "CMCombobox";
            this.CMCombobox.Size = new System.Drawing.Size(145, 27);
            this.CMCombobox.TabIndex = 45;
            this.CMCombobox.SelectedIndexChanged += new System.EventHandler(this.CMCombobox_SelectedIndexChanged);
            // 
            // CMCurrentValueLabel
            // 
            this.CMCurrentValueLabel.AutoSize = true;
            this.CMCurrentValueLabel.Font = new System.Drawing.Font("Intel Clear", 9.749999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CMCurrentValueLabel.Location = new System.Drawing.Point(5, 4);
            this.CMCurrentValueLabel.Name = "CMCurrentValueLabel";
            this.CMCurrentValueLabel.Size = new System.Drawing.Size(94, 20);
            this.CMCurrentValueLabel.TabIndex = 44;
            this.CMCurrentValueLabel.Text = "Current Value:";
            // 
            // CMNumericUpDown
            // 
            this.CMNumericUpDown.Font = new System.Drawing.Font("Intel Clear", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CMNumericUpDown.Location = new System.Drawing.Point(7, 80);
            this.CMNumericUpDown.Name = "CMNumericUpDown";
            this.CMNumericUpDown.Size = new System.Drawing.Size(145, 23);
            this.CMNumericUpDown.TabIndex = 47;
            this.CMNumericUpDown.ValueChanged += new System.EventHandler(this.CMNumericUpDown_ValueChanged);
            this.CMNumericUpDown.KeyUp += new System.Windows.Forms.KeyEventHandler(this.CMNumericUpDown_KeyUp);
            // 
            // TeamSettingConnectionMonitoring
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.CMPanel);
            this.Name = "TeamSettingConnectionMonitoring";
            this.Size = new System.Drawing.Size(155, 297);
            this.CMPanel.ResumeLayout(false);
            this.CMPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CMNumericUpDown)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
