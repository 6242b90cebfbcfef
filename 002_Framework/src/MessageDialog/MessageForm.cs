/*
 * Shows a fixed, always-on-top message box with heading and body labels on a gradient-painted
 * panel, closed by its single button. The form builds its controls in InitializeComponent and
 * exposes paired properties that forward straight to the labels' text and to the panel's two
 * colours. The nested GradientPanel keeps its paint options in fields and invalidates itself
 * whenever one changes. OnPaint then redraws the whole client area from those options, so callers
 * can set text and colours before or after the form is shown.
 */
using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace MessageDialog
{
    internal class MessageForm : System.Windows.Forms.Form
    {
        private System.ComponentModel.Container components;
        private GradientPanel gradientPanel;
        private System.Windows.Forms.Button closeButton;
        private System.Windows.Forms.Label headingLabel;
        private System.Windows.Forms.Label messageLabel;

        /// <summary>
        /// Title and HeadingText both read and write headingLabel.Text, so whichever is set last
        /// wins; the form's own caption is not touched.
        /// </summary>
        public string Title
        {
            get { return headingLabel.Text; }
            set { headingLabel.Text = value; }
        }

        public string HeadingText
        {
            get { return headingLabel.Text; }
            set { headingLabel.Text = value; }
        }

        /// <summary>
        /// Message and BodyText are two names for messageLabel.Text. The label is anchored on all
        /// four sides and occupies a 268 by 88 pixel area below the heading.
        /// </summary>
        public string Message
        {
            get { return messageLabel.Text; }
            set { messageLabel.Text = value; }
        }

        public string BodyText
        {
            get { return messageLabel.Text; }
            set { messageLabel.Text = value; }
        }

        /// <summary>
        /// PanelColor and PanelBackColor both set the gradient's start colour, and
        /// PanelSecondaryColor and PanelAccentColor both set its end colour. Each setter goes
        /// through the panel's property, whose Invalidate triggers a repaint.
        /// </summary>
        public System.Drawing.Color PanelColor
        {
            get { return gradientPanel.StartColor; }
            set { gradientPanel.StartColor = value; }
        }

        public System.Drawing.Color PanelBackColor
        {
            get { return gradientPanel.StartColor; }
            set { gradientPanel.StartColor = value; }
        }

        public System.Drawing.Color PanelSecondaryColor
        {
            get { return gradientPanel.EndColor; }
            set { gradientPanel.EndColor = value; }
        }

        public System.Drawing.Color PanelAccentColor
        {
            get { return gradientPanel.EndColor; }
            set { gradientPanel.EndColor = value; }
        }

        public MessageForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Managed components are released only when disposing is true, not on the finalizer path;
        /// the base Form then disposes the child controls.
        /// </summary>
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

        /// <summary>
        /// Lays out a 282 by 154 client area filled by the panel, which paints from white on the
        /// left to light blue on the right. IsForwardDiagonal is set but has no effect while
        /// IsDiagonal is false. SuspendLayout and ResumeLayout bracket the setup so anchoring is
        /// not recalculated after every property assignment.
        /// </summary>
        private void InitializeComponent()
        {
            gradientPanel = new GradientPanel();
            messageLabel = new System.Windows.Forms.Label();
            headingLabel = new System.Windows.Forms.Label();
            closeButton = new System.Windows.Forms.Button();

            gradientPanel.SuspendLayout();
            SuspendLayout();

            gradientPanel.StartColor = System.Drawing.Color.White;
            gradientPanel.Controls.Add( messageLabel );
            gradientPanel.Controls.Add( headingLabel );
            gradientPanel.Controls.Add( closeButton );
            gradientPanel.IsDiagonal = false;
            gradientPanel.IsForwardDiagonal = true;
            gradientPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            gradientPanel.EndColor = System.Drawing.Color.FromArgb( 157, 211, 252 );
            gradientPanel.IsHorizontal = true;
            gradientPanel.SwapColors = true;
            gradientPanel.Location = new System.Drawing.Point( 0, 0 );
            gradientPanel.Name = StringLookup.Lookup.GetString(104022781 ^ 104023173);
            gradientPanel.UseSigmaBell = false;
            gradientPanel.Size = new System.Drawing.Size( 282, 154 );
            gradientPanel.TabIndex = 0;

            messageLabel.Anchor =(System.Windows.Forms.AnchorStyles.Top|System.Windows.Forms.AnchorStyles.Bottom|System.Windows.Forms.AnchorStyles.Left|System.Windows.Forms.AnchorStyles.Right);
            messageLabel.BackColor = System.Drawing.Color.Transparent;
            messageLabel.Location = new System.Drawing.Point( 8, 32 );
            messageLabel.Name = StringLookup.Lookup.GetString(~154093006 ^ -154092359);
            messageLabel.Size = new System.Drawing.Size( 268, 88 );
            messageLabel.TabIndex = 2;
            messageLabel.Text = StringLookup.Lookup.GetString(-1303554447 >> 4 ^ -81472513);

            headingLabel.Anchor =(System.Windows.Forms.AnchorStyles.Top|System.Windows.Forms.AnchorStyles.Left|System.Windows.Forms.AnchorStyles.Right);
            headingLabel.BackColor = System.Drawing.Color.Transparent;
            headingLabel.Font = new System.Drawing.Font( StringLookup.Lookup.GetString(-1377987719 ^ -1377987513), 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
            headingLabel.Location = new System.Drawing.Point( 0, 8 );
            headingLabel.Name = StringLookup.Lookup.GetString(unchecked(-(869917314)) ^ -869918188);
            headingLabel.Size = new System.Drawing.Size( 280, 16 );
            headingLabel.TabIndex = 1;
            headingLabel.Text = StringLookup.Lookup.GetString(-314718383 >> 2 ^ -78678354);
            headingLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;

            closeButton.Anchor =(System.Windows.Forms.AnchorStyles.Top|System.Windows.Forms.AnchorStyles.Bottom|System.Windows.Forms.AnchorStyles.Right);
            closeButton.BackColor = System.Drawing.SystemColors.Control;
            closeButton.Location = new System.Drawing.Point( 200, 127 );
            closeButton.Name = StringLookup.Lookup.GetString(-2125450743 ^ -1776257146 ^ 393232935);
            closeButton.Size = new System.Drawing.Size( 75, 20 );
            closeButton.TabIndex = 0;
            closeButton.Text = StringLookup.Lookup.GetString(unchecked(130048204 - 786879668) ^ -656831582);
            closeButton.UseVisualStyleBackColor = false;
            closeButton.Click += new System.EventHandler( closeButton_Click );

            AutoScaleBaseSize = new System.Drawing.Size( 5, 13 );
            ClientSize = new System.Drawing.Size( 282, 154 );
            Controls.Add( gradientPanel );

            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            Name = StringLookup.Lookup.GetString(102810718 ^ 102810524);
            ShowIcon = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            TopMost = true;

            gradientPanel.ResumeLayout( false );
            ResumeLayout( false );
        }

        /// <summary>
        /// For a form shown with ShowDialog, this ends the dialog; for one shown with Show, it
        /// closes and disposes the form.
        /// </summary>
        private void closeButton_Click( object sender, EventArgs e ) { Close(); }

        /// <summary>
        /// A panel that draws a two-colour linear gradient behind its child controls. The labels
        /// use a transparent BackColor so the gradient shows through them.
        /// </summary>
        internal class GradientPanel : System.Windows.Forms.Panel
        {
            /// <summary>
            /// These are backing state for the paint options. Every property setter below calls
            /// Invalidate, so the next OnPaint picks up the change.
            /// </summary>
            private System.Drawing.Color startColor;
            private System.Drawing.Color endColor;
            private bool isHorizontal;
            private bool swapColors;
            private bool isDiagonal;
            private bool isForwardDiagonal;
            private bool useSigmaBell;

            public System.Drawing.Color StartColor
            {
                get { return startColor; }
                set
                {
                    startColor = value;
                    Invalidate();
                }
            }

            public bool UseSigmaBell
            {
                get { return useSigmaBell; }
                set
                {
                    useSigmaBell = value;
                    Invalidate();
                }
            }

            public bool IsHorizontal
            {
                get { return isHorizontal; }
                set
                {
                    isHorizontal = value;
                    Invalidate();
                }
            }

            public bool IsDiagonal
            {
                get { return isDiagonal; }
                set
                {
                    isDiagonal = value;
                    Invalidate();
                }
            }

            public bool IsForwardDiagonal
            {
                get { return isForwardDiagonal; }
                set
                {
                    isForwardDiagonal = value;
                    Invalidate();
                }
            }

            public bool SwapColors
            {
                get { return swapColors; }
                set
                {
                    swapColors = value;
                    Invalidate();
                }
            }

            public System.Drawing.Color EndColor
            {
                get { return endColor; }
                set
                {
                    endColor = value;
                    Invalidate();
                }
            }

            /// <summary>
            /// ResizeRedraw makes any size change repaint the full gradient instead of only the
            /// newly exposed strip. The buffering and UserPaint styles route all drawing through
            /// OnPaint without a separate background erase, which avoids flicker. The defaults run
            /// from ActiveCaption to Control, but MessageForm replaces both colours.
            /// </summary>
            public GradientPanel()
            {
                SetStyle( ControlStyles.ResizeRedraw, true );
                SetStyle( ControlStyles.DoubleBuffer, true );
                SetStyle( ControlStyles.AllPaintingInWmPaint, true );
                SetStyle( ControlStyles.UserPaint, true );
                SetStyle( ControlStyles.ContainerControl, true );
                startColor = System.Drawing.SystemColors.ActiveCaption;
                endColor = System.Drawing.SystemColors.Control;
                isHorizontal = true;
                swapColors = true;
                isDiagonal = false;
                useSigmaBell = false;
                isForwardDiagonal = true;
            }

            /// <summary>
            /// Chooses the gradient mode, then the colour order; a diagonal setting overrides the
            /// horizontal or vertical choice. When SwapColors is true, startColor comes first; when
            /// it is false, the colours are reversed. For example, with StartColor white, EndColor
            /// blue and SwapColors false, a horizontal panel is blue on the left.
            /// </summary>
            protected override void OnPaint( System.Windows.Forms.PaintEventArgs e )
            {
                System.Drawing.Drawing2D.LinearGradientMode mode;
                System.Drawing.Color fromColor = startColor;
                System.Drawing.Color toColor = endColor;

                if ( isHorizontal ) { mode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal; }
                else { mode = System.Drawing.Drawing2D.LinearGradientMode.Vertical; }

                if ( !swapColors )
                {
                    fromColor = endColor;
                    toColor = startColor;
                }

                if ( isDiagonal )
                {
                    if ( isForwardDiagonal ) { mode = System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal; }
                    else { mode = System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal; }
                }

                // LinearGradientBrush rejects a rectangle with zero width or height, so a
                // collapsed panel skips painting.
                if ( Width > 0 && Height > 0 )
                {
                    System.Drawing.Rectangle bounds = new System.Drawing.Rectangle( 0, 0, Width, Height );
                    System.Drawing.Drawing2D.LinearGradientBrush brush = new System.Drawing.Drawing2D.LinearGradientBrush( bounds, fromColor, toColor, mode );

                    if ( !useSigmaBell ) { e.Graphics.FillRectangle( brush, bounds ); }
                    else
                    {
                        // A focus of 0.7 puts the pure end colour 70% of the way across and fades
                        // it towards both edges. On a 282-pixel-wide horizontal panel, the peak
                        // falls near x = 197.
                        brush.SetSigmaBellShape( 0.7f );
                        e.Graphics.FillRectangle( brush, bounds );
                    }
                    // The brush holds a GDI+ resource, so it is released after each paint.
                    brush.Dispose();
                }
            }
        }
    }
}
