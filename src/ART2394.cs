using System;
using System.Runtime.InteropServices;

namespace Sys
{
    // The program's binding to the ART2394 board's driver library.
    class ART2394
    {
        // Only a byte and ints, so that an array of these is handed to the driver as it lies.
        [StructLayout(LayoutKind.Sequential)]
        public struct ART2394_PARA_MODE_DO
        {
            public byte byDOSts;
            public int bDOManualCtrl;
            public int bOverCompare;
            public int bUnderCompare;
            public int Level;
        }

        [DllImport("ART2394.dll")]
        public static extern IntPtr ART2394_CreateDevice(ushort DeviceID);

        [DllImport("ART2394.dll")]
        public static extern int ART2394_SetDevDOMode(IntPtr hDevice, ref ART2394_PARA_MODE_DO pDOMode);

        [DllImport("ART2394.dll")]
        public static extern int ART2394_GetDeviceDI(IntPtr hDevice, ref byte pDISts);

        [DllImport("ART2394.dll")]
        public static extern int ART2394_ReleaseDevice(IntPtr hDevice);
    }
}
