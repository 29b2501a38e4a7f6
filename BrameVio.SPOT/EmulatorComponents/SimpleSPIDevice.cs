namespace BrameVio.SPOT.EmulatorComponents
{
    using System;
    using Microsoft.SPOT.Emulator.Spi;
    using Microsoft.SPOT.Emulator.Gpio;

    /// <summary>
    /// Simple SPI device support.  Only supports a single register, which returns the chip id.
    /// </summary>
    /// <seealso cref="Microsoft.SPOT.Emulator.Spi.SpiDevice"/>
    public class SimpleSPIDevice : SpiDevice
    {
        private UInt16 _ChipID;

        /// <summary>
        /// Initializes a new instance of the <see cref="SimpleSPIDevice"/> class.
        /// Use this constructor to create a SPI device with default settings.
        /// </summary>
        public SimpleSPIDevice()
        {
            // Same default chip ID as SimpleI2CDevice.
            this._ChipID = 0xAA55;

            // Initialize the settings
            this.SpiModule = Microsoft.SPOT.Hardware.Spi.SpiModule.SPI1;
            // Chip select is active low.
            this.ChipSelectActiveState = false;
            this.ChipSelectHoldTime = 1;
            this.ChipSelectSetupTime = 1;
            this.ClockIdleState = false;
            this.ClockEdge = true;
            this.ClockRateKHz = 16000; // 16 MHz
        }

        /// <summary>
        /// The value returned from a read (or Execute) of this device.
        /// </summary>
        /// <value>The data to return from a read command.</value>
        /// <exception cref="InvalidOperationException" />
        public UInt16 ChipID
        {
            get
            {
                return this._ChipID;
            }
            set
            {
                this.ThrowIfNotConfigurable();
                this._ChipID = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the pin.
        /// </summary>
        /// <value>The name of the pin.</value>
        public String PinName
        {
            // Throws if ChipSelectPin has no matching GpioPort registered.
            get
            {
                // Search for the GpioPort we are trying to replace in the current emulator instance
                return this.Emulator.GpioPorts[this.ChipSelectPin].ComponentId;
            }
            set
            {
                // Reuses a registered port with that id, so a pin shared with a button keeps one
                // port; otherwise a bidirectional port is created.
                GpioPort ResultPort = (GpioPort)Emulator.FindComponentById(value);

                if (ResultPort == null)
                {
                    ResultPort = new GpioPort();
                    ResultPort.ComponentId = value;
                    ResultPort.Pin = ((CustomEmulator)Emulator).GetPinByName(value); // Translate the pin name to a pin number
                    ResultPort.ModesAllowed = GpioPortMode.InputPort | GpioPortMode.OutputPort;
                    ResultPort.ModesExpected = GpioPortMode.InputPort | GpioPortMode.OutputPort;
                    this.Emulator.RegisterComponent(ResultPort);
                }

                this.ChipSelectPin = ResultPort.Pin;
            }
        }

        /// <summary>
        /// Writes the specified data to the Spi Device
        /// </summary>
        protected override Byte[] Write(Byte[] data)
        {
            //  If we need config bits, and or extended functionality, we can look at how
            //  the data is written and use that to create configure other aspects of the
            //  devices
            if (data.Length < 1 || data[0] != 0x5A)
                throw new ArgumentException("Invalid Length", "data");

            Byte[] RetVal = new Byte[2];
            RetVal[0] = (Byte)(this._ChipID & 0xFF);
            RetVal[1] = (Byte)(this._ChipID >> 8);

            return RetVal;
        }
    }
}
