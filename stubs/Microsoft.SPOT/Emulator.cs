// Stand-in for the host emulator, which can't be had here: the emulator and its components, with
// only the members that this project calls, written from those calls.
namespace Microsoft.SPOT.Emulator
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Threading;
    using Microsoft.SPOT.Emulator.Com;
    using Microsoft.SPOT.Emulator.Gpio;
    using Microsoft.SPOT.Emulator.Memory;

    /// <summary>
    /// A part of the emulated board. It can be configured until it is set up.
    /// </summary>
    public abstract class EmulatorComponent
    {
        private Boolean IsSetUp;

        public String ComponentId { get; set; }

        /// <summary>
        /// The emulator this component is registered with.
        /// </summary>
        public Emulator Emulator { get; internal set; }

        public virtual void SetupComponent()
        {
            this.IsSetUp = true;
        }

        public virtual void InitializeComponent()
        {
        }

        public virtual void UninitializeComponent()
        {
        }

        protected void ThrowIfNotConfigurable()
        {
            if (this.IsSetUp)
                throw new InvalidOperationException("The component is set up and can no longer be configured");
        }

        /// <summary>
        /// True on any thread but the one running the emulator.
        /// </summary>
        public Boolean InvokeRequired
        {
            get
            {
                return this.Emulator != null && this.Emulator.RunThread != null && this.Emulator.RunThread != Thread.CurrentThread;
            }
        }

        /// <summary>
        /// Runs the call under the emulator's lock, in place of marshalling it to the emulator's
        /// thread.
        /// </summary>
        public Object Invoke(Delegate Method, params Object[] Args)
        {
            lock (this.Emulator.Components)
            {
                return Method.DynamicInvoke(Args);
            }
        }
    }

    /// <summary>
    /// Holds the registered components and runs them from Start until Stop.
    /// </summary>
    public abstract class Emulator : EmulatorComponent
    {
        internal static Emulator Running;

        internal readonly List<EmulatorComponent> Components = new List<EmulatorComponent>();
        internal Thread RunThread;
        private readonly ManualResetEvent Stopped = new ManualResetEvent(false);

        protected Emulator()
        {
            this.Emulator = this;
            this.GpioPorts = new GpioCollection(this);
        }

        public GpioCollection GpioPorts { get; private set; }
        public TimingServices TimingServices { get; private set; }
        public MemoryManager MemoryManager { get; private set; }

        /// <summary>
        /// The arguments Start was given. Only /load: is acted on; the rest, such as /config:, are
        /// kept here, not interpreted.
        /// </summary>
        public String[] Arguments { get; private set; }

        public void RegisterComponent(EmulatorComponent Component)
        {
            Component.Emulator = this;
            this.Components.Add(Component);
        }

        public EmulatorComponent FindComponentById(String ComponentId)
        {
            return this.Components.FirstOrDefault(c => c.ComponentId == ComponentId);
        }

        /// <summary>
        /// The com port component with this handle, or null.
        /// </summary>
        public ComPortToStream FindComPort(ComPortHandle Handle)
        {
            return this.Components.OfType<ComPortToStream>().FirstOrDefault(c => c.ComPortHandle.Equals(Handle));
        }

        protected virtual void LoadDefaultComponents()
        {
            this.TimingServices = new TimingServices();
            this.MemoryManager = new MemoryManager();
        }

        /// <summary>
        /// Loads the default components, sets up and initializes every component, runs the entry
        /// point of each /load:assembly as the device program, and returns once Stop is called.
        /// </summary>
        public virtual void Start(String[] args)
        {
            this.Arguments = args;
            this.RunThread = Thread.CurrentThread;
            Emulator.Running = this;

            this.LoadDefaultComponents();
            foreach (var Component in this.Components)
                Component.SetupComponent();
            this.SetupComponent();
            foreach (var Component in this.Components)
                Component.InitializeComponent();
            this.InitializeComponent();

            foreach (var Arg in args.Where(a => a.StartsWith("/load:", StringComparison.OrdinalIgnoreCase)))
            {
                MethodInfo EntryPoint = Assembly.LoadFrom(Arg.Substring("/load:".Length)).EntryPoint;
                EntryPoint.Invoke(null, EntryPoint.GetParameters().Length == 0 ? null : new Object[] { new String[0] });
            }

            this.Stopped.WaitOne();

            foreach (var Component in this.Components)
                Component.UninitializeComponent();
            this.UninitializeComponent();
            Emulator.Running = null;
        }

        public void Stop()
        {
            this.Stopped.Set();
        }
    }

    public class TimingServices
    {
        public Int64 SystemClockFrequency { get; set; }
    }
}

namespace Microsoft.SPOT.Emulator.Memory
{
    using System;

    public class MemoryManager
    {
        public MemoryManager()
        {
            this.RamManager = new RamManager();
        }

        public RamManager RamManager { get; private set; }
    }

    public class RamManager
    {
        public UInt32 Size { get; set; }
    }
}
