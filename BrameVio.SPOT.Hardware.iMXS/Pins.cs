/*
 * Gives names to the numeric CPU pin identifiers used by this board, grouped by peripheral: timer
 * and PWM, I2C, two UARTs with handshake lines, SSI, SPI and LCD signals. HardwareProvider reads
 * its UART, SPI and I2C answers from these constants.
 */
using Microsoft.SPOT;
using Pin = Microsoft.SPOT.Hardware.Cpu.Pin;

namespace BrameVio.SPOT.Hardware.iMXS {
    public static class Pins {
        public const Pin TIN = (Pin)1;
        public const Pin PWM = (Pin)2;
        /// <summary>
        /// GetI2CPins returns this pair: SDA is 15 and SCL is 16.
        /// </summary>
        public const Pin I2C_SDA = (Pin)15;
        public const Pin I2C_SCL = (Pin)16;
        public const Pin UART2_CTS = (Pin)60;
        public const Pin UART2_RTS = (Pin)61;
        /// <summary>
        /// UART2 occupies 60 to 63, and COM2 uses TXD 62 and RXD 63.
        /// </summary>
        public const Pin UART2_TXD = (Pin)62;
        public const Pin UART2_RXD = (Pin)63;
        public const Pin SSI_RXFS = (Pin)67;
        public const Pin SSI_RXCLK = (Pin)68;
        public const Pin SSI_RXDAT = (Pin)69;
        public const Pin SSI_TXDAT = (Pin)70;
        public const Pin SSI_TXFS = (Pin)71;
        public const Pin SSI_TXCLK = (Pin)72;
        /// <summary>
        /// UART1 sits above UART2 and the SSI block, at 73 to 76, and COM1 uses TXD 75 and RXD 76.
        /// </summary>
        public const Pin UART1_CTS = (Pin)73;
        public const Pin UART1_RTS = (Pin)74;
        public const Pin UART1_TXD = (Pin)75;
        public const Pin UART1_RXD = (Pin)76;
        public const Pin SPI_RDY = (Pin)77;
        /// <summary>
        /// GetSpiPins returns SCLK, MISO and MOSI. SPI_RDY and SPI_SS are not part of its answer.
        /// </summary>
        public const Pin SPI_SCLK = (Pin)78;
        public const Pin SPI_SS = (Pin)79;
        public const Pin SPI_MISO = (Pin)80;
        public const Pin SPI_MOSI = (Pin)81;
        public const Pin LSCLK = (Pin)102;
        public const Pin REV = (Pin)103;
        public const Pin CLS = (Pin)104;
        public const Pin PS = (Pin)105;
        public const Pin SPL_SPR = (Pin)106;
        public const Pin CONTRAST = (Pin)107;
        public const Pin ACD_OE = (Pin)108;
        public const Pin HSYNC = (Pin)109;
        public const Pin VSYNC = (Pin)110;
        /// <summary>
        /// LCD data lines are consecutive, so LCDDn is 111 + n. For example, LCDD5 is 116 and
        /// LCDD15 is 126.
        /// </summary>
        public const Pin LCDD0 = (Pin)111;
        public const Pin LCDD1 = (Pin)112;
        public const Pin LCDD2 = (Pin)113;
        public const Pin LCDD3 = (Pin)114;
        public const Pin LCDD4 = (Pin)115;
        public const Pin LCDD5 = (Pin)116;
        public const Pin LCDD6 = (Pin)117;
        public const Pin LCDD7 = (Pin)118;
        public const Pin LCDD8 = (Pin)119;
        public const Pin LCDD9 = (Pin)120;
        public const Pin LCDD10 = (Pin)121;
        public const Pin LCDD11 = (Pin)122;
        public const Pin LCDD12 = (Pin)123;
        public const Pin LCDD13 = (Pin)124;
        public const Pin LCDD14 = (Pin)125;
        public const Pin LCDD15 = (Pin)126;
        public const Pin TMR2OUT = (Pin)127;
    }
}
