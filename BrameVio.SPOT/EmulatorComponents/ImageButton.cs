/*
 * A clickable control with an up look and a down look, pressed by the mouse or by one shortcut key
 * and released on mouse-up or key-up. Every press and release goes through the virtual
 * OnButtonStateChanged, which records the state and repaints. Subclasses such as GpioButton
 * override it to act on the change, and containers can call it directly. Painting uses the image
 * for the current state, or a themed push button when that image is unset.
 */
namespace BrameVio.SPOT.EmulatorComponents
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Windows.Forms.VisualStyles;

    /// <summary>
    /// Draws a button using an image for each of the down/up states
    /// When no image is specified, uses the active system theme to draw the button, just like any other WinForm control.
    /// </summary>
    public class ImageButton : Control
    {
        public ImageButton()
        {
        }

        private bool   Pressed;
        private Keys _InputKey = Keys.Space;

        /// <summary>
        /// Index 0 holds the up image and index 1 the down image; OnPaint picks one with Pressed.
        /// </summary>
        private Image[] Images = new Image[2];

        protected override bool IsInputKey(Keys keyData)
        {
            // Only the shortcut key is claimed as input, so it reaches OnKeyDown even when
            // WinForms would otherwise treat it as navigation.
            return _InputKey == keyData;
        }
        protected internal virtual void OnButtonStateChanged(bool NewState)
        {
            // Repaints only on an actual change, so auto-repeated key-down events or a second
            // release don't invalidate again.
            if (Pressed != NewState)
            {
                this.Pressed = NewState;
                this.Invalidate();
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Only InputKey presses the button; other keys reaching OnKeyDown are passed on.
            if (e.KeyData == this._InputKey)
                OnButtonStateChanged(true);
            base.OnKeyDown(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            OnButtonStateChanged(false);
            base.OnKeyUp(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            OnButtonStateChanged(true);
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            OnButtonStateChanged(false);
            base.OnMouseUp(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Image Image = Images[Pressed ? 1 : 0];
            if (Image != null)
            {
                // The image is stretched to the control's full size regardless of its own
                // dimensions.
                e.Graphics.DrawImage(Image, 0, 0, Width, Height);
            }
            else
            {
                // Each state falls back on its own: with only ButtonUpImage set, the pressed state
                // is drawn as a themed button.
                PushButtonState State = Pressed ? PushButtonState.Pressed : PushButtonState.Normal;
                // The whole button is drawn; a partial invalidate clips it to a slice.
                ButtonRenderer.DrawButton(e.Graphics, this.ClientRectangle, State);
            }
        }

        [DefaultValue(null)]
        [Description("Sets the Image for the button in the 'Up' State")]
        [Category("Appearance")]
        public Image ButtonUpImage
        {
            get
            {
                return Images[0];
            }

            set
            {
                Images[0] = value;
            }
        }

        [DefaultValue(null)]
        [Description("Sets the Image for the button in the 'Down' State")]
        [Category("Appearance")]
        public Image ButtonDownImage
        {
            get
            {
                return Images[1];
            }

            set
            {
                Images[1] = value;
            }
        }

        [DefaultValue(Keys.Space)]
        [Category("Behavior")]
        [Description("Identifies the shortcut key for this button")]
        public Keys InputKey
        {
            get
            {
                return this._InputKey;
            }
            set
            {
                this._InputKey = value;
            }
        }
    }
}
