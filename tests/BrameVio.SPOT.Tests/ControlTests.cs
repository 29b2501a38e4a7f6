/*
 * Checks the WinForms side of the emulator. It covers which controls an EmulatorForm registers as
 * components, and it checks that an LcdControl shows the frames painted on its LcdDisplay. It also
 * checks that GpioButtons inside a GpioButtonGroup set their pins and images from the group's
 * keys. The GPIO case runs inside Running.Run, so the buttons' ports are checked against a started
 * iMXSEmulator. Filled and Shot build solid 8 x 8 images and capture what a control draws.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BrameVio.SPOT.EmulatorComponents;
using BrameVio.SPOT.EmulatorComponents.iMXS;
using Microsoft.SPOT.Emulator.Gpio;
using Microsoft.SPOT.Hardware;
using Xunit;

namespace BrameVio.SPOT.Tests
{
    public class ControlTests
    {
        [Fact]
        public void FormRegistersComponentControlsButNotTheirChildren()
        {
            // Nested sits in a plain Panel and Inner sits inside another LcdControl. The asserts
            // expect registration to pass through ordinary containers but stop at a component
            // control, which leaves Inner without an emulator.
            var Nested = new LcdControl();
            var Inner = new LcdControl();
            var Outer = new LcdControl();
            Outer.Controls.Add(Inner);
            var Panel = new Panel();
            Panel.Controls.Add(Nested);
            var Form = new EmulatorForm();
            Form.Controls.Add(Panel);
            Form.Controls.Add(Outer);

            var Emulator = new iMXSEmulator();
            Form.RegisterComponents(Emulator);

            Assert.Same(Emulator, Nested.LcdDisplay.Emulator);
            Assert.Same(Emulator, Outer.LcdDisplay.Emulator);
            Assert.Null(Inner.LcdDisplay.Emulator);
            Assert.Throws<ArgumentNullException>(() => IEmulatorComponentControlHelper.RegisterComponents(null, Emulator));
            Assert.Throws<ArgumentNullException>(() => IEmulatorComponentControlHelper.RegisterComponents(Form.Controls, null));
        }

        [Fact]
        public void LcdShowsWhatTheDevicePaints()
        {
            var Lcd = new LcdControl();
            Lcd.Size = new Size(32, 24);
            // Registering sizes the display from the control: 32 x 24 gives Width 32 and Height
            // 24, at 16 bits per pixel.
            Lcd.RegisterComponents(new iMXSEmulator());
            Assert.Equal(new[] { 32, 24, 16 }, new[] { Lcd.LcdDisplay.Width, Lcd.LcdDisplay.Height, Lcd.LcdDisplay.BitsPerPixel });

            var Frame = new Bitmap(32, 24);
            using (var Graphics = System.Drawing.Graphics.FromImage(Frame))
                Graphics.Clear(Color.Red);
            // Paint hands the frame on as a 32 bpp bitmap through OnDevicePaint, and the control
            // is expected to draw it, so the centre pixel reads red.
            Lcd.LcdDisplay.Paint(Frame, new Rectangle(0, 0, 32, 24));

            Assert.Equal(Color.Red.ToArgb(), Shot(Lcd).GetPixel(16, 12).ToArgb());

            // A paint of only the right half leaves the frame where it is, not squeezed into the half.
            using (var Graphics = System.Drawing.Graphics.FromImage(Frame))
                Graphics.FillRectangle(Brushes.Blue, 16, 0, 16, 24);
            Lcd.LcdDisplay.Paint(Frame, new Rectangle(16, 0, 16, 24));
            var Shown = Shot(Lcd);
            // Pixel 8 lies left of the changed rectangle, so it keeps the red of the first paint.
            // Pixel 20 lies inside the rectangle and shows blue at its own position.
            Assert.Equal(new[] { Color.Red.ToArgb(), Color.Blue.ToArgb() }, new[] { Shown.GetPixel(8, 12).ToArgb(), Shown.GetPixel(20, 12).ToArgb() });
        }

        /// <summary>
        /// Key feeds a press or release to the group's own OnKeyDown or OnKeyUp through the group's
        /// Invoke, just as a real key would arrive.
        /// </summary>
        class KeyGroup : GpioButtonGroup
        {
            public void Key(Keys Key, Boolean Down)
            {
                this.Invoke(new Action(() =>
                {
                    if (Down)
                        this.OnKeyDown(new KeyEventArgs(Key));
                    else
                        this.OnKeyUp(new KeyEventArgs(Key));
                }));
            }
        }

        [Fact]
        public void GpioButtonsDriveTheirPinsFromTheGroupsKeys()
        {
            // Low is given an 8 x 8 size and two images so that its look can be sampled at pixel
            // 4, 4. No resistor is set for it, and it is expected to read high before any key.
            var Low = new GpioButton { PinName = "TIN", InputKey = Keys.A, Size = new Size(8, 8) };
            Low.ButtonUpImage = Filled(Color.Red);
            Low.ButtonDownImage = Filled(Color.Blue);
            var High = new GpioButton { PinName = "SPI_RDY", InputKey = Keys.B };
            // With PullDown, High rests low and a press of its key is expected to drive it high.
            High.Port.Resistor = GpioResistorMode.PullDown;
            var Group = new KeyGroup();
            Group.Controls.Add(Low);
            Group.Controls.Add(High);
            var Emulator = new iMXSEmulator { MainForm = new EmulatorForm() };
            Emulator.MainForm.Controls.Add(Group);

            Running.Run(Emulator, () =>
            {
                // The button's Port is registered under its PinName as ComponentId, and on this
                // board TIN resolves to pin 1.
                Assert.Same(Low.Port, Emulator.FindComponentById("TIN"));
                Assert.Equal((Cpu.Pin)1, Low.Port.Pin);
                Assert.True(Low.Port.Read());
                Assert.False(High.Port.Read());

                // Pressing A drives TIN away from its resting high and shows the down image.
                // SPI_RDY stays low because B is not pressed.
                Group.Key(Keys.A, true);
                Assert.False(Low.Port.Read());
                Assert.False(High.Port.Read());
                Assert.Equal(Color.Blue.ToArgb(), Shot(Low).GetPixel(4, 4).ToArgb());

                // Pressing B lifts SPI_RDY, and releasing A restores TIN to high and Low to its up
                // image.
                Group.Key(Keys.B, true);
                Group.Key(Keys.A, false);
                Assert.True(Low.Port.Read());
                Assert.True(High.Port.Read());
                Assert.Equal(Color.Red.ToArgb(), Shot(Low).GetPixel(4, 4).ToArgb());
            });
        }

        static Bitmap Filled(Color Color)
        {
            var Image = new Bitmap(8, 8);
            using (var Graphics = System.Drawing.Graphics.FromImage(Image))
                Graphics.Clear(Color);
            return Image;
        }

        /// <summary>
        /// DrawToBitmap captures the control as drawn, at the control's own size.
        /// </summary>
        static Bitmap Shot(Control Control)
        {
            var Image = new Bitmap(Control.Width, Control.Height);
            Control.DrawToBitmap(Image, new Rectangle(Point.Empty, Image.Size));
            return Image;
        }
    }
}
