namespace BrameVio.SPOT.EmulatorComponents
{
    using System;
    using System.Windows.Forms;
    using Microsoft.SPOT.Emulator;
    using System.Threading;
    using System.IO;

    /// <summary>
    /// Base emulator that runs a WinForms MainForm on its own thread and registers its controls'
    /// components.
    /// </summary>
    public abstract class CustomEmulator : Emulator
    {
        private Thread UIThread;

        protected CustomEmulator()
            : base()
        {
        }

        /// <summary>
        /// Derived emulators map the pin names used by controls and devices to CPU pin numbers.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "0#")] 
        public abstract Microsoft.SPOT.Hardware.Cpu.Pin GetPinByName(String Name);

        private Form _MainForm;
        public Form  MainForm
        {
            get
            {
                return this._MainForm;
            }
            set
            {
                this._MainForm = value;
            }
        }

        /// <summary>
        /// Called just before we load the default components so that default components can be
        /// pre-configured
        /// </summary>
        protected virtual void PreConfigDefaultComponents()
        {
        }

        /// <summary>
        /// Prepares the computer to run the emulator and creates new instances of required components
        /// for use in the emulator.
        /// </summary>
        protected override void LoadDefaultComponents()
        {
            base.LoadDefaultComponents();
            // Runs after the base defaults and before form controls register, so overrides can
            // adjust defaults the controls rely on.
            this.PreConfigDefaultComponents();

            // MainForm has to be set before this point for any control components to be
            // registered.
            if (this.MainForm != null)
            {
                var AsCustomForm = this.MainForm as IEmulatorComponentControl;
                if (AsCustomForm != null)
                {
                    AsCustomForm.RegisterComponents(this);
                }
            }
        }

        /// <summary>
        /// Initialized the state of the emulator (GUI).
        /// </summary>
        public override void InitializeComponent()
        {
            base.InitializeComponent();
            this.UIThread = new Thread(this.UIThreadProc);
            this.UIThread.SetApartmentState(ApartmentState.STA);

            this.UIThread.Start();
        }
        public override void UninitializeComponent()
        {
            base.UninitializeComponent();
            // Ends the UI message loop, which in turn lets UIThreadProc reach its Stop call.
            System.Windows.Forms.Application.Exit();
        }

        public override void Start(String[] args)
        {
            if (File.Exists("oem.config"))
            {
                // Adds an oem.config from the working directory as one extra /config argument
                // after the caller's arguments.
                Array.Resize<String>(ref args, args.Length + 1);
                args[args.Length - 1] = "/config:oem.config";
            }
            base.Start(args);
        }

        /// <summary>
        /// WinForms needs an STA thread; InitializeComponent sets the thread's apartment state,
        /// since this attribute counts only on a program's Main.
        /// </summary>
        [STAThread]
        private void UIThreadProc()
        {
            System.Windows.Forms.Application.EnableVisualStyles(); // Enables rendering elements using Visual styles.
            System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
            System.Windows.Forms.Application.Run(this.MainForm);
            // Closing the main window stops the emulator.
            this.Emulator.Stop();
        }
    }
}
