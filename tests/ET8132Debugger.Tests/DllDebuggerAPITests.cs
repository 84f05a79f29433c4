/*
 * Drives DllDebuggerAPI._DeviceStatusCallback directly with built callback parameters. It then
 * checks the static fields the callback leaves behind: the total and current step counts, the
 * device status code and the last text. Because these fields are static and shared, each case
 * first sends BEGIN_TASK to set a known task state before its assertions.
 */
using IxbeZo;
using Xunit;

namespace ET8132Debugger.Tests
{
    /// <summary>
    /// The native debugger DLL reports through _DeviceStatusCallback; the program reads the static
    /// state it leaves behind.
    /// </summary>
    public class DllDebuggerAPITests
    {
        /// <summary>
        /// Fills only the parameter type, the numeric and text parameters and a device serial, and
        /// other fields keep their defaults. The struct goes by ref, as the callback signature
        /// takes it.
        /// </summary>
        private static void Notify(DllDebuggerAPI.E_GPL32_DOWNLOADER_CALLBACK_PARAM_TYPE eType, uint dwParam, string strText)
        {
            DllDebuggerAPI.S_GPL32DownloaderCallbackParam sParam = new DllDebuggerAPI.S_GPL32DownloaderCallbackParam();
            sParam.eParamType = eType;
            sParam.sParam.dwParam = dwParam;
            sParam.sParam.ptszParam = strText;
            sParam.sStatusParam.ptszDevSN = "SN0001";
            DllDebuggerAPI._DeviceStatusCallback(ref sParam);
        }

        [Fact]
        public void TaskNotificationsBecomeStepCountsAndDeviceStatus()
        {
            Notify(DllDebuggerAPI.E_GPL32_DOWNLOADER_CALLBACK_PARAM_TYPE.eGPL32_DOWNLOADER_CALLBACK_BEGIN_TASK, 12, "");
            Assert.Equal(12, DllDebuggerAPI._sTotalStepCnt);
            // The asserted status codes are 4 after BEGIN_TASK, 2 after a step and 3 after
            // END_TASK.
            Assert.Equal(4u, DllDebuggerAPI._dwDevStatus);

            // A step count is kept to 16 bits.
            Notify(DllDebuggerAPI.E_GPL32_DOWNLOADER_CALLBACK_PARAM_TYPE.eGPL32_DOWNLOADER_CALLBACK_DONE_TASK_STEP, 70000, "");
            // 70000 minus 65536 leaves 4464, so the step count keeps only the low 16 bits and
            // wraps instead of saturating.
            Assert.Equal(4464, DllDebuggerAPI._sCurrentStepCnt);
            Assert.Equal(2u, DllDebuggerAPI._dwDevStatus);

            Notify(DllDebuggerAPI.E_GPL32_DOWNLOADER_CALLBACK_PARAM_TYPE.eGPL32_DOWNLOADER_CALLBACK_END_TASK, 12, "");
            Assert.Equal(3u, DllDebuggerAPI._dwDevStatus);
            // END_TASK leaves the total count exactly as BEGIN_TASK set it.
            Assert.Equal(12, DllDebuggerAPI._sTotalStepCnt);
        }

        [Fact]
        public void TextChangedKeepsTheTextAndPlugEventsLeaveTheTaskState()
        {
            Notify(DllDebuggerAPI.E_GPL32_DOWNLOADER_CALLBACK_PARAM_TYPE.eGPL32_DOWNLOADER_CALLBACK_BEGIN_TASK, 5, "");
            Notify(DllDebuggerAPI.E_GPL32_DOWNLOADER_CALLBACK_PARAM_TYPE.eGPL32_DOWNLOADER_CALLBACK_TEXT_CHANGED, 0, "Erase OK");
            Assert.Equal("Erase OK", DllDebuggerAPI._strTextChanged);

            // Plug and unplug carry other numbers and text, yet the asserts below show they change
            // neither the step total, the status nor the saved text.
            Notify(DllDebuggerAPI.E_GPL32_DOWNLOADER_CALLBACK_PARAM_TYPE.eGPL32_DOWNLOADER_CALLBACK_DEVICE_PLUGGED, 7, "other");
            Notify(DllDebuggerAPI.E_GPL32_DOWNLOADER_CALLBACK_PARAM_TYPE.eGPL32_DOWNLOADER_CALLBACK_DEVICE_UNPLUGGED, 9, "other");
            Assert.Equal(5, DllDebuggerAPI._sTotalStepCnt);
            Assert.Equal(4u, DllDebuggerAPI._dwDevStatus);
            Assert.Equal("Erase OK", DllDebuggerAPI._strTextChanged);
        }
    }
}
