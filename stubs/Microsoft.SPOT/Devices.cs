// Stand-in for the host emulator's I2C, SPI and LCD components, which can't be had here: only the
// members that this project calls, written from those calls, and the one entry through which the
// device acts on each.
namespace Microsoft.SPOT.Emulator.I2c
{
    using System;

    public abstract class I2cDevice : EmulatorComponent
    {
        protected virtual void DeviceBeginTransaction()
        {
        }

        protected virtual void DeviceEndTransaction()
        {
        }

        protected abstract void DeviceRead(Byte[] data);
        protected abstract void DeviceWrite(Byte[] data);

        /// <summary>
        /// The device's transaction: an optional write, then an optional read.
        /// </summary>
        public void Transfer(Byte[] WriteBuffer, Byte[] ReadBuffer)
        {
            this.DeviceBeginTransaction();
            if (WriteBuffer != null)
                this.DeviceWrite(WriteBuffer);
            if (ReadBuffer != null)
                this.DeviceRead(ReadBuffer);
            this.DeviceEndTransaction();
        }
    }
}

namespace Microsoft.SPOT.Emulator.Spi
{
    using System;
    using Microsoft.SPOT.Hardware;
    using Microsoft.SPOT.Hardware.Spi;

    public abstract class SpiDevice : EmulatorComponent
    {
        public SpiModule SpiModule { get; set; }
        public Cpu.Pin ChipSelectPin { get; set; }
        public Boolean ChipSelectActiveState { get; set; }
        public UInt32 ChipSelectHoldTime { get; set; }
        public UInt32 ChipSelectSetupTime { get; set; }
        public Boolean ClockIdleState { get; set; }
        public Boolean ClockEdge { get; set; }
        public UInt32 ClockRateKHz { get; set; }

        protected abstract Byte[] Write(Byte[] data);

        /// <summary>
        /// The device's transfer: the bytes sent, answered by the bytes read.
        /// </summary>
        public Byte[] Transfer(Byte[] data)
        {
            return this.Write(data);
        }
    }
}

namespace Microsoft.SPOT.Emulator.Lcd
{
    using System;
    using System.Drawing;

    public class OnDevicePaintEventArgs : EventArgs
    {
        public OnDevicePaintEventArgs(Rectangle Rectangle, Bitmap Bitmap)
        {
            this.Rectangle = Rectangle;
            this.Bitmap = Bitmap;
        }

        public Rectangle Rectangle { get; }
        public Bitmap Bitmap { get; }
    }

    public class LcdDisplay : EmulatorComponent
    {
        public Int32 Width { get; set; }
        public Int32 Height { get; set; }
        public Int32 BitsPerPixel { get; set; }

        public event EventHandler<OnDevicePaintEventArgs> OnDevicePaint;

        /// <summary>
        /// The device paints a frame of Width x Height; it is handed on as a 32 bpp bitmap, since
        /// Mono can't clone 16 bpp bitmaps.
        /// </summary>
        public void Paint(Image Frame, Rectangle Changed)
        {
            var Bitmap = new Bitmap(Frame, this.Width, this.Height);
            this.OnDevicePaint?.Invoke(this, new OnDevicePaintEventArgs(Changed, Bitmap));
        }
    }
}
