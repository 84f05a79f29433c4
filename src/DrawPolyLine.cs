/*
 * Draws a square line chart at a fixed size. GetDataRange works out the lower bound and span of
 * each axis from DataSource. GetCurvePoints and OnRender both call it, so the tick labels and the
 * curve always share one mapping. OnRender paints in this order: a transparent background, the
 * grid with tick values, the axes, the unit texts, and the curve last, so the curve lies on top.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media;

namespace IxbeZo
{
    /// <summary>
    /// Draws a polyline through DataSource (data units) with its axes, a dashed grid and the unit
    /// text. The size is fixed, and both axes use the same pixels per unit while the Y data fit in
    /// the X span, so the mouse readout over a sloped segment stays exact.
    /// </summary>
    internal class DrawPolyLine : FrameworkElement
    {
        private const double cst_dLeft = 45;        // 左边距(Y轴刻度)
        private const double cst_dTop = 40;         // 上边距(位置文字和Y单位)
        private const double cst_dPlotWidth = 250;  // 绘图区宽
        private const double cst_dPlotHeight = 250; // 绘图区高
        private const double cst_dRight = 25;       // 右边距(X单位)
        private const double cst_dBottom = 30;      // 下边距(X轴刻度)
        private const int cst_i32GridCnt = 4;       // 网格分段数

        /// <summary>
        /// These are plain properties, so setting one does not redraw; new values show at the next
        /// render, for example after InvalidateVisual. A null DataSource draws no curve, and both
        /// axes then run from 0 to 1.
        /// </summary>
        public PointCollection DataSource { get; set; }
        public string XUnit { get; set; }
        public string YUnit { get; set; }
        public Pen PolyPen { get; set; }
        public Pen DashPen { get; set; }
        public Pen AxisPen { get; set; }
        public Brush TextColor { get; set; }

        public DrawPolyLine()
        {
            // Width is 45+250+25 = 320 and Height is 40+250+30 = 320; the plot area is the square
            // from (45, 40) to (295, 290).
            Width = cst_dLeft + cst_dPlotWidth + cst_dRight;
            Height = cst_dTop + cst_dPlotHeight + cst_dBottom;
            HorizontalAlignment = HorizontalAlignment.Left;
            VerticalAlignment = VerticalAlignment.Top;
        }

        // 数据点对应的像素点, 顺序与DataSource一致
        public PointCollection GetCurvePoints()
        {
            PointCollection pcPixel = new PointCollection();
            if (DataSource == null)
                return pcPixel;

            double dbXMin, dbXSpan, dbYMin, dbYSpan;
            GetDataRange(out dbXMin, out dbXSpan, out dbYMin, out dbYSpan);

            foreach (Point ptData in DataSource)
            {
                // Example: points (0,0) and (10,4) give dbXSpan 10 and dbYSpan 10, so (10,4) maps
                // to X 45+250 = 295 and Y 40+250-100 = 190. Y is subtracted because screen Y grows
                // downward.
                double dbX = cst_dLeft + (ptData.X - dbXMin) / dbXSpan * cst_dPlotWidth;
                double dbY = cst_dTop + cst_dPlotHeight - (ptData.Y - dbYMin) / dbYSpan * cst_dPlotHeight;
                pcPixel.Add(new Point(dbX, dbY));
            }

            return pcPixel;
        }

        // 坐标范围: X从min(0,最小X)到最大X, Y与X同跨度, Y数据超出时才加大
        private void GetDataRange(out double dbXMin, out double dbXSpan, out double dbYMin, out double dbYSpan)
        {
            // Starting the bounds at 0 keeps the origin in range: X values from 2 to 10 still give
            // dbXMin 0 and dbXSpan 10.
            double dbXMax = 0, dbYMax = 0;
            dbXMin = 0;
            dbYMin = 0;

            if (DataSource != null)
            {
                foreach (Point ptData in DataSource)
                {
                    dbXMin = Math.Min(dbXMin, ptData.X);
                    dbXMax = Math.Max(dbXMax, ptData.X);
                    dbYMin = Math.Min(dbYMin, ptData.Y);
                    dbYMax = Math.Max(dbYMax, ptData.Y);
                }
            }

            dbXSpan = dbXMax - dbXMin;
            // An empty DataSource, or points all at X 0, give a span of 0; using 1 keeps the
            // divisions finite.
            if (dbXSpan <= 0)
                dbXSpan = 1; // 避免除0
            // Example: X from 0 to 10 with Y from 0 to 40 gives dbYSpan 40, so Y gets 6.25 pixels
            // per unit against 25 on X.
            dbYSpan = Math.Max(dbXSpan, dbYMax - dbYMin);
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            // 透明背景, 使整个区域都能响应鼠标
            drawingContext.DrawRectangle(Brushes.Transparent, null, new Rect(0, 0, ActualWidth, ActualHeight));

            double dbXMin, dbXSpan, dbYMin, dbYSpan;
            GetDataRange(out dbXMin, out dbXSpan, out dbYMin, out dbYSpan);

            double dbLeft = cst_dLeft;
            double dbRight = cst_dLeft + cst_dPlotWidth;
            double dbTop = cst_dTop;
            double dbBottom = cst_dTop + cst_dPlotHeight;
            double dbPixelsPerDip = VisualTreeHelper.GetDpi(this).PixelsPerDip;

            // 虚线网格
            Pen dashPen = null;
            if (DashPen != null)
            {
                // The clone takes the dash style without changing the caller's pen; a frozen pen
                // would throw on that change.
                dashPen = DashPen.Clone();
                dashPen.DashStyle = DashStyles.Dash;
            }
            // i runs from 0 to 4, giving ticks 0, 62.5, 125, 187.5 and 250 px from the axes; i = 0
            // draws no grid line because the axes lie there.
            for (int i = 0; i <= cst_i32GridCnt; i++)
            {
                double dbX = dbLeft + cst_dPlotWidth * i / cst_i32GridCnt;
                double dbY = dbBottom - cst_dPlotHeight * i / cst_i32GridCnt;
                if (i != 0)
                {
                    drawingContext.DrawLine(dashPen, new Point(dbX, dbTop), new Point(dbX, dbBottom));
                    drawingContext.DrawLine(dashPen, new Point(dbLeft, dbY), new Point(dbRight, dbY));
                }

                // 刻度值
                FormattedText ftX = CreateText((dbXMin + dbXSpan * i / cst_i32GridCnt).ToString("0.#"), dbPixelsPerDip);
                // Tick values use "0.#": an X span of 10 labels 0, 2.5, 5, 7.5 and 10.
                drawingContext.DrawText(ftX, new Point(dbX - ftX.Width / 2, dbBottom + 2));
                FormattedText ftY = CreateText((dbYMin + dbYSpan * i / cst_i32GridCnt).ToString("0.#"), dbPixelsPerDip);
                drawingContext.DrawText(ftY, new Point(dbLeft - ftY.Width - 3, dbY - ftY.Height / 2));
            }

            // 坐标轴
            drawingContext.DrawLine(AxisPen, new Point(dbLeft, dbBottom), new Point(dbRight, dbBottom));
            drawingContext.DrawLine(AxisPen, new Point(dbLeft, dbTop), new Point(dbLeft, dbBottom));

            // 单位
            FormattedText ftXUnit = CreateText(XUnit, dbPixelsPerDip);
            drawingContext.DrawText(ftXUnit, new Point(dbRight + 10, dbBottom - ftXUnit.Height / 2));
            FormattedText ftYUnit = CreateText(YUnit, dbPixelsPerDip);
            drawingContext.DrawText(ftYUnit, new Point(dbLeft + 4, dbTop - ftYUnit.Height - 2));

            // 曲线
            PointCollection pcPixel = GetCurvePoints();
            // N points give N-1 segments in DataSource order; fewer than two points draw no curve.
            for (int i = 0; i < pcPixel.Count - 1; i++)
            {
                drawingContext.DrawLine(PolyPen, pcPixel[i], pcPixel[i + 1]);
            }
        }

        private FormattedText CreateText(string strText, double dbPixelsPerDip)
        {
            return new FormattedText(strText ?? "", CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                new Typeface("Arial"), 11, TextColor, dbPixelsPerDip);
        }
    }
}
