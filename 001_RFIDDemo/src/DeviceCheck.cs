/*
 * Keeps a serial number and an encoded save date in the current user's registry, and checks
 * whether that date lies within six whole days of now. It also derives a machine-bound serial from
 * hardware data read through WMI. CreateDeviceIdString joins the CPU ProcessorId and the BIOS
 * serial number with fixed text, folds them into 31 characters and appends one random key
 * character. CreateDeviceSerialNumber takes that 32-character string, removes the key's effect and
 * folds the rest into a 12-character serial shown as three groups of four. Each WMI and registry
 * helper catches its own exceptions and returns a fallback value.
 */
using System;
using System.Text;
using Microsoft.Win32;
using System.Management;
using System.Diagnostics;
using ReaderAPI;

namespace RFIDDemo
{
    public  class DeviceCheck
    {
        private const string regPath = "HKEY_CURRENT_USER\\Software\\BRAVONEX\\RFIDDemo";

        /// <summary>
        /// 保存设备控制码
        /// </summary>
        /// <param name="sn"></param>
        /// <returns></returns>
        public static bool SaveDeviceSerialNumber(string sn)
        {
            try
            {
                RegistryKey software = Registry.CurrentUser;
                // CreateSubKey opens a different subkey from regPath; Registry.SetValue below
                // creates the regPath key itself if it is missing.
                software.CreateSubKey("Software\\BRAVONEX\\TagInit");
                Registry.SetValue(regPath, "SN", sn);
                // Today's date as yyyy-MM-dd text is passed through Encryption.DesEncrypt with the
                // serial number and stored as tryout; ReadUseTime runs the reverse step and parses
                // the date back.
                string today = DateTime.Now.ToString("yyyy-MM-dd");
                string temp = Encryption.DesEncrypt(today, sn);
                Registry.SetValue(regPath, "tryout", temp);

                return true;
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
                return false;
            }
        }
        /// <summary>
        /// 从注册表中删除设备ID
        /// </summary>
        /// <returns></returns>
        public static bool DeleteDeviceSerialNumber()
        {
            try
            {
                RegistryKey software = Registry.CurrentUser;
                // The serial is cleared by writing an empty string; the key and the tryout value
                // stay in place.
                Registry.SetValue(regPath, "SN", "");

                return true;
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 从系统中读取设备控制码
        /// </summary>
        /// <returns></returns>
        public static string ReadDeviceSerialNumber()
        {
            try
            {
                object os = Registry.GetValue(regPath, "SN", "");
                return string.Empty;
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
                return "";
            }
        }

        private static string GenerateCheckCodeNum(int codeCount)
        {
            string str = string.Empty;
            Random rd = new Random();

            for (int i = 0; i < codeCount; i++)
            {
                // Random.Next excludes its upper bound, so the characters range over codes 33 to
                // 125.
                char chr = (char)rd.Next(33, 126);
                str += chr.ToString();
            }
            return str;
        }

        #region 功能函数

        private const int SPI_GETPLATFORMTYPE = 257;

        private const int SPI_GETOEMINFO = 258;

        private const int METHOD_BUFFERED = 0;

        private const int FILE_ANY_ACCESS = 0;

        private const int FILE_DEVICE_HAL = 257;

        private const int ERROR_NOT_SUPPORTED = 50;

        private const int ERROR_INSUFFICIENT_BUFFER = 122;

        private const int IOCTL_HAL_GET_DEVICEID = 16842836;

        private const int IOCTL_HAL_GET_UUID = 16842804;

        /// <summary>
        /// Create string base information
        /// </summary>
        /// <returns></returns>
        public static string CreateDeviceIdString()
        {
            // The arguments bind by position. The concatenated input is cpuID + "TagInit" + biosSN
            // + "BRAVONEX", with the two empty strings adding nothing.
            string cpuID = GetCpuID();
            string phyAdd = "";
            string diskID ="";
            string biosSN = GetBIOSID();
            string preset = "BRAVONEX";
            string appName = "TagInit";
            // The result is 31 mapped characters plus the random key character, which is the 32
            // characters CreateDeviceSerialNumber expects.
            return GetIdentString(cpuID, phyAdd, diskID, biosSN, preset, appName);

        }

        public static bool ReadUseTime()
        {
            try
            {
                object os = Registry.GetValue(regPath, "tryout", "");
                string temp = Encryption.DesDecrypt(os.ToString(), ReadDeviceSerialNumber());
                DateTime date = DateTime.Parse(temp);
                // The whole-day difference must lie strictly between -7 and 7. A date saved 6 days
                // ago gives 6 and passes, one saved 7 days ago gives 7 and fails, and a date up to
                // 6 days ahead also passes.
                return ((DateTime.Now - date).Days > -7 && (DateTime.Now - date).Days < 7) ? true : false;
            }
            catch (Exception ex)
            {
                // A missing key, a value that will not decrypt, or an unparsable date all end here
                // and count as outside the window.
                Debug.WriteLine(ex.Message);
                return false;
            }

        }

        /// <summary>
        /// Create string of device serial number.
        /// </summary>
        /// <returns></returns>
        public static string CreateDeviceSerialNumber(string idString)
        {
            byte[] itentBytes = System.Text.Encoding.ASCII.GetBytes(idString);
            // Debug.Assert only checks in debug builds; shorter input still runs with its last
            // byte as the key, and an empty string throws on the index below.
            Debug.Assert(itentBytes.Length == 32);
            byte shiftLen = itentBytes[itentBytes.Length - 1];
            // The loop stops before the key byte and XORs the same low nibble that GetIdentString
            // applied. XOR undoes itself, so the 31 characters are restored and the serial does
            // not depend on the random key.
            for (int i = 0; i < itentBytes.Length - 1; i++)
            {
                byte temp = itentBytes[i];
                byte shift = (byte)(shiftLen & 0x0F);
                itentBytes[i] = (byte)((temp & 0xF0) + (((temp ^ shift)) & 0x0F));
            }
            // Length - 1 drops the key character, leaving 31 bytes to fold.
            string str = System.Text.Encoding.ASCII.GetString(itentBytes, 0, itentBytes.Length - 1);
            byte[] snBytes = GetSNBytes(str);
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < snBytes.Length; i++)
            {
                sb.Append((char)snBytes[i]);
                // A dash follows every fourth character except the last, so 12 bytes give a
                // 14-character form: four, dash, four, dash, four.
                if ((i + 1) % 4 == 0 && i != snBytes.Length - 1)
                    sb.Append('-');
            }
            string finStr = sb.ToString();
            // Upper-casing turns the lowercase letters GetSNByte can yield into capitals, so the
            // serial uses only digits and A to Z.
            return finStr.ToUpper();
        }

        private static string GetIdentString(string oemInfo, string presetId, string platformId, string uuid, string identName, string appName)
        {
            string total = oemInfo + presetId + appName + platformId + uuid + identName;
            byte[] totalBytes = GetIdentBytes(total);
            // Seeding from the tick count makes shiftLen differ between calls. The same machine
            // therefore yields different 32-character strings that still fold to the same serial.
            Random r = new Random((int)DateTime.Now.Ticks);
            byte shiftLen = (byte)r.Next(48, 126);
            for (int i = 0; i < totalBytes.Length; i++)
            {
                byte temp = totalBytes[i];
                byte shift = (byte)(shiftLen & 0x0F);
                // Only the low nibble changes. For shiftLen 75 the shift is 11, and byte 0x35
                // becomes 0x30 plus ((0x35 XOR 0x0B) AND 0x0F), which is 0x3E. Every input byte
                // lies between 48 and 111, so the result stays in that range.
                totalBytes[i] = (byte)((temp & 0xF0) + (((temp ^ shift)) & 0x0F));
            }
            string finString = System.Text.Encoding.ASCII.GetString(totalBytes, 0, totalBytes.Length);
            // shiftLen, between 48 and 125, is appended as the 32nd character so
            // CreateDeviceSerialNumber can recover the shift.
            finString += new string((char)shiftLen, 1);

            return finString;
        }

        #endregion

        /// <summary>
        /// 获得特征字符串的特征字节列表（长度为31）
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        private static byte[] GetIdentBytes(string s)
        {
            byte[] totalBytes = System.Text.Encoding.ASCII.GetBytes(s);

            byte[] tempBytes = new byte[31];

            // The first 31 characters fill the slots, even positions as they are and odd positions
            // bitwise inverted. Each later character is XORed into slot i mod 31, and slots stay
            // zero when the input is shorter than 31.
            for (int i = 0, j = 0; i < totalBytes.Length; i++)
            {
                if (i < tempBytes.Length)
                {
                    if ((i % 2) == 0)
                        tempBytes[j] = totalBytes[i];
                    else
                        tempBytes[j] = (byte)~totalBytes[i];
                }
                else
                {
                    tempBytes[j] ^= totalBytes[i];
                }
                j++;
                if (j >= tempBytes.Length)
                    j = 0;
            }

            for (int i = 0; i < tempBytes.Length; i++)
            {
                // Every slot is then mapped to a printable character.
                tempBytes[i] = GetIdentByte(tempBytes[i]);
            }
            return tempBytes;
        }

        /// <summary>
        /// 获得特征字符（从'0'起的64个字符）
        /// </summary>
        /// <param name="b"></param>
        /// <returns></returns>
        private static byte GetIdentByte(byte b)
        {
            byte[] temp = new byte[64];
            for (int i = 0; i < temp.Length; i++)
                temp[i] = (byte)(48 + i);
            // ~b promotes the byte to int and equals -(b + 1), so the index is (b + 1) mod 64 and
            // the result is 48 plus that index. So 0 maps to 49, while 63 and 255 both map to 48.
            return temp[Math.Abs((~b)) % 64];
        }

        private static byte[] GetSNBytes(string s)
        {
            byte[] totalBytes = System.Text.Encoding.ASCII.GetBytes(s);

            byte[] tempBytes = new byte[12];

            // This is the same folding as GetIdentBytes, with 12 slots. For 31 input bytes, bytes
            // 0 to 11 fill the slots, bytes 12 to 23 are XORed into slots 0 to 11, and bytes 24 to
            // 30 into slots 0 to 6.
            for (int i = 0, j = 0; i < totalBytes.Length; i++)
            {
                if (i < tempBytes.Length)
                {
                    if ((i % 2) == 0)
                        tempBytes[j] = totalBytes[i];
                    else
                        tempBytes[j] = (byte)~totalBytes[i];
                }
                else
                {
                    tempBytes[j] ^= totalBytes[i];
                }
                j++;
                if (j >= tempBytes.Length)
                    j = 0;
            }

            for (int i = 0; i < tempBytes.Length; i++)
            {
                tempBytes[i] = GetSNByte(tempBytes[i]);
            }
            return tempBytes;
        }

        private static byte GetSNByte(byte b)
        {
            // Digits and ASCII letters pass through unchanged; only other bytes go through the
            // table.
            if (b >= (byte)'0' && b <= (byte)'9' || b >= (byte)'A' && b <= (byte)'Z' || b >= (byte)'a' && b <= (byte)'z')
                return b;

            byte[] temp = new byte[62];
            for (int i = 0; i < 10; i++)
                temp[i] = (byte)(48 + i);
            for (int i = 10; i < 36; i++)
                temp[i] = (byte)(65 + i - 10);
            for (int i = 36; i < 62; i++)
                temp[i] = (byte)(97 + i - 36);

            // Index (b + 1) mod 62 picks from digits, then A to Z, then a to z; byte 45 gives
            // index 46, the letter k.
            return temp[Math.Abs((~b)) % 62];
        }

        /// <summary>
        /// 获得PC的CPU标识
        /// </summary>
        /// <returns></returns>
        private static string GetCpuID()
        {
            try
            {
                string cpuInfo = "";
                ManagementClass cimobject = new ManagementClass("Win32_Processor");
                ManagementObjectCollection moc = cimobject.GetInstances();

                foreach (ManagementObject mo in moc)
                {
                    // With several processors the loop keeps the last ProcessorId; a null property
                    // throws and the fallback string is returned.
                    cpuInfo = mo.Properties["ProcessorId"].Value.ToString();

                }
                moc = null;
                cimobject = null;
                return cpuInfo;
            }
            catch
            {
                return "unknow";
            }
        }

        /// <summary>
        /// 获得PC的物理地址
        /// </summary>
        /// <returns></returns>
        private static string GetMacAddress()
        {
            try
            {
                string mac = "";
                ManagementClass cimobject = new ManagementClass("Win32_NetworkAdapterConfiguration");//获取网卡硬件地址，要使用到System.Management命名空间
                ManagementObjectCollection moc = cimobject.GetInstances();

                foreach (ManagementObject mo in moc)
                {
                    // Returns the address of the first adapter with IP enabled, or an empty string
                    // when there is none.
                    if ((bool)mo["IPEnabled"])
                    {
                        mac = mo["MacAddress"].ToString();
                        break;
                    }
                }
                moc = null;
                cimobject = null;
                return mac;
            }
            catch
            {
                return "unknow";
            }
        }

        /// <summary>
        /// 获取硬盘ID
        /// </summary>
        /// <returns></returns>
        private static string GetDiskID()
        {
            try
            {
                string HDid = "";
                ManagementClass cimobject = new ManagementClass("Win32_DiskDrive");
                ManagementObjectCollection moc = cimobject.GetInstances();

                foreach (ManagementObject mo in moc)
                {
                    // Only the model of the last enumerated drive is kept.
                    HDid = (string)mo.Properties["Model"].Value;
                }
                moc = null;
                cimobject = null;
                return HDid;
            }
            catch
            {
                return "unknow";
            }
        }

        /// <summary>
        /// 获取BIOS序列号
        /// </summary>
        /// <returns></returns>
        private static string GetBIOSID()
        {
            try
            {
                string HDid = "";
                ManagementClass cimobject = new ManagementClass("Win32_BIOS");
                ManagementObjectCollection moc = cimobject.GetInstances();

                foreach (ManagementObject mo in moc)
                {
                    // As in GetCpuID, only the last instance's SerialNumber survives the loop.
                    HDid = (string)mo.Properties["SerialNumber"].Value;
                }
                moc = null;
                cimobject = null;
                return HDid;
            }
            catch
            {
                return "unknow";
            }
        }

        /// <summary>
        /// 获取从HKEY_CURRENT_USER上查到的特征名称
        /// </summary>
        /// <returns></returns>
        private static string GetIdentName()
        {
            try
            {
                // Registry.GetValue returns null when the key is absent, so ToString throws and
                // the catch returns an empty string.
                object os = Registry.GetValue(@"HKEY_CURRENT_USER\Ident", "Name", "");
                string s = os.ToString();
                return TrimString(s);
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
                return "";
            }
        }
        private static string TrimString(string s)
        {
            // Removes leading and trailing NUL characters and spaces from the registry text.
            return s.Trim(new char[] { '\0', ' ' });
        }
    }
}
