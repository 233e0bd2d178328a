/*
 * Reads the mute switch of the speaker line on the first winmm mixer. GetMixerControls opens the
 * mixer, finds the speaker destination line, asks for its mute control and keeps that control's ID
 * in a MixerInfo. IsMuted then opens the mixer again and reads that control's current boolean
 * value. Each call opens and closes its own handle, so the only state carried between them is the
 * control ID, and IsMuted returns false unless it gets a MixerInfo with a found control.
 */
using System;
using System.Runtime.InteropServices;

namespace quadaDex
{
    /// <summary>
    /// 通过winmm的混音器接口读取扬声器的静音开关
    /// </summary>
    public class SoundControl
    {
        /// <summary>
        /// 扬声器线路上静音开关的控件ID,未找到时为-1
        /// </summary>
        public class MixerInfo
        {
            /// <summary>
            /// IsMuted treats any negative value as no control and returns false without opening
            /// the mixer.
            /// </summary>
            public int muteCtl = -1;
        }

        private const int MMSYSERR_NOERROR = 0;
        private const int MIXER_OBJECTF_MIXER = 0;
        private const int MIXERLINE_COMPONENTTYPE_DST_SPEAKERS = 4;
        private const int MIXER_GETLINEINFOF_COMPONENTTYPE = 3;
        private const int MIXER_GETLINECONTROLSF_ONEBYTYPE = 2;
        private const int MIXER_GETCONTROLDETAILSF_VALUE = 0;
        private const int MIXERCONTROL_CONTROLTYPE_MUTE = 0x20010002;
        private const int MIXERCONTROL_SIZE = 148;//MIXERCONTROLA的大小,控件ID在偏移4处

        // mmsystem.h 中的结构按1字节对齐
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
        private struct MIXERLINE
        {
            /// <summary>
            /// Mirrors the ANSI line description with 1-byte packing; the fixed strings are
            /// marshalled as inline character arrays of the given lengths, and cbStruct must hold
            /// the marshalled size before the call.
            /// </summary>
            public int cbStruct;
            public int dwDestination;
            public int dwSource;
            public int dwLineID;
            public int fdwLine;
            public IntPtr dwUser;
            public int dwComponentType;
            public int cChannels;
            public int cConnections;
            public int cControls;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string szShortName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string szName;
            public int dwType;
            public int dwDeviceID;
            public short wMid;
            public short wPid;
            public int vDriverVersion;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string szPname;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct MIXERLINECONTROLS
        {
            /// <summary>
            /// cbmxctrl and pamxctrl describe a caller-owned buffer that receives cControls control
            /// descriptions of cbmxctrl bytes each.
            /// </summary>
            public int cbStruct;
            public int dwLineID;
            public int dwControlType;
            public int cControls;
            public int cbmxctrl;
            public IntPtr pamxctrl;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct MIXERCONTROLDETAILS
        {
            /// <summary>
            /// paDetails points at a caller buffer of cChannels × cbDetails bytes that receives the
            /// control's value.
            /// </summary>
            public int cbStruct;
            public int dwControlID;
            public int cChannels;
            public IntPtr cMultipleItems;
            public int cbDetails;
            public IntPtr paDetails;
        }

        [DllImport("winmm.dll")]
        private static extern int mixerOpen(out IntPtr phmx, int uMxId, IntPtr dwCallback, IntPtr dwInstance, int fdwOpen);
        [DllImport("winmm.dll")]
        private static extern int mixerClose(IntPtr hmx);
        [DllImport("winmm.dll", CharSet = CharSet.Ansi)]
        private static extern int mixerGetLineInfoA(IntPtr hmxobj, ref MIXERLINE pmxl, int fdwInfo);
        [DllImport("winmm.dll", CharSet = CharSet.Ansi)]
        private static extern int mixerGetLineControlsA(IntPtr hmxobj, ref MIXERLINECONTROLS pmxlc, int fdwControls);
        [DllImport("winmm.dll", CharSet = CharSet.Ansi)]
        private static extern int mixerGetControlDetailsA(IntPtr hmxobj, ref MIXERCONTROLDETAILS pmxcd, int fdwDetails);

        /// <summary>
        /// 打开第一个混音器,找到扬声器线路的静音开关
        /// </summary>
        public static MixerInfo GetMixerControls()
        {
            MixerInfo info = new MixerInfo();
            IntPtr hmx;
            // Mixer ID 0 selects the first mixer device; if it fails to open, the returned
            // MixerInfo keeps -1.
            if (mixerOpen(out hmx, 0, IntPtr.Zero, IntPtr.Zero, MIXER_OBJECTF_MIXER) != MMSYSERR_NOERROR)
                return info;
            // Buffer for one control description; the finally frees it and closes the mixer on
            // every path after a successful open.
            IntPtr ctl = Marshal.AllocHGlobal(MIXERCONTROL_SIZE);
            try
            {
                MIXERLINE line = new MIXERLINE();
                // Marshal.SizeOf measures the Pack = 1 layout, the size the API checks against.
                line.cbStruct = Marshal.SizeOf(line);
                // With the component-type flag, the API finds the line by this type and fills in
                // the rest, including dwLineID.
                line.dwComponentType = MIXERLINE_COMPONENTTYPE_DST_SPEAKERS;
                if (mixerGetLineInfoA(hmx, ref line, MIXER_GETLINEINFOF_COMPONENTTYPE) != MMSYSERR_NOERROR)
                    return info;
                MIXERLINECONTROLS lc = new MIXERLINECONTROLS();
                lc.cbStruct = Marshal.SizeOf(lc);
                lc.dwLineID = line.dwLineID;
                lc.dwControlType = MIXERCONTROL_CONTROLTYPE_MUTE;
                // The one-by-type query asks for the single mute-type control on that line.
                lc.cControls = 1;
                lc.cbmxctrl = MIXERCONTROL_SIZE;
                lc.pamxctrl = ctl;
                // The returned description's first field is its size, so the buffer's first four
                // bytes are set to 148 before the call.
                Marshal.WriteInt32(ctl, MIXERCONTROL_SIZE);
                // The control ID sits at offset 4, right after that size field; if the query
                // fails, muteCtl stays -1.
                if (mixerGetLineControlsA(hmx, ref lc, MIXER_GETLINECONTROLSF_ONEBYTYPE) == MMSYSERR_NOERROR)
                    info.muteCtl = Marshal.ReadInt32(ctl, 4);
            }
            finally
            {
                Marshal.FreeHGlobal(ctl);
                mixerClose(hmx);
            }
            return info;
        }

        /// <summary>
        /// 读取静音开关的当前值,没有静音开关或读取失败时为false
        /// </summary>
        public static bool IsMuted(MixerInfo mi)
        {
            if (mi == null || mi.muteCtl < 0) return false;
            IntPtr hmx;
            if (mixerOpen(out hmx, 0, IntPtr.Zero, IntPtr.Zero, MIXER_OBJECTF_MIXER) != MMSYSERR_NOERROR)
                return false;
            // Four bytes hold one boolean value for one channel, matching cChannels = 1 and
            // cbDetails = 4.
            IntPtr val = Marshal.AllocHGlobal(4);//MIXERCONTROLDETAILS_BOOLEAN
            try
            {
                MIXERCONTROLDETAILS cd = new MIXERCONTROLDETAILS();
                cd.cbStruct = Marshal.SizeOf(cd);
                cd.dwControlID = mi.muteCtl;
                cd.cChannels = 1;
                // Zero multiple items asks for a single value per channel.
                cd.cMultipleItems = IntPtr.Zero;
                cd.cbDetails = 4;
                cd.paDetails = val;
                if (mixerGetControlDetailsA(hmx, ref cd, MIXER_GETCONTROLDETAILSF_VALUE) != MMSYSERR_NOERROR)
                    return false;
                // Any nonzero value counts as muted; it is read before the finally frees the
                // buffer.
                return Marshal.ReadInt32(val) != 0;
            }
            finally
            {
                Marshal.FreeHGlobal(val);
                mixerClose(hmx);
            }
        }
    }
}
