/*
 * Checks the SimpleI2CDevice and SimpleSPIDevice components. It covers the I2C device's id and
 * scratch registers, and its refusal of wrong lengths and of unpaired begin and end calls. It also
 * covers the SPI device's chip id answer and its chip-select binding by pin name. I2cProbe opens
 * up the protected hooks, which Transfer otherwise calls in the fixed order begin, write, read,
 * end.
 */
using System;
using BrameVio.SPOT.EmulatorComponents;
using BrameVio.SPOT.EmulatorComponents.iMXS;
using Microsoft.SPOT.Emulator.Gpio;
using Microsoft.SPOT.Hardware;
using Xunit;

namespace BrameVio.SPOT.Tests
{
    public class DeviceTests
    {
        [Fact]
        public void I2cDeviceReadsAndWritesItsRegisters()
        {
            var Device = new SimpleI2CDevice();
            var Id = new Byte[2];
            // A read with no write first returns the two id bytes.
            Device.Transfer(null, Id);
            Assert.Equal(new Byte[] { 0x55, 0xAA }, Id);

            // The first written byte selects the register: 0x5C takes two data bytes and 0x5B
            // takes one. Writing only the register byte and then reading gives the bytes back in
            // the order they were written.
            Device.Transfer(new Byte[] { 0x5C, 0x34, 0x12 }, null);
            Device.Transfer(new Byte[] { 0x5B, 0x07 }, null);
            var Scratch16 = new Byte[2];
            Device.Transfer(new Byte[] { 0x5C }, Scratch16);
            var Scratch8 = new Byte[1];
            Device.Transfer(new Byte[] { 0x5B }, Scratch8);
            Assert.Equal(new Byte[] { 0x34, 0x12, 0x07 }, new[] { Scratch16[0], Scratch16[1], Scratch8[0] });
        }

        class I2cProbe : SimpleI2CDevice
        {
            public void Begin() { this.DeviceBeginTransaction(); }
            public void End() { this.DeviceEndTransaction(); }
            public void Read(Byte[] Data) { this.DeviceRead(Data); }
            public void Write(Byte[] Data) { this.DeviceWrite(Data); }
        }

        [Fact]
        public void I2cDeviceRefusesWrongLengthsAndUnpairedTransactions()
        {
            var Device = new I2cProbe();
            Assert.Throws<ArgumentException>(() => Device.Read(new Byte[3]));
            // Each register has a fixed length: 0x5B refuses two data bytes and 0x5C refuses
            // three. Once 0x5B is selected, a two-byte read is refused.
            Assert.Throws<ArgumentException>(() => Device.Write(new Byte[] { 0x5B, 1, 2 }));
            Assert.Throws<ArgumentException>(() => Device.Write(new Byte[] { 0x5C, 1, 2, 3 }));
            Device.Write(new Byte[] { 0x5B });
            Assert.Throws<ArgumentException>(() => Device.Read(new Byte[2]));

            // End without Begin throws, and so does Begin twice, so every transaction must be
            // paired.
            Assert.Throws<InvalidOperationException>(() => Device.End());
            Device.Begin();
            Assert.Throws<InvalidOperationException>(() => Device.Begin());
        }

        [Fact]
        public void SpiDeviceAnswersItsChipIdAndBindsChipSelectByName()
        {
            var Emulator = new iMXSEmulator();
            var Device = new SimpleSPIDevice { ChipID = 0x1234 };
            Emulator.RegisterComponent(Device);
            // Command 0x5A answers with ChipID, low byte first, so 0x1234 gives 0x34, 0x12. Any
            // other command throws.
            Assert.Equal(new Byte[] { 0x34, 0x12 }, Device.Transfer(new Byte[] { 0x5A }));
            Assert.Throws<ArgumentException>(() => Device.Transfer(new Byte[] { 0x5B }));

            // PinName spi_ss resolves to pin 79 and reads back as it was written.
            Device.PinName = "spi_ss";
            Assert.Equal((Cpu.Pin)79, Device.ChipSelectPin);
            Assert.Equal("spi_ss", Device.PinName);

            var Shared = new GpioPort { ComponentId = "TIN", Pin = (Cpu.Pin)5 };
            Emulator.RegisterComponent(Shared);
            // On this board TIN is pin 1, as ControlTests shows. Here it gives pin 5 because a
            // registered GpioPort whose ComponentId matches the name is preferred.
            Device.PinName = "TIN";
            Assert.Equal(Shared.Pin, Device.ChipSelectPin);
        }
    }
}
