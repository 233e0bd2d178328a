/*
 * Win32 message IDs and WM_MOUSEACTIVATE result codes, compared with Message.Msg and
 * Message.Result in the strip subclasses.
 */
namespace galreNo
{
    // WinAPI message IDs & result codes
    public class WinConst
    {
        public const uint WM_MOUSEMOVE = 0x0200;

        public const uint WM_MOUSEACTIVATE = 0x0021;
        public const uint MA_ACTIVATE = 1;
        public const uint MA_ACTIVATEANDEAT = 2;
        public const uint MA_NOACTIVATE = 3;
        public const uint MA_NOACTIVATEANDEAT = 4;
    }
}
