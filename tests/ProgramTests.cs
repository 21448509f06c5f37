/*
 * Drives the program's windows end to end against the in-memory host: the adapter list and
 * settings, restoring defaults, the team wizard and a team's connection monitoring settings.
 * Dialogs that the program opens modally are handled by WhenShown, a Windows Forms timer that
 * ticks inside the dialog's own message loop and acts on the dialog once it is visible.
 * AnswerMessageBox does the same for message boxes and also records their captions. Results are
 * read back from the host through a fresh IntelNetQueryObject, not only from the window. The
 * assembly attribute runs the tests one at a time, because they share that host.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Intel.Network;
using Intel.PROSet.CommonInterface;
using Microsoft.Management.Infrastructure;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NetConfig.Tests
{
    /// <summary>
    /// The jobs run through the program's windows over the host stand-in, which keeps its state
    /// for the whole run, so each test uses its own adapter setting or team.
    /// </summary>
    public class ProgramTests
    {
        /// <summary>
        /// Showing the window creates its handle and loads its lists. Callers dispose it through
        /// using.
        /// </summary>
        private static PROSet OpenMainWindow()
        {
            PROSet main = new PROSet();
            main.Show();
            return main;
        }

        /// <summary>
        /// Runs the action on the first visible form of type T that matches, while a modal loop
        /// waits for it. Disposing the result stops the watch.
        /// </summary>
        private static Timer WhenShown<T>(Action<T> action, Func<T, bool> match = null) where T : Form
        {
            // A Windows Forms timer raises Tick only through a running message loop. The modal
            // dialog's loop, entered by the click inside the using block, is what lets this poll
            // run every 50 ms.
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                // LastOrDefault picks the most recently opened matching form, so a nested dialog
                // is found rather than the window that opened it.
                T form = Application.OpenForms.OfType<T>().LastOrDefault(f => f.Visible && (match == null || match(f)));
                if (form != null)
                {
                    // The timer stops before the action runs, so a modal dialog opened by the
                    // action cannot re-enter this handler. If no form ever matches, the timer
                    // keeps polling until the caller disposes it.
                    timer.Stop();
                    action(form);
                }
            };
            timer.Start();
            return timer;
        }

        /// <summary>
        /// Answers the next message box and records its caption in shownCaptions.
        /// </summary>
        private static Timer AnswerMessageBox(DialogResult answer, List<string> shownCaptions)
        {
            // The box is matched by its type name as a string because its class is not referenced.
            // Setting DialogResult on a modal form closes it with that answer.
            return WhenShown<Form>(box => { shownCaptions.Add(box.Text); box.DialogResult = answer; }, form => form.GetType().Name == "MessageBoxForm");
        }

        private static CimInstance HostSetting(CimInstance device, string keyword)
        {
            // Array.Find gives null for an unknown keyword, and HostValue would then throw on the
            // null.
            return Array.Find(new IntelNetQueryObject().GetSettings(device), setting => setting.CimInstanceProperties["RegistryKeyword"].Value.Equals(keyword));
        }

        private static object HostValue(CimInstance device, string keyword)
        {
            return HostSetting(device, keyword).CimInstanceProperties["RegistryValue"].Value;
        }

        private static CimInstance HostTeam(string teamName)
        {
            // SingleOrDefault gives null when no team has the name, which the refused-finish test
            // relies on. It throws if two teams share a name, so every test names its team
            // differently.
            return new IntelNetQueryObject().GetTeams().SingleOrDefault(team => team.CimInstanceProperties["OriginalDisplayName"].Value.Equals(teamName));
        }

        [Fact]
        public void MainWindowListsTheHostsAdaptersAndTheirSettings()
        {
            using (PROSet main = OpenMainWindow())
            {
                // The order is the creation order of the stub's three adapters.
                Assert.Equal(new[] { "Gigabit Network Adapter", "Gigabit Network Adapter #2", "10 Gigabit Network Adapter" }, main.AdapterListBox.Items.Cast<object>().Select(item => item.ToString()));
                main.AdapterListBox.SelectedIndex = 2;
                Assert.Equal("Jumbo Packet", main.SettingsListView.Items[0].Text);
                // The third adapter has the stub's three settings: Jumbo Packet, ITR and Flow
                // Control.
                Assert.Equal(3, main.SettingsListView.Items.Count);
            }
        }

        [Fact]
        public void RestoreDefaultWritesTheProfileValueChosenInTheDialog()
        {
            using (PROSet main = OpenMainWindow())
            {
                main.AdapterListBox.SelectedIndex = 0;
                // Jumbo Packet on the first adapter starts at 4088, with device default 1514 and
                // profile value 9014.
                main.SettingsListView.Items[0].Selected = true;
                string[] texts = null;
                using (WhenShown<DefaultPerformanceValue>(dialog =>
                {
                    texts = dialog.Controls.Cast<Control>().Select(control => control.Text).ToArray();
                    ((Button)dialog.Controls["DPV_ProfileValueButton"]).PerformClick();
                }))
                {
                    main.RestoreDefaultButton.PerformClick();
                }
                // Each value is shown by its index in PossibleValues: 1514 is at index 0, giving
                // "Disabled", and 9014 is at index 2, giving "9014 Bytes".
                Assert.Contains("Device Default: Disabled", texts);
                Assert.Contains("Profile Value: 9014 Bytes", texts);
                // 9014 is read back from the host, and the list row must show its description too.
                Assert.Equal(9014L, HostValue(main.m_AdapterObjects[0], "*JumboPacket"));
                Assert.Equal("9014 Bytes", main.SettingsListView.Items[0].SubItems[1].Text);
            }
        }

        [Theory]
        [InlineData("DPV_CancelButton")]
        [InlineData(null)]
        public void RestoreDefaultCancelledByButtonOrTitleBarWritesNothing(string buttonName)
        {
            using (PROSet main = OpenMainWindow())
            {
                main.AdapterListBox.SelectedIndex = 1;
                // Item 1 is ITR, stored as 2, with default 4 and profile 0, so any write would
                // change the value checked below.
                main.SettingsListView.Items[1].Selected = true;
                using (WhenShown<DefaultPerformanceValue>(dialog =>
                {
                    // A null button name stands for closing the dialog from its title bar.
                    if (buttonName == null)
                    {
                        dialog.Close();
                    }
                    else
                    {
                        ((Button)dialog.Controls[buttonName]).PerformClick();
                    }
                }))
                {
                    main.RestoreDefaultButton.PerformClick();
                }
                Assert.Equal(2L, HostValue(main.m_AdapterObjects[1], "ITR"));
            }
        }

        [Fact]
        public void RestoreDefaultWithoutProfileValueWritesTheDeviceDefaultWithoutTheDialog()
        {
            using (PROSet main = OpenMainWindow())
            {
                bool bDialogShown = false;
                main.AdapterListBox.SelectedIndex = 2;
                // Flow Control has a null profile value, so the program is expected to skip the
                // dialog. The timer then never finds a form, and the flag stays false.
                main.SettingsListView.Items[2].Selected = true;
                using (WhenShown<DefaultPerformanceValue>(dialog => { bDialogShown = true; dialog.Close(); }))
                {
                    main.RestoreDefaultButton.PerformClick();
                }
                Assert.False(bDialogShown);
                // The default 3 is at index 3 of PossibleValues, so the row shows "Rx & Tx
                // Enabled".
                Assert.Equal(3L, HostValue(main.m_AdapterObjects[2], "*FlowControl"));
                Assert.Equal("Rx & Tx Enabled", main.SettingsListView.Items[2].SubItems[1].Text);
            }
        }

        /// <summary>
        /// Fills steps 1 and 2 with the first two adapters and moves on to step 3.
        /// </summary>
        private static void WizardToStep3(TeamWizard wizard, int teamTypeIndex, string teamName)
        {
            wizard.WizardStep1Panel.AdapterCheckedListBox.SetItemChecked(0, true);
            wizard.WizardStep1Panel.AdapterCheckedListBox.SetItemChecked(1, true);
            wizard.NextButton.PerformClick();
            // Next is expected to be disabled on step 2 right after arriving. The second click
            // depends on the type and name entered below having enabled it.
            Assert.False(wizard.NextButton.Enabled);
            wizard.WizardStep2Panel.TeamTypeCombobox.SelectedIndex = teamTypeIndex;
            wizard.WizardStep2Panel.TeamNameTextbox.Text = teamName;
            wizard.NextButton.PerformClick();
        }

        [Fact]
        public void WizardCreatesTheTeamWithItsPrimaryAndSecondary()
        {
            using (PROSet main = OpenMainWindow())
            {
                using (WhenShown<TeamWizard>(wizard =>
                {
                    WizardToStep3(wizard, 0, "Wizard Team");
                    // As the host asserts below show, index 2 here is the second adapter and index
                    // 1 the first.
                    wizard.WizardStep3Panel.PrimaryAdapterCombobox.SelectedIndex = 2;
                    wizard.WizardStep3Panel.SecondaryAdapterCombobox.SelectedIndex = 1;
                    wizard.FinishButton.PerformClick();
                }))
                {
                    main.NewTeamButton.PerformClick();
                }
                CimInstance team = HostTeam("Wizard Team");
                // Team type index 0 is expected to map to the mode "AFT".
                Assert.Equal("AFT", team.CimInstanceProperties["TeamMode"].Value);
                Assert.Equal("ADAPTER2", team.CimInstanceProperties["PrimaryID"].Value);
                Assert.Equal("ADAPTER1", team.CimInstanceProperties["SecondaryID"].Value);
                main.TeamListBox.SelectedItem = "Wizard Team";
                // Members are listed in member order, each with its role appended.
                Assert.Equal(new[] { "Gigabit Network Adapter (Secondary)", "Gigabit Network Adapter #2 (Primary)" }, main.TeamMembersListBox.Items.Cast<object>().Select(item => item.ToString()));
            }
        }

        [Fact]
        public void ChoosingTheAdapterOfTheOtherComboClearsTheOther()
        {
            using (PROSet main = OpenMainWindow())
            using (TeamWizard wizard = new TeamWizard(main))
            {
                wizard.Show();
                WizardToStep3(wizard, 0, "Unused");
                ComboBox primary = wizard.WizardStep3Panel.PrimaryAdapterCombobox;
                ComboBox secondary = wizard.WizardStep3Panel.SecondaryAdapterCombobox;
                // Picking in one combo the adapter already chosen in the other resets the other to
                // the none entry. The two halves check this in each direction.
                primary.SelectedIndex = 1;
                secondary.SelectedIndex = 1;
                Assert.Equal(OutputMessages.ACUNoneSelectedText, primary.Text);
                primary.SelectedIndex = 1;
                Assert.Equal(OutputMessages.ACUNoneSelectedText, secondary.Text);
            }
        }

        [Theory]
        [InlineData(0, 1, DialogResult.OK)]  // a secondary without a primary is refused
        [InlineData(1, 0, DialogResult.No)]  // No to the load balancing warning
        public void RefusedFinishKeepsTheWizardOnStep3AndCreatesNothing(int teamTypeIndex, int secondaryIndex, DialogResult answer)
        {
            using (PROSet main = OpenMainWindow())
            using (TeamWizard wizard = new TeamWizard(main))
            {
                // The type index is part of the name, so the two cases never see each other's
                // team.
                string teamName = "Refused Team " + teamTypeIndex;
                List<string> captions = new List<string>();
                wizard.Show();
                WizardToStep3(wizard, teamTypeIndex, teamName);
                wizard.WizardStep3Panel.SecondaryAdapterCombobox.SelectedIndex = secondaryIndex;
                using (AnswerMessageBox(answer, captions))
                {
                    wizard.FinishButton.PerformClick();
                }
                // Exactly one message box is expected, whether the program refuses the finish or
                // asks and gets No.
                Assert.Equal(new[] { OutputMessages.ACUNewTeamWizard }, captions);
                // The wizard must still be open and enabled on step 3, ready for another Finish.
                Assert.True(wizard.Enabled && wizard.Visible && wizard.FinishButton.Enabled);
                Assert.Null(HostTeam(teamName));
            }
        }

        /// <summary>
        /// A new team of the first two adapters, created through the program's query object.
        /// </summary>
        private static CimInstance NewTeam(string teamName)
        {
            IntelNetQueryObject query = new IntelNetQueryObject();
            // The first two adapters are used even if earlier tests already teamed them.
            return query.CreateTeam(query.GetAdapters().Take(2).ToArray(), "AFT", teamName, 0);
        }

        private static TeamSettings OpenTeamSettings(PROSet main, CimInstance team)
        {
            // Built directly rather than through the main window's button, the form opens without
            // a modal loop, so tests can drive it in line.
            TeamSettings teamSettings = new TeamSettings(main, team);
            teamSettings.Show();
            return teamSettings;
        }

        [Fact]
        public void TeamSettingsWritesMonitoringIntervalAndTargetsOnOK()
        {
            // The team is created before the main window opens, and is then selected by its name.
            CimInstance team = NewTeam("Monitored Team");
            using (PROSet main = OpenMainWindow())
            {
                main.TeamListBox.SelectedItem = "Monitored Team";
                using (WhenShown<TeamSettings>(teamSettings =>
                {
                    TeamSettingConnectionMonitoring panel = teamSettings.ConnectionMonitoringPanel;
                    panel.CMCombobox.SelectedItem = "Enabled";
                    panel.CMNumericUpDown.Value = 5;
                    // The outer timer is already stopped, so this inner timer alone watches for
                    // the dialog opened by the button.
                    using (WhenShown<ModifyTargetIPs>(modifyTargetIPs =>
                    {
                        modifyTargetIPs.IPTextbox.Text = "192.0.2.10";
                        modifyTargetIPs.AddButton.PerformClick();
                        modifyTargetIPs.OKButton.PerformClick();
                    }))
                    {
                        panel.CMModifyTargetIPsButton.PerformClick();
                    }
                    // Opened again before OK, the dialog lists the queued target and keeps it.
                    using (WhenShown<ModifyTargetIPs>(modifyTargetIPs => modifyTargetIPs.OKButton.PerformClick()))
                    {
                        panel.CMModifyTargetIPsButton.PerformClick();
                    }
                    // The target is shown in the panel before OK, while the host still holds the
                    // defaults.
                    Assert.Equal(new object[] { "192.0.2.10" }, panel.CMListbox.Items.Cast<object>());
                    teamSettings.OKButton.PerformClick();
                }))
                {
                    main.TeamSettingsButton.PerformClick();
                }
                Assert.Equal(1L, HostValue(team, "ConnMonEnabled"));
                // NumericUpDown.Value is a decimal. The stub's ModifyInstance converts it to the
                // stored long type, so 5L compares equal.
                Assert.Equal(5L, HostValue(team, "ConnMonInterval"));
                Assert.Equal(new[] { "192.0.2.10" }, HostValue(team, "ConnMonClients"));
            }
        }

        [Fact]
        public void MonitoringOffDisablesTheIntervalAndTargetControls()
        {
            using (PROSet main = OpenMainWindow())
            using (TeamSettings teamSettings = OpenTeamSettings(main, NewTeam("Dependency Team")))
            {
                TeamSettingConnectionMonitoring panel = teamSettings.ConnectionMonitoringPanel;
                Control[] dependents = { panel.CMNumericUpDown, panel.CMListbox, panel.CMModifyTargetIPsButton };
                // A new team starts with monitoring disabled (0), so the dependent controls start
                // disabled.
                Assert.All(dependents, control => Assert.False(control.Enabled));
                panel.CMCombobox.SelectedItem = "Enabled";
                Assert.All(dependents, control => Assert.True(control.Enabled));
                panel.CMCombobox.SelectedItem = "Disabled";
                Assert.All(dependents, control => Assert.False(control.Enabled));
            }
        }

        [Theory]
        [InlineData("")]
        [InlineData("192.0.2")]
        public void MalformedTargetAddressIsRefused(string address)
        {
            using (PROSet main = OpenMainWindow())
            using (TeamSettings teamSettings = OpenTeamSettings(main, NewTeam("Address Team " + address)))
            using (ModifyTargetIPs modifyTargetIPs = new ModifyTargetIPs(teamSettings.ConnectionMonitoringPanel))
            {
                List<string> captions = new List<string>();
                modifyTargetIPs.Show();
                modifyTargetIPs.IPTextbox.Text = address;
                using (AnswerMessageBox(DialogResult.OK, captions))
                {
                    modifyTargetIPs.AddButton.PerformClick();
                }
                // One warning captioned ACUTargetIPCaption is expected, and nothing is added to
                // the list.
                Assert.Equal(new[] { OutputMessages.ACUTargetIPCaption }, captions);
                Assert.Empty(modifyTargetIPs.TargetIPAddressCheckListView.Items);
            }
        }

        [Fact]
        public void UncheckedTargetIsWrittenAsDisabledAndRemovedTargetIsDropped()
        {
            CimInstance team = NewTeam("Disabled Target Team");
            using (PROSet main = OpenMainWindow())
            {
                using (TeamSettings teamSettings = OpenTeamSettings(main, team))
                {
                    List<string> captions = new List<string>();
                    teamSettings.ConnectionMonitoringPanel.CMCombobox.SelectedItem = "Enabled";
                    using (WhenShown<ModifyTargetIPs>(modifyTargetIPs =>
                    {
                        foreach (string address in new[] { "192.0.2.20", "192.0.2.30" })
                        {
                            modifyTargetIPs.IPTextbox.Text = address;
                            modifyTargetIPs.AddButton.PerformClick();
                        }
                        modifyTargetIPs.TargetIPAddressCheckListView.Items[0].Checked = false;
                        modifyTargetIPs.TargetIPAddressCheckListView.Items[1].Selected = true;
                        using (AnswerMessageBox(DialogResult.Yes, captions))
                        {
                            modifyTargetIPs.RemoveButton.PerformClick();
                        }
                        modifyTargetIPs.OKButton.PerformClick();
                    }))
                    {
                        teamSettings.ConnectionMonitoringPanel.CMModifyTargetIPsButton.PerformClick();
                    }
                    Assert.Equal(new[] { OutputMessages.ACUTargetIPCaption }, captions);
                    teamSettings.OKButton.PerformClick();
                }
                Assert.Empty((string[])HostValue(team, "ConnMonClients"));
                // The unchecked address moves to the disabled list, and the removed one appears in
                // neither list.
                Assert.Equal(new[] { "192.0.2.20" }, HostValue(team, "ConnMonClientsDisabled"));
            }
        }

        [Fact]
        public void CancelWritesNothing()
        {
            CimInstance team = NewTeam("Cancelled Team");
            using (PROSet main = OpenMainWindow())
            {
                using (TeamSettings teamSettings = OpenTeamSettings(main, team))
                {
                    TeamSettingConnectionMonitoring panel = teamSettings.ConnectionMonitoringPanel;
                    panel.CMCombobox.SelectedItem = "Enabled";
                    panel.CMNumericUpDown.Value = 7;
                    using (WhenShown<ModifyTargetIPs>(modifyTargetIPs =>
                    {
                        modifyTargetIPs.IPTextbox.Text = "192.0.2.40";
                        modifyTargetIPs.AddButton.PerformClick();
                        // Cancelling the dialog discards the added address, so the panel's list
                        // stays empty.
                        modifyTargetIPs.ModifyCancelButton.PerformClick();
                    }))
                    {
                        panel.CMModifyTargetIPsButton.PerformClick();
                    }
                    Assert.Empty(panel.CMListbox.Items);
                    teamSettings.TeamSettingsCancelButton.PerformClick();
                }
                // After Cancel the host keeps the values the stub gave the new team: disabled,
                // interval 1 and no targets.
                Assert.Equal(0L, HostValue(team, "ConnMonEnabled"));
                Assert.Equal(1L, HostValue(team, "ConnMonInterval"));
                Assert.Empty((string[])HostValue(team, "ConnMonClients"));
            }
        }
    }
}
