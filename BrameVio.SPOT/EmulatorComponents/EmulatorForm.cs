namespace BrameVio.SPOT.EmulatorComponents
{
    using System;

    using System.Windows.Forms;

    public class EmulatorForm : Form, IEmulatorComponentControl
    {
        #region IEmulatorComponentControl Members

        /// <summary>
        /// Registers the Emulator components
        /// </summary>
        public void RegisterComponents(CustomEmulator Emulator)
        {
            IEmulatorComponentControlHelper.RegisterComponents(this.Controls, Emulator);
        }

        #endregion
    }

    /// <summary>
    /// Common class for all IEmulatorComponentControl instances
    /// </summary>
    public static class IEmulatorComponentControlHelper
    {
        #region IEmulatorComponentControl Members

        /// <summary>
        /// Walks the tree depth first. A control that implements the interface is handed the
        /// emulator and its children are not searched, so it must register its own.
        /// </summary>
        public static void RegisterComponents(Control.ControlCollection Controls, CustomEmulator Emulator)
        {
            if(Controls == null)
                throw new ArgumentNullException("Controls");

            if (Emulator == null)
                throw new ArgumentNullException("Emulator");

            //
            // Register any controls of type IEmulatorComponentControl that are children of this
            // control.
            //
            foreach (Control child in Controls)
            {
                IEmulatorComponentControl ChildIEmulatorComponentControl =
                    child as IEmulatorComponentControl;

                if (ChildIEmulatorComponentControl != null)
                {
                    ChildIEmulatorComponentControl.RegisterComponents(Emulator);
                }
                else if ((child.Controls != null) && (child.Controls.Count != 0))
                {
                    //
                    // Only bother to make the recursive call if there is actually a possibility
                    // that it will result in finding an IEmulatorComponentControl instance.
                    //
                    RegisterComponents(child.Controls, Emulator);
                }
            }
        }

        #endregion
    }
}
