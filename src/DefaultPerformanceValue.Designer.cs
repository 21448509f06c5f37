namespace Intel.Network
{
    partial class DefaultPerformanceValue
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button DPV_DefaultValueButton;
        private System.Windows.Forms.Button DPV_ProfileValueButton;
        private System.Windows.Forms.Button DPV_CancelButton;
        private System.Windows.Forms.Label DPV_MainMessageLabel;
        private System.Windows.Forms.Label DPV_DefaultValueLabel;
        private System.Windows.Forms.Label DPV_ProfileValueLabel;
        private System.Windows.Forms.PictureBox DPV_QuestionMarkIcon;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DefaultPerformanceValue));
            this.DPV_DefaultValueButton = new System.Windows.Forms.Button();
            this.DPV_ProfileValueButton = new System.Windows.Forms.Button();
            this.DPV_CancelButton = new System.Windows.Forms.Button();
            this.DPV_MainMessageLabel = new System.Windows.Forms.Label();
            this.DPV_DefaultValueLabel = new System.Windows.Forms.Label();
            this.DPV_ProfileValueLabel = new System.Windows.Forms.Label();
            this.DPV_QuestionMarkIcon = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.DPV_QuestionMarkIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // DPV_DefaultValueButton
            // 
            this.DPV_DefaultValueButton.Font = new System.Drawing.Font("Intel Clear", 9.5F);
            this.DPV_DefaultValueButton.Location = new System.Drawing.Point(167, 149);
            this.DPV_DefaultValueButton.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.DPV_DefaultValueButton.Name = "DPV_DefaultValueButton";
            this.DPV_DefaultValueButton.Size = new System.Drawing.Size(148, 41);
            this.DPV_DefaultValueButton.TabIndex = 0;
            this.DPV_DefaultValueButton.Text = "Device Default";
            this.DPV_DefaultValueButton.UseVisualStyleBackColor = true;
            this.DPV_DefaultValueButton.Click += new System.EventHandler(this.DPV_DefaultValueButton_Click);
            // 
            // DPV_ProfileValueButton
            // 
            this.DPV_ProfileValueButton.Font = new System.Drawing.Font("Intel Clear", 9.5F);
            this.DPV_ProfileValueButton.Location = new System.Drawing.Point(323, 149);
            this.DPV_ProfileValueButton.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.DPV_ProfileValueButton.Name = "DPV_ProfileValueButton";
            this.DPV_ProfileValueButton.Size = new System.Drawing.Size(147, 41);
            this.DPV_ProfileValueButton.TabIndex = 1;
            this.DPV_ProfileValueButton.Text = "Profile Value";
            this.DPV_ProfileValueButton.UseVisualStyleBackColor = true;
            this.DPV_ProfileValueButton.Click += new System.EventHandler(this.DPV_ProfileValueButton_Click);
            // 
            // DPV_CancelButton
            // 
            this.DPV_CancelButton.Font = new System.Drawing.Font("Intel Clear", 9.5F);
            this.DPV_CancelButton.Location = new System.Drawing.Point(477, 149);
            this.DPV_CancelButton.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.DPV_CancelButton.Name = "DPV_CancelButton";
            this.DPV_CancelButton.Size = new System.Drawing.Size(153, 41);
            this.DPV_CancelButton.TabIndex = 2;
            this.DPV_CancelButton.Text = "Cancel";
            this.DPV_CancelButton.UseVisualStyleBackColor = true;
            this.DPV_CancelButton.Click += new System.EventHandler(this.DPV_CancelButton_Click);
            // 
            // DPV_MainMessageLabel
            // 
            this.DPV_MainMessageLabel.Font = new System.Drawing.Font("Intel Clear", 9.5F);
            this.DPV_MainMessageLabel.Location = new System.Drawing.Point(68, 14);
            this.DPV_MainMessageLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.DPV_MainMessageLabel.MaximumSize = new System.Drawing.Size(600, 62);
            this.DPV_MainMessageLabel.Name = "DPV_MainMessageLabel";
            this.DPV_MainMessageLabel.Size = new System.Drawing.Size(571, 58);
            this.DPV_MainMessageLabel.TabIndex = 3;
            this.DPV_MainMessageLabel.Text = "Would you like to restore this setting to the device default value or the Perform" +
    "ance Profile value?";
            // 
            // DPV_DefaultValueLabel
            // 
            this.DPV_DefaultValueLabel.AutoSize = true;
            this.DPV_DefaultValueLabel.Font = new System.Drawing.Font("Intel Clear", 9.5F);
            this.DPV_DefaultValueLabel.Location = new System.Drawing.Point(69, 76);
            this.DPV_DefaultValueLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.DPV_DefaultValueLabel.Name = "DPV_DefaultValueLabel";
            this.DPV_DefaultValueLabel.Size = new System.Drawing.Size(122, 23);
            this.DPV_DefaultValueLabel.TabIndex = 4;
            this.DPV_DefaultValueLabel.Text = "Device Default: ";
            // 
            // DPV_ProfileValueLabel
            // 
            this.DPV_ProfileValueLabel.AutoSize = true;
            this.DPV_ProfileValueLabel.Font = new System.Drawing.Font("Intel Clear", 9.5F);
            this.DPV_ProfileValueLabel.Location = new System.Drawing.Point(69, 103);
            this.DPV_ProfileValueLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.DPV_ProfileValueLabel.Name = "DPV_ProfileValueLabel";
            this.DPV_ProfileValueLabel.Size = new System.Drawing.Size(107, 23);
            this.DPV_ProfileValueLabel.TabIndex = 5;
            this.DPV_ProfileValueLabel.Text = "Profile Value: ";
            // 
            // DPV_QuestionMarkIcon
            // 
            this.DPV_QuestionMarkIcon.Image = ((System.Drawing.Image)(resources.GetObject("DPV_QuestionMarkIcon.Image")));
            this.DPV_QuestionMarkIcon.Location = new System.Drawing.Point(16, 14);
            this.DPV_QuestionMarkIcon.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.DPV_QuestionMarkIcon.Name = "DPV_QuestionMarkIcon";
            this.DPV_QuestionMarkIcon.Size = new System.Drawing.Size(44, 42);
            this.DPV_QuestionMarkIcon.TabIndex = 6;
            this.DPV_QuestionMarkIcon.TabStop = false;
            // 
            // DefaultPerformanceValue
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(647, 204);
            this.Controls.Add(this.DPV_QuestionMarkIcon);
            this.Controls.Add(this.DPV_ProfileValueLabel);
            this.Controls.Add(this.DPV_DefaultValueLabel);
            this.Controls.Add(this.DPV_MainMessageLabel);
            this.Controls.Add(this.DPV_CancelButton);
            this.Controls.Add(this.DPV_ProfileValueButton);
            this.Controls.Add(this.DPV_DefaultValueButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DefaultPerformanceValue";
            this.ShowIcon = false;
            this.Text = "Intel® PROSet Adapter Configuration Utility";
            ((System.ComponentModel.ISupportInitialize)(this.DPV_QuestionMarkIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
