/*
 * A small, centred, always-on-top window holding only a progress bar that fills it; callers drive
 * the bar through the public Progress field.
 */
using System;

namespace ProgressWindow
{
    internal class ProgressForm : System.Windows.Forms.Form
    {
        private System.ComponentModel.Container components;

        /// <summary>
        /// The bar starts at 65 within the ProgressBar's default range of 0 to 100.
        /// </summary>
        public System.Windows.Forms.ProgressBar Progress;

        public ProgressForm()
        {
            InitializeComponent();
        }

        protected override void Dispose( bool disposing )
        {
            if ( disposing )
            {
                if ( components != null )
                {
                    components.Dispose();
                }
            }

            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources =
                new System.Resources.ResourceManager( typeof( ProgressForm ) );

            Progress = new System.Windows.Forms.ProgressBar();
            SuspendLayout();

            Progress.Dock = System.Windows.Forms.DockStyle.Fill;
            Progress.Location = new System.Drawing.Point( 0, 0 );
            Progress.Name = StringLookup.Lookup.GetString(-249196999 ^ -249198549);
            Progress.Size = new System.Drawing.Size( 123, 10 );
            Progress.TabIndex = 0;
            Progress.Value = 65;

            AutoScaleBaseSize = new System.Drawing.Size( 5, 13 );
            ClientSize = new System.Drawing.Size( 123, 10 );
            Controls.Add( Progress );

            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            Icon = ( (System.Drawing.Icon)( resources.GetObject( StringLookup.Lookup.GetString(-337363645 << 6 ^ -116435218) ) ) );
            Name = StringLookup.Lookup.GetString(unchecked(-898371929 - -1488829065) ^ 590458742);
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = StringLookup.Lookup.GetString(-370569198 >> 3 ^ -46320542);
            TopMost = true;

            ResumeLayout( false );
        }
    }
}
