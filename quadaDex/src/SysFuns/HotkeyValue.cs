/*
 * Holds one hotkey in three forms kept in step: WinForms Keys modifier flags, an integer modifier
 * mask (1 Alt, 2 Control, 4 Shift, 8 Win, as ConvertModifier reads it) and a key code. Every
 * constructor and loader rewrites all three properties together, taking Keys values, a numeric
 * "mask+code" string or a named "Mod+...+Key" string. String parse errors are swallowed and leave
 * an empty hotkey. HotKey writes the numeric form that LoadHotKey(string) reads back, ToString
 * gives a display name, and Chrome_Modifiers with Modifiers_FromChrome moves the mask to and from
 * a second bit order.
 */
using System;
using System.Windows.Forms;
using quadaDex;
namespace SysFuns
{
    /**
    * 热键修饰值
    */
    public class HotkeyValue
    {
        /// <summary>
        /// Re-encodes Modifiers_Int into another bit order: Shift (4) becomes 2, Control (2)
        /// becomes 4, Alt (1) becomes 8, and the Win bit 8 is dropped. Example: Modifiers_Int 3
        /// (Alt+Control) gives 4 + 8 = 12.
        /// </summary>
        public int Chrome_Modifiers
        {
            get
            {
                int _Modifiers = 0;
                try
                {
                    if ((Modifiers_Int & 4) == 4)
                    {
                        _Modifiers += 2;
                    }

                    if ((Modifiers_Int & 2) == 2)
                    {
                        _Modifiers += 4;
                    }
                    if ((Modifiers_Int & 1) == 1)
                    {
                        _Modifiers += 8;
                    }
                }
                catch
                {

                }
                return _Modifiers;
            }
        }

        /// <summary>
        /// Inverse of Chrome_Modifiers: 2 maps back to 4, 4 to 2 and 8 to 1, and other bits are
        /// ignored, so 12 gives 2 + 1 = 3. Only the return value is affected; the object's
        /// properties stay unchanged.
        /// </summary>
        public int Modifiers_FromChrome(int _Modifiers)
        {
            int Modifiers = 0;
            try
            {
                if ((_Modifiers & 2) == 2)
                {
                    Modifiers += 4;
                }

                if ((_Modifiers & 4) == 4)
                {
                    Modifiers += 2;
                }

                if ((_Modifiers & 8) == 8)
                {
                    Modifiers += 1;
                }

            }
            catch
            {

            }
            return Modifiers;
        }
        /// <summary>
        /// 热键功能键
        /// </summary>
        public Keys Modifiers { get; private set; } = Keys.None;

        /// <summary>
        /// 热键功能键
        /// </summary>
        public Int32 Modifiers_Int { get; private set; } = 0;

        /// <summary>
        /// 热键值
        /// </summary>
        public Keys KeyCode { get; private set; } = Keys.None;

        public HotkeyValue(Keys modifiers, Keys keyCode)
        {
            LoadHotKey(modifiers, keyCode);
        }
        /// <summary>
        /// Takes the mask and key code as given, with no range check; bits other than 1, 2, 4 and 8
        /// stay in Modifiers_Int but ConvertModifier ignores them.
        /// </summary>
        public HotkeyValue(Int32 Modifiers, Int32 T_Key)
        {
            this.Modifiers = ConvertModifier(Modifiers);
            this.Modifiers_Int = Modifiers;
            this.KeyCode = (Keys)T_Key;

        }
        /// <summary>
        /// 字符串型
        /// </summary>
        /// <param name="hotkey"></param>
        public HotkeyValue(string hotkey)
        {
            LoadHotKey(hotkey);
        }
        public HotkeyValue()
        {
            LoadHotKey(Keys.None, Keys.None);
        }

        /// <summary>
        /// 加载热键信息
        /// </summary>
        /// <param name="modifiers"></param>
        /// <param name="keyCode"></param>
        public void LoadHotKey(Keys modifiers, Keys keyCode)
        {

            // The mask is derived from the flags here so that Modifiers and Modifiers_Int agree:
            // Alt sets 1, Control 2, Shift 4, and any bit shared with Keys.LWin sets 8.
            this.Modifiers = modifiers;
            this.KeyCode = keyCode;

            int fsModifiers = 0;
            Keys __Modifiers = this.Modifiers;
            if ((__Modifiers & Keys.Alt) != 0)
            {
                fsModifiers |= 1;

            }
            if ((__Modifiers & Keys.Control) != 0)
            {
                fsModifiers |= 2;

            }
            if ((__Modifiers & Keys.Shift) != 0)
            {
                fsModifiers |= 4;

            }
            if ((__Modifiers & Keys.LWin) != 0)
            {
                fsModifiers |= 8;
            }

            this.Modifiers_Int = fsModifiers;
        }
        /// <summary>
        /// Scratch state for LoadHotKeyStr. It is passed by ref so that ParseKey can set the key or
        /// clear both fields when a name fails.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
        private struct KeyData
        {
            public Keys T_Key;
            public int T_Modifiers;
        }
        public void LoadHotKey(String hotkey)
        {
            int __Modifiers = 0;
            Keys __key = Keys.None;
            try
            {
                // Accepts "code" or "mask+code" when every part passes IsInt. For example, "3+65"
                // sets Modifiers_Int 3, Modifiers Alt|Control and KeyCode Keys.A. Any other shape
                // leaves 0 and Keys.None, and so does a null string, because Split then throws and
                // the catch absorbs it.
                string[] keyParts = hotkey.Split('+');
                if (keyParts.Length == 1 && keyParts[0].IsInt())
                {
                    __Modifiers = 0;
                    __key = (Keys)(keyParts[0].ToInt(0));
                }
                else if (keyParts.Length == 2 && keyParts[0].IsInt() && keyParts[1].IsInt())
                {
                    __Modifiers = keyParts[0].ToInt(0);
                    __key = (Keys)(keyParts[1].ToInt(0));
                }
            }
            catch
            {

            }
            this.Modifiers_Int = __Modifiers;
            this.Modifiers = ConvertModifier(__Modifiers);
            this.KeyCode = __key;
        }

        public void LoadHotKeyStr(String hotkey)
        {
            KeyData keyData = new KeyData();
            keyData.T_Modifiers = 0;
            keyData.T_Key = Keys.None;
            try
            {
                // Splits on '+'. Every part before the last must parse as a KeyModifiers name, and
                // the names must differ by exact text. Their enum values are summed into
                // T_Modifiers. At most three modifiers are read; five or more parts leave the
                // hotkey empty.
                string[] keyParts = hotkey.Split('+');
                if (keyParts.Length == 1)
                {
                    keyData.T_Modifiers = 0;
                    string key = keyParts[0];
                    // A lone one-character part, such as a single letter, yields Keys.None. Longer
                    // names such as F5 go to ParseKey.
                    if (key.Length != 1)
                    {
                        ParseKey(key, ref keyData);
                    }
                    else
                    {
                        keyData.T_Key = Keys.None;
                    }
                }
                else if (keyParts.Length == 2)
                {
                    // 判断修饰是否合法
                    if (!IsKeyModifier(keyParts[0]))
                    {
                        keyData.T_Modifiers = 0;
                        keyData.T_Key = Keys.None;
                    }
                    else
                    {
                        object modifier1 = Enum.Parse(typeof(KeyModifiers), keyParts[0]);
                        keyData.T_Modifiers = (int)modifier1;
                        ParseKey(keyParts[1], ref keyData);
                    }
                }
                else if (keyParts.Length == 3)
                {
                    if (!(IsKeyModifier(keyParts[0]) && IsKeyModifier(keyParts[1])) || (keyParts[0] == keyParts[1]))
                    {
                        keyData.T_Modifiers = 0;
                        keyData.T_Key = Keys.None;
                    }
                    else
                    {
                        object modifier1 = Enum.Parse(typeof(KeyModifiers), keyParts[0]);
                        object modifier2 = Enum.Parse(typeof(KeyModifiers), keyParts[1]);
                        keyData.T_Modifiers = (int)modifier1 + (int)modifier2;
                        ParseKey(keyParts[2], ref keyData);
                    }
                }
                else if (keyParts.Length == 4)
                {
                    if (!(IsKeyModifier(keyParts[0])
                        && IsKeyModifier(keyParts[1])
                        && IsKeyModifier(keyParts[2]))
                        || (keyParts[0] == keyParts[1])
                        || (keyParts[1] == keyParts[2])
                        || (keyParts[0] == keyParts[2])
                        )
                    {
                        keyData.T_Modifiers = 0;
                        keyData.T_Key = Keys.None;
                    }
                    else
                    {
                        object modifier1 = Enum.Parse(typeof(KeyModifiers), keyParts[0]);
                        object modifier2 = Enum.Parse(typeof(KeyModifiers), keyParts[1]);
                        object modifier3 = Enum.Parse(typeof(KeyModifiers), keyParts[2]);
                        keyData.T_Modifiers = (int)modifier1 + (int)modifier2 + (int)modifier3;
                        ParseKey(keyParts[3], ref keyData);
                    }
                }
            }
            catch
            {

            }
            // Written after the catch, so a failed parse clears any earlier hotkey instead of
            // keeping it. Modifiers is rebuilt from the summed mask.
            this.Modifiers_Int = keyData.T_Modifiers;
            this.Modifiers = ConvertModifier(keyData.T_Modifiers);
            this.KeyCode = keyData.T_Key;
        }
        /// <summary>
        /// Turns the integer mask into Keys flags, the reverse of the mask built in
        /// LoadHotKey(Keys, Keys). For example, 6 gives Control|Shift.
        /// </summary>
        private Keys ConvertModifier(Int32 Modifiers)
        {
            Keys res = Keys.None;
            if ((Modifiers & 1) != 0) // 按下的是alt
            {
                res |= Keys.Alt;
            }
            if ((Modifiers & 2) != 0) // 按下的是ctrl
            {
                res |= Keys.Control;
            }
            if ((Modifiers & 4) != 0) // 按下的是shift
            {
                res |= Keys.Shift;
            }
            if ((Modifiers & 8) != 0) // 按下的是win
            {
                res |= Keys.LWin;
            }

            return res;
        }

        #region 辅助方法

        /// <summary>
        /// 热键是否被设置
        /// </summary>
        public Boolean IsHotKey
        {
            get
            {
                // True only when a key code is set. If KeyCode is None, the second clause cannot
                // hold either, so a value with modifiers but no key counts as no hotkey.
                return (this.KeyCode != Keys.None || (this.Modifiers == Keys.None && this.KeyCode > Keys.A && this.KeyCode < Keys.Z));
            }
        }
        public string HotKey
        {
            get
            {
                // Produces the "mask+code" text that LoadHotKey(string) parses. For example,
                // Control+Shift with F5 gives "6+116"; an unset key gives "0".
                if (this.KeyCode == Keys.None)
                    return "0";
                else
                    return this.Modifiers_Int.ToString() + "+" + ((int)KeyCode).ToString();
            }
        }
        /// <summary>
        /// 获取热键显示名称
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Names are added in the fixed order Ctrl, Shift, Alt, Win, then the Keys name, so
            // Control|Shift with F5 shows "Ctrl+Shift+F5". Modifiers without a key leave a
            // trailing '+', and an empty value returns the no-hotkey text.
            string hotKeyName = "";
            if ((Modifiers & Keys.Control) != 0) // 按下的是ctrl
            {
                hotKeyName += "Ctrl+";
            }
            if ((Modifiers & Keys.Shift) != 0) // 按下的是shift
            {
                hotKeyName += "Shift+";
            }
            if ((Modifiers & Keys.Alt) != 0) // 按下的是alt
            {
                hotKeyName += "Alt+";
            }
            if ((Modifiers & Keys.LWin) != 0 || (Modifiers & Keys.RWin) != 0) // 按下的是win
            {
                hotKeyName += "Win+";
            }
            if (KeyCode != 0) hotKeyName += KeyCode.ToString();
            return hotKeyName.Length == 0 ? "无热键" : hotKeyName;
        }
        public string ToStr()
        {
            return this.ToString();
        }


        /// <summary>
        /// 检查字符是否为枚举
        /// </summary>
        /// <param name="_key"></param>
        /// <returns></returns>
        internal static Boolean IsKeyModifier(String _key)
        {
            KeyModifiers a;
            // Enum.TryParse here is case-sensitive and also accepts numeric strings, so "1" passes
            // as a modifier name.
            return Enum.TryParse(_key, out a);
        }

        private static void ParseKey(string _key, ref KeyData keyData)
        {
            // These three names are mapped directly; any other name goes through Enum.TryParse on
            // Keys.
            if (_key == "Enter")
            {
                keyData.T_Key = Keys.Return;
            }
            else if (_key == "Esc")
            {
                keyData.T_Key = Keys.Escape;
            }
            else if (_key == "PgDn")
            {
                keyData.T_Key = Keys.Next;
            }
            else
            {
                try
                {


                    // An unknown name clears the modifiers as well, so the whole hotkey becomes
                    // empty, not only its key.
                    if (!Enum.TryParse<Keys>(_key, out keyData.T_Key))
                    {
                        keyData.T_Modifiers = 0;
                        keyData.T_Key = Keys.None;
                    }
                    else
                    {
                        object parsedKey = Enum.Parse(typeof(Keys), _key);
                        keyData.T_Key = (Keys)parsedKey;
                    }
                }
                catch
                {

                }
            }
        }
        #endregion
    }
}
