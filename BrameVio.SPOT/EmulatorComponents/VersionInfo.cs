/*
 * Emulates a device-side version record. The constructor defaults the four numbers to the version
 * of the assembly that declares VersionInfo. The four properties can override them while the
 * component is still configurable. SetupComponent serializes the numbers into a byte buffer, and
 * each flush writes that buffer to the device view stream. SetupComponent must run before any
 * flush, because OnFlush reads the buffer it fills.
 */
using System;
using System.Reflection;
using System.Diagnostics.CodeAnalysis;

using BrameVio.SPOT.Native;
using BrameVio.SPOT.Runtime.Serialization;

namespace BrameVio.SPOT.EmulatorComponents
{
    public class VersionInfo : ComPortComponent
    {
        [Serializable]
        [SuppressMessage("Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes")]
        struct VersionInfoData
        {
            [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
            public uint Major;
            [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
            public uint Minor;
            [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
            public uint Build;
            [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
            public uint Revision;

            /// <summary>
            /// Splits on dots and parses the first four parts in order, so "1.0.1234.5678" gives
            /// Major 1, Minor 0, Build 1234, Revision 5678; extra parts are ignored and fewer than
            /// four throw IndexOutOfRangeException.
            /// </summary>
            public VersionInfoData(String VerStr)
            {
                if (String.IsNullOrEmpty(VerStr))
                    throw new ArgumentNullException("VerStr");
            

                string[] str = VerStr.Split('.');
    
                // NumberStyles.None accepts digits only, so a sign, a space or an empty part
                // throws FormatException.
                Major = UInt32.Parse(str[0], System.Globalization.NumberStyles.None);
                Minor = UInt32.Parse(str[1], System.Globalization.NumberStyles.None);
                Build = UInt32.Parse(str[2], System.Globalization.NumberStyles.None);
                Revision = UInt32.Parse(str[3], System.Globalization.NumberStyles.None);
            }

            public byte[] ToArray()
            {
                return BinarySerializer.Serialize(this);
            }
        }

        public override void SetupComponent()
        {
            base.SetupComponent();

            // The bytes are taken once here, so setter changes made after this call never reach
            // what OnFlush writes.
            data = verFirmware.ToArray();
        }

        private VersionInfoData verFirmware;
        private byte[] data;

        public uint Major
        {
            get { return verFirmware.Major; }
            set
            {
                ThrowIfNotConfigurable();
                verFirmware.Major = value;
            }
        }

        public uint Minor
        {
            get { return verFirmware.Minor; }
            set
            {
                ThrowIfNotConfigurable();
                verFirmware.Minor = value;
            }
        }

        public uint Build
        {
            get { return verFirmware.Build; }
            set
            {
                ThrowIfNotConfigurable();
                verFirmware.Build = value;
            }
        }

        public uint Revision
        {
            get { return verFirmware.Revision; }
            set 
            { 
                ThrowIfNotConfigurable();
                verFirmware.Revision = value; 
            }
        }

        /// <summary>
        /// Version.ToString lists only the parts the assembly version defines, so the parse
        /// succeeds only when all four are present.
        /// </summary>
        public VersionInfo() : base((ushort)VPortIDs.VPORT_DEV_VERSION, 1, 16)
        {
            string ver_clr = Assembly.GetAssembly(typeof(VersionInfo)).GetName().Version.ToString();
            verFirmware = new VersionInfoData(ver_clr);
        }

        protected override void OnFlush()
        {
            // The stream is flushed first, then the snapshot from SetupComponent is written in
            // full.
            DeviceViewStream.Flush();
            DeviceViewStream.Write(data, 0, data.Length);
        }
    }
}
