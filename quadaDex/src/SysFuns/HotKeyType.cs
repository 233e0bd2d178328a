/*
 * Holds one registered hotkey: its id, an optional Tag, the KeyModifiers flags and the virtual
 * key. WinHotReg adds one of these for each successful registration and searches its list by these
 * fields.
 */
using System.Windows.Forms;

namespace SysFuns
{
    public class HotKeyType
    {
        public int id;

        public string Tag;
        public KeyModifiers fsModifiers;
        public Keys vk;

        public HotKeyType(int id, KeyModifiers fsModifiers, Keys vk)
        {
            this.id = id;
            this.fsModifiers = fsModifiers;
            this.vk = vk;
        }

        public HotKeyType(int id,string Tag, KeyModifiers fsModifiers, Keys vk)
        {
            this.id = id;
            this.Tag = Tag;
            this.fsModifiers = fsModifiers;
            this.vk = vk;
        }
        public HotKeyType()
        {

        }
    }
}
