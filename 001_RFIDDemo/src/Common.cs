/*
 * Holds process-wide static state: the configuration object, the selected reader or gate with
 * dictionaries of all of them keyed by name, beep and sound helpers, and tag-filter settings. The
 * static constructor copies the single-reader, beep and power settings out of DemoConfig. This
 * works because static field initializers, DemoConfig among them, run before the constructor body.
 * InitReader or InitGate must run before Reader, Gate or the dictionaries are read.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Runtime.InteropServices;
using ReaderAPI;

namespace RFIDDemo
{
    public class Common
    {
        #region 系统设置

        public static bool IsSingleReader = true;
        public static CommonReader Reader = null;
        public static CommonGate Gate = null;
        public static Dictionary<string, CommonReader> Readers = new Dictionary<string, CommonReader>();
        public static Dictionary<string, CommonGate> Gates = new Dictionary<string, CommonGate>();

        /// <summary>
        /// 程序设置加载 ,如果ini文件中不存在相应的参数，则启用默认值
        /// </summary>
        static Common()
        {
            IsSingleReader = DemoConfig.IsSingleReader;
            IsBeep = DemoConfig.IsBeep;
            Poweradd = DemoConfig.Poweradd;
        }
        /// <summary>
        /// 初始化门禁实例
        /// </summary>
        public static void InitGate()
        {
            string curReaderName = DemoConfig.CurrentReaderName;

            List<string> readNames = DemoConfig.GetReadNames();
            foreach (string name in readNames)
            {
                CommonGate reader = new CommonGate(name);
                // Dictionary.Add throws on a repeated key, so calling this twice, or two entries
                // reporting the same name, ends in an ArgumentException.
                Gates.Add(reader.GateName, reader);

                // Only the name equal to CurrentReaderName becomes the current gate; when none
                // matches, Gate keeps its previous value.
                if (curReaderName == name)
                    Gate = reader;
            }
        }
        /// <summary>
        /// 初始化读写器
        /// </summary>
        public static void InitReader()
        {
            string curReaderName = DemoConfig.CurrentReaderName;

            List<string> readNames = DemoConfig.GetReadNames();
            foreach (string name in readNames)
            {
                CommonReader reader = new CommonReader(name);
                // Same rules as InitGate: duplicate names throw, and Reader is left unchanged when
                // no name matches CurrentReaderName.
                Readers.Add(reader.ReaderName, reader);

                if (curReaderName == name)
                    Reader = reader;
            }
        }
        #endregion        

        #region 蜂鸣器
        public static volatile Boolean IsBeep = false;
        public static string Poweradd = "";//增加读写器的功率值显示

        [DllImport("user32.dll")]
        public static extern bool MessageBeep(uint uType);


        [DllImport("Kernel32.dll")]
        static extern int Beep(int dwFreq, int dwDuration);

        [DllImport("winmm.dll ")]
        private static extern int sndPlaySoundA(byte[] lpszSoundName, int uFlags);

        [DllImport("Winmm.dll", CharSet = CharSet.Auto)]
        protected static extern bool PlaySound(string strFile, IntPtr hMod, int flag);
        const int SND_ASYNC = 0x0001, SND_MEMORY = 0x0004, SND_FILENAME = 0x00020000;
        public static volatile bool isConsoleBeep=true, isWinBeep = false;
        public const int MB_ICONEXCLAMATION = 0x00000030;
        public delegate void AsyncEventHandler();

        static AsyncEventHandler asy = new AsyncEventHandler(beep);
        public static void MyBeep()
        {
            // BeginInvoke runs beep on a thread-pool thread, so the caller is not held for the
            // tone.
            asy.BeginInvoke(null, null);
        }
        private static void beep()
        {
            // isConsoleBeep acts as a busy flag: while one tone plays, further calls return
            // silently, so rapid tag reads do not queue up beeps.
            if (isConsoleBeep)
            {
                isConsoleBeep = false;
                // A 4500 Hz tone lasting 100 ms.
                System.Console.Beep(4500, 100);
                isConsoleBeep = true;
            }
        }

        private static AsyncEventHandler asyPlaySound = new AsyncEventHandler(bPlaySound);
        public static void MyPlaySound()
        {
            asyPlaySound.BeginInvoke(null, null);
        }
        private static void bPlaySound()
        {
            // Shares the busy flag with beep, so a sound file and a console tone do not start
            // together.
            if (isConsoleBeep)
            {
                isConsoleBeep = false;
                // With SND_ASYNC the call returns once playback starts, so the flag is held for
                // roughly the 10 ms sleep; beep.wav is looked up in APIPath.folderName.
                PlaySound(APIPath.folderName + "\\beep.wav", IntPtr.Zero, SND_FILENAME | SND_ASYNC);
                Thread.Sleep(10);
                isConsoleBeep = true;
            }
        }
        #endregion

        #region 获取最新的数据 Object
        public static DemoConfigFile DemoConfig = new DemoConfigFile();
        public static object LockRxdTagData = new object();
        #endregion
        #region  过滤规则
        /// <summary>
        /// The defaults mean no filter type, an empty EPC pattern, filtering off, and zero repeat
        /// time and RSSI threshold.
        /// </summary>
        public static Filter_Type filterType = Filter_Type.FILTER_NULL;
        public static string epcFilter = "";
        public static bool filterEnable = false;
        public static UInt16 filterRepeatTime = 0;
        public static byte filterRssi = 0;
        #endregion************************************************************************************
    }
}
