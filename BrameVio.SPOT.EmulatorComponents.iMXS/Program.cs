using System;
using System.Drawing;

namespace BrameVio.SPOT.EmulatorComponents.iMXS
{
    static class Program
    {
        /// <summary>
        /// Runs the iMXS emulator with the board's 320 x 240 LCD until its window is closed.
        /// </summary>
        static void Main(String[] args)
        {
            var Lcd = new LcdControl();
            Lcd.Size = new Size(320, 240);

            var Form = new EmulatorForm();
            Form.ClientSize = Lcd.Size;
            Form.Controls.Add(Lcd);

            var Emulator = new iMXSEmulator();
            Emulator.MainForm = Form;
            Emulator.Start(args);
        }
    }
}
