// Stand-in for the device runtime, which can't be had here: only the members that this project
// calls, written from those calls. Its serial port reaches the running emulator's com ports.
namespace Microsoft.SPOT.Hardware
{
    using System;
    using System.IO;
    using Microsoft.SPOT.Emulator.Com;

    public static class Cpu
    {
        public enum Pin
        {
            GPIO_NONE = -1
        }
    }

    public static class SPI
    {
        public enum SPI_module
        {
            SPI1
        }
    }

    /// <summary>
    /// Gives the pins of each bus; a board registers its own.
    /// </summary>
    public class HardwareProvider
    {
        internal static HardwareProvider HwProvider = new HardwareProvider();

        public static void Register(HardwareProvider Provider)
        {
            HardwareProvider.HwProvider = Provider;
        }

        public virtual void GetI2CPins(out Cpu.Pin scl, out Cpu.Pin sda)
        {
            scl = sda = Cpu.Pin.GPIO_NONE;
        }

        public virtual void GetSerialPins(SerialPort.Serial com, out Cpu.Pin rxPin, out Cpu.Pin txPin)
        {
            rxPin = txPin = Cpu.Pin.GPIO_NONE;
        }

        public virtual void GetSpiPins(SPI.SPI_module spi_mod, out Cpu.Pin msk, out Cpu.Pin miso, out Cpu.Pin mosi)
        {
            msk = miso = mosi = Cpu.Pin.GPIO_NONE;
        }
    }

    /// <summary>
    /// Port N is the running emulator's com port with handle (Usart, N + 1).
    /// </summary>
    public class SerialPort : IDisposable
    {
        public enum Serial
        {
            COM1 = 0,
            COM2 = 1
        }

        private Stream Stream;

        public SerialPort(Serial Port)
        {
            Cpu.Pin Rx, Tx;
            HardwareProvider.HwProvider.GetSerialPins(Port, out Rx, out Tx);

            var Emulator = Microsoft.SPOT.Emulator.Emulator.Running;
            if (Emulator == null)
                throw new InvalidOperationException("No emulator is running");
            var Component = Emulator.FindComPort(new ComPortHandle(TransportType.Usart, (Int32)Port + 1));
            if (Component == null)
                throw new ArgumentException("The emulator has no such port", "Port");
            this.Stream = Component.Stream;
        }

        public void Write(Byte[] Buffer, Int32 Offset, Int32 Count)
        {
            this.Stream.Write(Buffer, Offset, Count);
        }

        public Int32 Read(Byte[] Buffer, Int32 Offset, Int32 Count)
        {
            return this.Stream.Read(Buffer, Offset, Count);
        }

        public void Flush()
        {
            this.Stream.Flush();
        }

        public void Dispose()
        {
            this.Stream = null;
        }
    }
}

namespace Microsoft.SPOT.Hardware.Spi
{
    public enum SpiModule
    {
        SPI1
    }
}
