namespace BrameVio.SPOT.EmulatorComponents
{
    /// <summary>
    /// Implemented by an add-on part to plug its pieces into the emulator.
    /// </summary>
    public interface IEmulatorComponentControl
    {
        /// <summary>
        /// Called with the host emulator so the part can register its components on it.
        /// </summary>
        void RegisterComponents(CustomEmulator Emulator); 
    }

}
