using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media;

namespace Prod_SyteTro
{
    //We will create our own drawing visual derived from FrameworkElement
    class NormalDrawingElement6831ClsLp : FrameworkElement
    {
        public const UInt16 MAX_BUF_SIZE = 15;
        /// <summary>
        /// The three pens' names do not match their brushes: blackPen paints yellow and draws the
        /// axes and curve, redPen paints black, and whitePen has a null brush, so lines drawn with
        /// it leave no visible stroke.
        /// </summary>
        public Pen blackPen = new Pen(Brushes.Yellow, DrawingConstants.PenThickness);
        public Pen redPen = new Pen(Brushes.Black, DrawingConstants.PenThickness);
        public Pen whitePen = new Pen(null, DrawingConstants.PenThickness);

        public UInt16 wStopVLow = 1000;
        public UInt16 wStopVRange = 2000;
        public UInt16 wStopVLowVRange = 5000;
        public float fStopSminDutyHyster = 10;
        /// <summary>
        /// RPM value that maps to the top edge of the plot; every curve point and RPM label is
        /// scaled by it.
        /// </summary>
        public float fStopVLowVRangeMax = 10000;
        public UInt16 wRunVLow = 0;
        public UInt16 wRunVRange = 0;
        public UInt16 wRunVLowVRange = 0;
        public float fRunSminDutyHyster = 0;
        public float fRunVLowVRangeMax = 0;

        /// <summary>
        /// Duty value that maps to the right end of the plotted x range.
        /// </summary>
        public float fDutyMax = 100;
        /// <summary>
        /// Only the value 1 turns on the minimum, middle and maximum value labels in OnRender.
        /// </summary>
        public byte bySminMode = 1;

        /// <summary>
        /// The duty and RPM tables are paired by index, so entry i of each gives one curve point (x
        /// = duty, y = RPM).
        /// </summary>
        public float[] m_fTableCurveDuty = new float[MAX_BUF_SIZE];
        public float[] m_fTableCurveRPM = new float[MAX_BUF_SIZE];
        /// <summary>
        /// Number of valid table entries. OnRender indexes with m_i32Cnt - 1 and m_i32Cnt / 2 - 1,
        /// so it must be between 2 and 15 or rendering throws IndexOutOfRangeException.
        /// </summary>
        private int m_i32Cnt = MAX_BUF_SIZE;

        /// <summary>
        /// Both values are recomputed on every render, and xLineWidth is then cut by 40, so between
        /// renders it holds the curve's right limit.
        /// </summary>
        public double xLineWidth;
        public double yLineHeight;

        public Point stopPoint1;
        public Point stopPoint2;
        public Point stopPoint3;

        public Point runPoint1;
        public Point runPoint2;
        public Point runPoint3;

        /// <summary>
        /// Zeroes all 15 slots whatever i32Cnt is, then stores the count without checking it.
        /// </summary>
        public void InitEfuseBuffer(int i32Cnt)
        {
            int i;

            for (i = 0; i < MAX_BUF_SIZE; i++)
            {
                m_fTableCurveDuty[i] = 0;
                m_fTableCurveRPM[i] = 0;
            }

            m_i32Cnt = i32Cnt;
        }

        public void strAxis(DrawingContext dct, string strText, Point xTextPnt)
        {
            string str = strText;

            int n = str.Length;
            // The font is created at size 32, but SetFontSize over all n characters renders the
            // text at 12; MaxTextWidth wraps anything wider than 90 px.
            FormattedText formattedText = new FormattedText(str, CultureInfo.GetCultureInfo("en-us"), FlowDirection.LeftToRight, new Typeface("Verdana"), 32, Brushes.LightBlue);
            formattedText.MaxTextWidth = 90;
            formattedText.MaxTextHeight = 80;
            formattedText.SetFontSize(12, 0, n);

            // The point is the top-left corner of the text.
            dct.DrawText(formattedText, xTextPnt);
        }

        //Override this method to lay out our drawing
        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext); //Execute base Code

            double columnWidth = Math.Floor(this.RenderSize.Width / DrawingConstants.Columms);

            //draw paper
            double rowHeight = Math.Floor(this.RenderSize.Height / DrawingConstants.Rows);
            xLineWidth = Math.Floor(this.RenderSize.Width);
            yLineHeight = Math.Floor(this.RenderSize.Height);
            // Raising the x axis 20 px leaves room beneath it for the duty labels.
            yLineHeight -= 20;
            //draw axis
            drawingContext.DrawLine(blackPen, new Point(50, yLineHeight), new Point(xLineWidth, yLineHeight));
            drawingContext.DrawLine(blackPen, new Point(xLineWidth, yLineHeight), new Point(xLineWidth - 5, yLineHeight - 3));
            drawingContext.DrawLine(blackPen, new Point(xLineWidth, yLineHeight), new Point(xLineWidth - 5, yLineHeight + 3));

            drawingContext.DrawLine(blackPen, new Point(50, yLineHeight), new Point(50, 0));
            drawingContext.DrawLine(blackPen, new Point(50, 0), new Point(50 + 3, 5));
            drawingContext.DrawLine(blackPen, new Point(50, 0), new Point(50 - 3, 5));

            //draw out efuse data

            //x=duty  y=rpm
            float xPntF0, yPntF0;
            float xPntF1, yPntF1;
            float xPntF2, yPntF2;

            // The curve ends 40 px short of the arrow tip so the "Duty" label fits to its right.
            xLineWidth -= 40;

            System.Windows.Media.Pen coordinatesPen = new Pen(Brushes.Yellow, 1);
            // Dashes of 3 on and 6 off, in pen-thickness units, starting offset by 2.
            coordinatesPen.DashStyle = new DashStyle(new System.Collections.Generic.List<double>() { 3, 6 }, 2);

            // i takes 0, 2, … 10. Each pass draws segments i→i+1 and i+1→i+2 with dashed
            // projections to both axes, and the pass at 10 stops after 10→11, so only entries 0–11
            // are plotted. For example, with xLineWidth 450 and duty 50 of 100, x = 400·0.5 + 50 =
            // 250; with yLineHeight 380 and RPM 5000 of 10000, y = 380 − 190 = 190.
            for (int i = 0; i < 11; i += 2)
            {
                xPntF0 = (float)((xLineWidth - 50) * (m_fTableCurveDuty[i] / fDutyMax) + 50);
                yPntF0 = (float)(yLineHeight - (yLineHeight * (m_fTableCurveRPM[i] / fStopVLowVRangeMax)));
                xPntF1 = (float)((xLineWidth - 50) * (m_fTableCurveDuty[i + 1] / fDutyMax) + 50);
                yPntF1 = (float)(yLineHeight - (yLineHeight * (m_fTableCurveRPM[i + 1] / fStopVLowVRangeMax)));

                Point Pnt0 = new Point(xPntF0, yPntF0);
                Point Pnt1 = new Point(xPntF1, yPntF1);
                drawingContext.DrawLine(blackPen, Pnt0, Pnt1);
                drawingContext.DrawLine(coordinatesPen, new Point(50, yPntF0), Pnt0);
                drawingContext.DrawLine(coordinatesPen, Pnt0, new Point(xPntF0, yLineHeight));

                drawingContext.DrawLine(coordinatesPen, new Point(50, yPntF1), Pnt1);
                drawingContext.DrawLine(coordinatesPen, Pnt1, new Point(xPntF1, yLineHeight));

                if (i == 10)
                {
                    break;
                }

                xPntF2 = (float)((xLineWidth - 50) * (m_fTableCurveDuty[i + 2] / fDutyMax) + 50);
                yPntF2 = (float)(yLineHeight - (yLineHeight * (m_fTableCurveRPM[i + 2] / fStopVLowVRangeMax)));
                Point Pnt2 = new Point(xPntF2, yPntF2);
                drawingContext.DrawLine(blackPen, Pnt1, Pnt2);
                drawingContext.DrawLine(coordinatesPen, new Point(50, yPntF2), Pnt2);
                drawingContext.DrawLine(coordinatesPen, Pnt2, new Point(xPntF2, yLineHeight));
            }

            string strAxisRpm = "Speed(RPM)";
            Point xTextPos = new Point(50 + 3, 0);
            strAxis(drawingContext, strAxisRpm, xTextPos);

            string strAxisXValue = "Duty";
            xTextPos = new Point(xLineWidth + 10, yLineHeight - 18);
            strAxis(drawingContext, strAxisXValue, xTextPos);

            // The maximum-duty label comes from entry m_i32Cnt − 1, not from the last plotted
            // entry 11.
            string strAxisXMaxValue = m_fTableCurveDuty[m_i32Cnt - 1].ToString() + "%";
            xTextPos = new Point(xLineWidth - 15, yLineHeight);
            strAxis(drawingContext, strAxisXMaxValue, xTextPos);

            #region Min_Duty_Max

            if (bySminMode == 1)
            {
                string strAxisXSmin = m_fTableCurveDuty[1].ToString() + "%";
                // The −10 shifts the label left so it sits roughly under its point.
                xTextPos = new Point((xLineWidth - 50) * (m_fTableCurveDuty[1] / fDutyMax) + 50 - 10, yLineHeight);
                strAxis(drawingContext, strAxisXSmin, xTextPos);

                string strAxisYSmin = m_fTableCurveRPM[1].ToString();
                //y=rpm
                xTextPos = new Point(10, yLineHeight - 8 - (yLineHeight * (m_fTableCurveRPM[1] / fStopVLowVRangeMax)));
                strAxis(drawingContext, strAxisYSmin, xTextPos);

                string strAxisYMax = m_fTableCurveRPM[m_i32Cnt - 1].ToString();
                //y=rpm
                xTextPos = new Point(10, yLineHeight - 8 - (yLineHeight * (m_fTableCurveRPM[m_i32Cnt - 1] / fStopVLowVRangeMax)));
                strAxis(drawingContext, strAxisYMax, xTextPos);

                // The middle entry is m_i32Cnt / 2 − 1; with the default count of 15 this is index
                // 6.
                float fMidDuty = m_fTableCurveDuty[m_i32Cnt / 2 - 1];
                string strMidAxisXSmin = (fMidDuty).ToString() + "%";
                xTextPos = new Point((xLineWidth - 50) * (fMidDuty / fDutyMax) + 50 - 10, yLineHeight);
                strAxis(drawingContext, strMidAxisXSmin, xTextPos);

                string strMidAxisYSmin = m_fTableCurveRPM[m_i32Cnt / 2 - 1].ToString();
                //y=rpm
                xTextPos = new Point(10, yLineHeight - 8 - (yLineHeight * (m_fTableCurveRPM[m_i32Cnt / 2 - 1] / fStopVLowVRangeMax)));
                strAxis(drawingContext, strMidAxisYSmin, xTextPos);

            }

            #endregion

            Point xPoint1 = new Point(50, 0);
            Point xPoint2 = new Point(xLineWidth, 0);

            // Draws Rows · 1.75 + 1 lines (rounded down), rowHeight apart, starting at y = 0, so
            // they can run below the x axis.
            for (int i = 0; i <= DrawingConstants.Rows * 1.75; i++)
            {
                // The guideline set snaps the line's edges to device pixels, and the Pop below
                // must match this push.
                drawingContext.PushGuidelineSet(new GuidelineSet(null, new double[] { xPoint2.Y - DrawingConstants.HalfOfPenThickness, xPoint2.Y + DrawingConstants.HalfOfPenThickness }));
                drawingContext.DrawLine(whitePen, xPoint1, xPoint2);
                drawingContext.Pop();
                // Point is a struct, so Offset moves only these local copies.
                xPoint1.Offset(0, rowHeight);
                xPoint2.Offset(0, rowHeight);
            }

        }

    }



}
