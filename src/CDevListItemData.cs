/*
 * Holds the state of one device list entry: a public serial string and a worker state kept behind
 * a property that starts at WS_IDLE. The nested enums give the integer codes for memory areas,
 * debug operations, motor states, fault bits and worker states used with it.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace IxbeZo
{
    public class CDevListItemData
    {
        /*CPU内存区域*/
        public enum E_MEMACC
        {
            /// <summary>
            /// The codes are not a contiguous range (1, 2, 19, 4, 5), and an integer cast to this
            /// type is not checked against the listed members, so a cast can produce a value with
            /// no name here.
            /// </summary>
            eMemAcc_AREA_DATA = 1,
            eMemAcc_AREA_IDATA = 2,
            eMemAcc_AREA_XDATA = 19,
            eMemAcc_AREA_SFR = 4,
            eMemAcc_AREA_CODE = 5,
        };

        /*主要调试阶段*/
        public enum E_MEMOPT
        {
            eMemOpt_Unkonwn = 0,
            eMemOpt_PIN_MON = 1,
            eMemOpt_TESTER = 2,
            eMemOpt_BCFG = 19,
            eMemOpt_CCFG = 4,
            eMemOpt_BMTP = 5,
            eMemOpt_CMTP = 6,
            eMemOpt_OnlyPrePrg = 39,
            eMemOpt_OnlyChipErase = 40,
            eMemOpt_OnlyWrite = 133,
            eMemOpt_Addr = 48,
            eMemOpt_Data = 49,
            eMemOpt_Reset = 50,
        }

        public enum MOTOR_STATE
        {
            MS_IDLE = 0,
            MS_INITIAL = 1,
            MS_ISD = 2,
            MS_START = 3,
            MS_RUN = 4,
            MS_BRAKE = 5,
            MS_ALIGN = 6,
            MS_FAULT = 7,
            MS_SLEEP = 8,
            MS_IPD = 9,
        }

        public enum FAULT_STATE
        {
            /// <summary>
            /// Each value is a single distinct bit, so faults combine by OR and are tested by AND:
            /// for example, 0x02 | 0x08 = 0x0A reports loss-phase and over-voltage together.
            /// </summary>
            FS_DUZHAN = 0x01,
            FS_LOSSPHASE = 0x02,
            FS_UNDERVOL = 0x04,
            FS_OVERVOL = 0x08,
            FS_OVERTMEP = 0x10,
            FS_OVERCURRENT = 0x20,
        }

        public enum WORKER_STATE
        {
            WS_IDLE = 0,       //空闲.worker thread自身的预置状态
            WS_READY = 1,      //已就绪.制备某个任务中
            WS_DOINGTASK = 2,  //工作中.执行某个任务中
            WS_ENDEDTASK = 3,  //任务已完成
            WS_DOWAIT = 4,     //任务进程掉头等待中
            WS_WAITRESETTYPE = 5,//进程掉头等待中,等重新设置主任务目标中
        }


        /* StartUI List Item对应该类型的一个实例 */
        public string m_strDevSN;                 //用户设置的授权号SN

        /// <summary>
        /// Get and set pass straight through to m_WorkerState without checks, so any value is
        /// stored as given, including an integer outside the enum.
        /// </summary>
        public WORKER_STATE DevWorkState             //设备工作状态属性
        {
            set { m_WorkerState = value; }
            get { return m_WorkerState; }
        }

        /* 类结构体 */
        public CDevListItemData() { }
        /// <summary>
        /// A new item reports WS_IDLE until a caller sets DevWorkState.
        /// </summary>
        private WORKER_STATE m_WorkerState = WORKER_STATE.WS_IDLE;    //设备工作状态枚举
    }
}
