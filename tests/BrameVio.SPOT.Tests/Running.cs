using System;
using System.Threading.Tasks;
using BrameVio.SPOT.EmulatorComponents;
using Xunit;

// The emulator's window, the device's static PWM channel and the working folder are shared.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BrameVio.SPOT.Tests
{
    static class Running
    {
        /// <summary>
        /// Starts the emulator with its window, runs Body once the window is shown, then closes
        /// the window and waits for Start to return.
        /// </summary>
        public static void Run(CustomEmulator Emulator, Action Body, params String[] Args)
        {
            var Form = Emulator.MainForm ?? (Emulator.MainForm = new EmulatorForm());
            Exception Failure = null;
            Form.Shown += (s, e) => Task.Run(() =>
            {
                try { Body(); }
                catch (Exception Ex) { Failure = Ex; }
                Form.BeginInvoke(new Action(Form.Close));
            });

            Assert.True(Task.Run(() => Emulator.Start(Args)).Wait(30000), "Start did not return");
            if (Failure != null)
                throw new Exception("While running", Failure);
        }
    }
}
