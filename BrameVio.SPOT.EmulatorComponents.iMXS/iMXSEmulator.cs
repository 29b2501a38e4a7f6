using System;

using Microsoft.SPOT.Emulator;
using Microsoft.SPOT.Emulator.Memory;
using Microsoft.SPOT.Hardware;

namespace BrameVio.SPOT.EmulatorComponents.iMXS
{
    /// <summary>
    /// Default emulator.
    /// </summary>
    public class iMXSEmulator : CustomEmulator
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="iMXSEmulator"/> class.
        /// </summary>
        public iMXSEmulator()
        {
        }

        #region enum Pin


        /// <summary>
        /// Defines the pins for the GPIO devices on the iMXS board
        /// </summary>
        public enum Pin // member names cannot start with numbers!
        {
            /// <summary>
            /// Each value is the pin number used as Cpu.Pin, so values are hardware numbers, not
            /// positions, and gaps between them are expected.
            /// </summary>
            TIN = 1,
            PWM = 2,
            I2C_SDA = 15,
            I2C_SCL = 16,
            UART2_TXD = 62,
            UART2_RXD = 63,
            SSI_RXFS = 67,
            SSI_RXCLK = 68,
            SSI_RXDAT = 69,
            SSI_TXDAT = 70,
            SSI_TXFS = 71,
            SSI_TXCLK = 72,
            UART1_CTS = 73,
            UART1_RTS = 74,
            UART1_TXD = 75,
            UART1_RXD = 76,
            SPI_RDY = 77,
            SPI_SCLK = 78,
            SPI_SS = 79,
            SPI_MISO = 80,
            SPI_MOSI = 81,
            UART2_CTS = 92,
            UART2_RTS = 93,
            LSCLK = 102,
            REV = 103,
            CLS = 104,
            PS = 105,
            SPL_SPR = 106,
            CONTRAST = 107,
            ACD_OE = 108,
            HSYNC = 109,
            VSYNC = 110,
            LCDD0 = 111,
            LCDD1 = 112,
            LCDD2 = 113,
            LCDD3 = 114,
            LCDD4 = 115,
            LCDD5 = 116,
            LCDD6 = 117,
            LCDD7 = 118,
            LCDD8 = 119,
            LCDD9 = 120,
            LCDD10 = 121,
            LCDD11 = 122,
            LCDD12 = 123,
            LCDD13 = 124,
            LCDD14 = 125,
            LCDD15 = 126,
            TMR2OUT = 127,
        }
        #endregion

        #region CustomEmulator Methods

        /// <summary>
        /// Gets the pin by name.
        /// </summary>
        /// <param name="Name">The name.</param>
        /// <returns></returns>
        public override Cpu.Pin GetPinByName(string Name)
        {
            // Enum.Parse ignores case here, so "pwm" and "PWM" both resolve; a name that is not in
            // Pin throws ArgumentException. An all-digit string parses as that number even if no
            // member has it.
            return (Cpu.Pin)Enum.Parse(typeof(Pin), Name, true);
        }


        /// <summary>
        /// Pres the config default components.
        /// </summary>
        protected override void PreConfigDefaultComponents()
        {
            // Base defaults run first so the assignments below override them rather than being
            // overwritten.
            base.PreConfigDefaultComponents();

            // Every Pin value must stay below this count; the highest member, TMR2OUT = 127, is
            // the last index that 128 ports allow.
            GpioPorts.MaxPorts = 128;

            // 16 MHz, given in hertz.
            TimingServices.SystemClockFrequency = 16000000;
            // 8 * 1024 * 1024 = 8,388,608 bytes of emulated RAM.
            MemoryManager.RamManager.Size = 8 * 1024 * 1024;

            // The board's own virtual ports.
            this.RegisterComponent(new PWM());
            this.RegisterComponent(new VersionInfo());
        }
        #endregion
    }
}
