/*
 * Checks the iMXSEmulator as a whole. It confirms that the program's Main opens a window with the
 * 320 x 240 LCD and returns once that window closes, and that the board sets host defaults and its
 * version and PWM ports. It also checks that pin names ignore case and that an oem.config in the
 * working folder is added to the arguments. Most cases run the emulator through Running.Run and
 * check its state afterwards.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using BrameVio.SPOT.EmulatorComponents;
using BrameVio.SPOT.EmulatorComponents.iMXS;
using Microsoft.SPOT.Emulator.Com;
using Microsoft.SPOT.Hardware;
using Xunit;

namespace BrameVio.SPOT.Tests
{
    public class EmulatorTests
    {
        [Fact]
        public void TheProgramShowsTheLcdAndEndsWhenTheWindowCloses()
        {
            // Main blocks until its window closes, so it runs on a task while the test polls for
            // an open form for up to 30 seconds.
            var Program = Task.Run(() => typeof(iMXSEmulator).Assembly.EntryPoint.Invoke(null, new Object[] { new String[0] }));
            Assert.True(SpinWait.SpinUntil(() => Application.OpenForms.Count > 0, 30000), "No window opened");

            var Form = (EmulatorForm)Application.OpenForms[0];
            var Lcd = (LcdControl)Form.Controls[0];
            Assert.NotNull(Lcd.LcdDisplay.Emulator);
            Assert.Equal(320, Lcd.LcdDisplay.Width);
            Assert.Equal(240, Lcd.LcdDisplay.Height);
            // Invoke runs the lambda on the form's own thread, and that thread is expected to be
            // STA.
            Assert.Equal(ApartmentState.STA, Form.Invoke(new Func<ApartmentState>(() => Thread.CurrentThread.GetApartmentState())));

            // Close is queued onto the form's thread with BeginInvoke, and Main then has to return
            // within 30 seconds.
            Form.BeginInvoke(new Action(Form.Close));
            Assert.True(Program.Wait(30000), "The program did not end");
        }

        [Fact]
        public void BoardDefaultsAndPortsFollowTheHostDefaults()
        {
            var Emulator = new iMXSEmulator();
            var Version = new Byte[16];
            Running.Run(Emulator, () =>
            {
                // What a device program reads from the version port.
                using (var Port = new SerialPort((SerialPort.Serial)0xEF00))
                {
                    // Port 0xEF00 reaches com handle 0xEF01 by SerialPort's N + 1 rule. The
                    // version port fills its stream when flushed, so Flush must come before Read.
                    Port.Flush();
                    Port.Read(Version, 0, Version.Length);
                }
            });

            Assert.Equal(128, Emulator.GpioPorts.MaxPorts);
            Assert.Equal(16000000, Emulator.TimingServices.SystemClockFrequency);
            Assert.Equal(8u * 1024 * 1024, Emulator.MemoryManager.RamManager.Size);
            // The PWM port sits at handle 0xEF02, which SerialPort port 0xEF01 opens.
            Assert.IsType<PWM>(Emulator.FindComPort(new ComPortHandle(TransportType.Usart, 0xEF02)));
            // Offset 8 holds the third four-byte field, Build, as the layout checked in PortTests
            // shows.
            Assert.Equal((UInt32)typeof(VersionInfo).Assembly.GetName().Version.Build, BitConverter.ToUInt32(Version, 8));
        }

        [Fact]
        public void PinNamesIgnoreCase()
        {
            var Emulator = new iMXSEmulator();
            Assert.Equal((Cpu.Pin)2, Emulator.GetPinByName("pwm"));
            // LCDD15 is pin 126, while LCDD16 is unknown and throws ArgumentException.
            Assert.Equal((Cpu.Pin)126, Emulator.GetPinByName("LCDD15"));
            Assert.Throws<ArgumentException>(() => Emulator.GetPinByName("LCDD16"));
        }

        [Fact]
        public void OemConfigInTheWorkingFolderFollowsTheArguments()
        {
            var Folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            var Previous = Environment.CurrentDirectory;
            // oem.config is looked for in the current directory, so the test works in a fresh
            // temporary folder and restores the previous directory afterwards.
            Environment.CurrentDirectory = Folder;
            try
            {
                var Without = new iMXSEmulator();
                Running.Run(Without, () => { }, "/a");
                Assert.Equal(new[] { "/a" }, Without.Arguments);

                File.WriteAllText("oem.config", "");
                var With = new iMXSEmulator();
                Running.Run(With, () => { }, "/a", "/b");
                // With the file present, /config:oem.config is appended after the given arguments.
                // Without it the arguments stay exactly as given.
                Assert.Equal(new[] { "/a", "/b", "/config:oem.config" }, With.Arguments);
            }
            finally
            {
                Environment.CurrentDirectory = Previous;
                Directory.Delete(Folder, true);
            }
        }
    }
}
