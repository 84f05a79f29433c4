using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.ComponentModel;
using Microsoft.Win32;
using System.Threading;
using System.Media;


namespace IxbeZo
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        private void gridCLCurve_MouseMove(object sender, MouseEventArgs e)
        {
            ushort wCurValue = 0;
            byte byCtlMod = m_sMotorParamCfg.m_sStartCfg.byControlMode;
            byte bySpdCtrlMd = m_sMotorParamCfg.m_sOhterCfg.bySpdCtrlMd;
            byte byPwmOffDis = m_sMotorParamCfg.m_sOhterCfg.byPwmOffDis;

            UInt32 dwMaxSpd = m_sMotorParamCfg.m_sTargetSpdCurve.dwMaxSpeed;
            float fMaxCur = m_sMotorParamCfg.m_sTargetSpdCurve.fMaxCurrent;
            float fMaxPwr = m_sMotorParamCfg.m_sTargetSpdCurve.fMaxPower;

            if (byCtlMod == 0)
            {
                wCurValue = 5;
            }
            else
            {
                if (byPwmOffDis == 1)
                {
                    wCurValue = 5;
                }
                else
                {
                    wCurValue = 6;
                }
            }

            Point mousePoint = e.GetPosition(gridCLCurve);

            double wMouseX = mousePoint.X;
            double dbMouseY = mousePoint.Y;
            ushort defaultMouseXValue = 0;

            ushort wMouseYValue = 0;
            double dbCurVValue = 0;

            string strCurVValue = "";
            string strMouderVValue = "";

            if (byCtlMod == 0)
            {
                if (wMouseX >= 50 && wMouseX <= 435)
                {
                    wMouseX = (wMouseX - 55) / 378 * 100;
                    defaultMouseXValue = (ushort)wMouseX;
                    if (dbMouseY < 35) dbMouseY = 35;
                    if (dbMouseY > 193) dbMouseY = 193;
                    dbMouseY = (1 - (dbMouseY - 35) / 158) * 100;
                    dbMouseY = Math.Round(ConvertToCurveY(defaultMouseXValue, dbMouseY), 0);
                    wMouseYValue = (ushort)dbMouseY;
                }
                else
                {
                    defaultMouseXValue = 0;
                    wMouseYValue = 0;
                }

                if (bySpdCtrlMd == 3)
                {
                    strCurVValue = "CLOCK: " + defaultMouseXValue.ToString();
                }
                else
                {
                    strCurVValue = "PWM: " + defaultMouseXValue.ToString() + " %";
                }

                strMouderVValue = "OutDuty: " + wMouseYValue.ToString() + " %";
            }
            else if(byCtlMod == 1)   //current mode at present
            {
                if (wMouseX >= 50 && wMouseX <= 435)
                {
                    wMouseX = (wMouseX - 50) / 383 * 100;          //50 -~ 435
                    defaultMouseXValue = (ushort)wMouseX;
                    if (dbMouseY < 35) dbMouseY = 35;
                    if (dbMouseY > 193) dbMouseY = 193;
                    dbMouseY = (1 - (dbMouseY - 35) / 158) * fMaxCur;
                    dbCurVValue = Math.Round(ConvertToCurveY(defaultMouseXValue, dbMouseY), 3);
                    strMouderVValue = "CUR: " + dbCurVValue.ToString("0.000");
                }
                else
                {
                    defaultMouseXValue = 0;
                    wMouseYValue = 0;

                    if (byCtlMod == 1)
                    {
                        strMouderVValue = "CUR: " + wMouseYValue.ToString();
                    }
                }

                if (bySpdCtrlMd == 3)
                {
                    strCurVValue = "CLOCK: " + defaultMouseXValue.ToString();
                }
                else
                {
                    strCurVValue = "PWM: " + defaultMouseXValue.ToString() + " %";
                }
            }
            else if (byCtlMod == 3)
            {
                if (wMouseX >= 50 && wMouseX <= 435)
                {
                    wMouseX = (wMouseX - 50) / 383 * 100;          //50 -~ 435
                    defaultMouseXValue = (ushort)wMouseX;
                    if (dbMouseY < 35) dbMouseY = 35;
                    if (dbMouseY > 193) dbMouseY = 193;
                    dbMouseY = (1 - (dbMouseY - 35) / 158) * fMaxPwr;
                    dbCurVValue = Math.Round(ConvertToCurveY(defaultMouseXValue, dbMouseY), 3);
                }
                else
                {
                    defaultMouseXValue = 0;
                    dbCurVValue = 0;
                }

                if (bySpdCtrlMd == 3)
                {
                    strCurVValue = "CLOCK: " + defaultMouseXValue.ToString();
                }
                else
                {
                    strCurVValue = "PWM: " + defaultMouseXValue.ToString() + " %";
                }

                strMouderVValue = "POWER: " + dbCurVValue.ToString("0.000") + " W";
            }
            else
            {
                if (wMouseX >= 50 && wMouseX <= 435)
                {
                    wMouseX = (wMouseX - 50) / 383 * 100;          //50 -~ 435
                    defaultMouseXValue = (ushort)wMouseX;
                    if (dbMouseY < 35) dbMouseY = 35;
                    if (dbMouseY > 193) dbMouseY = 193;
                    dbMouseY = (1 - (dbMouseY - 35) / 158) * dwMaxSpd;
                    wMouseYValue = (ushort)Math.Round(ConvertToCurveY(defaultMouseXValue, dbMouseY), 0);
                }
                else
                {
                    defaultMouseXValue = 0;
                    wMouseYValue = 0;
                }

                if (bySpdCtrlMd == 3)
                {
                    strCurVValue = "CLOCK: " + defaultMouseXValue.ToString();
                }
                else
                {
                    strCurVValue = "PWM: " + defaultMouseXValue.ToString() + " %";
                }

                strMouderVValue = "RPM: " + wMouseYValue.ToString();
            }

            labelPWM.Content = strCurVValue;
            labelRPM.Content = strMouderVValue;
        }

        private double ConvertToCurveY(double wMouseX, double dbMouseY)
        {
            double dbReturnValue = 0;
            int index = 0;

            float[] tempTablCurveXList = new float[m_fTableCurveXList.Count];
            float[] tempTablCurveYList = new float[m_fTableCurveYList.Count];

            m_fTableCurveXList.CopyTo(tempTablCurveXList, 0);
            m_fTableCurveYList.CopyTo(tempTablCurveYList, 0);

            for (index = 0; index < tempTablCurveXList.Length - 1; index++)
            {
                if ((float)wMouseX == tempTablCurveXList[index])
                {
                    dbReturnValue = tempTablCurveYList[index];
                    break;
                }

                if ((float)wMouseX == tempTablCurveXList[index + 1])
                {
                    dbReturnValue = tempTablCurveYList[index + 1];
                    break;
                }

                if ((float)wMouseX > tempTablCurveXList[index + 1])
                {
                    continue;
                }
                dbReturnValue = PointYAtOneLine(new Point(tempTablCurveXList[index], tempTablCurveYList[index]), 
                    new Point(tempTablCurveXList[index + 1], tempTablCurveYList[index + 1]), wMouseX);
                break;
            }

            return dbReturnValue;
        }

        public double PointYAtOneLine(Point point1, Point point2, double x)
        {
            double dbY = 0;
            double k = 0;
            double b = 0;

            if (point1.X != point2.X)
            {
                k = (point2.Y - point1.Y) / (point2.X - point1.X);
                b = point1.Y - k * point1.X;
                dbY = k * x + b;
            }
            else
            {
                dbY = point1.Y;
            }

            return dbY;
        }


        private void radioBtn_PwmX98Dis_Click(object sender, RoutedEventArgs e)
        {
            bool? result = radioBtn_PwmX98Dis.IsChecked;
            if (result == true)
            {
                m_sMotorParamCfg.m_sTargetSpdCurve.byPwmX98En = 0;
            }
            else
            {
                m_sMotorParamCfg.m_sTargetSpdCurve.byPwmX98En = 1;
            }

            HandleCtrlModeCurveShow();
        }

        private void radioBtn_PwmX98En_Click(object sender, RoutedEventArgs e)
        {
            bool? result = radioBtn_PwmX98En.IsChecked;
            if (result == true)
            {
                m_sMotorParamCfg.m_sTargetSpdCurve.byPwmX98En = 1;
            }
            else
            {
                m_sMotorParamCfg.m_sTargetSpdCurve.byPwmX98En = 0;
            }

            HandleCtrlModeCurveShow();
        }

        private void radioBtn_PwmOffDis_Click(object sender, RoutedEventArgs e)
        {
            bool? result = radioBtn_PwmOffDis.IsChecked;
            if (result == true)
            {
                m_sMotorParamCfg.m_sOhterCfg.byPwmOffDis = 0;
            }
            else
            {
                m_sMotorParamCfg.m_sOhterCfg.byPwmOffDis = 1;
            }

            HandleCtrlModeCurveShow();
        }

        private void radioBtn_PwmOffEn_Click(object sender, RoutedEventArgs e)
        {
            bool? result = radioBtn_PwmOffEn.IsChecked;
            if (result == true)
            {
                m_sMotorParamCfg.m_sOhterCfg.byPwmOffDis = 1;
            }
            else
            {
                m_sMotorParamCfg.m_sOhterCfg.byPwmOffDis = 0;
            }

            HandleCtrlModeCurveShow();
        }

        public int CheckValueValid(double dMin, double dMax, double dCurrent)
        {
            if (!(dCurrent >= dMin && dCurrent <= dMax))
            {
                string str = "invalid value, please input floating number between " + dMin + " and " + dMax;
                return 1;
            }
            else
            {
                return 0;
            }
        }

        public int CheckValueValid(int iMin, int iMax, ushort wCurrent)
        {
            if (!(wCurrent >= iMin && wCurrent <= iMax))
            {
                string str = "invalid value, please input decimal integer between " + iMin + " and " + iMax;
                return 1;
            }
            else
            {
                return 0;
            }
        }

        private void textBox_MinSpeed_KeyDown(object sender, KeyEventArgs e)
        {
            int ret = 0;
            if (e.Key == Key.Return)
            {
                ret = CheckSpeedMinValidationNew();
                if (ret == 0)
                {
                    HandleCtrlModeCurveShow();
                }
            }
        }

        private void textBox_MinSpeed_LostFocus(object sender, RoutedEventArgs e)
        {
            int ret = 0;
            ret = CheckSpeedMinValidationNew();
            if (ret == 0)
            {
                HandleCtrlModeCurveShow();
            }
        }
        private int CheckSpeedMinValidationNew()
        {
            byte byContrlMode = m_sMotorParamCfg.m_sStartCfg.byControlMode;
            m_fMotorVoltageBase = 0;
            m_fMotorCurrentBase = 0;
            m_fMotorSpeedBase = 0;
            this.CacluCurrenAndSpeedBase();
            int nResult = 0;

            float fMotorCurrentBase = this.m_fMotorCurrentBase / 2;
            UInt32 dwMotorSpeedBase = (UInt32)(this.m_fMotorSpeedBase / 2);

            string speedText = textBox_MinSpeed.Text;

            if (byContrlMode == 0)
            {
                //nothing
            }
            else if (byContrlMode == 1)
            {
                float speed = 0;
                try
                {
                    speed = float.Parse(speedText);
                }
                catch (Exception e)
                {
                    MessageBox.Show("invalid value, please input float data between 0.0 and " + fMotorCurrentBase.ToString());
                    nResult |= 1;
                }
                
                if (nResult != 0)
                {
                    if (m_byIsLoadDefault == 1)
                    {
                        textBox_MinSpeed.Text = m_sMotorParamCfg.m_sTargetSpdCurve.fMinCurrent.ToString();
                    }
                    else
                    {
                        textBox_MinSpeed.Text = (string)this.FindResource("Cfg_RunMinCurrent");
                    }
                }
                else
                {
                    m_sMotorParamCfg.m_sTargetSpdCurve.fMinCurrent = speed;
                }
            }
            else if (byContrlMode == 2)
            {
                UInt32 speed = 0;
                try
                {
                    speed = UInt32.Parse(speedText);
                    if (speed > dwMotorSpeedBase || speed < 0)
                    {
                        MessageBox.Show("invalid value, please input decimal integer between 0 and " + dwMotorSpeedBase.ToString());
                        nResult |= 1;
                    }    
                }
                catch (Exception e)
                {
                    MessageBox.Show("invalid value, please input decimal integer between 0 and " + dwMotorSpeedBase.ToString());
                    nResult |= 1;
                }
                
                if (nResult != 0)
                {
                    if (m_byIsLoadDefault == 1)
                    {
                        textBox_MinSpeed.Text = m_sMotorParamCfg.m_sTargetSpdCurve.dwMinSpeed.ToString();
                    }
                    else
                    {
                        textBox_MinSpeed.Text = (string)this.FindResource("Cfg_RunMinSpeed");
                    }
                }
                else
                {
                    m_sMotorParamCfg.m_sTargetSpdCurve.dwMinSpeed = speed;
                }
            }
            else
            {
                float maxPowerBase = 100;

                float speed = 0;
                try
                {
                    speed = float.Parse(speedText);
                    maxPowerBase = 100;
                    if (speed > maxPowerBase || speed < 0.0f)
                    {
                        MessageBox.Show("invalid value, please input float data between 0.0 and " + maxPowerBase.ToString());
                        nResult |= 1;
                    }
                }
                catch (Exception e)
                {
                    MessageBox.Show("invalid value, please input float data between 0.0 and " + maxPowerBase.ToString());
                    nResult |= 1;
                }
                
                if (nResult != 0)
                {
                    if (m_byIsLoadDefault == 1)
                    {
                        textBox_MinSpeed.Text = m_sMotorParamCfg.m_sTargetSpdCurve.fMinPower.ToString("0.000");
                    }
                    else
                    {
                        textBox_MinSpeed.Text = (string)this.FindResource("Cfg_RunMinPower");
                    }
                }
                else
                {
                    m_sMotorParamCfg.m_sTargetSpdCurve.fMinPower = speed;
                }
            }

            return nResult;
        }

        private int CheckSpeedMinValidation()
        {
            int ret = 0;
            return ret;
        }

        private void textBox_MaxSpeed_KeyDown(object sender, KeyEventArgs e)
        {
            int ret = 0;
            if (e.Key == Key.Return)
            {
                ret = CheckSpeedMaxValidationNew();
                if (ret == 0)
                {
                    HandleCtrlModeCurveShow();
                }
            }
        }

        private void textBox_MaxSpeed_LostFocus(object sender, RoutedEventArgs e)
        {
            int ret = 0;
            ret = CheckSpeedMaxValidationNew();
            if (ret == 0)
            {
                HandleCtrlModeCurveShow();
            }
        }

        private int CheckSpeedMaxValidationNew()
        {
            byte byContrlMode = m_sMotorParamCfg.m_sStartCfg.byControlMode;
            m_fMotorVoltageBase = 0f;
            m_fMotorCurrentBase = 0f;
            m_fMotorSpeedBase = 0f;
            this.CacluCurrenAndSpeedBase();
            int nResult = 0;

            float fMotorCurrentBase = this.m_fMotorCurrentBase;
            UInt32 dwMotorSpeedBase = (UInt32)this.m_fMotorSpeedBase;

            string speedText = textBox_MaxSpeed.Text;

            if (byContrlMode == 0)
            {
                //nothing
            }
            else if (byContrlMode == 1)
            {
                float speed = 0;
                try
                {
                    speed = float.Parse(speedText);
                }
                catch (Exception e)
                {
                    MessageBox.Show("invalid value, please input float data between 0.0 and " + fMotorCurrentBase.ToString());
                    nResult |= 1;
                }
                
                if (nResult != 0)
                {
                    if (m_byIsLoadDefault == 1)
                    {
                        textBox_MaxSpeed.Text = m_sMotorParamCfg.m_sTargetSpdCurve.fMaxCurrent.ToString("0.000");
                    }
                    else
                    {
                        textBox_MaxSpeed.Text = (string)this.FindResource("Cfg_RunMaxCurrent");
                    }
                }
                else
                {
                    m_sMotorParamCfg.m_sTargetSpdCurve.fMaxCurrent = speed;
                }
            }
            else if (byContrlMode == 2)
            {
                UInt32 speed = 0;
                try
                {
                    speed = UInt32.Parse(speedText);
                    if (speed > dwMotorSpeedBase || speed < 0)
                    {
                        MessageBox.Show("invalid value, please input decimal integer between 0 and " + dwMotorSpeedBase.ToString());
                        nResult |= 1;
                    }
                }
                catch (Exception e)
                {
                    MessageBox.Show("invalid value, please input decimal integer between 0 and " + dwMotorSpeedBase.ToString());
                    nResult |= 1;
                }
                
                if (nResult != 0)
                {
                    if (m_byIsLoadDefault == 1)
                    {
                        textBox_MaxSpeed.Text = m_sMotorParamCfg.m_sTargetSpdCurve.dwMaxSpeed.ToString();
                    }
                    else
                    {
                        textBox_MaxSpeed.Text = (string)this.FindResource("Cfg_RunMaxSpeed");
                    }
                }
                else
                {
                    m_sMotorParamCfg.m_sTargetSpdCurve.dwMaxSpeed = speed;
                }
            }
            else
            {
                float maxPowerBase = 300;

                float speed = 0;
                try
                {
                    speed = float.Parse(speedText);
                    maxPowerBase = 300;
                    if (speed > maxPowerBase || speed < 0.0f)
                    {
                        MessageBox.Show("invalid value, please input float data between 0.0 and " + maxPowerBase.ToString());
                        nResult |= 1;
                    }
                }
                catch (Exception e)
                {
                    MessageBox.Show("invalid value, please input float data between 0.0 and " + maxPowerBase.ToString());
                    nResult |= 1;
                }
                
                if (nResult != 0)
                {
                    if (m_byIsLoadDefault == 1)
                    {
                        textBox_MaxSpeed.Text = m_sMotorParamCfg.m_sTargetSpdCurve.fMaxPower.ToString("0.000");
                    }
                    else
                    {
                        textBox_MaxSpeed.Text = (string)this.FindResource("Cfg_RunMaxPower");
                    }
                }
                else
                {
                    m_sMotorParamCfg.m_sTargetSpdCurve.fMaxPower = speed;
                }
            }

            return nResult;
        }

        private int CheckSpeedMaxValidation()
        {
            int ret = 0;
            return ret;
        }

        private void radioBtn_CurveSpdDis_Checked(object sender, RoutedEventArgs e)
        {
            m_sMotorParamCfg.m_sOhterCfg.byCurveEnSpd = 0;
            HandleCtrlModeCurveShow();
        }

        private void radioBtn_PwmRevDis_Click(object sender, RoutedEventArgs e)
        {
            bool? result = radioBtn_PwmRevDis.IsChecked;
            if (result == true)
            {
                m_sMotorParamCfg.m_sOhterCfg.byPwmRevEn = 0;
            }
            else
            {
                m_sMotorParamCfg.m_sOhterCfg.byPwmRevEn = 1;
            }

            HandleCtrlModeCurveShow();
        }

        private void radioBtn_PwmRevEn_Click(object sender, RoutedEventArgs e)
        {
            bool? result = radioBtn_PwmRevEn.IsChecked;
            if (result == true)
            {
                m_sMotorParamCfg.m_sOhterCfg.byPwmRevEn = 1;
            }
            else
            {
                m_sMotorParamCfg.m_sOhterCfg.byPwmRevEn = 0;
            }

            HandleCtrlModeCurveShow();
        }

        /* ################################################################################
          Function   :      ReadRegister
          Description:      read register using dsp api.
          Parameters :      
          Return Value:     if return success, return 0
        ################################################################################ */
        public int ReadRegister()
        {
            int ret = 0;

            this.SurspendReadThread();

            this.statusBar1.Items.Clear();
            TextBlock tbTitle1 = new TextBlock();
            tbTitle1.Text = "Device:";
            tbTitle1.Width = 50;
            tbTitle1.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            this.statusBar1.Items.Add(tbTitle1);
            TextBlock lblProgressStatusRR = new TextBlock();
            lblProgressStatusRR.Text = "reading reg...";
            lblProgressStatusRR.Width = 80;
            lblProgressStatusRR.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            lblProgressStatusRR.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
            this.statusBar1.Items.Add(lblProgressStatusRR);
            TextBlock tbTitle2 = new TextBlock();
            tbTitle2.Text = "Elaps Time:";
            tbTitle2.Width = 80;
            this.statusBar1.Items.Add(tbTitle2);
            TextBlock tbElapsTime = new TextBlock();
            tbElapsTime.Text = "00:00:00";
            tbElapsTime.Width = 80;
            this.statusBar1.Items.Add(tbElapsTime);
            Ellipse ellTemp = new Ellipse();
            ellTemp.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
            ellTemp.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            ellTemp.Width = 12;
            ellTemp.Height = 12;
            ellTemp.Fill = this.flagEllipse.Fill;
            this.statusBar1.Items.Add(ellTemp);
            TextBlock lblMessageContent = new TextBlock();
            lblMessageContent.Text = this.lblMessage.Content.ToString();
            lblMessageContent.Width = 80;
            this.statusBar1.Items.Add(lblMessageContent);
            ProgressBar pgbTask = new ProgressBar();
            pgbTask.Width = 480;
            pgbTask.Height = 20;
            Duration duration = new Duration(TimeSpan.FromSeconds(1));
            DoubleAnimation doubleanimation = new DoubleAnimation(20, duration);
            pgbTask.BeginAnimation(ProgressBar.ValueProperty, doubleanimation);
            ToolTip toolTip = new ToolTip();
            toolTip.Content = "reading efs: 20%";
            pgbTask.ToolTip = toolTip;
            this.statusBar1.Items.Add(pgbTask);

            dtBeginTime = System.DateTime.Now; //get register read begin time
            
            //download reg table
            int index = 0;
            this.sPreReg.byRegisterNum = 35;
            for (index = 0; index < this.sPreReg.byRegisterNum; ++index)
            {
                this.sPreReg.adwRegAdd[index] = (UInt32)(133 + index);
                this.sPreReg.adwRegVal[index] = 0;
            }

            byte byPreRegType = 4;//open register operate function
            byte byUsbCmdType = 19;
            bool bTemp = DllDebuggerAPI.DLL_GPLB32SetOptType(byPreRegType, byUsbCmdType);
            if (!bTemp)
            {
                ret = 2;
                return ret;
            }
            
            for (index = 0; index < 3; ++index)
            {
                ret = DllDebuggerAPI.DLL_GPLB32CmdPassThrough(0, ref sPreReg);
                if (ret != 0)
                {
                    this.RestoreReadThread();
                    return ret;
                }

                ret |= GetCommStatus();
                if (ret != 0)
                {
                    this.RestoreReadThread();
                    MessageBox.Show("usb communication fail.", "RR");
                    return ret;
                }

                //handle state
                if (this.m_byCommunicationStatus == 1)     //connection is fine.
                {
                    if (index == 1)
                    {
                        ret = this.ScanI2CAddrDevID();
                        if (ret != 0)
                        {
                            this.ReEnumDevSN();
                            if (m_isCmdOpera == false)
                            {
                                MessageBox.Show("usb communication fail at read register.", "RR Scan");
                            }
                            return ret;
                        }

                        if (this.m_byCommunicationStatus == 1)   //connection is fine.
                        {
                            return ret;
                        }
                    }
                }
                else
                {
                    break;
                }
            }

            //save to preReg[50]
            UInt32 dwRegAdd = 0;
            this.sPreReg.byRegisterNum = 35;
            for (index = 0; index < this.sPreReg.byRegisterNum; ++index)
            {
                if (index <= 34)
                {
                    dwRegAdd = (byte)this.sPreReg.adwRegAdd[index];
                    this.m_byREfuseArr[index] = (byte)this.sPreReg.adwRegVal[index];
                }
                else
                {
                    dwRegAdd = (byte)this.sPreReg.adwRegAdd[index];
                    this.m_byREfuseArr[index] = (byte)this.sPreReg.adwRegVal[index];
                }
            }

            ProgressBar pgbRead = new ProgressBar();
            pgbRead = (ProgressBar)this.statusBar1.Items.GetItemAt(6);
            Duration duration64 = new Duration(TimeSpan.FromSeconds(1));
            DoubleAnimation doubleanimation64 = new DoubleAnimation(40, duration64);
            pgbRead.BeginAnimation(ProgressBar.ValueProperty, doubleanimation64);
            ToolTip toolTip64 = new ToolTip();
            toolTip64.Content = "reading:40%";
            pgbRead.ToolTip = toolTip64;
            this.statusBar1.Items.Refresh();

            this.sPreCcfgReg.byRegisterNum = 4;
            this.sPreReg.byRegisterNum += this.sPreCcfgReg.byRegisterNum;

            for (index = 0; index < this.sPreCcfgReg.byRegisterNum; ++index)
            {
                //create register reading address.
                if (index == 0)
                {
                    this.sPreCcfgReg.adwRegAdd[index] = 4u;
                }
                else if (index == 1)
                {
                    this.sPreCcfgReg.adwRegAdd[index] = 6u;
                }
                else if (index == 2)
                {
                    this.sPreCcfgReg.adwRegAdd[index] = 2u;
                }
                else
                {
                    this.sPreCcfgReg.adwRegAdd[index] = 3u;
                }
                
                this.sPreCcfgReg.adwRegVal[index] = 0;
            }

            byPreRegType = 4;//open register operate function
            byUsbCmdType = 19;
            bTemp = DllDebuggerAPI.DLL_GPLB32SetOptType(byPreRegType, byUsbCmdType);
            if (!bTemp)
            {
                ret = 2;
                return ret;   
            }
         
            ret = DllDebuggerAPI.DLL_GPLB32CmdPassThrough(0, ref sPreCcfgReg);
            if (ret != 0)
            {
                return ret;
            }
            else
            {
                //save register to preReg[50]
                dwRegAdd = 0;
                for (index = 0; index < this.sPreCcfgReg.byRegisterNum; ++index)
                {
                    dwRegAdd = (byte)this.sPreCcfgReg.adwRegAdd[index];
                    this.m_byREfuseArr[35 + index] = (byte)this.sPreCcfgReg.adwRegVal[index];

                    this.sPreReg.adwRegAdd[35 + index] = dwRegAdd;
                    this.sPreReg.adwRegVal[35 + index] = (byte)this.sPreCcfgReg.adwRegVal[index];
                }

                System.Threading.Thread.Sleep(10);
                dtEndTime = System.DateTime.Now; //get register read end time
                TimeSpan spSingleTime = dtEndTime.Subtract(dtBeginTime); //get elaps time
                string strSinglePeriod = spSingleTime.ToString();
                string strSinglePeriodFormat = strSinglePeriod.Substring(0, 11);
                TextBlock tbTitle = new TextBlock();
                tbTitle.Text = strSinglePeriodFormat;
                tbTitle = (TextBlock)this.statusBar1.Items.GetItemAt(3);
                tbTitle.Text = strSinglePeriodFormat;

                this.statusBar1.Items.Refresh();
                ProgressBar pgbReadComplete = new ProgressBar();
                pgbReadComplete = (ProgressBar)this.statusBar1.Items.GetItemAt(6);
                Duration durationComplete = new Duration(TimeSpan.FromSeconds(1));
                DoubleAnimation doubleanimationComplete = new DoubleAnimation(100, durationComplete);
                pgbReadComplete.BeginAnimation(ProgressBar.ValueProperty, doubleanimationComplete);
                ToolTip toolTipComplete = new ToolTip();
                toolTipComplete.Content = "100%, read register completely";
                pgbReadComplete.ToolTip = toolTipComplete;
                this.statusBar1.Items.Refresh();

                this.LogReadDataToTxt();
            }

            this.RestoreReadThread();
            return ret;
        }

        private void textBox_EBw_LostFocus(object sender, RoutedEventArgs e)
        {
            int ret = 0;

            string ebwText = textBox_EBw.Text;
            ushort ebwTmp;
             
            try
            {
                ebwTmp = ushort.Parse(ebwText);
                if (ebwTmp > 32768)
                {
                    MessageBox.Show("invalid value, please input decimal integer between 0 and 32768.");
                    ret = 1;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("invalid value, please input decimal integer between 0 and 32768.");
                ret = 1;
            }

            if (ret != 0)
            {
                if (m_byIsLoadDefault == 1)
                {
                    textBox_EBw.Text = m_sMotorParamCfg.m_sFocParamCfg.wEbw.ToString();
                }
                else
                {
                    textBox_EBw.Text = (string)this.FindResource("Cfg_FocEbwTxtBox");
                }
            }
        }

        public void textBox_AtoBw_LostFocus(object sender, RoutedEventArgs e)
        {
            int ret = 0;

            string atobwText = textBox_AtoBw.Text;
            byte atobw;

            try
            {
                atobw = byte.Parse(atobwText);
                if (atobw > 200)
                {
                    MessageBox.Show("invalid value, please input decimal integer between 0 and 200.");
                    ret = 1;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("invalid value, please input decimal integer between 0 and 200.");
                ret = 1;
            }

            if (ret != 0)
            {
                if (m_byIsLoadDefault == 1)
                {
                    textBox_AtoBw.Text = m_sMotorParamCfg.m_sFocParamCfg.fAtoBw.ToString();
                }
                else
                {
                    textBox_AtoBw.Text = (string)this.FindResource("Cfg_FocAtoBw");
                }
            }
        }

        public void textBox_StartCurrent_LostFocus(object sender, RoutedEventArgs e)
        {
            string startCurrent = textBox_StartCurrent.Text;
            int ret = 0;

            float startCur;

            try
            {
                startCur = float.Parse(startCurrent);
                if (startCur < 0.001 || startCur > 20)
                {
                    MessageBox.Show("invalid value, please input float data between 0.001 and 20.000.");
                    ret = 1;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("invalid value, please input float data between 0.001 and 20.000.");
                ret = 1;
            }

            if (ret != 0)
            {
                if (m_byIsLoadDefault == 1)
                {
                    textBox_StartCurrent.Text = m_sMotorParamCfg.m_sStartCfg.fStartCurrent.ToString();
                }
                else
                {
                    textBox_StartCurrent.Text = (string)this.FindResource("Cfg_StartCurrent");
                }
            }
        }

        public void textBox_DQKp_LostFocus(object sender, RoutedEventArgs e)
        {
            string fDqKp = textBox_DQKp.Text;
            int ret = 0;
            float fTmp;
            try
            {
                fTmp = float.Parse(fDqKp);
                if (fTmp < 0.0 || fTmp > 4.0)
                {
                    MessageBox.Show("invalid value, please input float data between 0.0 and 4.0");
                    ret = 1;
                }
            }
            catch (Exception e1)
            {
                MessageBox.Show("invalid value, please input float data between 0.0 and 4.0");
                ret = 1;
            }
            
            if (ret != 0)
            {
                if (m_byIsLoadDefault == 1)
                {
                    textBox_DQKp.Text = m_sMotorParamCfg.m_sRunCfg.fDqKp.ToString();
                }
                else
                {
                    textBox_DQKp.Text = (string)this.FindResource("Cfg_RunDQKP");
                }
            }
        }

    }
}
