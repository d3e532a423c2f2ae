/*
 * Reads and writes keyed values in a Windows INI file through the kernel32 profile-string
 * functions, and every call goes to the path given to the constructor.
 */
using System.Text;
using System.Windows;
using System.Runtime.InteropServices;

namespace Reports
{
    public class IniFile
    {
        public string path;

        [DllImport("kernel32", EntryPoint = "WritePrivateProfileString")]
        static extern long WritePrivateProfileString(string section, string key,
          string val, string filePath);
        [DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
        static extern int GetPrivateProfileString(string section, string key,
          string def, StringBuilder retVal, int size, string filePath);

        public IniFile(string INIPath)
        {
            path = INIPath;
        }

        /// <summary>
        /// Writes or replaces Key in Section. The native call creates the file, section or key when
        /// absent, and its return value is ignored.
        /// </summary>
        public void IniWriteValue(string Section, string Key, string Value)
        {
            WritePrivateProfileString(Section, Key, Value, this.path);
        }

        /// <summary>
        /// Values longer than 254 characters come back cut off, because the buffer holds 255
        /// characters including the terminator. A missing key or file yields the empty default.
        /// </summary>
        public string IniReadValue(string Section, string Key)
        {
            StringBuilder temp = new StringBuilder(255);
            int i = GetPrivateProfileString(Section, Key, "", temp,
                                            255, this.path);
            return temp.ToString();

        }
    }

}
