using System;

namespace BrameVio.SPOT.Hardware.iMXS.Example
{
    /// <summary>
    /// Device program: turns the PWM on at 1 kHz with a duty of 25, then off again.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            Microsoft.SPOT.Hardware.HardwareProvider.Register(new HardwareProvider());

            using (var Pwm = new PWM())
            {
                Pwm.Configure(1000, 25);
                Pwm.Disable();
            }
        }
    }
}
