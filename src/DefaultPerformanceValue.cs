/*
 * A dialog offering three choices: device default, performance profile value, or cancel. The
 * constructor fills the labels and buttons with localized text, then enlarges the buttons when the
 * localized device-default text would not fit. Callers append the two values to the labels, show
 * the form, and read the stored choice from DPV_GetSelection once a button click has set it and
 * closed the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Intel.Network
{
    public partial class DefaultPerformanceValue : Form 
    {        
        public DEFAULT_OPTION_SELECTION m_DEFAULT_OPT_SELECTION;

        /// <summary>
        /// Constructor for the DefaultPerformanceValue object.
        /// </summary>
        public DefaultPerformanceValue()
        {
            InitializeComponent();

            PROSet.ModifyControlLabel(DPV_MainMessageLabel, OutputMessages.ACUDPVDescriptionLabel);
            PROSet.ModifyControlLabel(DPV_DefaultValueLabel, OutputMessages.ACUDeviceDefaultText + ": ");
            PROSet.SetControlText(DPV_ProfileValueLabel, OutputMessages.ACUProfileDefaultText + ": ");
            PROSet.SetControlText(DPV_DefaultValueButton, OutputMessages.ACUDeviceDefaultText);
            PROSet.SetControlText(DPV_ProfileValueButton, OutputMessages.ACUProfileDefaultText);
            PROSet.SetControlText(DPV_CancelButton, OutputMessages.ACUCancel);

            // Must run after InitializeComponent, because it reads the designer sizes and
            // positions of the buttons.
            DPV_ResizeButtonsIfNeeded();
        }

        private void DPV_ResizeButtonsIfNeeded()
        {
            //Some languages would shrink the text of the buttons too much, so in some cases we need to allow the buttons to expand.
            Font newFont = new Font("Intel Clear", DPV_DefaultValueButton.Font.Size);
            Graphics graphics = CreateGraphics();
            SizeF stringSize = graphics.MeasureString(OutputMessages.ACUDeviceDefaultText, newFont);
            graphics.Dispose();
            newFont.Dispose();
            int buttonTextRightPadding = 8;

            // With the designer width of 148 and padding of 8, text measuring 140 or wider
            // triggers this. Growing the width by 40 and moving left by 40 keeps the right edge at
            // 315 (167 + 148), so the gap to the profile button is kept.
            if ((stringSize.Width + buttonTextRightPadding) >= DPV_DefaultValueButton.Width)
            {
                int extraHeight = (int)stringSize.Height;
                PROSet.SetControlWidth(DPV_DefaultValueButton, DPV_DefaultValueButton.Width + 40);
                DPV_DefaultValueButton.Location = new Point(DPV_DefaultValueButton.Left - 40, DPV_DefaultValueButton.Top);

                // The ratio uses the already widened width. For example, text 240 wide over 188 is
                // about 1.28, so all three buttons grow by the text height. With a height of 23,
                // each top moves from 149 to 130 and each height from 41 to 64. The bottom shifts
                // down only 4, to 194, inside the 204 client height.
                if ((stringSize.Width / DPV_DefaultValueButton.Width) > 1.2)
                {
                    PROSet.SetControlHeight(DPV_DefaultValueButton, DPV_DefaultValueButton.Height + extraHeight);
                    PROSet.SetControlHeight(DPV_ProfileValueButton, DPV_ProfileValueButton.Height + extraHeight);
                    PROSet.SetControlHeight(DPV_CancelButton, DPV_CancelButton.Height + extraHeight);
                    DPV_DefaultValueButton.Location = new Point(DPV_DefaultValueButton.Left, DPV_DefaultValueButton.Top - extraHeight + 4);
                    DPV_ProfileValueButton.Location = new Point(DPV_ProfileValueButton.Left, DPV_ProfileValueButton.Top - extraHeight + 4);
                    DPV_CancelButton.Location = new Point(DPV_CancelButton.Left, DPV_CancelButton.Top - extraHeight + 4);
                }
            }
        }

        /// <summary>
        /// Appends to the current text, so each call adds the value again after the "Device
        /// Default: " prefix.
        /// </summary>
        public void DPV_SetStrDefaulValueLabel(string strDeviceDefaultValue)
        {
            DPV_DefaultValueLabel.Text += strDeviceDefaultValue;
        }

        public void DPV_SetStrPerfProfileValueLabel(string strPerfProfValue)
        {
            DPV_ProfileValueLabel.Text += strPerfProfValue;
        }

        public DEFAULT_OPTION_SELECTION DPV_GetSelection()
        {
            return m_DEFAULT_OPT_SELECTION;
        }


        /// <summary>
        /// The choice is stored before Close, so DPV_GetSelection still returns it after the form
        /// has closed.
        /// </summary>
        private void DPV_DefaultValueButton_Click(object sender, EventArgs e)
        {
            m_DEFAULT_OPT_SELECTION = DEFAULT_OPTION_SELECTION.INF_DEVICE_DEFAULT;
            Close();
        }


        private void DPV_ProfileValueButton_Click(object sender, EventArgs e)
        {
            m_DEFAULT_OPT_SELECTION = DEFAULT_OPTION_SELECTION.PERF_PROF_DEFAULT;
            Close();
        }

        private void DPV_CancelButton_Click(object sender, EventArgs e)
        {
            m_DEFAULT_OPT_SELECTION = DEFAULT_OPTION_SELECTION.CANCEL;
            Close();
        }
    }

    /// <summary>
    /// The choice of DefaultPerformanceValue; CANCEL comes first, so a new dialog closed by its
    /// title bar cancels.
    /// </summary>
    public enum DEFAULT_OPTION_SELECTION
    {
        CANCEL,
        INF_DEVICE_DEFAULT,
        PERF_PROF_DEFAULT
    }
}
