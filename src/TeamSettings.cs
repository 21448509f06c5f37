using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Management.Infrastructure;

namespace Intel.Network
{
    /// <summary>
    /// The settings of one team, shown in TeamSettingConnectionMonitoring. Edits are queued by
    /// UpdateModifiedSettingList into this window's copies of the settings and written to the host
    /// on OK; Cancel drops them.
    /// </summary>
    public class TeamSettings : Form
    {
        public CimInstance[] m_TeamSettings;
        public CimInstance m_SelectedTeamSetting;
        public TeamSettingConnectionMonitoring ConnectionMonitoringPanel = new TeamSettingConnectionMonitoring { Location = new Point(10, 10) };
        public Button OKButton = new Button { Location = new Point(90, 315), Size = new Size(75, 28) };
        public Button TeamSettingsCancelButton = new Button { Location = new Point(175, 315), Size = new Size(75, 28), DialogResult = DialogResult.Cancel };
        private PROSet m_PROSet;

        /// <summary>
        /// The settings that hold a queued value.
        /// </summary>
        private List<CimInstance> m_ModifiedSettings = new List<CimInstance>();

        public TeamSettings(PROSet proset, CimInstance team)
        {
            m_PROSet = proset;
            SuspendLayout();
            // Scales like TeamSettingConnectionMonitoring, which is designed for the same font.
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Text = team.CimInstanceProperties["OriginalDisplayName"].Value.ToString();
            ClientSize = new Size(260, 350);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            CancelButton = TeamSettingsCancelButton;
            PROSet.SetControlText(OKButton, OutputMessages.ACUOK);
            PROSet.SetControlText(TeamSettingsCancelButton, OutputMessages.ACUCancel);
            Controls.AddRange(new Control[] { ConnectionMonitoringPanel, OKButton, TeamSettingsCancelButton });
            OKButton.Click += OKButton_Click;
            ResumeLayout(false);

            m_TeamSettings = proset.m_IntelNetQueryObject.GetSettings(team);
            m_SelectedTeamSetting = FindTeamSetting("ConnMonEnabled");
            ConnectionMonitoringPanel.SetTeamSettings(this);

            CimInstance interval = FindTeamSetting("ConnMonInterval");
            ConnectionMonitoringPanel.CMCombobox.SelectedItem = PROSet.GetValueDescription(m_SelectedTeamSetting, m_SelectedTeamSetting.CimInstanceProperties["RegistryValue"].Value);
            ConnectionMonitoringPanel.CMNumericUpDown.Minimum = Convert.ToDecimal(interval.CimInstanceProperties["MinValue"].Value);
            ConnectionMonitoringPanel.CMNumericUpDown.Maximum = Convert.ToDecimal(interval.CimInstanceProperties["MaxValue"].Value);
            ConnectionMonitoringPanel.CMNumericUpDown.Value = Convert.ToDecimal(interval.CimInstanceProperties["RegistryValue"].Value);
            ConnectionMonitoringPanel.CMListbox.Items.AddRange((string[])FindTeamSetting("ConnMonClients").CimInstanceProperties["RegistryValue"].Value);

            // Showing the current values queued them; only the user's edits stay queued.
            m_ModifiedSettings.Clear();
            ConnectionMonitoringDependency();
        }

        public CimInstance FindTeamSetting(string registryKeyword)
        {
            return Array.Find(m_TeamSettings, setting => setting.CimInstanceProperties["RegistryKeyword"].Value.ToString().Equals(registryKeyword));
        }

        /// <summary>
        /// Queues a value for a setting; a later value for the same setting replaces it, and the
        /// panel reads the queued value back from m_TeamSettings.
        /// </summary>
        public void UpdateModifiedSettingList(string propertyName, object value, CimInstance setting)
        {
            setting.CimInstanceProperties[propertyName].Value = value;
            if (!m_ModifiedSettings.Contains(setting))
            {
                m_ModifiedSettings.Add(setting);
            }
        }

        /// <summary>
        /// The interval and the targets can be edited only while monitoring is enabled, by its
        /// queued value, else by its current one.
        /// </summary>
        public void ConnectionMonitoringDependency()
        {
            bool bEnabled = PROSet.GetValueDescription(m_SelectedTeamSetting, m_SelectedTeamSetting.CimInstanceProperties["RegistryValue"].Value).Equals("Enabled");
            PROSet.SetControlEnabled(ConnectionMonitoringPanel.CMNumericUpDown, bEnabled);
            PROSet.SetControlEnabled(ConnectionMonitoringPanel.CMListbox, bEnabled);
            PROSet.SetControlEnabled(ConnectionMonitoringPanel.CMModifyTargetIPsButton, bEnabled);
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            foreach (CimInstance modified in m_ModifiedSettings)
            {
                m_PROSet.m_IntelNetQueryObject.SetSetting(modified);
            }
            Close();
        }
    }
}
