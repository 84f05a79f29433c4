/*
 * Converts motor configuration held in m_sMotorParamCfg into the values written to the controller.
 * CacluCurrenAndSpeedBase derives voltage, current and speed base values from the ADC reference
 * voltage and hardware settings, stores them in fields and sets the speed text box tooltips. The
 * Get… helpers map dialog values to small selector codes by exact comparison, and unmatched inputs
 * fall back to a default code.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace IxbeZo
{
    public partial class MainWindow : Window
    {
        //计算父制电流 电压  转速基准
        // 电机相电压[16,776]    电机相电流[0.2,131](Ph-Ph) 最大转速基准 电机最大转速（r/min   极对数:电角度/机械角度）
        private int CacluCurrenAndSpeedBase()
        {
            //参考电压
            byte byVrefSel = m_sMotorParamCfg.m_sExtendCfg.byVRefSel;
            float fRefVoltage = GetAdcRefVoltage(byVrefSel);
            //1.732是变形系数
            float fRV = m_sMotorParamCfg.m_sMotorParamHwCfg.fRV;
            // Example: a reference of 5 V and fRV of 10 give 50 / 1.732 ≈ 28.87.
            float fMotorVoltageBaseTemp = (float)(fRefVoltage * fRV / 1.732);
            m_fMotorVoltageBase = fMotorVoltageBaseTemp;//电机相电压[16,776]
            //0-->20  1-->40  2-->80 3-->160,4-->320, 5-->640, 6-->1280 
            byte byGain = m_sMotorParamCfg.m_sMotorParamHwCfg.byFanDaBeiShu;
            float fsGain = GetAmpGain(byGain);
            float fResistor_Data = m_sMotorParamCfg.m_sMotorParamHwCfg.fCaiYangDDianZu;
            // The current base uses the same reference voltage as the voltage base. Example: 5 V,
            // gain 20 and a 0.05 Ω sampling resistor give 5 / 20 / 0.05 = 5.
            float fMotorCurrentBaseTemp = (fRefVoltage) / fsGain / fResistor_Data;
            m_fMotorCurrentBase = fMotorCurrentBaseTemp;
            ushort wFreqBase = m_sMotorParamCfg.m_sFocParamCfg.wFreqBase;// 15=1920hz
            byte byPolePairNum = m_sMotorParamCfg.m_sMotorParamHwCfg.byJiDuiShu;
            // Integer arithmetic: 60 * wFreqBase is divided by the pole-pair count before the float
            // conversion, so the fraction is dropped (e.g. wFreqBase 100, 3 pole pairs gives 2000, not
            // 2000.67). A pole-pair count of 0 throws DivideByZeroException.
            float fMotorSpeedBase = 60 * wFreqBase / byPolePairNum;
            m_fMotorSpeedBase = fMotorSpeedBase;
            //判断
            byte byControlMode = m_sMotorParamCfg.m_sStartCfg.byControlMode;
            // The tooltips change only in speed control mode. The minimum speed range is half the
            // speed base and is truncated to an int, so a base of 2000 gives 0-1000 and 0-2000.
            if (byControlMode == (byte)ControlMode.ControlMode_Speed)
            {
                textBox_MinSpeed.ToolTip = string.Format("range:0-{0:d} integer", (int)(m_fMotorSpeedBase / 2));
                textBox_MaxSpeed.ToolTip = string.Format("range:0-{0:d} integer", (int)(m_fMotorSpeedBase));
            }

            // Always returns 0; callers cannot use the return value to detect a failure.
            return 0;
        }

        // 提前角  只有0,2.8125,5.625,8.4375,11.25,14.0625,16.875 七种
        private byte GetLeadAnglebyValue(float fLeadAngle)
        {
            float fTmp = fLeadAngle;
            byte byLeadAngle = 0;
            // The float comparisons are exact, so only inputs equal to these literals map to codes
            // 1–6. Any other nonzero value gives 7.
            if (fTmp == 0)
                byLeadAngle = 0;
            else if (fTmp == 2.82f)
                byLeadAngle = 1;
            else if (fTmp == 5.64f)
                byLeadAngle = 2;
            else if (fTmp == 8.47f)
                byLeadAngle = 3;
            else if (fTmp == 11.3f)
                byLeadAngle = 4;
            else if (fTmp == 14.1f)
                byLeadAngle = 5;
            else if (fTmp == 16.9f)
                byLeadAngle = 6;
            else
                byLeadAngle = 7;

            return byLeadAngle;
        }
        //刹车强度
        private byte GetRevBrakeSpeed(byte byRevBrakeSpeed)
        {
            // Returns the input unchanged, with no range check.
            return byRevBrakeSpeed;
        }
        //静止判断时间
        private byte GetStaticSpeed(double isdStaTime)
        {
            byte byStaticSpeed = 0;
            // Several input values share one code. Any value not listed leaves the code at 0, the
            // same as the first group.
            if (isdStaTime == 28 || isdStaTime == 100 || isdStaTime == 0.5)
                byStaticSpeed = 0;
            else if (isdStaTime == 24 || isdStaTime == 64 || isdStaTime == 0.25)
                byStaticSpeed = 1;
            else if (isdStaTime == 20 || isdStaTime == 32 || isdStaTime == 0.167)
                byStaticSpeed = 2;
            else if (isdStaTime == 16)
                byStaticSpeed = 3;
            else if (isdStaTime == 8)
                byStaticSpeed = 4;
            else if (isdStaTime == 4)
                byStaticSpeed = 5;
            else if (isdStaTime == 2)
                byStaticSpeed = 6;
            else if (isdStaTime == 1)
                byStaticSpeed = 7;
            return byStaticSpeed;
        }
        //强拖电频下限
        private byte GetFocEFreqMinVal(float fFocEFreqMin)
        {
            byte u8FocEFreqMin;
            // The value is counted in steps of 0.2 and rounded. Example: 2.4 / 0.2 gives 12.
            u8FocEFreqMin = (byte)Math.Round((fFocEFreqMin / 0.2), 0);
            return u8FocEFreqMin;
        }
        //立刻锁定电势差
        private byte GetLockEmfVal(float fLockEmf)
        {
            float fTmp = fLockEmf;
            byte byLockEmf = 0;
            // Halving values from 16 down to 0.25 map to codes 0–6, and anything else maps to 7.
            if (fTmp == 16) byLockEmf = 0;
            else if (fTmp == 8) byLockEmf = 1;
            else if (fTmp == 4) byLockEmf = 2;
            else if (fTmp == 2) byLockEmf = 3;
            else if (fTmp == 1) byLockEmf = 4;
            else if (fTmp == 0.5) byLockEmf = 5;
            else if (fTmp == 0.25) byLockEmf = 6;
            else byLockEmf = 7;

            return byLockEmf;
        }
        //DT时间
        private byte GetDtSelByValue(float fDtVal)
        {
            float fTmp = fDtVal;
            byte byDt = 0;
            // 0.5, 1 and 1.5 are exact in float, so comparing them against double literals still
            // matches. Unmatched values give 7.
            if (fTmp == 0.5) byDt = 0;
            else if (fTmp == 0.67f) byDt = 1;
            else if (fTmp == 0.83f) byDt = 2;
            else if (fTmp == 1) byDt = 3;
            else if (fTmp == 1.17f) byDt = 4;
            else if (fTmp == 1.33f) byDt = 5;
            else if (fTmp == 1.5) byDt = 6;
            else byDt = 7;
            return byDt;
        }

        private ushort GetLockMinSpeedValue()
        {
            // Returns 0 for every configuration.
            return 0;
        }

        private float GetMotorSpeedBase()
        {
            UInt16 wFreqBase = m_sMotorParamCfg.m_sFocParamCfg.wFreqBase;// 15=1920hz
            byte byPolePairNum = m_sMotorParamCfg.m_sMotorParamHwCfg.byJiDuiShu;
            // Uses the same integer formula as CacluCurrenAndSpeedBase and reads the current
            // config on each call. It does not update m_fMotorSpeedBase.
            float fMotorSpeedBase = 60 * wFreqBase / byPolePairNum;
            return fMotorSpeedBase;
        }
    }
}
