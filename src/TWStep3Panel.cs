/*
 * A wizard step that lets the user pick a primary and secondary adapter for a new team, stops both
 * combo boxes from naming the same adapter, and then validates and applies the choice. SetPROSet
 * and SetTeamWizard must be called before any other method, because every method after them
 * dereferences those references. CreateTeam stores the created team in m_NewTeam, and
 * ApplyTeamPriorities passes that team to the validate and set calls. CheckApplyTeamPriorities
 * decides whether the wizard may move on before priorities are applied.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Management.Infrastructure;
using Intel.PROSet.CommonInterface;

namespace Intel.Network
{
    public class TWStep3Panel : UserControl
    {
        // Member Vars
        PROSet m_PROSet;
        TeamWizard m_TeamWizard;
        /// <summary>
        /// Null until CreateTeam runs; ApplyTeamPriorities passes it on unchecked.
        /// </summary>
        CimInstance m_NewTeam;

        // Designer Vars
        private IContainer components;
        private Panel Step3Panel;
        private Label DescriptionLabel1;
        private Label SecondaryAdapterLabel;
        private Label PrimaryAdapterLabel;
        public ComboBox SecondaryAdapterCombobox;
        public ComboBox PrimaryAdapterCombobox;

        /// <summary>
        /// Builds the controls first so the designer label texts exist, then replaces them with
        /// localized strings.
        /// </summary>
        public TWStep3Panel()
        {
            InitializeComponent();

            // setup languages
            PROSet.ModifyControlLabel(DescriptionLabel1, OutputMessages.ACUTWStep3Desc);
            PROSet.ModifyControlLabel(PrimaryAdapterLabel, OutputMessages.ACUPrimaryAdapterLabel);
            PROSet.ModifyControlLabel(SecondaryAdapterLabel, OutputMessages.ACUSecondaryAdapterLabel);
        }

        public void SetPROSet(PROSet proset)
        {
            m_PROSet = proset;
        }

        public void SetTeamWizard(TeamWizard teamWizard)
        {
            m_TeamWizard = teamWizard;
        }

        /// <summary>
        /// Returns false, blocking the step, in two cases. The first is a secondary chosen without
        /// a primary: primary at none and secondary "Adapter B" shows an error and returns false.
        /// The second is team mode 1 with no primary, when the user answers No to the warning.
        /// Every other combination returns true.
        /// </summary>
        public bool CheckApplyTeamPriorities()
        {
            bool bAdvanceStep = true;
            string PrimaryName = PrimaryAdapterCombobox.Text;
            string SecondaryName = SecondaryAdapterCombobox.Text;
            // Get Wizard Team Type Selection to compare with for the Primary Adapter selection
            uint WizardTeamType = m_TeamWizard.WizardStep2Panel.m_TeamModeMap[m_TeamWizard.WizardStep2Panel.TeamTypeCombobox.SelectedItem.ToString()].TeamModeInt;

            // Primary must always be set if the secondary is set to something other then none selected
            if (!SecondaryName.Equals(OutputMessages.ACUNoneSelectedText) &&
                PrimaryName.Equals(OutputMessages.ACUNoneSelectedText))
            {
                bAdvanceStep = false;
                MessageBox.Show(this, OutputMessages.ACUTeamPrimarySetError, OutputMessages.ACUNewTeamWizard,
                                MessageBoxButtons.OK, MessageBoxIcon.Error );
                // Only the false paths re-enable the wizard here; on true it is left as the caller
                // set it.
                PROSet.SetControlEnabled(m_TeamWizard, true);
                return bAdvanceStep;
            }

            // Warn user about ALB
            if (WizardTeamType == 1 &&
                PrimaryName.Equals(OutputMessages.ACUNoneSelectedText))
            {
                // Warn user about ALB and bail
                DialogResult ALBResult = MessageBox.Show(OutputMessages.ACUTWStep3ALBWarning,
                                                         OutputMessages.ACUNewTeamWizard,
                                                         MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (ALBResult == DialogResult.No)
                {
                    bAdvanceStep = false;
                    PROSet.SetControlEnabled(m_TeamWizard, true);
                    return bAdvanceStep;
                }
            }

            return bAdvanceStep;
        }

        /// <summary>
        /// Does nothing when both combo boxes show the none-selected text. Otherwise it finds the
        /// chosen adapters, refreshes them, asks for validation, and sets the priorities only if
        /// validation passes. It also raises the wizard's reboot flag when asked to.
        /// </summary>
        public void ApplyTeamPriorities()
        {
            TraceObj Trace = new TraceObj();
            bool bReboot = false;
            string PrimaryAdapterComboboxString = PrimaryAdapterCombobox.Text;
            string SecondaryAdapterComboboxString = SecondaryAdapterCombobox.Text;

            if (!PrimaryAdapterComboboxString.Equals(OutputMessages.ACUNoneSelectedText) ||
                !SecondaryAdapterComboboxString.Equals(OutputMessages.ACUNoneSelectedText))
            {
                try
                {
                    // Adapters are matched by OriginalDisplayName against the combo text; Find
                    // yields the first match or null, and a null is passed on as is.
                    CimInstance primary = m_PROSet.m_AdapterObjects.Find(x => x.CimInstanceProperties["OriginalDisplayName"].Value.ToString().Equals(PrimaryAdapterComboboxString));
                    CimInstance secondary = m_PROSet.m_AdapterObjects.Find(x => x.CimInstanceProperties["OriginalDisplayName"].Value.ToString().Equals(SecondaryAdapterComboboxString));
                    // We need to make sure this values are updated after adding new
                    // adapters to team and before validating priorities
                    // Remove and add the primary
                    if (primary != null)
                    {
                        // Removing before the refresh and adding after leaves the refreshed entry
                        // at the end of m_AdapterObjects.
                        m_PROSet.m_AdapterObjects.Remove(primary);
                        m_PROSet.m_IntelNetQueryObject.GetUpdatedObject(primary);
                        m_PROSet.m_AdapterObjects.Add(primary);
                    }
                    // Remove and add the secondary
                    if (secondary != null)
                    {
                        m_PROSet.m_AdapterObjects.Remove(secondary);
                        m_PROSet.m_IntelNetQueryObject.GetUpdatedObject(secondary);
                        m_PROSet.m_AdapterObjects.Add(secondary);
                    }
                    // Takes m_NewTeam as set by CreateTeam, so CreateTeam has to run before this
                    // method.
                    CimMethodResult result = m_PROSet.m_IntelNetQueryObject.ValidateTeamPrimaries(m_NewTeam, primary, secondary);
                    const string AdvSetCaption = "Intel® PROSet Adapter Configuration Utility";
                    // Check to see if validation went OK.
                    bool bValidate = false;
                    // ProcessErrorMessages fills both out flags from the method result; it is the
                    // only thing that decides whether SetTeamPriorities runs.
                    m_PROSet.ProcessErrorMessages(result, AdvSetCaption, out bValidate, out bReboot);

                    if (bValidate) 
                    {
                        m_PROSet.m_IntelNetQueryObject.SetTeamPrimaries(m_NewTeam, primary, secondary);
                    }

                    // A reboot might be required
                    if (bReboot) 
                    {
                        // The wizard flag is only ever set to true here, never cleared, so one
                        // reboot request sticks.
                        m_TeamWizard.m_bRebootRequired = true;
                    }
                }
                catch
                {
                    // Any exception from the lookups, refresh, validation or set ends here with a
                    // single generic error message and no retry.
                    Trace.Error("Error occured applying Team priorities");
                    MessageBox.Show(this, OutputMessages.ACUTWStep3PriorityError, OutputMessages.ACUNewTeamWizard, 
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    // Runs on success and on failure alike.
                    m_PROSet.m_IntelNetQueryObject.CleanUp();
                }

            }
        }

        public void CreateTeam()
        {
            // Combines step 1's member adapter list, passed as an array, with step 2's team mode
            // text and team name.
            m_NewTeam = m_PROSet.m_IntelNetQueryObject.CreateTeam( m_TeamWizard.WizardStep1Panel.m_MemberAdapterList.ToArray(),
                                                              m_TeamWizard.WizardStep2Panel.m_TeamModeAltString,
                                                              m_TeamWizard.WizardStep2Panel.m_TeamName, 0 );
        }

        /// <summary>
        /// Example: the secondary shows "Adapter A" and the user picks "Adapter A" as primary, so
        /// the secondary falls back to the none-selected entry. That change fires the secondary's
        /// handler, but the two texts now differ, so the handlers do not bounce back and forth.
        /// </summary>
        private void PrimaryAdapterCombobox_SelectedIndexChanged(object sender, EventArgs e)
        {
            string PrimaryString = PrimaryAdapterCombobox.Text;
            string SecondaryString = SecondaryAdapterCombobox.Text;

            // Prevent same adapter from being primary/secondary in team
            if (!SecondaryString.Equals(OutputMessages.ACUNoneSelectedText) &&
                 PrimaryString.Equals(SecondaryString))
            {
                PROSet.ComboboxSelectedIndex(SecondaryAdapterCombobox, 
                                             SecondaryAdapterCombobox.FindStringExact(OutputMessages.ACUNoneSelectedText));
            }
        }

        /// <summary>
        /// Mirrors the primary handler: a duplicate choice resets the primary to the none-selected
        /// entry.
        /// </summary>
        private void SecondaryAdapterCombobox_SelectedIndexChanged(object sender, EventArgs e)
        {
            string PrimaryString = PrimaryAdapterCombobox.Text;
            string SecondaryString = SecondaryAdapterCombobox.Text;

            // Prevent same adapter from being primary/secondary in team
            if (!PrimaryString.Equals(OutputMessages.ACUNoneSelectedText) &&
                 SecondaryString.Equals(PrimaryString))
            {
                PROSet.ComboboxSelectedIndex(PrimaryAdapterCombobox, 
                                             PrimaryAdapterCombobox.FindStringExact(OutputMessages.ACUNoneSelectedText));
            }
        }

        /// <summary>
        /// Both drop-down handlers hand the opening combo box to ResetComboboxDropDownWidth.
        /// </summary>
        private void PrimaryAdapterCombobox_DropDown(object sender, EventArgs e)
        {
            m_PROSet.ResetComboboxDropDownWidth(sender);
        }

        private void SecondaryAdapterCombobox_DropDown(object sender, EventArgs e)
        {
            m_PROSet.ResetComboboxDropDownWidth(sender);
        }

        /// <summary>
        /// Disposes the designer container only when called from Dispose rather than a finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both combo boxes use DropDownList, so their Text is always one of the listed items. The
        /// exact string comparisons against the none-selected text and adapter names rely on this.
        /// The selection and drop-down handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.Step3Panel = new Panel();
            this.DescriptionLabel1 = new Label();
            this.SecondaryAdapterCombobox = new ComboBox();
            this.SecondaryAdapterLabel = new Label();
            this.PrimaryAdapterCombobox = new ComboBox();
            this.PrimaryAdapterLabel = new Label();
            this.Step3Panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // Step3Panel
            // 
            this.Step3Panel.BackColor = Color.White;
            this.Step3Panel.Controls.Add(this.DescriptionLabel1);
            this.Step3Panel.Controls.Add(this.SecondaryAdapterCombobox);
            this.Step3Panel.Controls.Add(this.SecondaryAdapterLabel);
            this.Step3Panel.Controls.Add(this.PrimaryAdapterCombobox);
            this.Step3Panel.Controls.Add(this.PrimaryAdapterLabel);
            this.Step3Panel.Dock = DockStyle.Left;
            this.Step3Panel.Location = new Point(0, 0);
            this.Step3Panel.Name = "Step3Panel";
            this.Step3Panel.Size = new Size(600, 341);
            this.Step3Panel.TabIndex = 43;
            // 
            // DescriptionLabel1
            // 
            this.DescriptionLabel1.AutoSize = true;
            this.DescriptionLabel1.Font = new Font("Intel Clear", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.DescriptionLabel1.ForeColor = SystemColors.ControlDarkDark;
            this.DescriptionLabel1.Location = new Point(10, 20);
            this.DescriptionLabel1.Name = "DescriptionLabel1";
            this.DescriptionLabel1.Size = new Size(410, 23);
            this.DescriptionLabel1.TabIndex = 47;
            this.DescriptionLabel1.Text = "Select Primary and Secondary Adapters for the team";
            // 
            // SecondaryAdapterCombobox
            // 
            this.SecondaryAdapterCombobox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.SecondaryAdapterCombobox.Font = new Font("Intel Clear", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.SecondaryAdapterCombobox.FormattingEnabled = true;
            this.SecondaryAdapterCombobox.Location = new Point(190, 97);
            this.SecondaryAdapterCombobox.Name = "SecondaryAdapterCombobox";
            this.SecondaryAdapterCombobox.Size = new Size(363, 29);
            this.SecondaryAdapterCombobox.TabIndex = 36;
            this.SecondaryAdapterCombobox.DropDown += new EventHandler(this.SecondaryAdapterCombobox_DropDown);
            this.SecondaryAdapterCombobox.SelectedIndexChanged += new EventHandler(this.SecondaryAdapterCombobox_SelectedIndexChanged);
            // 
            // SecondaryAdapterLabel
            // 
            this.SecondaryAdapterLabel.AutoSize = true;
            this.SecondaryAdapterLabel.Font = new Font("Intel Clear", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.SecondaryAdapterLabel.Location = new Point(20, 100);
            this.SecondaryAdapterLabel.Name = "SecondaryAdapterLabel";
            this.SecondaryAdapterLabel.Size = new Size(146, 21);
            this.SecondaryAdapterLabel.TabIndex = 33;
            this.SecondaryAdapterLabel.Text = "Secondary Adapter:";
            // 
            // PrimaryAdapterCombobox
            // 
            this.PrimaryAdapterCombobox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.PrimaryAdapterCombobox.Font = new Font("Intel Clear", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.PrimaryAdapterCombobox.FormattingEnabled = true;
            this.PrimaryAdapterCombobox.Location = new Point(190, 59);
            this.PrimaryAdapterCombobox.Name = "PrimaryAdapterCombobox";
            this.PrimaryAdapterCombobox.Size = new Size(363, 29);
            this.PrimaryAdapterCombobox.TabIndex = 35;
            this.PrimaryAdapterCombobox.DropDown += new EventHandler(this.PrimaryAdapterCombobox_DropDown);
            this.PrimaryAdapterCombobox.SelectedIndexChanged += new EventHandler(this.PrimaryAdapterCombobox_SelectedIndexChanged);
            // 
            // PrimaryAdapterLabel
            // 
            this.PrimaryAdapterLabel.AutoSize = true;
            this.PrimaryAdapterLabel.Font = new Font("Intel Clear", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.PrimaryAdapterLabel.Location = new Point(20, 60);
            this.PrimaryAdapterLabel.Name = "PrimaryAdapterLabel";
            this.PrimaryAdapterLabel.Size = new Size(127, 21);
            this.PrimaryAdapterLabel.TabIndex = 34;
            this.PrimaryAdapterLabel.Text = "Primary Adapter:";
            // 
            // TWStep3Panel
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.Step3Panel);
            this.Name = "TWStep3Panel";
            this.Size = new Size(600, 341);
            this.Step3Panel.ResumeLayout(false);
            this.Step3Panel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
