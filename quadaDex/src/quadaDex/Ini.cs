namespace quadaDex;

using System;
using System.Runtime.InteropServices;
using System.Text;
using System.IO;


/// <summary>
/// Referência: https://learn.microsoft.com/pt-br/windows/win32/api/winbase/nf-winbase-getprivateprofilesection
/// </summary>
public class Ini
{
    // ===================================================================
    // Métodos relacionados a acesso ao arquivo Ini via kernel32
    // ===================================================================

    [DllImport("kernel32", EntryPoint = "WritePrivateProfileString")]
    private static extern long WritePrivateProfileString(String section, String key, String val, String filePath);

    [DllImport("kernel32", EntryPoint = "WritePrivateProfileString")]
    public static extern bool WritePrivateProfileString(byte[] section, byte[] key, byte[] val, string filePath);

    [DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
    public static extern int GetPrivateProfileString(byte[] section, byte[] key, byte[] def, byte[] retVal, int size, String filePath);

    [DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
    private static extern int GetPrivateProfileString(String section, String key, String def, StringBuilder retVal, int size, String filePath);

    [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
    private static extern uint GetPrivateProfileSection(string lpAppName, nint lpReturnedString, uint nSize, string lpFileName);

    [DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
    private static extern int GetPrivateProfileString(
        string section,
        string key,
        string defVal, byte[] retVal, int size, string filePath);

    [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
    private static extern uint GetPrivateProfileSectionNames(nint lpszReturnBuffer, uint nSize, string lpFileName);

    private readonly string sPath;
    public Encoding Encoding { get; set; } = Encoding.Default;

    /// <summary>
    /// Se path for string.empty apenas os métodos GetAllKeysAndValue e GetAllSectionNames poderão ser utilizados.
    /// </summary>
    public Ini(string path)
    {
        sPath = path;

        // Verificar se o path existe.
        if (path != "") {
            var directory = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory)) {
                Directory.CreateDirectory(directory);
            }
        }
    }

    /// <summary>
    /// Lê todas as chaves (chave=valor) de uma seção específica..
    /// </summary>
    public string[] GetAllKeysAndValue(string section)
    {
        const uint cBufferSize = 0x7fff; // 32,767 bytes

        var result = new string[] { };

        // The buffer holds cBufferSize characters, not bytes: with the Auto charset the call
        // writes UTF-16 on Windows, so 32,767 characters take 65,534 bytes.
        nint ptrReturnedString = Marshal.AllocCoTaskMem((int)cBufferSize * sizeof(char));
        uint bytesReturned = GetPrivateProfileSection(section, ptrReturnedString, cBufferSize, sPath);
        // GetPrivateProfileSection returns nSize - 2 when the buffer was too small, so a truncated
        // listing is discarded and an empty array returned, as for a missing or empty section.
        if (!((bytesReturned == cBufferSize - 2) || (bytesReturned == 0))) {
            // The returned count is in characters; the block is key=value entries separated by
            // single nulls, and RemoveEmptyEntries drops the final double null.
            string returnedString = Marshal.PtrToStringAuto(ptrReturnedString, (int)bytesReturned);
            result = returnedString.Split(new char[] { '\0' }, StringSplitOptions.RemoveEmptyEntries);
        }
        // The unmanaged buffer is freed only on this path; an exception from the conversion or
        // Split above would skip it.
        Marshal.FreeCoTaskMem(ptrReturnedString);

        return result;
    }

    public string[] GetAllSectionNames()
    {
        const uint cBufferSize = 0x7fff; // 32,767 bytes

        string[] result = new string[] { };

        nint ptrReturnedString = Marshal.AllocCoTaskMem((int)cBufferSize * sizeof(char));
        uint bytesReturned = GetPrivateProfileSectionNames(ptrReturnedString, cBufferSize, sPath);
        // A truncated name list is not detected here, unlike in GetAllKeysAndValue: only a count
        // of zero yields an empty array.
        if (bytesReturned != 0) {
            string returnedString = Marshal.PtrToStringAuto(ptrReturnedString, (int)bytesReturned);
            result = returnedString.Split(new char[] { '\0' }, StringSplitOptions.RemoveEmptyEntries);
        }
        Marshal.FreeCoTaskMem(ptrReturnedString);

        return result;
    }

    /// <summary>
    /// Lê o ini e retorna serializado em bytes.
    /// </summary>
    public byte[] IniReadValues(string section, string key)
    {
        var intSize = 1000;
        var temp = new byte[intSize];
        // The length returned in i is ignored; callers get all 1000 bytes, zero-padded after the
        // data, and names beyond that size are cut off.
        int i = GetPrivateProfileString(GetBytes(section), GetBytes(key), GetBytes(""), temp, intSize, sPath);
        return temp;
    }

    public string[] GetKey(string section)
    {
        // A null key makes GetPrivateProfileString write every key name of the section into the
        // buffer, each ending in a null.
        var b = this.IniReadValues(section, null);
        // The whole 1000-byte buffer is decoded, so the unused zero tail is trimmed off before
        // splitting on the separators.
        var tmp = Encoding.GetString(b).TrimEnd(new char[] { '\0' });
        return tmp.Split(new char[] { '\0' });
    }

    private byte[] GetBytes(string s)
    {
        // Null has to stay null and not become an empty array, because the API gives a null
        // section or key its special meaning (listing or deleting). The API reads a C string,
        // so the bytes end in a null.
        if (s == null) {
            return null;
        }
        return Encoding.GetBytes(s + "\0");
    }

    /// <summary>
    /// Escreve no arquivo INI o valor de uma chave de uma seção específica
    /// </summary>
    public void WriteIni(string section, string key, string value)
    {
        // Section, key and value are encoded with Encoding, so the file is written in whatever
        // code page that property holds; reading with another encoding garbles non-ASCII text.
        WritePrivateProfileString(GetBytes(section), GetBytes(key), GetBytes(value), sPath);
    }

    /// <summary>
    /// Escreve no arquivo INI o valor de uma chave de uma seção específica
    /// </summary>
    public void WriteIni(string section, string key, int value)
    {
        WriteIni(section, key, value.ToString());
    }

    /// <summary>
    /// Escreve no arquivo INI o valor de uma chave de uma seção específica
    /// </summary>
    public void WriteIni(string section, string key, long value)
    {
        WriteIni(section, key, value.ToString());
    }

    /// <summary>
    /// Escreve no arquivo INI o valor de uma chave de uma seção específica
    /// </summary>
    public void WriteIni(string section, string key, decimal value)
    {
        WriteIni(section, key, value.ToString());
    }

    /// <summary>
    /// Escreve no arquivo INI o valor de uma chave de uma seção específica
    /// </summary>
    public void WriteIni(string section, string key, double value)
    {
        WriteIni(section, key, value.ToString());
    }

    /// <summary>
    /// Escreve no arquivo INI o valor de uma chave de uma seção específica
    /// </summary>
    public void WriteIni(string section, string key, bool value)
    {
        // Booleans are stored as "1" or "0"; the bool ReadIni also accepts "true", "false" and
        // "-1".
        if (value == true) {
            WriteIni(section, key, "1");
        } else {
            WriteIni(section, key, "0");
        }
    }

    /// <summary>
    /// Lê no arquivo INI o valor de uma chave de uma seção específica
    /// </summary>
    public string ReadIni(string section, string key)
    {
        return this.ReadIni(section, key, "");
    }

    /// <summary>
    /// Lê no arquivo INI o valor de uma chave de uma seção específica
    /// </summary>
    public string ReadIni(string section, string key, string defValue)
    {
        var intSize = 255;
        var temp = new byte[intSize];

        // The count i is the number of bytes copied without the terminator; a value longer than
        // 254 bytes is cut off to fit the 255-byte buffer.
        int i = GetPrivateProfileString(GetBytes(section), GetBytes(key), GetBytes(defValue), temp, intSize, sPath);
        // Surrounding whitespace is removed, so a value written with leading or trailing spaces
        // does not read back unchanged.
        return Encoding.GetString(temp, 0, i).Trim();
    }

    /// <summary>
    /// Lê no arquivo INI o valor de uma chave de uma seção específica
    /// </summary>
    public int ReadIni(string section, string key, int defValue)
    {
        try {
            // An empty or non-numeric value makes Convert.ToInt32 throw, which falls back to
            // defValue; a missing key already returns defValue through the API default.
            return Convert.ToInt32(ReadIni(section, key, defValue.ToString()));
        } catch {
            return defValue;
        }
    }

    /// <summary>
    /// Lê no arquivo INI o valor de uma chave de uma seção específica
    /// </summary>
    public int ReadIni(string section, string key, int min, int max, int defValue)
    {
        try {
            int iRet = ReadIni(section, key, defValue);
            // An out-of-range value yields defValue even if defValue itself lies outside min..max.
            if (iRet >= min && iRet <= max) {
                return iRet;
            } else {
                return defValue;
            }
        } catch {
            return defValue;
        }
    }

    /// <summary>
    /// Lê no arquivo INI o valor de uma chave de uma seção específica
    /// </summary>
    public bool ReadIni(string section, string key, bool defValue)
    {
        try {
            // The default is passed as "True" or "False", which the lowercase comparison below
            // recognises when the key is missing.
            string Ret = ReadIni(section, key, defValue.ToString());
            if (Ret.ToLower() == "true" || Ret == "1") {
                return true;
            } else if (Ret.ToLower() == "false" || Ret == "0" || Ret == "-1") {
                return false;
            } else {
                return defValue;
            }
        } catch {
            return defValue;
        }
    }

    /// <summary>
    /// Exclui uma chave de uma seção específica
    /// </summary>
    public void DelKey(string section, string key)
    {
        // A null value makes WritePrivateProfileString delete the key.
        WritePrivateProfileString(GetBytes(section), GetBytes(key), null, sPath);
    }

    /// <summary>
    /// Exclui uma seção
    /// </summary>
    public void DelSection(string section)
    {
        // A null key deletes the whole section with all its keys.
        WritePrivateProfileString(GetBytes(section), null, null, sPath);
    }
}
