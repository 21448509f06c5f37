/*
 * Runs the main window and holds static helpers that the other forms use. Construction reads the
 * adapters and teams into m_AdapterObjects and m_TeamObjects. The list box rows are filled in the
 * same order, so a selected index is also an index into those lists. Selecting an adapter queries
 * its settings into m_AdapterSettings and SettingsListView, again index for index. Selecting a
 * team resolves its member IDs against the adapters. The Restore Default button writes a default
 * or profile value and reloads the view. The team dialogs run modally, and the lists are reread
 * after the wizard closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Management.Infrastructure;
using Intel.PROSet.CommonInterface;

namespace Intel.Network
{
    /// <summary>
    /// The main window: the machine's adapters with their settings, and its teams with their
    /// members. It also holds the control helpers that the screens share.
    /// </summary>
    public class PROSet : Form
    {
        /// <summary>Return value of a host method that succeeded but needs a reboot.</summary>
        private const uint ReturnValueRebootRequired = 1;

        /// <summary>
        /// Row i of AdapterListBox is element i; TWStep1Panel and the team wizard read this list
        /// too.
        /// </summary>
        public List<CimInstance> m_AdapterObjects;
        /// <summary>
        /// Row i of TeamListBox is element i.
        /// </summary>
        public List<CimInstance> m_TeamObjects;
        /// <summary>
        /// Shared with the dialogs opened from this window, which query and write settings through
        /// it.
        /// </summary>
        public IntelNetQueryObject m_IntelNetQueryObject = new IntelNetQueryObject();
        /// <summary>
        /// Element i is the setting shown in row i of SettingsListView; RestoreDefaultButton_Click
        /// indexes it by the selected row.
        /// </summary>
        private CimInstance[] m_AdapterSettings;

        private Label AdaptersLabel = new Label { Location = new Point(10, 8), AutoSize = true };
        private Label TeamsLabel = new Label { Location = new Point(10, 218), AutoSize = true };
        public ListBox AdapterListBox = new ListBox { Location = new Point(10, 28), Size = new Size(260, 150) };
        public ListView SettingsListView = new ListView { Location = new Point(280, 28), Size = new Size(400, 150), View = View.Details, FullRowSelect = true, MultiSelect = false, HideSelection = false };
        public Button RestoreDefaultButton = new Button { Location = new Point(530, 183), Size = new Size(150, 28) };
        public ListBox TeamListBox = new ListBox { Location = new Point(10, 238), Size = new Size(260, 90) };
        public ListBox TeamMembersListBox = new ListBox { Location = new Point(280, 238), Size = new Size(400, 90) };
        public Button NewTeamButton = new Button { Location = new Point(10, 333), Size = new Size(125, 28) };
        public Button TeamSettingsButton = new Button { Location = new Point(145, 333), Size = new Size(125, 28) };

        /// <summary>
        /// Windows Forms needs a single-threaded apartment for its COM-based features, such as the
        /// common dialogs.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            Application.Run(new PROSet());
        }

        public PROSet()
        {
            Text = OutputMessages.ACUAppTitle;
            ClientSize = new Size(690, 370);
            ModifyControlLabel(AdaptersLabel, OutputMessages.ACUAdaptersLabel);
            ModifyControlLabel(TeamsLabel, OutputMessages.ACUTeamsLabel);
            SetControlText(RestoreDefaultButton, OutputMessages.ACURestoreDefaultText);
            SetControlText(NewTeamButton, OutputMessages.ACUNewTeamText);
            SetControlText(TeamSettingsButton, OutputMessages.ACUTeamSettingsText);
            SettingsListView.Columns.Add(OutputMessages.ACUSettingColumn, 200);
            SettingsListView.Columns.Add(OutputMessages.ACUValueColumn, 180);
            Controls.AddRange(new Control[] { AdaptersLabel, AdapterListBox, SettingsListView, RestoreDefaultButton, TeamsLabel, TeamListBox, TeamMembersListBox, NewTeamButton, TeamSettingsButton });

            AdapterListBox.SelectedIndexChanged += (sender, e) => ShowAdapterSettings();
            TeamListBox.SelectedIndexChanged += (sender, e) => ShowTeamMembers();
            RestoreDefaultButton.Click += RestoreDefaultButton_Click;
            NewTeamButton.Click += NewTeamButton_Click;
            TeamSettingsButton.Click += TeamSettingsButton_Click;

            // Runs at construction, so the lists are filled before the window shows; with nothing
            // selected, the settings and member lists stay empty.
            ReadAdaptersAndTeams();
        }

        public static void ModifyControlLabel(Control control, string text)
        {
            control.Text = text;
        }

        public static void SetControlText(Control control, string text)
        {
            control.Text = text;
        }

        public static void SetControlWidth(Control control, int width)
        {
            control.Width = width;
        }

        public static void SetControlHeight(Control control, int height)
        {
            control.Height = height;
        }

        public static void SetControlEnabled(Control control, bool enabled)
        {
            control.Enabled = enabled;
        }

        public static void SetControlFont(Control control, Font font)
        {
            control.Font = font;
        }

        public static void ComboboxSelectedIndex(ComboBox combobox, int index)
        {
            combobox.SelectedIndex = index;
        }

        public static void CheckListViewAddItems(CheckListView checkListView, ListViewItem item)
        {
            checkListView.Items.Add(item);
        }

        /// <summary>
        /// The DescriptionMap text of a setting's value, or the value itself where it has none.
        /// </summary>
        public static string GetValueDescription(CimInstance setting, object value)
        {
            // If PossibleValues is null or not a long array, the index below is -1 and the raw
            // value is returned as text.
            long[] possibleValues = setting.CimInstanceProperties["PossibleValues"]?.Value as long[];
            // When PossibleValues is present, value must convert to Int64. For example, with
            // PossibleValues [0, 1] and DescriptionMap ["Disabled", "Enabled"], a value of 1 gives
            // index 1 and returns "Enabled", while 5 gives -1 and returns "5".
            int index = possibleValues == null ? -1 : Array.IndexOf(possibleValues, Convert.ToInt64(value));
            // DescriptionMap is read as parallel to PossibleValues, position for position.
            return index < 0 ? Convert.ToString(value) : ((string[])setting.CimInstanceProperties["DescriptionMap"].Value)[index];
        }

        /// <summary>
        /// Reads a host method's return value: success, success that needs a reboot, or an error,
        /// which is shown under the given caption.
        /// </summary>
        public void ProcessErrorMessages(CimMethodResult result, string caption, out bool bSuccess, out bool bReboot)
        {
            uint returnValue = Convert.ToUInt32(result.ReturnValue.Value);
            bReboot = returnValue == ReturnValueRebootRequired;
            // A return value of 0 gives success without reboot, 1 gives success and reboot, and
            // any other value such as 5 gives neither and shows 5 in the message.
            bSuccess = returnValue == 0 || bReboot;
            if (!bSuccess)
            {
                MessageBox.Show(this, string.Format(OutputMessages.ACUHostErrorText, returnValue), caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Widens the drop-down of the combo box to its widest item.
        /// </summary>
        public void ResetComboboxDropDownWidth(object sender)
        {
            // Takes the sender so it can be called from a combo box's event handler; it must be a
            // ComboBox.
            ComboBox combobox = (ComboBox)sender;
            // Starts from the control's own width, so the drop-down is never narrower than the
            // box.
            int width = combobox.Width;
            foreach (object item in combobox.Items)
            {
                // Adds the scroll bar width so text is not covered when the list scrolls. For
                // example, a box 100 wide with an item measuring 140 gives 140 + 17 = 157 with a
                // 17-pixel scroll bar.
                width = Math.Max(width, TextRenderer.MeasureText(item.ToString(), combobox.Font).Width + SystemInformation.VerticalScrollBarWidth);
            }
            combobox.DropDownWidth = width;
        }

        /// <summary>
        /// Replaces both object lists and then rebuilds both list boxes in the same order, which
        /// keeps the indexes aligned.
        /// </summary>
        private void ReadAdaptersAndTeams()
        {
            m_AdapterObjects = m_IntelNetQueryObject.GetAdapters();
            m_TeamObjects = m_IntelNetQueryObject.GetTeams();
            AdapterListBox.Items.Clear();
            TeamListBox.Items.Clear();
            foreach (CimInstance adapter in m_AdapterObjects)
            {
                AdapterListBox.Items.Add(adapter.CimInstanceProperties["OriginalDisplayName"].Value);
            }
            foreach (CimInstance team in m_TeamObjects)
            {
                TeamListBox.Items.Add(team.CimInstanceProperties["OriginalDisplayName"].Value);
            }
        }

        private void ShowAdapterSettings()
        {
            SettingsListView.Items.Clear();
            // With no adapter selected, an empty array keeps m_AdapterSettings aligned with the
            // now empty view.
            m_AdapterSettings = AdapterListBox.SelectedIndex < 0 ? new CimInstance[0] : m_IntelNetQueryObject.GetSettings(m_AdapterObjects[AdapterListBox.SelectedIndex]);
            foreach (CimInstance setting in m_AdapterSettings)
            {
                // Row i is built from m_AdapterSettings[i], showing the setting's name and its
                // current value through GetValueDescription.
                SettingsListView.Items.Add(new ListViewItem(new string[] { setting.CimInstanceProperties["DisplayName"].Value.ToString(),
                                                                          GetValueDescription(setting, setting.CimInstanceProperties["RegistryValue"].Value) }));
            }
        }

        private void ShowTeamMembers()
        {
            TeamMembersListBox.Items.Clear();
            if (TeamListBox.SelectedIndex < 0)
            {
                return;
            }
            CimInstance team = m_TeamObjects[TeamListBox.SelectedIndex];
            // Members holds adapter instance IDs, which are matched against each adapter's
            // InstanceID.
            foreach (string memberId in (string[])team.CimInstanceProperties["Members"].Value)
            {
                // Each member ID is expected to match an adapter in m_AdapterObjects.
                string text = m_AdapterObjects.Find(x => x.CimInstanceProperties["InstanceID"].Value.Equals(memberId)).CimInstanceProperties["OriginalDisplayName"].Value.ToString();
                // The primary check comes first, so an ID equal to both PrimaryID and SecondaryID
                // is labelled primary only.
                if (memberId.Equals(team.CimInstanceProperties["PrimaryID"].Value))
                {
                    text += " (" + OutputMessages.ACUPrimaryText + ")";
                }
                else if (memberId.Equals(team.CimInstanceProperties["SecondaryID"].Value))
                {
                    text += " (" + OutputMessages.ACUSecondaryText + ")";
                }
                TeamMembersListBox.Items.Add(text);
            }
        }

        /// <summary>
        /// Where the performance profile gives the selected setting another value than the device
        /// default, the user chooses between the two; otherwise the device default is written.
        /// </summary>
        private void RestoreDefaultButton_Click(object sender, EventArgs e)
        {
            if (SettingsListView.SelectedIndices.Count == 0)
            {
                return;
            }
            // MultiSelect is off, so at most one row is selected.
            int index = SettingsListView.SelectedIndices[0];
            CimInstance setting = m_AdapterSettings[index];
            object value = setting.CimInstanceProperties["DefaultValue"].Value;
            object profileValue = setting.CimInstanceProperties["ProfileValue"].Value;

            // The dialog appears only when a profile value exists and differs. For example,
            // default 1 with profile 0 asks the user; with a null or equal profile value, the
            // device default is written directly.
            if (profileValue != null && !profileValue.Equals(value))
            {
                using (DefaultPerformanceValue defaultPerformanceValue = new DefaultPerformanceValue())
                {
                    defaultPerformanceValue.DPV_SetStrDefaulValueLabel(GetValueDescription(setting, value));
                    defaultPerformanceValue.DPV_SetStrPerfProfileValueLabel(GetValueDescription(setting, profileValue));
                    defaultPerformanceValue.ShowDialog(this);
                    // Read after ShowDialog returns; Cancel leaves the setting unchanged and
                    // writes nothing.
                    if (defaultPerformanceValue.DPV_GetSelection() == DEFAULT_OPTION_SELECTION.CANCEL)
                    {
                        return;
                    }
                    // Any other choice keeps the device default in value.
                    if (defaultPerformanceValue.DPV_GetSelection() == DEFAULT_OPTION_SELECTION.PERF_PROF_DEFAULT)
                    {
                        value = profileValue;
                    }
                }
            }

            // Changes the local instance first; SetSetting then sends it to the host.
            setting.CimInstanceProperties["RegistryValue"].Value = value;
            m_IntelNetQueryObject.SetSetting(setting);
            // Requeries the settings, so the view shows what the host now reports. Clearing the
            // view drops the selection, so the same row index is selected again, which relies on
            // the requery returning the same order.
            ShowAdapterSettings();
            SettingsListView.Items[index].Selected = true;
        }

        private void NewTeamButton_Click(object sender, EventArgs e)
        {
            // The wizard gets this window so its panels can read m_AdapterObjects; using disposes
            // it when it closes.
            using (TeamWizard teamWizard = new TeamWizard(this))
            {
                teamWizard.ShowDialog(this);
            }
            // Rereads whatever the wizard's outcome, so a newly created team appears and
            // m_TeamObjects matches the list again.
            ReadAdaptersAndTeams();
        }

        private void TeamSettingsButton_Click(object sender, EventArgs e)
        {
            if (TeamListBox.SelectedIndex < 0)
            {
                return;
            }
            // TeamSettings writes its own changes on its OK, so nothing is reread here.
            using (TeamSettings teamSettings = new TeamSettings(this, m_TeamObjects[TeamListBox.SelectedIndex]))
            {
                teamSettings.ShowDialog(this);
            }
        }
    }
}
