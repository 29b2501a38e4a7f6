/*
 * Groups GpioButton controls so that one focused container turns key presses into button presses,
 * matching each key against the children's InputKey values. At design time it paints a dashed
 * outline so the otherwise undrawn container can be seen.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BrameVio.SPOT.EmulatorComponents
{
    public class GpioButtonGroup : ContainerControl
    {
        public GpioButtonGroup()
        {
            // Selectable lets the group take focus, which it needs in order to receive key events
            // at all.
            this.SetStyle(ControlStyles.Selectable, true);
        }

        private GpioButton GetButtonForInputKey(Keys keyData)
        {
            // Only direct children are searched and the first match wins; KeyData includes
            // modifier bits, so Shift+Space does not match a button keyed to Space.
            for (int i = 0; i < this.Controls.Count; i++)
            {
                var AsGpioButton = this.Controls[i] as GpioButton;
                if (AsGpioButton != null &&
                    AsGpioButton.InputKey == keyData)
                {
                    return AsGpioButton;
                }
            }

            return null;
        }
        protected override bool IsInputKey(Keys keyData)
        {
            // Claiming the key as input keeps keys such as arrows or Tab from being used for
            // navigation before OnKeyDown sees them.
            return GetButtonForInputKey(keyData) != null;
        }

        // The key presses or releases the child whose InputKey it is, and no other.
        protected override void OnKeyDown(KeyEventArgs e)
        {
            var Button = GetButtonForInputKey(e.KeyData);
            if (Button != null)
                Button.OnButtonStateChanged(true);
            base.OnKeyDown(e);
        }
        protected override void OnKeyUp(KeyEventArgs e)
        {
            var Button = GetButtonForInputKey(e.KeyData);
            if (Button != null)
                Button.OnButtonStateChanged(false);
            base.OnKeyUp(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (this.DesignMode)
            {
                OnPaintDesignMode(e);
            }
        }

        private void OnPaintDesignMode(PaintEventArgs e)
        {

            Color PenColor;
            Rectangle ClientRectangle = this.ClientRectangle;

            // Dark backgrounds get a lighter pen and light ones a darker pen, keeping the outline
            // visible.
            if (this.BackColor.GetBrightness() < 0.5)
            {
                PenColor = ControlPaint.Light(this.BackColor);
            }
            else
            {
                PenColor  = ControlPaint.Dark(this.BackColor);
            }

            using(var pen = new Pen(PenColor))
            {
                //  Drawing "dotted" is affected by cusotm-drawn controls, 
                // unless we draw off-by-one, in which case VS uses "default"
                // settings to paint the rectangle
                pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                // DrawRectangle covers Width+1 by Height+1 pixels, so shrinking by one keeps the
                // right and bottom edges inside the client area.
                ClientRectangle.Width -= 1;
                ClientRectangle.Height -= 1;

                e.Graphics.DrawRectangle(pen, ClientRectangle);
            }            
        }
    }
}
