// Stand-in for the host emulator's GPIO ports, which can't be had here: only the members that this
// project calls, written from those calls.
namespace Microsoft.SPOT.Emulator.Gpio
{
    using System;
    using System.Linq;
    using Microsoft.SPOT.Hardware;

    [Flags]
    public enum GpioPortMode
    {
        InputPort = 1,
        OutputPort = 2
    }

    public enum GpioResistorMode
    {
        Disabled,
        PullDown,
        PullUp
    }

    /// <summary>
    /// One pin; a write sets its state and the device reads it back.
    /// </summary>
    public class GpioPort : EmulatorComponent
    {
        private volatile Boolean State;

        public Cpu.Pin Pin { get; set; }
        public GpioPortMode ModesAllowed { get; set; }
        public GpioPortMode ModesExpected { get; set; }
        public GpioResistorMode Resistor { get; set; }

        public void Write(Boolean State)
        {
            this.State = State;
        }

        /// <summary>
        /// The device's read of the pin.
        /// </summary>
        public Boolean Read()
        {
            return this.State;
        }
    }

    /// <summary>
    /// The emulator's GPIO ports, found by pin among its registered components.
    /// </summary>
    public class GpioCollection
    {
        private readonly Emulator Emulator;

        internal GpioCollection(Emulator Emulator)
        {
            this.Emulator = Emulator;
        }

        public Int32 MaxPorts { get; set; }

        public GpioPort this[Cpu.Pin Pin]
        {
            get
            {
                return this.Emulator.Components.OfType<GpioPort>().First(p => p.Pin == Pin);
            }
        }
    }
}
