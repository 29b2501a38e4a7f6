/*
 * Emulates an I2C chip with an address pointer and three registers: a read-only 16-bit chip ID and
 * 8-bit and 16-bit scratch registers. Every write starts with a register address that becomes the
 * pointer; a one-byte write only moves it, and longer writes also store into a scratch register.
 * Reads return the selected register low byte first, and transactions may not nest.
 */
namespace BrameVio.SPOT.EmulatorComponents
{
    using System;
    using Microsoft.SPOT.Emulator.I2c;

    public class SimpleI2CDevice : I2cDevice
    {
        private UInt16 _ChipID;

        private enum Registers : byte
        {
            ChipID   = 0x5A,
            Scratch8 = 0x5B,
            Scratch16= 0x5C
        }

        public SimpleI2CDevice()
        {
            this._ChipID = 0xAA55;
            // Reads made without a preceding address write return the chip ID.
            this.AddressPointer = Registers.ChipID;
        }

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

        private Boolean InTransaction;
        protected override void DeviceBeginTransaction()
        {
            // The base call runs before the nesting check.
            base.DeviceBeginTransaction();

            if (this.InTransaction)
            {
                throw new InvalidOperationException("Cannot begin a second transaction");
            }

            this.InTransaction = true;
        }

        protected override void DeviceEndTransaction()
        {
            base.DeviceEndTransaction();
            if (!this.InTransaction)
                throw new InvalidOperationException("Cannot end a transaction that wasn't started");

            this.InTransaction = false;
        }

        private Registers AddressPointer;

        protected override void DeviceRead(Byte[] data)
        {
            switch (this.AddressPointer)
            {
                case Registers.ChipID:
                    this.ReadChipID(data);
                    break;
                case Registers.Scratch8:
                    this.ReadScratch8(data);
                    break;
                case Registers.Scratch16:
                    this.ReadScratch16(data);
                    break;
                default:
                    // DeviceWrite stores any address byte unchecked, so an address that names none
                    // of the three registers fails here on the next read.
                    throw new InvalidOperationException();
            }
        }

        protected override void DeviceWrite(Byte[] data)
        {
            if (data.Length < 1 || data.Length > 3)
                throw new ArgumentException("Invalid Length", "data");

            // Any byte becomes the pointer, even one outside the three registers; a one-byte write
            // stops after this step.
            this.AddressPointer = (Registers)data[0];

            if (data.Length == 1)
                return;

            switch (this.AddressPointer)
            {
                case Registers.Scratch8:
                    WriteScratch8(data);
                    break;
                case Registers.Scratch16:
                    WriteScratch16(data);
                    break;
                // Data sent to the chip ID or to an unknown address is refused, but the pointer
                // has already moved.
                default:
                    throw new InvalidOperationException();
            }

        }
        private Byte   Scratch8;
        private UInt16 Scratch16;
        private void ReadScratch16(Byte[] data)
        {
            if (data.Length < 1 || data.Length > 2)
                throw new ArgumentException("Invalid Length", "data");

            // Low byte first: a Scratch16 of 0x1234 gives data[0]=0x34 and data[1]=0x12, and a
            // one-byte read returns only the low byte.
            data[0] = (Byte)this.Scratch16;

            if (data.Length > 1)
                data[1] = (Byte)(this.Scratch16 >> 8);
        }

        private void ReadScratch8(Byte[] data)
        {
            if (data.Length != 1)
                throw new ArgumentException("Invalid Length", "data");

            data[0] = this.Scratch8;
        }

        private void ReadChipID(Byte[] data)
        {
            if (data.Length < 1 || data.Length > 2)
                throw new ArgumentException("Invalid Length", "data");

            // With the default ID 0xAA55, a two-byte read yields 0x55 then 0xAA.
            data[0] = (Byte)this._ChipID;

            if (data.Length > 1)
                data[1] = (Byte)(this._ChipID >> 8);
        }

        private void WriteScratch16(Byte[] data)
        {
            if (data.Length < 2 || data.Length > 3)
                throw new ArgumentException("Invalid Length", "data");

            // Assigning clears the high byte, so a two-byte write {0x5C, 0x34} leaves 0x0034,
            // while {0x5C, 0x34, 0x12} gives 0x1234.
            this.Scratch16  = data[1];

            if(data.Length > 2)
                this.Scratch16 |= (UInt16)(data[2] << 8);
        }

        private void WriteScratch8(Byte[] data)
        {
            if (data.Length != 2)
                throw new ArgumentException("Invalid Length", "data"); 

            this.Scratch8 = data[1];
        }
    }
}
