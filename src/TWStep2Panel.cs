/*
 * Runs the second wizard page, with the team type and name. The constructor fills the type combo
 * from the map's keys and selects index 0, which raises SelectedIndexChanged, so
 * m_TeamModeAltString holds the first type's mode string from the start. The name box copies its
 * text into m_TeamName on each change. The wizard checks m_TeamName to enable Next and reads both
 * fields later.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Intel.Network
{
    /// <summary>
    /// Step 2 of the team wizard: the team type and the team name.
    /// </summary>
    public class TWStep2Panel : UserControl
    {
        // Member Vars
        /// <summary>
        /// Each team type text with its mode number and the mode string the host takes.
        /// </summary>
        public Dictionary<string, (uint TeamModeInt, string TeamModeAltString)> m_TeamModeMap = new Dictionary<string, (uint TeamModeInt, string TeamModeAltString)>
        {
            { OutputMessages.ACUTeamTypeAFT, (0, "AFT") },
            { OutputMessages.ACUTeamTypeALB, (1, "ALB") }
        };
        /// <summary>
        /// Holds only the mode string of the chosen type; the mode number in the map is not copied
        /// here.
        /// </summary>
        public string m_TeamModeAltString;
        /// <summary>
        /// Starts empty, so Next stays disabled until a name is typed.
        /// </summary>
        public string m_TeamName = "";

        // Designer Vars
        private Label DescriptionLabel1;
        private Label TeamTypeLabel;
        private Label TeamNameLabel;
        public ComboBox TeamTypeCombobox;
        public TextBox TeamNameTextbox;

        public TWStep2Panel()
        {
            InitializeComponent();

            // setup languages
            PROSet.ModifyControlLabel(DescriptionLabel1, OutputMessages.ACUTWStep2Desc);
            PROSet.ModifyControlLabel(TeamTypeLabel, OutputMessages.ACUTeamTypeLabel);
            PROSet.ModifyControlLabel(TeamNameLabel, OutputMessages.ACUTeamNameLabel);

            foreach (string teamType in m_TeamModeMap.Keys)
            {
                TeamTypeCombobox.Items.Add(teamType);
            }
            PROSet.ComboboxSelectedIndex(TeamTypeCombobox, 0);
        }

        private void TeamTypeCombobox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The combo is a DropDownList whose items are the map's keys, so the selected text is
            // always a key and the lookup finds it.
            m_TeamModeAltString = m_TeamModeMap[TeamTypeCombobox.SelectedItem.ToString()].TeamModeAltString;
        }

        private void TeamNameTextbox_TextChanged(object sender, EventArgs e)
        {
            m_TeamName = TeamNameTextbox.Text;
        }

        private void InitializeComponent()
        {
            this.DescriptionLabel1 = new Label();
            this.TeamTypeLabel = new Label();
            this.TeamNameLabel = new Label();
            this.TeamTypeCombobox = new ComboBox();
            this.TeamNameTextbox = new TextBox();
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
            // TeamTypeLabel
            // 
            this.TeamTypeLabel.AutoSize = true;
            this.TeamTypeLabel.Font = new Font("Intel Clear", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.TeamTypeLabel.Location = new Point(20, 60);
            this.TeamTypeLabel.Name = "TeamTypeLabel";
            // 
            // TeamTypeCombobox
            // 
            this.TeamTypeCombobox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.TeamTypeCombobox.Font = new Font("Intel Clear", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.TeamTypeCombobox.Location = new Point(190, 59);
            this.TeamTypeCombobox.Name = "TeamTypeCombobox";
            this.TeamTypeCombobox.Size = new Size(363, 29);
            this.TeamTypeCombobox.SelectedIndexChanged += new EventHandler(this.TeamTypeCombobox_SelectedIndexChanged);
            // 
            // TeamNameLabel
            // 
            this.TeamNameLabel.AutoSize = true;
            this.TeamNameLabel.Font = new Font("Intel Clear", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.TeamNameLabel.Location = new Point(20, 100);
            this.TeamNameLabel.Name = "TeamNameLabel";
            // 
            // TeamNameTextbox
            // 
            this.TeamNameTextbox.Font = new Font("Intel Clear", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.TeamNameTextbox.Location = new Point(190, 97);
            this.TeamNameTextbox.Name = "TeamNameTextbox";
            this.TeamNameTextbox.Size = new Size(363, 29);
            this.TeamNameTextbox.TextChanged += new EventHandler(this.TeamNameTextbox_TextChanged);
            // 
            // TWStep2Panel
            // 
            this.BackColor = Color.White;
            this.Controls.Add(this.DescriptionLabel1);
            this.Controls.Add(this.TeamTypeLabel);
            this.Controls.Add(this.TeamTypeCombobox);
            this.Controls.Add(this.TeamNameLabel);
            this.Controls.Add(this.TeamNameTextbox);
            this.Name = "TWStep2Panel";
            this.Size = new Size(600, 341);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
