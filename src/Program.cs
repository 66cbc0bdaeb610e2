/*
 * Opens one device at ID 0x300 through the ART2394 wrapper and runs a console loop over four
 * digital outputs and four digital inputs. Each pass applies a fixed output setting, prints the
 * requested output states, reads the inputs and prints them. The loop ends on Escape, and the
 * handle is released on that path and when the input read fails.
 */
using Sys;
using System;
using System.Runtime.InteropServices;

namespace Sys
{
    class Program
    {
        [DllImport("msvcrt.dll")]
        public static extern int _getch();
        
        [DllImport("msvcrt.dll")]
        public static extern int _kbhit();

        static void Main(string[] args)
        {
            // One byte per input, so the checks below can read Di[0] through Di[3].
            byte[] Di = new byte[4]{0,0,0,0};
            ART2394.ART2394_PARA_MODE_DO[] Do = new ART2394.ART2394_PARA_MODE_DO[4];
            IntPtr hDeviceHandle;
            int iKey;
            ushort DeviceID = 0x300;
            int i;

            // Every channel has these fields cleared, so only byDOSts differs between channels.
            for (i = 0; i < 4; i++)
            {
                Do[i].bDOManualCtrl = 0;
                Do[i].bOverCompare = 0;
                Do[i].bUnderCompare = 0;
                Do[i].Level = 0;
            }
            // DO0 and DO2 are on and DO1 and DO3 are off; nothing changes them inside the loop, so
            // each pass writes the same pattern.
            Do[0].byDOSts = 1;
            Do[1].byDOSts = 0;
            Do[2].byDOSts = 1;
            Do[3].byDOSts = 0;

            hDeviceHandle = ART2394.ART2394_CreateDevice(DeviceID);

            // On failure nothing was opened, so the program exits without releasing.
            if (hDeviceHandle == -1)
            {
                Console.WriteLine("Create Device Error...");
                _getch();
                return;
            }
            do
            {
                Console.WriteLine("Press any key to set DO");
                if (ART2394.ART2394_SetDevDOMode(hDeviceHandle, ref Do[0]) == 0)
                {
                    Console.Write("set do faile");
                }

                // These lines print the states that were requested, not states read back, even
                // when the call above returned zero.
                if (Do[0].byDOSts == 1)
                    Console.WriteLine("DO0 = On");
                else
                    Console.WriteLine("DO0 = Off");

                if (Do[1].byDOSts == 1)
                    Console.WriteLine("DO1 = On");
                else
                    Console.WriteLine("DO1 = Off");

                if (Do[2].byDOSts == 1)
                    Console.WriteLine("DO2 = On");
                else
                    Console.WriteLine("DO2 = Off");

                if (Do[3].byDOSts == 1)
                    Console.WriteLine("DO3 = On");
                else
                    Console.WriteLine("DO3 = Off");
                Console.WriteLine();

                Console.WriteLine("Press any key to get DI");
                // Unlike the output call, a zero return here ends the program, releasing the
                // handle first.
                if (ART2394.ART2394_GetDeviceDI(hDeviceHandle, ref Di[0]) == 0)
                {
                    Console.WriteLine("ART2394.ART2394_GetDeviceDI...");
                    _getch();
                    ART2394.ART2394_ReleaseDevice(hDeviceHandle);
                    return;
                }

                // Only the byte value 1 counts as On; any other value prints Off.
                if (Di[0] == 1)
                    Console.WriteLine("DI0 = On");
                else
                    Console.WriteLine("DI0 = Off");

                if (Di[1] == 1)
                    Console.WriteLine("DI1 = On");
                else
                    Console.WriteLine("DI1 = Off");

                if (Di[2] == 1)
                    Console.WriteLine("DI2 = On");
                else
                    Console.WriteLine("DI2 = Off");

                if (Di[3] == 1)
                    Console.WriteLine("DI3 = On");
                else
                    Console.WriteLine("DI3 = Off");
                Console.WriteLine("");

                Console.WriteLine("Press ESC to quit");
                iKey = _getch();
            } while(iKey != 27);

            // The handle is released when the loop ends on Escape.
            ART2394.ART2394_ReleaseDevice(hDeviceHandle);
        }
    }
}
