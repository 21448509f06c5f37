/*
 * Runs a dialog for editing the target addresses of a team's connection monitoring. The
 * constructor keeps the monitoring panel whose list is refreshed on OK. SetTeamSettings must be
 * called before OK is clicked, because OK queues its results through that TeamSettings window. Add
 * checks the typed text and appends a checked row. Remove asks the list to delete the selected
 * rows. OK sorts the rows by check state into enabled and disabled addresses, queues each list
 * into its own team setting, refreshes the panel and closes.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Windows.Forms;

namespace Intel.Network
{
    /// <summary>
    /// Edits a team's monitoring targets: checked rows are the enabled targets, unchecked rows the
    /// disabled ones. OK queues both lists through TeamSettings.
    /// </summary>
    public class ModifyTargetIPs : Form
    {
        /// <summary>
        /// Used only on OK, to replace the panel's list of addresses with the enabled targets.
        /// </summary>
        private TeamSettingConnectionMonitoring m_ConnectionMonitoring;
        /// <summary>
        /// Null until SetTeamSettings is called, and OKButton_Click dereferences it.
        /// </summary>
        private TeamSettings m_TeamSettings;
        public CheckListView TargetIPAddressCheckListView = new CheckListView { Location = new Point(10, 10), Size = new Size(300, 200) };
        public TextBox IPTextbox = new TextBox { Location = new Point(10, 220), Size = new Size(215, 28) };
        public Button AddButton = new Button { Location = new Point(235, 218), Size = new Size(75, 28) };
        public Button RemoveButton = new Button { Location = new Point(235, 252), Size = new Size(75, 28) };
        public Button OKButton = new Button { Location = new Point(150, 300), Size = new Size(75, 28) };
        /// <summary>
        /// The Cancel result lets this button close the dialog without running OKButton_Click, so
        /// nothing is queued.
        /// </summary>
        public Button ModifyCancelButton = new Button { Location = new Point(235, 300), Size = new Size(75, 28), DialogResult = DialogResult.Cancel };

        public ModifyTargetIPs(TeamSettingConnectionMonitoring connectionMonitoring)
        {
            m_ConnectionMonitoring = connectionMonitoring;
            Text = OutputMessages.ACUTargetIPCaption;
            ClientSize = new Size(320, 338);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            CancelButton = ModifyCancelButton;
            PROSet.SetControlText(AddButton, OutputMessages.ACUAdd);
            PROSet.SetControlText(RemoveButton, OutputMessages.ACURemove);
            PROSet.SetControlText(OKButton, OutputMessages.ACUOK);
            PROSet.SetControlText(ModifyCancelButton, OutputMessages.ACUCancel);
            // The rows are three parts: the check box, the address, and an empty one.
            TargetIPAddressCheckListView.Columns.Add("", 24);
            // The address is column index 1, which AddButton_Click fills and OKButton_Click reads
            // as SubItems[1]; the three columns must stay in this order.
            TargetIPAddressCheckListView.Columns.Add(OutputMessages.ACUTargetIPAddressLabel, 220);
            TargetIPAddressCheckListView.Columns.Add("", 40);
            Controls.AddRange(new Control[] { TargetIPAddressCheckListView, IPTextbox, AddButton, RemoveButton, OKButton, ModifyCancelButton });
            AddButton.Click += AddButton_Click;
            RemoveButton.Click += (sender, e) => TargetIPAddressCheckListView.RemoveSelectedItems();
            OKButton.Click += OKButton_Click;
        }

        public void SetTeamSettings(TeamSettings teamSettings)
        {
            m_TeamSettings = teamSettings;
        }

        /// <summary>
        /// Adds the typed address as an enabled target; only an address written in its plain form is taken.
        /// </summary>
        private void AddButton_Click(object sender, EventArgs e)
        {
            if (!IPAddress.TryParse(IPTextbox.Text, out IPAddress address) || address.ToString() != IPTextbox.Text)
            {
                MessageBox.Show(this, OutputMessages.ACUInvalidIPAddress, OutputMessages.ACUTargetIPCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // A new target starts checked, so it goes to the enabled list on OK; the first and
            // last cells are left empty to match the columns.
            PROSet.CheckListViewAddItems(TargetIPAddressCheckListView, new ListViewItem(new string[] { "", IPTextbox.Text, "" }) { Checked = true });
            // The box is cleared only after a successful add, so rejected text stays for
            // correction.
            IPTextbox.Text = "";
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            // Takes one snapshot of the rows so both lists below come from the same set.
            ListViewItem[] rows = TargetIPAddressCheckListView.Items.Cast<ListViewItem>().ToArray();
            // Each row goes into exactly one of the two lists. For example, rows A checked, B
            // unchecked and C checked give enabled [A, C] and disabled [B].
            string[] enabledTargets = rows.Where(row => row.Checked).Select(row => row.SubItems[1].Text).ToArray();
            string[] disabledTargets = rows.Where(row => !row.Checked).Select(row => row.SubItems[1].Text).ToArray();
            // These calls only queue the values on the TeamSettings copies; TeamSettings writes
            // them to the host on its own OK.
            m_TeamSettings.UpdateModifiedSettingList("RegistryValue", enabledTargets, m_TeamSettings.FindTeamSetting("ConnMonClients"));
            m_TeamSettings.UpdateModifiedSettingList("RegistryValue", disabledTargets, m_TeamSettings.FindTeamSetting("ConnMonClientsDisabled"));
            m_ConnectionMonitoring.CMListbox.Items.Clear();
            // The panel shows only the enabled targets.
            m_ConnectionMonitoring.CMListbox.Items.AddRange(enabledTargets);
            Close();
        }
    }
}
