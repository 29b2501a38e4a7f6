namespace BrameVio.SPOT.EmulatorComponents
{
    using System;
    using System.ComponentModel;
    using Microsoft.SPOT.Emulator.Gpio;
/// <summary>
/// Ties an emulated gpio button, to a clr on-screen GPIO button
/// </summary>
    public class GpioButton : ImageButton, IEmulatorComponentControl
    {
        private void _Port_OnGpioActivity(GpioPort sender, Boolean edge)
        {
        }

        private GpioPort _Port;
        private String _PinName;

        private PortWriteDelegate WriteDelegate;

        public GpioButton()
        {
            // The CLR reads the button, so its port is an input as the CLR sees it.
            this._Port = new GpioPort();
            this._Port.ModesAllowed  = GpioPortMode.InputPort;
            this._Port.ModesExpected = GpioPortMode.InputPort;
            this.WriteDelegate = new PortWriteDelegate(this._Port.Write);
        }

        /// <summary>
        /// The GpioPort to tie to this Button.
        /// </summary>
        [Browsable(false)]
        public GpioPort Port { get { return _Port; } }

        /// <summary>
        /// The name of the pin to control.
        /// This is passed to the CustomEmulatorInstance's GetPinByName method.
        /// </summary>
        [Description("Sets the  Pin Name for the GPIO Port of this button. (CustomEmulator.GetPinByName() is used to resolve the name to a pin number.)")]
        [DefaultValue(null)]
        [Category("Emulation")]
        public string PinName
        {
            get
            {
                return _PinName;
            }
            set
            {
                _PinName = value;
            }
        }

        /// <summary>
        /// Called during setup, this function binds the simulated pins to the controls shown on the 
        /// screen.
        /// </summary>
        public void RegisterComponents(
            CustomEmulator Emulator
            )
        {
            if (Emulator == null)
                throw new ArgumentNullException("Emulator");

            // Port is created by the constructor, so it is set by the time registration runs.
            this.Port.ComponentId = this._PinName;
            this.Port.Pin = Emulator.GetPinByName(this.PinName);
            Emulator.RegisterComponent(this.Port);

            // Drives the pin to its released level at startup so firmware sees a defined idle
            // state.
            this.WritePinFromButtonState(false);
        }
        
        // Button was pressed or released. Access the virtual pin accordingly.
        protected internal override void OnButtonStateChanged(bool NewState)
        {
            base.OnButtonStateChanged(NewState);
            // Before registration the button still repaints but touches no pin.
            if (Port == null)
                return;

            this.WritePinFromButtonState(NewState);
        }

        private void WritePinFromButtonState(Boolean Pressed)
        {
            Boolean State = false;

            // Pull-up and no resistor are active low: pressed reads false. Pull-down is active
            // high.
            switch (Port.Resistor)
            {
                case GpioResistorMode.Disabled:
                case GpioResistorMode.PullUp:
                    State = !Pressed;
                    break;
                case GpioResistorMode.PullDown:
                    State = Pressed;
                    break;
            }

            // Port writes are marshalled to the thread that owns the port when called from
            // elsewhere, such as the UI thread.
            if (this.Port.InvokeRequired)
                this.Port.Invoke(this.WriteDelegate, State);
            else
                this.Port.Write(State);
        }

        /// <summary>
        /// Adding this delegate strictly to avoid FXCop violations.
        /// </summary>
        /// <param name="fState"></param>
        private delegate void PortWriteDelegate(Boolean fState);
    }
}
