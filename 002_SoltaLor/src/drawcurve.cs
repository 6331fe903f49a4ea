/*
 * Draws a line chart on a WPF element. Each render first flips the drawing so the origin is at the
 * bottom-left and y grows upward. It then draws two arrowed axes with unit captions. Next it maps
 * the point list into pixels and joins consecutive points with solid segments, drawing dashed
 * guide lines from each segment end to both axes and printing its raw X and Y values beside the
 * axes. Pens, ranges, paddings and captions are plain fields that OnRender reads, so a change
 * takes effect on the next render pass.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
namespace RenvaZo
{
    class DrawCurve : FrameworkElement
    {
        /// <summary>
        /// Pen for the curve segments; SetSolidPen replaces it.
        /// </summary>
        Pen m_Pen = new Pen(Brushes.Black, 1.0);
        /// <summary>
        /// Pen for the guide lines; DrawCurve1 sets its dash pattern on every render, so a pen
        /// passed to SetDashPen is dashed as well.
        /// </summary>
        Pen m_DashPen = new Pen(Brushes.Gray, 1.0);
        Pen m_AxisPen = new Pen(Brushes.Black, 1.0);
        /// <summary>
        /// X_AXIS and Y_AXIS are selector values passed to DrawText2 to choose how a label is
        /// aligned to its anchor point.
        /// </summary>
        private const Int32 X_AXIS = 1;
        /// <summary>
        /// Tips of the x and y axes, recomputed on each render from RenderSize and Padding.
        /// </summary>
        Point m_PXMax;
        Point m_PYMax;
        private const Int32 Y_AXIS = 2;
        /// <summary>
        /// Chart origin in the flipped frame; it stays (0,0), and every point, guide line and label
        /// is placed relative to it.
        /// </summary>
        Point m_PO = new Point(0, 0);
        /// <summary>
        /// DrawCurve1 reads its Right and Top sides, which pull the axis tips in from the control
        /// edges.
        /// </summary>
        Thickness m_Padding = new Thickness(0);
        /// <summary>
        /// Its Right side is the gap between a y-axis value label and the y axis.
        /// </summary>
        Thickness m_TextPadding = new Thickness(2);
        Brush m_TextColor = Brushes.Black;

        #region 成员属性
        public Thickness Padding
        {
            set
            {
                m_Padding = value;
            }
            get
            {
                return m_Padding;
            }
        }
        public Thickness TextPadding
        {
            set
            {
                m_TextPadding = value;
            }
            get
            {
                return m_TextPadding;
            }
        } 
        private PointCollection m_Points;   //存储x轴，y轴对应点
        /// <summary>
        /// Data points in data units, drawn in list order; null skips the curve but still draws the
        /// axes, and fewer than two points draw no segment or label.
        /// </summary>
        public PointCollection Points
        {
            set
            {
                m_Points = value;
            }
            get
            {
                return m_Points;
            }
        }
        private FlowDirection m_TextFlowDirection = FlowDirection.LeftToRight;
        private int m_FontSize = 12;

        public int FontSize
        {
            set { m_FontSize = value; }
            get { return m_FontSize; }
        }

   
        private double m_XMax = 100.0;       //实际x轴最大值
        public double XMax
        {
            set
            {
                m_XMax = value;
            }
            get
            {
                return m_XMax;
            }
        }

        private double m_XMin = 0.0;   //实际x轴最小值
        /// <summary>
        /// XMin maps to the origin's X, and the X range sets the horizontal scale.
        /// </summary>
        public double XMin
        {
            set
            {
                m_XMin = value;
            }
            get
            {
                return m_XMin;
            }
        }

        private double m_YMax = 100.0;   //实际y轴最大值
        public double YMax
        {
            set
            {
                m_YMax = value;
            }
            get
            {
                return m_YMax;
            }
        }

        private double m_YMin = 0.0;   //实际y轴最小值
        /// <summary>
        /// The sign of YMin chooses which vertical mapping DrawCurve1 uses.
        /// </summary>
        public double YMin
        {
            set
            {
                m_YMin = value;
            }
            get
            {
                return m_YMin;
            }
        }
        
        /// <summary>
        /// These hold pixels per data unit, recomputed by DrawCurve1 from RenderSize and the axis
        /// ranges.
        /// </summary>
        private double m_XScale = 1.0;   //控件实际宽度渲染宽度之比
        private double m_YScale = 1.0;    //控件实际高度渲染高度之比

        private string m_XUnitStr = "";
        private string m_YUnitStr = "";
        /// <summary>
        /// Caption drawn near the x-axis tip, like YUnitStr near the y-axis tip, without centring.
        /// </summary>
        public string XUnitStr
        {
            set
            {
                m_XUnitStr = value;
            }
            get
            {
                return m_XUnitStr;
            }
        }

        public string YUnitStr
        {
            set
            {
                m_YUnitStr = value;
            }
            get
            {
                return m_YUnitStr;
            }
        }

        public FlowDirection TextFlowDirection
        {
            set
            {
                m_TextFlowDirection = value;
            }
            get
            {
                return m_TextFlowDirection;
            }
        }
        #endregion;

        #region 成员方法

        public void SetSolidPen(System.Windows.Media.Brush brush, double thickness)
        {
            m_Pen = new Pen(brush, thickness);
        }

        public void SetDashPen(System.Windows.Media.Brush brush, double thickness)
        {
            m_DashPen = new Pen(brush, thickness);
        }

        public void SetAxisPen(System.Windows.Media.Brush brush, double thickness)
        {
            m_AxisPen = new Pen(brush, thickness);
        }
    
        /// <summary>
        /// Keeps only the brush, which becomes the label foreground; thickness has no effect.
        /// </summary>
        public void SetTextPen(System.Windows.Media.Brush brush, double thickness)
        {
            m_TextColor = brush;
        }


        #endregion;
        
        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            DrawCurve1(drawingContext);
        }

        protected void DrawCurve1(DrawingContext drawingContext)
        {
            DrawingContext dc = drawingContext;

            // These two pushes move the origin to the bottom-left and flip y, so all later
            // coordinates grow upward; they stay pushed for the rest of the render.
            dc.PushTransform(
                                new TranslateTransform(0, RenderSize.Height) 
                            ); 
            dc.PushTransform(
                                new ScaleTransform(1, -1)
                            ); 
            
            // The x axis runs along the bottom edge to Width minus Padding.Right, and the y axis
            // runs up the left edge to Height minus Padding.Top.
            m_PXMax.X = RenderSize.Width - m_Padding.Right;
            m_PXMax.Y = m_PO.Y;

            m_PYMax.X = m_PO.X;
            m_PYMax.Y = RenderSize.Height - m_Padding.Top;

            DrawXYAxis(dc);

            //从这里实现我们的特定功能，根据输入的点集合画曲线
            PointCollection ptArray = m_Points;
            // Axes are already drawn, so a null list still shows an empty chart.
            if (ptArray == null)
            {
                return;
            }
            // WPF measures dash lengths in pen widths: dashes of 3, gaps of 6, pattern offset 2.
            m_DashPen.DashStyle = new DashStyle(new List<double>(){3, 6}, 2);
            // Example: a width of 500 and an X range of 0–100 give 450/100 = 4.5 px per unit, so
            // XMax lands at 90% of the width.
            m_XScale = Math.Abs(RenderSize.Width * 0.9 / (m_XMax - m_XMin));
            // The +1 widens the Y range by one unit: a height of 300 and a Y range of 0–100 give
            // 270/101 ≈ 2.67 px per unit.
            m_YScale = Math.Abs(RenderSize.Height * 0.9 / (m_YMax - m_YMin + 1));

            //获取偏置
            double offset = 0.0;
            // With all data above zero, the baseline drops to 30% of the range below YMin and the
            // scale shrinks by 0.8. Example: YMin 50 and YMax 100 give offset 50 − 51×0.3 = 34.7,
            // so y=50 is drawn 15.3 units up and y=100 is drawn 65.3 units up, times the reduced
            // scale.
            if (m_YMin > 0.0)
            {
                offset = m_YMin - ((m_YMax - m_YMin + 1) * 0.3);
                m_YScale *= 0.8;
            }
            for (int i = 0; i < ptArray.Count; i++)
            {
                // Each pass draws the segment from i to i+1, so the last index only ends a
                // segment.
                if (i >= ptArray.Count - 1)    //最后一个点没有后续点
                {
                    break;
                }
                Point pt0, pt1;
                // YMin equal to 0 also takes this branch, with offset 0, so y maps directly.
                if (m_YMin >= 0.0)
                {
                    pt0 = new Point((ptArray[i].X - m_XMin) * m_XScale, (ptArray[i].Y - offset) * m_YScale);

                    pt1 = new Point((ptArray[i + 1].X - m_XMin) * m_XScale, (ptArray[i + 1].Y - offset) * m_YScale);
                }
                else
                {
                    // For negative YMin the expression equals (y − YMin + 1)×scale, so YMin sits
                    // one unit above the axis: with YMin −10, y = −10 is drawn at 1×scale and y =
                    // 0 at 11×scale.
                    pt0 = new Point((ptArray[i].X - m_XMin) * m_XScale, (ptArray[i].Y) * m_YScale + Math.Abs(m_YMin * m_YScale) + m_YScale);
                    pt1 = new Point((ptArray[i + 1].X - m_XMin) * m_XScale, (ptArray[i + 1].Y) * m_YScale + Math.Abs(m_YMin * m_YScale) + m_YScale);
                }

                DrawLine2(dc, pt0, pt1, true);   //绘制这条线

                // Only the first segment labels its start point; every later start is the previous
                // segment's end and is already labelled.
                if (i == 0)
                {
                    //先绘制起始点
                    if (pt0.X != 0 || pt0.Y != 0)    //防止两个0刷在一起
                    {
                        DrawText2(dc, ptArray[i].X.ToString(), new Point(pt0.X, m_PO.Y), true, X_AXIS);  //绘制文字
                    }
                    DrawText2(dc, ptArray[i].Y.ToString(), new Point(m_PO.X, pt0.Y), true, Y_AXIS);
                }

               

                //在绘制后续点
                DrawText2(dc, ptArray[i + 1].X.ToString(), new Point(pt1.X, m_PO.Y), true, X_AXIS);  //绘制文字
                DrawText2(dc, ptArray[i + 1].Y.ToString(), new Point(m_PO.X, pt1.Y), true, Y_AXIS);
               
            }
        }

        /// <summary>
        /// Draws each axis from m_PO to its tip plus two short arrowhead strokes, then the unit
        /// captions; it needs DrawCurve1 to have set the tips and the flipped frame first.
        /// </summary>
        private void DrawXYAxis(DrawingContext drawingContext)
        {
            DrawingContext dc = drawingContext;
            dc.DrawLine(m_AxisPen, m_PO, m_PXMax);
            dc.DrawLine(m_AxisPen, new Point(m_PXMax.X - 5, m_PXMax.Y - 3), m_PXMax);
            dc.DrawLine(m_AxisPen, new Point(m_PXMax.X - 5, m_PXMax.Y + 3), m_PXMax);

            dc.DrawLine(m_AxisPen, m_PO, m_PYMax);
            dc.DrawLine(m_AxisPen, new Point(m_PYMax.X - 3, m_PYMax.Y - 5), m_PYMax);
            dc.DrawLine(m_AxisPen, new Point(m_PYMax.X + 3, m_PYMax.Y - 5), m_PYMax);

           
            // Positions are in the y-up frame: the x caption sits 20 px above the x axis and 15 px
            // left of its tip, and the y caption sits 5 px right of the y tip.
            DrawText2(dc, m_XUnitStr, new Point(m_PXMax.X - 15, m_PXMax.Y + 20), false, X_AXIS);
            DrawText2(dc, m_YUnitStr, new Point(m_PYMax.X + 5, m_PYMax.Y), false, Y_AXIS);
        }

        private void DrawLine2(DrawingContext drawingContext, Point point0, Point point1, bool bDrawDashes)
        {
            DrawingContext dc = drawingContext;

            dc.DrawLine(m_Pen, point0, point1);

            // Guides from point0 are drawn for every segment, so shared points are drawn twice,
            // while point1's guides are skipped where they would coincide with point0's.
            if (bDrawDashes)
            {
                if (point0.Y != m_PO.Y)     //如果当前点不是原点则绘制虚线
                {
                    dc.DrawLine(m_DashPen, new Point(m_PO.X, point0.Y), point0);
                }
                if (point0.X != m_PO.X)     //如果当前点不是原点则绘制虚线
                {
                    dc.DrawLine(m_DashPen, new Point(point0.X, m_PO.Y), point0);
                }

                if (point0.Y != point1.Y && point1.Y != m_PO.Y)     //如果点0和1高度不一样且后续点也不是原点(防止自覆盖)则绘制虚线
                {
                    dc.DrawLine(m_DashPen, new Point(m_PO.X, point1.Y), point1);
                }

                if (point0.X != point1.X && point1.X != m_PO.X)     //如果点0和1的X轴不一样且后续点也不是原点(防止自覆盖)则绘制虚线
                {
                    dc.DrawLine(m_DashPen, new Point(point1.X, m_PO.Y), point1);
                }
            }
        }

        /// <summary>
        /// Takes a point in the y-up frame and draws upright text there. With bOffsetPointXY set,
        /// X_AXIS labels are centred horizontally on the point, while Y_AXIS labels end
        /// TextPadding.Right left of it and are centred vertically. Any other selector leaves the
        /// point unchanged.
        /// </summary>
        private void DrawText2(DrawingContext drawingContext, string text, Point point, bool bOffsetPointXY, byte byDrawOnXOrYAxis)
        {
            DrawingContext dc = drawingContext;
            FormattedText formattedText = new FormattedText(text, System.Globalization.CultureInfo.CurrentCulture,
                                                            m_TextFlowDirection, new Typeface("Verdana"), m_FontSize, m_TextColor);

            dc.PushTransform(new ScaleTransform(1, -1));    //恢复文字正常显示

            //将文字中心移到线条端点
            if (bOffsetPointXY)
            {
                if (byDrawOnXOrYAxis == X_AXIS)
                {
                    point.X = point.X - formattedText.Width * 0.5;
                }
                else if (byDrawOnXOrYAxis == Y_AXIS)
                {
                    point.X = point.X - formattedText.Width - m_TextPadding.Right;
                    // Adding half the height before Y is negated puts the text's top half a line
                    // above the point, which centres it vertically.
                    point.Y = point.Y + formattedText.Height * 0.5;
                }
            }

            point = new Point(point.X, -point.Y);   //恢复文字显示正常位置

            dc.DrawText(formattedText, point);

            // Pushing a second flip cancels the first, so the caller keeps drawing in the y-up
            // frame; each call adds two transforms to the stack.
            dc.PushTransform(new ScaleTransform(1, -1));
        }

        /// <summary>
        /// Uses the same frame handling for prebuilt text, without any alignment.
        /// </summary>
        private void DrawText2(DrawingContext drawingContext, FormattedText formattedText, Point point)
        {
            DrawingContext dc = drawingContext;

            dc.PushTransform(new ScaleTransform(1, -1));    //恢复文字正常显示

            point = new Point(point.X, -point.Y);   //恢复文字显示正常位置

            dc.DrawText(formattedText, point);

            dc.PushTransform(new ScaleTransform(1, -1));
        }

    }
}
