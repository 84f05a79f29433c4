/*
 * Declares the managed side of a native USB downloader library: message-code constants, marshaled
 * structs, enums, P/Invoke entry points and a status callback. The library reports events through
 * S_GPL32DownloaderCallbackParam. _DeviceStatusCallback switches on its eParamType and maps it to
 * a CBCODE_* value. It records task step counts, a device status number and status text in static
 * fields, which keep their values after the callback returns. The constructor binds each instance
 * to the application's main window, and an instance field holds one callback delegate for passing
 * to DLL_GPL32DownloaderInitialize.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace IxbeZo
{
    internal class DllDebuggerAPI
    {
        /// <summary>
        /// These codes are not the callback enum values: the callback translates each enum member
        /// to one of them, so a value of 7 (SET_PROGRESS_MAX_POS) becomes CBCODE_BEGINSUBTASK,
        /// which is 8; 7 and 10 to 15 have no constant here.
        /// </summary>
        public const int CBCODE_DEVICEPLUGED = 1;            //设备插入
        public const int CBCODE_DEVICEPULLOUTED = 2;         //设备拨出
        public const int CBCODE_BEGINTASK = 3;               //任务(Indirect Picture/烧录映像/IIC读取数据/IIC写入数据)开始
        public const int CBCODE_DOTASK = 4;                  //任务(Indirect Picture/烧录映像/IIC读取数据/IIC写入数据)步骤
        public const int CBCODE_ENDTASK = 5;                 //任务(Indirect Picture/烧录映像/IIC读取数据/IIC写入数据)结束
        public const int CBCODE_STATUSTXTCHANGED = 6;        //状态文本内容改变
        public const int CBCODE_BEGINSUBTASK = 8;            //子任务(IIC读取数据/IIC写入数据(含CMDPASS))开始
        public const int CBCODE_DOSUBTASK = 9;               //子任务(IIC读取数据/IIC写入数据(含CMDPASS))步骤
        public const int CBCODE_WRITECODEFILE = 16;          // 烧录代码            
        public const int CBCODE_RESETTYPE = 17;              // reset type
        public const int CBCODE_SENDTRACKINFO = 18;          // track info of the current operation

        public const int MAX_EFUSE_NUM = 1024;
        public const int MAX_REG_NUM = 384;
        public const int MAX_VALUE = 250;

        /// <summary>
        /// Shared by every instance, because the callback that writes them is static; each new task
        /// overwrites them rather than adding to them.
        /// </summary>
        public static int _sTotalStepCnt;
        public static int _sCurrentStepCnt;
        public static string _strTextChanged;
        public static uint _dwDevStatus;

        /// <summary>
        /// Members are numbered 0 to 9 in order, and the native side sends these numbers, so
        /// inserting or reordering members changes which case of the callback switch runs.
        /// </summary>
        public enum E_GPL32_DOWNLOADER_CALLBACK_PARAM_TYPE
        {
            eGPL32_DOWNLOADER_CALLBACK_DEVICE_PLUGGED = 0,           //设备插入通知
            eGPL32_DOWNLOADER_CALLBACK_DEVICE_UNPLUGGED,             //设备拔出通知
            eGPL32_DOWNLOADER_CALLBACK_BEGIN_TASK,                   //一项进度开始通知
            eGPL32_DOWNLOADER_CALLBACK_DONE_TASK_STEP,               //进度步骤完成通知
            eGPL32_DOWNLOADER_CALLBACK_END_TASK,                     //一项进度结束通知
            eGPL32_DOWNLOADER_CALLBACK_TEXT_CHANGED,                 //状态文本内容改变通知
            eGPL32_DOWNLOADER_CALLBACK_WRITE_CODE_FILE,              //将目标BIN文件进行分片后写入Flash
            eGPL32_DOWNLOADER_CALLBACK_SET_PROGRESS_MAX_POS,         //在需要进行较长操作的时候设置最大的进度通知
            eGPL32_DOWNLOADER_CALLBACK_SET_PROGRESS_POS,             //媞升当前进度通知
            eGPL32_DOWNLOADER_CALLBACK_SEND_TRACK_INFO,             //追踪操作，帮助log不信
        };

        /// <summary>
        /// Fixed 64-byte buffer passed by ref to DLL_GPLB32DownloaderGetNandID; the managed array
        /// is marshaled inline, not as a pointer.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct S_ByteArrayDef
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            public byte[] byStatusBuf;
        }

        /// <summary>
        /// Filled by DLL_GPDwnLibGetUSBPortInfoByIdx; with CharSet.Unicode the 250-element tszDevSN
        /// occupies 500 bytes inline.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct S_DevMapInfo
        {
            /// <summary>
            /// A bool field in a marshaled struct defaults to a 4-byte Win32 BOOL, so this field
            /// takes 4 bytes, not 1.
            /// </summary>
            public bool bDisplayd;
            public ushort wHubIndex;
            public ushort wPortIndex;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_VALUE)]
            public char[] tszDevSN;
        }

        /// <summary>
        /// Sequential layout fixes the native offsets by declaration order, so moving these three
        /// fields changes what the callback reads from the pointer it receives.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct S_GPL32DownloaderCallbackParam
        {
            public S_UParam sParam;
            public E_GPL32_DOWNLOADER_CALLBACK_PARAM_TYPE eParamType;
            public S_StatusParam sStatusParam;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct S_PreReg
        {
            public ushort byRegisterNum;
            /// <summary>
            /// All three arrays always cross the boundary at full length, 384 entries each,
            /// whatever byRegisterNum holds; after the 2-byte count and 384 bytes, adwRegAdd starts
            /// at offset 388 for alignment.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_REG_NUM)]
            public byte[] byCheckOpt;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_REG_NUM)]
            public uint[] adwRegAdd;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_REG_NUM)]
            public uint[] adwRegVal;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct S_StatusParam
        {
            public byte byFlag;
            public ushort wCBCode;
            /// <summary>
            /// ByValTStr with Unicode reserves 64 characters (128 bytes) inline, including room for
            /// the terminator.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string ptszDevSN;
            public IntPtr hStatusReportWnd; //状态报告窗口句柄
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct S_UParam
        {
            public uint dwParam;
            /// <summary>
            /// Inline buffer of 256 characters (512 bytes) holding the text for the text-changed,
            /// write-code-file and track-info callbacks.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string ptszParam;
        }

        /// <summary>
        /// Declared Cdecl, unlike the StdCall imports, so the stack cleanup matches the way the
        /// native library calls back.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void PFN_GPL32DownloaderCallback(ref S_GPL32DownloaderCallbackParam psParam);   //回调函数

        /// <summary>
        /// Numbered 0 to 9 in declaration order.
        /// </summary>
        public enum E_GPL32_MORTO_STATUS_TYPE
        {
            eFT8213_MOTOR_STATUS_IDLE = 0x0000,
            eFT8213_MOTOR_STATUS_INITIAL,
            eFT8213_MOTOR_STATUS_ISD,
            eFT8213_MOTOR_STATUS_START,
            eFT8213_MOTOR_STATUS_RUN,
            eFT8213_MOTOR_STATUS_BRAKE,
            eFT8213_MOTOR_STATUS_ALIGN,
            eFT8213_MOTOR_STATUS_FAULT,
            eFT8213_MOTOR_STATUS_SLEEP,
            eFT8213_MOTOR_STATUS_IPD,

        }

        /// <summary>
        /// Bits of the fault byte read from the status block (see GetFaultStringByIndex).
        /// </summary>
        public enum FAULT_CODE
        {
            /// <summary>
            /// Each nonzero value is a single bit (bit 1 and bit 5), so one fault byte can carry
            /// both; 0x22 means both are set.
            /// </summary>
            FAULT_NO_ERROR = 0x00,
            FAULT_INVALID_LOAD = 0x02,      // 缺相
            FAULT_OVER_CURRENT = 0x20,      // OCP
        }

        public enum COMMUNICATION_STATUS
        {
            COMM_FAIL = 1,
        }

        /// <summary>
        /// First and second argument of DLL_GPLB32SetOptType for reading the status block.
        /// </summary>
        public enum OPT_TYPE_DWN
        {
            DOWNLOAD_FIRMWARE = 4,
        }

        public enum ID_SEL_BIN
        {
            SEL_FAAND_BIN = 0x13,
        }

        /// <summary>
        /// CharSet.Auto marshals strings as UTF-16 on current Windows, matching the Unicode
        /// structs.
        /// </summary>
        [DllImport("FTechUsbWrapperDllU.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern bool DLL_GPL32DownloaderInitialize(string ptszConfigFile, string ptszScriptFile,
                                            PFN_GPL32DownloaderCallback pfnCallback);

        [DllImport("FTechUsbWrapperDllU.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern bool DLL_GPL32DownloaderEnumerateDevices();

        [DllImport("FTechUsbWrapperDllU.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern int DLL_GPL32DownloaderGetDeviceCount();

        /// <summary>
        /// The native side writes the serial into the StringBuilder's buffer, whose size comes from
        /// its capacity, so the builder must be created with enough room before the call.
        /// </summary>
        [DllImport("FTechUsbWrapperDllU.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern int DLL_GPL32DownloaderGetDeviceSerial(int i32DeviceIndex,
                                            StringBuilder strBldDevSn);

        [DllImport("FTechUsbWrapperDllU.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern bool DLL_GPL32DownloadPlugInDevice(ushort wHubId,
                                            ushort wPortId,
                                            string ptszDeviceSN);     // 为了加载mapping文件夹的同时可以添加设备SN号

        [DllImport("FTechUsbWrapperDllU.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern bool DLL_GPL32DownloadPlugOutDevice(ushort wHubId,
                                            ushort wPortId,
                                            string ptszDeviceSN);     // 为了加载mapping文件夹的同时可以添加设备SN号
        [DllImport("FTechUsbWrapperDllU.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern bool DLL_GPL32DownloaderSelectDevice(string ptszDeviceSN);

        [DllImport("FTechUsbWrapperDllU.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern bool DLL_GPL32DownloaderCloseDevice(int i32DeviceIndex);

        [DllImport("FTechUsbWrapperDllU.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern int DLL_GPLB32DownloaderUninit(string ptszDevSN);

        [DllImport("FTechUsbWrapperDllU.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern int DLL_GPL32DownloadUninitUSBAgentLib();

        /// <summary>
        /// Passed by ref, so the native side fills the struct in place, and the caller reads the
        /// results from the same variable.
        /// </summary>
        [DllImport("FTechUsbWrapperDllU.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern bool DLL_GPDwnLibGetUSBPortInfoByIdx(int i32DevIndex, ref S_DevMapInfo psMapInfo);

        [DllImport("FTechUsbWrapperDllU.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern bool DLL_GPLB32SetOptType(byte byOptType, byte byAccType);

        /// <summary>
        /// The whole S_PreReg, including all 384-entry arrays, is marshaled on each call;
        /// DLL_FT8215CmdPassThrough below takes the same arguments.
        /// </summary>
        [DllImport("FTechUsbWrapperDllU.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern int DLL_GPLB32CmdPassThrough(byte byWriteData, ref S_PreReg psPreReg);

        [DllImport("FTechUsbWrapperDllU.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern int DLL_FT8215CmdPassThrough(byte byWriteData, ref S_PreReg psPreReg);

        [DllImport("FTechUsbWrapperDllU.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern int DLL_GPLB32DownloaderGetNandID(string ptszDeviceSN, uint dwStartAddr, ref S_ByteArrayDef pbyNandID, uint dwDataCnt);


        /// <summary>
        /// A delegate handed to native code must stay reachable. If the only reference were a
        /// temporary, garbage collection could reclaim it while the library still calls it.
        /// </summary>
        private PFN_GPL32DownloaderCallback pfnStatusCallback =
        new PFN_GPL32DownloaderCallback(_DeviceStatusCallback);

        public DllDebuggerAPI()
        {
            // Application.MainWindow can only be read on the UI thread, and the cast throws if the
            // main window is of another type, so construct this class on the UI thread after the
            // main window exists.
            mainWindow = (MainWindow)System.Windows.Application.Current.MainWindow; ;
        }

        /// <summary>
        /// Runs once for each native event. Only the static fields keep results, and the other
        /// values are computed per call.
        /// </summary>
        public static void _DeviceStatusCallback(ref S_GPL32DownloaderCallbackParam pParam)
        {
            // dwVal starts as the numeric event type, so cases that don't assign it keep that
            // number: TEXT_CHANGED leaves dwVal at 5.
            uint wMsgCode = 0;
            uint dwVal = (uint)pParam.eParamType;
            // The device serial is the default text. The three text-bearing event types replace it
            // with sParam.ptszParam. An event type outside 0 to 9 matches no case and leaves
            // wMsgCode at 0.
            string text = pParam.sStatusParam.ptszDevSN;
            switch (pParam.eParamType)
            {
                case E_GPL32_DOWNLOADER_CALLBACK_PARAM_TYPE.eGPL32_DOWNLOADER_CALLBACK_DEVICE_PLUGGED:    //设备插入
                    {
                        wMsgCode = CBCODE_DEVICEPLUGED;
                        dwVal = 0;
                    }
                    break;

                case E_GPL32_DOWNLOADER_CALLBACK_PARAM_TYPE.eGPL32_DOWNLOADER_CALLBACK_DEVICE_UNPLUGGED:    //设备拔出
                    {
                        wMsgCode = CBCODE_DEVICEPULLOUTED;
                        dwVal = 0;
                    }
                    break;
                case E_GPL32_DOWNLOADER_CALLBACK_PARAM_TYPE.eGPL32_DOWNLOADER_CALLBACK_BEGIN_TASK:       //一项进度开始
                    {
                        wMsgCode = CBCODE_BEGINTASK;
                        dwVal = pParam.sParam.dwParam;
                        // The step total arrives in dwParam at task start, and _sCurrentStepCnt is
                        // not reset here, so it keeps the last step of the previous task until the
                        // first step event.
                        _sTotalStepCnt = (int)dwVal;
                        // Within one task the status moves 4 at begin, 2 after each step, 3 at
                        // end, and stays 3 until the next begin.
                        _dwDevStatus = 4;   //init for device status
                    }
                    break;

                case E_GPL32_DOWNLOADER_CALLBACK_PARAM_TYPE.eGPL32_DOWNLOADER_CALLBACK_DONE_TASK_STEP:    //进度步骤完成
                    {
                        wMsgCode = CBCODE_DOTASK;
                        // The cast to ushort keeps only the low 16 bits: a dwParam of 0x10005
                        // yields a step count of 5.
                        dwVal = (ushort)pParam.sParam.dwParam;
                        _sCurrentStepCnt = (int)dwVal;
                        _dwDevStatus = 2; //start for download & compare
                    }
                    break;

                case E_GPL32_DOWNLOADER_CALLBACK_PARAM_TYPE.eGPL32_DOWNLOADER_CALLBACK_END_TASK:         //一项进度结束
                    {
                        wMsgCode = CBCODE_ENDTASK;
                        dwVal = pParam.sParam.dwParam;
                        _dwDevStatus = 3;    //stop download & compare
                    }
                    break;

                case E_GPL32_DOWNLOADER_CALLBACK_PARAM_TYPE.eGPL32_DOWNLOADER_CALLBACK_TEXT_CHANGED:     //发送文本内容改变
                    {
                        wMsgCode = CBCODE_STATUSTXTCHANGED;
                        text = pParam.sParam.ptszParam;
                        // Only this event type stores its text. Write-code-file and track-info
                        // text stays in the local variable.
                        _strTextChanged = text;
                    }
                    break;

                case E_GPL32_DOWNLOADER_CALLBACK_PARAM_TYPE.eGPL32_DOWNLOADER_CALLBACK_WRITE_CODE_FILE:  //烧录代码
                    {
                        wMsgCode = CBCODE_WRITECODEFILE;
                        text = pParam.sParam.ptszParam;
                    }
                    break;

                case E_GPL32_DOWNLOADER_CALLBACK_PARAM_TYPE.eGPL32_DOWNLOADER_CALLBACK_SET_PROGRESS_MAX_POS: //进度通知
                    {
                        // The progress maximum and position events reuse the subtask codes;
                        // neither one updates the static step counters.
                        wMsgCode = CBCODE_BEGINSUBTASK;
                        dwVal = pParam.sParam.dwParam;
                    }
                    break;

                case E_GPL32_DOWNLOADER_CALLBACK_PARAM_TYPE.eGPL32_DOWNLOADER_CALLBACK_SET_PROGRESS_POS:     //进度通知
                    {
                        wMsgCode = CBCODE_DOSUBTASK;
                        dwVal = pParam.sParam.dwParam;

                    }
                    break;

                case E_GPL32_DOWNLOADER_CALLBACK_PARAM_TYPE.eGPL32_DOWNLOADER_CALLBACK_SEND_TRACK_INFO:  //TRACK log
                    {
                        wMsgCode = CBCODE_SENDTRACKINFO;
                        text = pParam.sParam.ptszParam;
                    }
                    break;
            }
        }

        public MainWindow mainWindow { get; set; }
    }
}
