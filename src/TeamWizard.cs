/*
 * Runs the three-page team wizard. All three panels are added at once, and ShowStep shows only the
 * one at m_Step. m_Step decides the buttons: Next needs at least one member on page 0 and a
 * non-empty name on page 1, and is off on page 2. Finish is enabled only on page 2. Each time page
 * 2 is entered, its combos are rebuilt from the member list, so going back and changing members
 * takes effect. Finish hands validation, team creation and priorities to step 3, then closes by
 * setting DialogResult.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Management.Infrastructure;

namespace Intel.Network
{
    /// <summary>
    /// The new team wizard: member adapters (step 1), team type and name (step 2), primary and
    /// secondary adapter (step 3). Finish creates the team and sets its priorities.
    /// </summary>
    public class TeamWizard : Form
    {
        /// <summary>
        /// Not assigned in this class; it is read after step 3 creates the team and applies
        /// priorities.
        /// </summary>
        public bool m_bRebootRequired;
        public TWStep1Panel WizardStep1Panel = new TWStep1Panel();
        public TWStep2Panel WizardStep2Panel = new TWStep2Panel();
        public TWStep3Panel WizardStep3Panel = new TWStep3Panel();
        public Button BackButton = new Button { Location = new Point(250, 352), Size = new Size(80, 28) };
        public Button NextButton = new Button { Location = new Point(335, 352), Size = new Size(80, 28) };
        public Button FinishButton = new Button { Location = new Point(420, 352), Size = new Size(80, 28) };
        public Button WizardCancelButton = new Button { Location = new Point(510, 352), Size = new Size(80, 28), DialogResult = DialogResult.Cancel };
        private UserControl[] m_Steps;
        private int m_Step;

        public TeamWizard(PROSet proset)
        {
            SuspendLayout();
            // Scales like TWStep3Panel, which is designed for the same font.
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Text = OutputMessages.ACUNewTeamWizard;
            ClientSize = new Size(600, 390);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            CancelButton = WizardCancelButton;
            PROSet.SetControlText(BackButton, OutputMessages.ACUBack);
            PROSet.SetControlText(NextButton, OutputMessages.ACUNext);
            PROSet.SetControlText(FinishButton, OutputMessages.ACUFinish);
            PROSet.SetControlText(WizardCancelButton, OutputMessages.ACUCancel);

            // Steps 1 and 3 need the main window's adapters; step 3 also gets the wizard itself.
            WizardStep1Panel.SetPROSet(proset);
            WizardStep3Panel.SetPROSet(proset);
            WizardStep3Panel.SetTeamWizard(this);
            // An element's position is its step number, which ShowStep and UpdateButtons rely on.
            m_Steps = new UserControl[] { WizardStep1Panel, WizardStep2Panel, WizardStep3Panel };
            Controls.AddRange(m_Steps);
            Controls.AddRange(new Control[] { BackButton, NextButton, FinishButton, WizardCancelButton });

            // The panels' own handlers run first, so their lists and names are current here.
            WizardStep1Panel.AdapterCheckedListBox.ItemCheck += (sender, e) => UpdateButtons();
            WizardStep2Panel.TeamNameTextbox.TextChanged += (sender, e) => UpdateButtons();
            // Back is disabled at step 0 and Next at step 2, so m_Step stays within 0 to 2.
            BackButton.Click += (sender, e) => ShowStep(m_Step - 1);
            NextButton.Click += (sender, e) => ShowStep(m_Step + 1);
            FinishButton.Click += FinishButton_Click;
            ShowStep(0);
            ResumeLayout(false);
        }

        private void ShowStep(int step)
        {
            m_Step = step;
            // Exactly one panel is visible at a time.
            for (int i = 0; i < m_Steps.Length; i++)
            {
                m_Steps[i].Visible = i == step;
            }
            // The combos are rebuilt on every entry to step 3, so they match the current members.
            if (step == 2)
            {
                // Both combos list "none selected" and the members, with none selected at first.
                foreach (ComboBox combobox in new ComboBox[] { WizardStep3Panel.PrimaryAdapterCombobox, WizardStep3Panel.SecondaryAdapterCombobox })
                {
                    combobox.Items.Clear();
                    combobox.Items.Add(OutputMessages.ACUNoneSelectedText);
                    foreach (CimInstance adapter in WizardStep1Panel.m_MemberAdapterList)
                    {
                        combobox.Items.Add(adapter.CimInstanceProperties["OriginalDisplayName"].Value);
                    }
                    // Index 0 is the "none selected" entry added above.
                    PROSet.ComboboxSelectedIndex(combobox, 0);
                }
            }
            UpdateButtons();
        }

        private void UpdateButtons()
        {
            PROSet.SetControlEnabled(BackButton, m_Step > 0);
            // For example, step 0 with two members enables Next, step 1 with an empty name
            // disables it, and step 2 always disables it.
            PROSet.SetControlEnabled(NextButton, m_Step == 0 ? WizardStep1Panel.m_MemberAdapterList.Count > 0 : m_Step == 1 && WizardStep2Panel.m_TeamName.Length > 0);
            PROSet.SetControlEnabled(FinishButton, m_Step == 2);
        }

        private void FinishButton_Click(object sender, EventArgs e)
        {
            // Disabling the form blocks further clicks while the team is created.
            PROSet.SetControlEnabled(this, false);
            if (!WizardStep3Panel.CheckApplyTeamPriorities())
            {
                return;
            }
            // The team is created before its priorities are applied.
            WizardStep3Panel.CreateTeam();
            WizardStep3Panel.ApplyTeamPriorities();
            if (m_bRebootRequired)
            {
                MessageBox.Show(this, OutputMessages.ACURebootRequired, OutputMessages.ACUNewTeamWizard, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            // Setting the result closes the still disabled wizard, which Close does not under Mono.
            DialogResult = DialogResult.OK;
        }
    }
}
