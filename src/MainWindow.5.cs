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

            if (byCtlMod == (byte)ControlMode.ControlMode_OutDuty)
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

            double dbMouseX = mousePoint.X;
            double dbMouseY = mousePoint.Y;
            ushort wMouseXValue = 0;

            ushort wMouseYValue = 0;
            double dbCurVValue = 0;

            string strLabelPwm = "";
            string strLabelRpm = "";

            if (byCtlMod == (byte)ControlMode.ControlMode_OutDuty)
            {
                if (dbMouseX >= 50 && dbMouseX <= 435)
                {
                    dbMouseX = (dbMouseX - 55) / 378 * 100;
                    wMouseXValue = (ushort)dbMouseX;
                    if (dbMouseY < 35) dbMouseY = 35;
                    if (dbMouseY > 193) dbMouseY = 193;
                    dbMouseY = (1 - (dbMouseY - 35) / 158) * 100;
                    dbMouseY = Math.Round(ConvertToCurveY(wMouseXValue, dbMouseY), 0);
                    wMouseYValue = (ushort)dbMouseY;
                }
                else
                {
                    wMouseXValue = 0;
                    wMouseYValue = 0;
                }

                if (bySpdCtrlMd == (byte)SpdCtrlMode.ClkSpdCtrlMode)
                {
                    strLabelPwm = "CLOCK: " + wMouseXValue.ToString();
                }
                else
                {
                    strLabelPwm = "PWM: " + wMouseXValue.ToString() + " %";
                }

                strLabelRpm = "OutDuty: " + wMouseYValue.ToString() + " %";
            }
            else if(byCtlMod == (byte)ControlMode.ControlMode_Curr)   //current mode at present
            {
                if (dbMouseX >= 50 && dbMouseX <= 435)
                {
                    dbMouseX = (dbMouseX - 50) / 383 * 100;          //50 -~ 435
                    wMouseXValue = (ushort)dbMouseX;
                    if (dbMouseY < 35) dbMouseY = 35;
                    if (dbMouseY > 193) dbMouseY = 193;
                    dbMouseY = (1 - (dbMouseY - 35) / 158) * fMaxCur;
                    dbCurVValue = Math.Round(ConvertToCurveY(wMouseXValue, dbMouseY), 3);
                    strLabelRpm = "CUR: " + dbCurVValue.ToString("0.000");
                }
                else
                {
                    wMouseXValue = 0;
                    wMouseYValue = 0;

                    if (byCtlMod == (byte)ControlMode.ControlMode_Curr)
                    {
                        strLabelRpm = "CUR: " + wMouseYValue.ToString();
                    }
                }

                if (bySpdCtrlMd == (byte)SpdCtrlMode.ClkSpdCtrlMode)
                {
                    strLabelPwm = "CLOCK: " + wMouseXValue.ToString();
                }
                else
                {
                    strLabelPwm = "PWM: " + wMouseXValue.ToString() + " %";
                }
            }
            else if (byCtlMod == (byte)ControlMode.ControlMode_Power)
            {
                if (dbMouseX >= 50 && dbMouseX <= 435)
                {
                    dbMouseX = (dbMouseX - 50) / 383 * 100;          //50 -~ 435
                    wMouseXValue = (ushort)dbMouseX;
                    if (dbMouseY < 35) dbMouseY = 35;
                    if (dbMouseY > 193) dbMouseY = 193;
                    dbMouseY = (1 - (dbMouseY - 35) / 158) * fMaxPwr;
                    dbCurVValue = Math.Round(ConvertToCurveY(wMouseXValue, dbMouseY), 3);
                }
                else
                {
                    wMouseXValue = 0;
                    dbCurVValue = 0;
                }

                if (bySpdCtrlMd == (byte)SpdCtrlMode.ClkSpdCtrlMode)
                {
                    strLabelPwm = "CLOCK: " + wMouseXValue.ToString();
                }
                else
                {
                    strLabelPwm = "PWM: " + wMouseXValue.ToString() + " %";
                }

                strLabelRpm = "POWER: " + dbCurVValue.ToString("0.000") + " W";
            }
            else
            {
                if (dbMouseX >= 50 && dbMouseX <= 435)
                {
                    dbMouseX = (dbMouseX - 50) / 383 * 100;          //50 -~ 435
                    wMouseXValue = (ushort)dbMouseX;
                    if (dbMouseY < 35) dbMouseY = 35;
                    if (dbMouseY > 193) dbMouseY = 193;
                    dbMouseY = (1 - (dbMouseY - 35) / 158) * dwMaxSpd;
                    wMouseYValue = (ushort)Math.Round(ConvertToCurveY(wMouseXValue, dbMouseY), 0);
                }
                else
                {
                    wMouseXValue = 0;
                    wMouseYValue = 0;
                }

                if (bySpdCtrlMd == (byte)SpdCtrlMode.ClkSpdCtrlMode)
                {
                    strLabelPwm = "CLOCK: " + wMouseXValue.ToString();
                }
                else
                {
                    strLabelPwm = "PWM: " + wMouseXValue.ToString() + " %";
                }

                strLabelRpm = "RPM: " + wMouseYValue.ToString();
            }

            labelPWM.Content = strLabelPwm;
            labelRPM.Content = strLabelRpm;
        }

        private double ConvertToCurveY(double dbMouseX, double dbMouseY)
        {
            double dbReturnValue = 0;
            int index = 0;

            float[] tempTablCurveXList = new float[m_fTableCurveXList.Count];
            float[] tempTablCurveYList = new float[m_fTableCurveYList.Count];

            m_fTableCurveXList.CopyTo(tempTablCurveXList, 0);
            m_fTableCurveYList.CopyTo(tempTablCurveYList, 0);

            for (index = 0; index < tempTablCurveXList.Length - 1; index++)
            {
                if ((float)dbMouseX == tempTablCurveXList[index])
                {
                    dbReturnValue = tempTablCurveYList[index];
                    break;
                }

                if ((float)dbMouseX == tempTablCurveXList[index + 1])
                {
                    dbReturnValue = tempTablCurveYList[index + 1];
                    break;
                }

                if ((float)dbMouseX > tempTablCurveXList[index + 1])
                {
                    continue;
                }
                dbReturnValue = PointYAtOneLine(new Point(tempTablCurveXList[index], tempTablCurveYList[index]), 
                    new Point(tempTablCurveXList[index + 1], tempTablCurveYList[index + 1]), dbMouseX);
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

        Canvas m_ctrlModeCurveCvs; // 控制模式曲线画布, 重绘时替换

        // 绘制当前控制模式的目标曲线, 坐标与gridCLCurve_MouseMove一致, 并填写ConvertToCurveY的查表
        private int HandleCtrlModeCurveShow()
        {
            if (m_sMotorParamCfg == null || gridCLCurve == null)
                return 0;

            byte byCtlMod = m_sMotorParamCfg.m_sStartCfg.byControlMode;
            byte byPwmOffDis = m_sMotorParamCfg.m_sOhterCfg.byPwmOffDis;
            byte byPwmRevEn = m_sMotorParamCfg.m_sOhterCfg.byPwmRevEn;
            // byCurveEnSpd(升降速曲线)不改变目标曲线

            float fXOn0 = m_sMotorParamCfg.m_sTargetSpdCurve.byXON0 * 25f / 32;
            float fXOn = m_sMotorParamCfg.m_sTargetSpdCurve.byX_ON * 50f / 64;
            float fXEnd = (m_sMotorParamCfg.m_sTargetSpdCurve.byPwmX98En == 1) ? 98 : 100;
            float fYMin = 0;
            float fFullScale = 100;
            string strYUnit = "%";

            // 曲线顶点: X为PWM %, Y为显示单位, X升序
            List<Point> lstVertex = new List<Point>();
            if (byCtlMod == (byte)ControlMode.ControlMode_OutDuty)
            {
                float fYOn = m_sMotorParamCfg.m_sTargetSpdCurve.byY_ON * 100f / 127;
                float[] fYQuarterArr = new float[3];
                fYQuarterArr[0] = m_sMotorParamCfg.m_sTargetSpdCurve.byY_25 * 100f / 127;
                fYQuarterArr[1] = m_sMotorParamCfg.m_sTargetSpdCurve.byY_50 * 100f / 127;
                fYQuarterArr[2] = m_sMotorParamCfg.m_sTargetSpdCurve.byY_75 * 100f / 127;
                float fYMax = 100 - 1.5f * m_sMotorParamCfg.m_sTargetSpdCurve.byYMaxSel;

                // XON以下输出0
                if (fXOn > 0)
                {
                    lstVertex.Add(new Point(0, 0));
                    lstVertex.Add(new Point(fXOn, 0));
                }
                lstVertex.Add(new Point(fXOn, fYOn));
                for (int i = 0; i < fYQuarterArr.Length; i++)
                {
                    // XON之前的点不用
                    if ((i + 1) * 25 > fXOn)
                        lstVertex.Add(new Point((i + 1) * 25, fYQuarterArr[i]));
                }
                lstVertex.Add(new Point(fXEnd, fYMax));
                lstVertex.Add(new Point(100, fYMax));
            }
            else
            {
                if (byCtlMod == (byte)ControlMode.ControlMode_Curr)
                {
                    fYMin = m_sMotorParamCfg.m_sTargetSpdCurve.fMinCurrent;
                    fFullScale = m_sMotorParamCfg.m_sTargetSpdCurve.fMaxCurrent;
                    strYUnit = "A";
                }
                else if (byCtlMod == (byte)ControlMode.ControlMode_Power)
                {
                    fYMin = m_sMotorParamCfg.m_sTargetSpdCurve.fMinPower;
                    fFullScale = m_sMotorParamCfg.m_sTargetSpdCurve.fMaxPower;
                    strYUnit = "W";
                }
                else
                {
                    fYMin = m_sMotorParamCfg.m_sTargetSpdCurve.dwMinSpeed;
                    fFullScale = m_sMotorParamCfg.m_sTargetSpdCurve.dwMaxSpeed;
                    strYUnit = "rpm";
                }

                // 强制占空比输出低使能时, XON0以下输出0; 禁能时输出Min
                if (byPwmOffDis == 0 && fXOn0 > 0)
                {
                    lstVertex.Add(new Point(0, 0));
                    lstVertex.Add(new Point(fXOn0, 0));
                }
                else
                {
                    lstVertex.Add(new Point(0, fYMin));
                }
                lstVertex.Add(new Point(fXOn0, fYMin));
                lstVertex.Add(new Point(Math.Max(fXOn, fXOn0), fYMin));
                lstVertex.Add(new Point(fXEnd, fFullScale));
                lstVertex.Add(new Point(100, fFullScale));
            }

            // PWM反向: 占空比x按100-x处理
            if (byPwmRevEn == 1)
            {
                lstVertex.Reverse();
                for (int i = 0; i < lstVertex.Count; i++)
                {
                    lstVertex[i] = new Point(100 - lstVertex[i].X, lstVertex[i].Y);
                }
            }

            if (!(fFullScale > 0))
                fFullScale = 1; // 避免除0

            // 与gridCLCurve_MouseMove相同的坐标: X 0-100% 对应 dbLeft-433, Y 0-满量程 对应 193-35
            double dbLeft = (byCtlMod == (byte)ControlMode.ControlMode_OutDuty) ? 55 : 50;
            double dbWidth = 433 - dbLeft;

            m_fTableCurveXList.Clear();
            m_fTableCurveYList.Clear();
            PointCollection pcPixel = new PointCollection();
            for (int i = 0; i < lstVertex.Count; i++)
            {
                // 重合点只取一次
                if (i > 0 && lstVertex[i] == lstVertex[i - 1])
                    continue;

                m_fTableCurveXList.Add((float)lstVertex[i].X);
                m_fTableCurveYList.Add((float)lstVertex[i].Y);

                double dbRatio = Math.Min(Math.Max(lstVertex[i].Y / fFullScale, 0), 1);
                if (double.IsNaN(dbRatio))
                    dbRatio = 0;
                pcPixel.Add(new Point(dbLeft + lstVertex[i].X * dbWidth / 100, 193 - dbRatio * 158));
            }

            // 替换上次的曲线, 保留labelPWM和labelRPM
            if (m_ctrlModeCurveCvs != null)
                gridCLCurve.Children.Remove(m_ctrlModeCurveCvs);

            Canvas cvsCurve = new Canvas();
            cvsCurve.Width = 460;
            cvsCurve.Height = 225;
            cvsCurve.HorizontalAlignment = HorizontalAlignment.Left;
            cvsCurve.VerticalAlignment = VerticalAlignment.Top;
            cvsCurve.Background = Brushes.Transparent; // 整个区域响应鼠标

            // 虚线网格和刻度, 每25%
            for (int i = 0; i <= 4; i++)
            {
                double dbX = dbLeft + dbWidth * i / 4;
                double dbY = 193 - 158.0 * i / 4;
                if (i != 0)
                {
                    cvsCurve.Children.Add(CreateCurveLine(dbX, 35, dbX, 193, Brushes.LightGray, true));
                    cvsCurve.Children.Add(CreateCurveLine(dbLeft, dbY, 433, dbY, Brushes.LightGray, true));
                }
                AddCurveText(cvsCurve, (25 * i).ToString() + "%", dbX - 20, 195, 40, TextAlignment.Center);
                AddCurveText(cvsCurve, (fFullScale * i / 4).ToString("0.##"), 0, dbY - 8, dbLeft - 4, TextAlignment.Right);
            }
            AddCurveText(cvsCurve, strYUnit, 0, 8, dbLeft - 4, TextAlignment.Right);

            // 坐标轴
            cvsCurve.Children.Add(CreateCurveLine(dbLeft, 193, 433, 193, Brushes.Black, false));
            cvsCurve.Children.Add(CreateCurveLine(dbLeft, 35, dbLeft, 193, Brushes.Black, false));

            // 曲线
            Polyline plCurve = new Polyline();
            plCurve.Points = pcPixel;
            plCurve.Stroke = Brushes.Blue;
            plCurve.StrokeThickness = 1.5;
            cvsCurve.Children.Add(plCurve);

            gridCLCurve.Children.Insert(0, cvsCurve);
            m_ctrlModeCurveCvs = cvsCurve;

            return 0;
        }

        private Line CreateCurveLine(double dbX1, double dbY1, double dbX2, double dbY2, Brush brush, bool bDash)
        {
            Line line = new Line();
            line.X1 = dbX1;
            line.Y1 = dbY1;
            line.X2 = dbX2;
            line.Y2 = dbY2;
            line.Stroke = brush;
            line.StrokeThickness = 1;
            if (bDash)
                line.StrokeDashArray = new DoubleCollection() { 4, 2 };
            return line;
        }

        private void AddCurveText(Canvas cvs, string strText, double dbLeft, double dbTop, double dbWidth, TextAlignment eAlign)
        {
            TextBlock txtBlk = new TextBlock();
            txtBlk.Text = strText;
            txtBlk.FontSize = 10;
            txtBlk.Width = dbWidth;
            txtBlk.TextAlignment = eAlign;
            Canvas.SetLeft(txtBlk, dbLeft);
            Canvas.SetTop(txtBlk, dbTop);
            cvs.Children.Add(txtBlk);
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

            if (byContrlMode == (byte)ControlMode.ControlMode_OutDuty)
            {
                //nothing
            }
            else if (byContrlMode == (byte)ControlMode.ControlMode_Curr)
            {
                float fCurrent = 0;
                try
                {
                    fCurrent = float.Parse(speedText);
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
                    m_sMotorParamCfg.m_sTargetSpdCurve.fMinCurrent = fCurrent;
                }
            }
            else if (byContrlMode == (byte)ControlMode.ControlMode_Speed)
            {
                UInt32 dwSpeed = 0;
                try
                {
                    dwSpeed = UInt32.Parse(speedText);
                    if (dwSpeed > dwMotorSpeedBase || dwSpeed < 0)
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
                    m_sMotorParamCfg.m_sTargetSpdCurve.dwMinSpeed = dwSpeed;
                }
            }
            else
            {
                float maxPowerBase = 100;

                float fPower = 0;
                try
                {
                    fPower = float.Parse(speedText);
                    maxPowerBase = 100;
                    if (fPower > maxPowerBase || fPower < 0.0f)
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
                    m_sMotorParamCfg.m_sTargetSpdCurve.fMinPower = fPower;
                }
            }

            return nResult;
        }

        private int CheckSpeedMinValidation()
        {
            return 0;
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

            if (byContrlMode == (byte)ControlMode.ControlMode_OutDuty)
            {
                //nothing
            }
            else if (byContrlMode == (byte)ControlMode.ControlMode_Curr)
            {
                float fCurrent = 0;
                try
                {
                    fCurrent = float.Parse(speedText);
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
                    m_sMotorParamCfg.m_sTargetSpdCurve.fMaxCurrent = fCurrent;
                }
            }
            else if (byContrlMode == (byte)ControlMode.ControlMode_Speed)
            {
                UInt32 dwSpeed = 0;
                try
                {
                    dwSpeed = UInt32.Parse(speedText);
                    if (dwSpeed > dwMotorSpeedBase || dwSpeed < 0)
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
                    m_sMotorParamCfg.m_sTargetSpdCurve.dwMaxSpeed = dwSpeed;
                }
            }
            else
            {
                float maxPowerBase = 300;

                float fPower = 0;
                try
                {
                    fPower = float.Parse(speedText);
                    maxPowerBase = 300;
                    if (fPower > maxPowerBase || fPower < 0.0f)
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
                    m_sMotorParamCfg.m_sTargetSpdCurve.fMaxPower = fPower;
                }
            }

            return nResult;
        }

        private int CheckSpeedMaxValidation()
        {
            return 0;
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
                this.RestoreReadThread();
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
                if (this.m_byCommunicationStatus == (byte)DllDebuggerAPI.COMMUNICATION_STATUS.COMM_FAIL)     //connection failed.
                {
                    if (index == 1)
                    {
                        ret = this.ScanI2CAddrDevID();
                        if (ret != 0)
                        {
                            this.RestoreReadThread();
                            this.ReEnumDevSN();
                            if (m_isCmdOpera == false)
                            {
                                MessageBox.Show("usb communication fail at read register.", "RR Scan");
                            }
                            return ret;
                        }

                        if (this.m_byCommunicationStatus == (byte)DllDebuggerAPI.COMMUNICATION_STATUS.COMM_FAIL)   //connection failed.
                        {
                            this.RestoreReadThread();
                            return 1;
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

            ProgressBar pgbRead = (ProgressBar)this.statusBar1.Items.GetItemAt(6);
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
                this.RestoreReadThread();
                return ret;   
            }
         
            ret = DllDebuggerAPI.DLL_GPLB32CmdPassThrough(0, ref sPreCcfgReg);
            if (ret != 0)
            {
                this.RestoreReadThread();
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
                string strSinglePeriodFormat = spSingleTime.ToString(@"hh\:mm\:ss\.ff");
                TextBlock tbTitle = (TextBlock)this.statusBar1.Items.GetItemAt(3);
                tbTitle.Text = strSinglePeriodFormat;

                this.statusBar1.Items.Refresh();
                ProgressBar pgbReadComplete = (ProgressBar)this.statusBar1.Items.GetItemAt(6);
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
            string strDqKp = textBox_DQKp.Text;
            int ret = 0;
            float fTmp;
            try
            {
                fTmp = float.Parse(strDqKp);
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
