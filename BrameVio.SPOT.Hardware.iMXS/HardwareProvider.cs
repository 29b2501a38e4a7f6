/*
 * Answers the framework's pin queries for the serial, SPI and I2C buses by returning fixed
 * constants from Pins. COM1 and COM2 map to the two UART pairs. Only the SPI1 module is accepted,
 * and any other SPI module raises NotSupportedException.
 */
using System;
using Pin = Microsoft.SPOT.Hardware.Cpu.Pin;
using SPI_module = Microsoft.SPOT.Hardware.SPI.SPI_module;
using Serial = Microsoft.SPOT.Hardware.SerialPort.Serial;

namespace BrameVio.SPOT.Hardware.iMXS {
    public class HardwareProvider : Microsoft.SPOT.Hardware.HardwareProvider {

        public override void GetI2CPins(out Pin scl, out Pin sda) {
            scl = BrameVio.SPOT.Hardware.iMXS.Pins.I2C_SCL;
            sda = BrameVio.SPOT.Hardware.iMXS.Pins.I2C_SDA;
        }

        public override void GetSerialPins(Serial com, out Pin rxPin, out Pin txPin) {
            switch(com) {
                case Serial.COM1:
                        rxPin = BrameVio.SPOT.Hardware.iMXS.Pins.UART1_RXD;
                        txPin = BrameVio.SPOT.Hardware.iMXS.Pins.UART1_TXD;
                        break;

                case Serial.COM2:
                        rxPin = BrameVio.SPOT.Hardware.iMXS.Pins.UART2_RXD;
                        txPin = BrameVio.SPOT.Hardware.iMXS.Pins.UART2_TXD;
                        break;

                default:
                    // Unlisted ports whose value has every 0xef00 bit set, such as 0xef05 (0xef05
                    // & 0xef00 = 0xef00), get GPIO_NONE for both pins rather than an exception;
                    // any other value throws.
                    if(((int)com & 0xef00) == 0xef00) {

                       rxPin = Pin.GPIO_NONE;
                       txPin = Pin.GPIO_NONE;
                    }
                    else {
                        throw new NotSupportedException();
                    }
                        break;
            }
        }

        /// <summary>
        /// The msk out parameter receives the SPI clock pin.
        /// </summary>
        public override void GetSpiPins(SPI_module spi_mod, out Pin msk, out Pin miso, out Pin mosi) {
            if(spi_mod != SPI_module.SPI1) {
                throw new NotSupportedException();
            }
            msk = BrameVio.SPOT.Hardware.iMXS.Pins.SPI_SCLK;
            miso = BrameVio.SPOT.Hardware.iMXS.Pins.SPI_MISO;
            mosi = BrameVio.SPOT.Hardware.iMXS.Pins.SPI_MOSI;
        }
    }
}
