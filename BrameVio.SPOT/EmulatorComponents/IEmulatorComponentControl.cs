namespace BrameVio.SPOT.EmulatorComponents
{
using System.Windows.Forms;

    /// <summary>
    /// A simple interface to allow registering components with the CustomEmulator 
    /// in the GUI thread.
    /// </summary>
    public interface IEmulatorComponentControl
    {
        /// <summary>
        /// Registers the Emulator components. 
        /// </summary>
        /// <param name="Emulator">Emulator to register components with.</param>
        void RegisterComponents(CustomEmulator Emulator);
    }
}
