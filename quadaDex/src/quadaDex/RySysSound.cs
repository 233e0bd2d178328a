/*
 * Returns false on Windows versions below 6.1 without querying audio; otherwise it reads the mixer
 * controls through SoundControl and returns their mute state.
 */
using System;
using System.Windows.Forms;

namespace quadaDex
{
    public class RySysSound
    {
        public static bool IsMute()
        {
            OperatingSystem os = Environment.OSVersion;

            if (os.Version.Major < 6 || (os.Version.Major == 6 && os.Version.Minor == 0))  //adjust this as needed
            {
                // Vista and higher only
                return false;
            }

            SoundControl.MixerInfo mixerInfo = SoundControl.GetMixerControls();
            return SoundControl.IsMuted(mixerInfo);
        }
    }
}
