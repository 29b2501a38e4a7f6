/*
 * Shows an emulated LCD in a WinForms control. The control owns a LcdDisplay, hands it to the
 * emulator at registration, and keeps a copy of each frame the display paints, converted to a
 * pixel format chosen from ColorDepth. OnPaint draws the latest copy from the top-left corner. The
 * normal background is painted only until the first frame arrives, and design mode adds a dashed
 * outline.
 */
namespace BrameVio.SPOT.EmulatorComponents
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Windows.Forms;
    using Microsoft.SPOT.Emulator.Lcd;

    /// <summary>
    /// LCD Control.
    /// </summary>
    public class LcdControl : Control, IEmulatorComponentControl
    {
        private PixelFormat _PixelFormat;
        private Int32       _ColorDepth;

        public LcdControl()
        {
            this.BackColor = Color.Black;
            this._lcd = new LcdDisplay();
            this._lcd.OnDevicePaint += this.OnDevicePaint;
            // 16 bits per pixel by default, which maps to RGB565 below.
            this._ColorDepth = 16;
        }

        public void RegisterComponents(
            CustomEmulator Emulator
            )
        {
            if(Emulator == null)
                throw new ArgumentNullException("Emulator");

            // The display takes the control's size and color depth as they are when registration
            // runs; resizing the control later does not change the emulated display.
            this._lcd.Height = this.Height;
            this._lcd.Width  = this.Width;
            this._lcd.BitsPerPixel = this._ColorDepth;

            Emulator.RegisterComponent(this._lcd);
        }

        
        private OnDevicePaintEventArgs PaintArgs;

        private void OnDevicePaint(object sender, OnDevicePaintEventArgs args)
        {
            Rectangle BitmapSize = new Rectangle(new Point(0,0), args.Bitmap.Size);
            // Clone copies the whole bitmap, not just args.Rectangle, so OnPaint can redraw any
            // area later without holding the emulator's bitmap.
            PaintArgs = new OnDevicePaintEventArgs(args.Rectangle, args.Bitmap.Clone(BitmapSize, this.PixelFormat));
            // Only the changed region is repainted; the saved bitmap holds the whole frame.
            this.Invalidate(args.Rectangle);
        }

        private PixelFormat PixelFormat
        {
            get
            {
                // DontCare is the field's default value, so the format is derived on first use and
                // then kept; a depth other than 8, 16, 24 or 32 leaves it DontCare, and it is
                // looked up again on every call.
                if (this._PixelFormat == PixelFormat.DontCare)
                {
                    switch (this._ColorDepth)
                    {
                        case 8:
                            this._PixelFormat = PixelFormat.Format8bppIndexed;
                            break;
                        case 16:
                            this._PixelFormat = PixelFormat.Format16bppRgb565;
                            break;
                        case 24:
                            this._PixelFormat = PixelFormat.Format24bppRgb;
                            break;
                        case 32:
                            this._PixelFormat = PixelFormat.Format32bppArgb;
                            break;
                    }
                }

                return this._PixelFormat;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if(PaintArgs != null )
            {
                // The frame is drawn at its own pixel size, not scaled to the control.
                e.Graphics.DrawImage(PaintArgs.Bitmap, new Rectangle(Point.Empty, PaintArgs.Bitmap.Size));
            }

            if (this.DesignMode)
            {
                OnPaintDesignMode(e);
            }

            base.OnPaint(e);
        }
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            // Once a frame exists, the background erase is skipped, so the area is not filled with
            // BackColor before the frame is drawn over it.
            if (PaintArgs == null)
                base.OnPaintBackground(pevent);
        }

        private void OnPaintDesignMode(PaintEventArgs e)
        {
            Color PenColor;
            Rectangle ClientRectangle = this.ClientRectangle;

            if (this.BackColor.GetBrightness() < 0.5) 
            {                
                PenColor = ControlPaint.Light(this.BackColor);
            }
            else
            {
                PenColor = ControlPaint.Dark(this.BackColor);
            }

            using (var pen = new Pen(PenColor))
            {
                //  Drawing "dotted" is affected by cusotm-drawn controls, 
                // unless we draw off-by-one, in which case VS uses "default"
                // settings to paint the rectangle
                // 
                // http://support.microsoft.com/kb/894847
                pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                // DrawRectangle spans Width+1 by Height+1 pixels, so one is taken off each to keep
                // the outline inside.
                ClientRectangle.Width -= 1;
                ClientRectangle.Height -= 1;

                e.Graphics.DrawRectangle(pen, ClientRectangle);
            }
        }

        private LcdDisplay _lcd;
        public  LcdDisplay LcdDisplay
        {
            get
            {
                return _lcd;
            }
        }

        /// <summary>
        /// Only the value is stored here; it takes effect when RegisterComponents passes it to the
        /// display and when the pixel format is first derived.
        /// </summary>
        [DefaultValue(16)]
        [Description("Color depth reported to the emulation system for this LCD.")]
        [Category("Appearance")]
        public Int32 ColorDepth
        {
            get
            {
                return _ColorDepth;
            }
            set
            {
                _ColorDepth = value;
            }
        }
    }
}
