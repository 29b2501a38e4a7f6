/*
 * Checks the device-side iMXS library. It confirms that a device program loaded with /load:
 * produces the PWM records the emulator's PWM port receives, and that only one device PWM may be
 * open at a time. It also checks that the iMXS HardwareProvider gives each bus its pins.
 * PwmEmulator registers a RecordingPWM, so the records can be read back after Running.Run returns.
 */
using System;
using BrameVio.SPOT.EmulatorComponents;
using Microsoft.SPOT.Hardware;
using Xunit;
using Provider = BrameVio.SPOT.Hardware.iMXS.HardwareProvider;
using DevicePWM = BrameVio.SPOT.Hardware.iMXS.PWM;

namespace BrameVio.SPOT.Tests
{
    public class DeviceLibraryTests
    {
        /// <summary>
        /// A board with only the iMXS PWM port.
        /// </summary>
        class PwmEmulator : CustomEmulator
        {
            public readonly RecordingPWM Pwm = new RecordingPWM();

            protected override void PreConfigDefaultComponents()
            {
                this.RegisterComponent(this.Pwm);
            }

            public override Cpu.Pin GetPinByName(String Name)
            {
                // Pin lookup by name throws if reached.
                throw new NotSupportedException();
            }
        }

        [Fact]
        public void ALoadedDeviceProgramConfiguresThenDisablesThePwm()
        {
            var Emulator = new PwmEmulator();
            // The example's Main runs as the device program. Configure(1000, 25) and then Disable
            // each arrive as one record, and the second keeps the frequency and duty with Enable
            // false.
            Running.Run(Emulator, () => { }, "/load:" + typeof(BrameVio.SPOT.Hardware.iMXS.Example.Program).Assembly.Location);

            Assert.Equal(2, Emulator.Pwm.Received.Count);
            Assert.Equal(new Object[] { 1000u, 25u, true }, Emulator.Pwm.Record(0));
            Assert.Equal(new Object[] { 1000u, 25u, false }, Emulator.Pwm.Record(1));
        }

        [Fact]
        public void ASecondPwmIsRefusedUntilTheFirstIsDisposed()
        {
            var Emulator = new PwmEmulator();
            Running.Run(Emulator, () =>
            {
                var First = new DevicePWM();
                // Opening a second PWM while the first is open throws. After Dispose a new one can
                // be made, and its Configure is record 0 because the refused PWM sent nothing.
                Assert.Throws<InvalidOperationException>(() => new DevicePWM());
                First.Dispose();
                using (var Second = new DevicePWM())
                    Second.Configure(50, 10);
            });

            Assert.Equal(new Object[] { 50u, 10u, true }, Emulator.Pwm.Record(0));
        }

        [Fact]
        public void HardwareProviderGivesTheBoardsPins()
        {
            Cpu.Pin A, B, C;
            var Provider = new Provider();
            Provider.GetI2CPins(out A, out B);
            Assert.Equal(new[] { 16, 15 }, new[] { (Int32)A, (Int32)B });
            Provider.GetSerialPins(SerialPort.Serial.COM1, out A, out B);
            // COM1 and COM2 each get their own pair of pins, compared here in the order of the out
            // arguments, rx then tx.
            Assert.Equal(new[] { 76, 75 }, new[] { (Int32)A, (Int32)B });
            Provider.GetSerialPins(SerialPort.Serial.COM2, out A, out B);
            Assert.Equal(new[] { 63, 62 }, new[] { (Int32)A, (Int32)B });
            // Port 0xEF01 opens com handle 0xEF02 under SerialPort's N + 1 rule. The provider
            // answers it with no pins rather than throwing, which matters because SerialPort's
            // constructor asks for pins before it looks up the port. Other unknown ports, such as
            // 2, throw.
            Provider.GetSerialPins((SerialPort.Serial)0xEF01, out A, out B);
            Assert.Equal(new[] { Cpu.Pin.GPIO_NONE, Cpu.Pin.GPIO_NONE }, new[] { A, B });
            Assert.Throws<NotSupportedException>(() => Provider.GetSerialPins((SerialPort.Serial)2, out A, out B));
            Provider.GetSpiPins(SPI.SPI_module.SPI1, out A, out B, out C);
            Assert.Equal(new[] { 78, 80, 81 }, new[] { (Int32)A, (Int32)B, (Int32)C });
            // Only SPI1 has pins; module 1 throws.
            Assert.Throws<NotSupportedException>(() => Provider.GetSpiPins((SPI.SPI_module)1, out A, out B, out C));
        }
    }
}
