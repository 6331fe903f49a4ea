/*
 * Draws and edits the cooling-fan speed curve and runs the firmware file workflow. Curve rows live
 * in a DataTable bound to a WinForms DataGridView. The cell handlers check each value, put back
 * the saved value when input is rejected, and then call UpdateSpeedCurve. UpdateSpeedCurve
 * rebuilds m_SpeedCurvePoints from dtSpeedCurve and hands them to a DrawCurve shown in
 * cc_SpeedCurve, and mouse moves over the chart read speeds off those points. ShowbackOnUI turns a
 * parameter block read from a .bin file back into parameter values, while the generate, open,
 * write and verify handlers build or pick an image, compute its CRC16, start the action through
 * mainWindow and poll the result with m_dTimer.
 */
using System;
using System.Data;
using System.Linq;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Microsoft.Win32;

using MessageBox = System.Windows.MessageBox;
using OpenFileDialog = Microsoft.Win32.OpenFileDialog;
using TextBox = System.Windows.Controls.TextBox;
using UserControl = System.Windows.Controls.UserControl;

namespace RenvaZo
{
	/// <summary>
	/// UCCoolFan.xaml 的交互逻辑
	/// </summary>
    public partial class UCCoolFan_6832 : UserControl
	{
        /// <summary>
        /// Builds a fresh dtSpeedCurve_CL with count rows of default (input %, rpm) pairs. Later
        /// readers take the values by position: column 0 is the input and column 1 is the speed.
        /// </summary>
        private void InitDataTable_CloseLoop(byte count)
        {
            int i = 0;
            DataRow row;
            byte[] input = new byte[count];
            UInt32[] output = new UInt32[count]; // rpm
            UInt32 BaseSpeed = m_csCoolFanParam.BaseSpeed;

            for(i = 0; i < input.Length; i++)
            {
                // The first 11 rows step the input by 10% and map it linearly onto 15000..25000
                // rpm. For example, i = 3 gives input 30 and 30/100*10000+15000 = 18000 rpm. Any
                // row past the eleventh repeats the 100% / 25000 end point.
                if(i < 11)
                {
                    input[i] = (byte)(i * 10);
                    output[i] = (UInt32)Math.Round(input[i] / 100.0 * 10000.0 + 15000.0); 
                }
                else
                {
                    input[i] = 100;
                    output[i] = (UInt32)25000;
                }

            }

            dtSpeedCurve_CL = new DataTable();
            dtSpeedCurve_CL.Columns.Add("Input(%)");
            dtSpeedCurve_CL.Columns.Add("Speed(rpm)");

            for (i = 0; i < input.Length; i++)
			{
				row = dtSpeedCurve_CL.NewRow();
                row["Input(%)"] = input[i];
                row["Speed(rpm)"]  = output[i];
				dtSpeedCurve_CL.Rows.Add(row);
			}

        }

        /// <summary>
        /// Rebuilds m_SpeedCurvePoints, the polyline that InitSpeedCurve draws and GetPointY
        /// interpolates, from the dtSpeedCurve rows taken in table order. Flat edge points and the
        /// turn-off and turn-on breakpoints are added according to MotorShutDownEnable.
        /// </summary>
        private void InitSpeedCurvePoints()
        {
            m_SpeedCurvePoints = new PointCollection();

            Point p1 = new Point();
            Point p2 = new Point();
            Point p0 = new Point();
            PointCollection spPoints = new PointCollection();

            // The turn-on and turn-off duties are stored as fractions; multiplying by 100 and
            // rounding puts them on the curve's whole-percent X axis, e.g. 0.15 becomes 15.
            int TurnOnDuty = (int)Math.Round(m_csCoolFanParam.SpeedControl_PwmDutyTurnON * 100);
            int TurnOffDuty = (int)Math.Round(m_csCoolFanParam.SpeedControl_PwmDutyTurnOFF * 100);

            try
            {
                // Parsing every cell first means a non-numeric cell throws into the catch below
                // before any curve point is built.
                for (int i = 0; i < dtSpeedCurve.Rows.Count; i++)
                {
                    p0.X = double.Parse(dtSpeedCurve.Rows[i].ItemArray[0].ToString());
                    p0.Y = double.Parse(dtSpeedCurve.Rows[i].ItemArray[1].ToString());
                    spPoints.Add(p0);
                }

                p0 = new Point(); ;

                // With shutdown disabled the fan keeps running below the first row. A flat segment
                // from 0% at the first row's speed is therefore added first whenever the first
                // input is above 0.
                if (m_csCoolFanParam.MotorShutDownEnable == 0)
                {
                    if (dtSpeedCurve.Rows.Count > 0)
                    {
                        p1.X = Convert.ToDouble(dtSpeedCurve.Rows[0].ItemArray[0]);
                        p1.Y = Convert.ToDouble(dtSpeedCurve.Rows[0].ItemArray[1]);
                        if (p1.X > 0)
                        {
                            p0 = new Point();
                            p0.X = 0;
                            p0.Y = p1.Y;
                            m_SpeedCurvePoints.Add(p0);
                        }
                    }
                }

                // Pairs each row p1 with the next row p2. For the last row p2 becomes (0,0), so
                // that row normally gets in only through the p1.X >= TurnOffDuty branch.
                for (int i = 0; i < dtSpeedCurve.Rows.Count; i++)
                {
                    p1.X = Convert.ToDouble(dtSpeedCurve.Rows[i].ItemArray[0]);
                    p1.Y = Convert.ToDouble(dtSpeedCurve.Rows[i].ItemArray[1]);

                    if (i < dtSpeedCurve.Rows.Count - 1)
                    {
                        p2.X = Convert.ToDouble(dtSpeedCurve.Rows[i + 1].ItemArray[0]);
                        p2.Y = Convert.ToDouble(dtSpeedCurve.Rows[i + 1].ItemArray[1]);
                    }
                    else
                    {
                        p2.X = (double)0;
                        p2.Y = (double)0;
                    }

                    // Handles the turn-off duty falling inside (p1.X, p2.X]. With shutdown
                    // enabled, a vertical step is inserted at TurnOffDuty: first 0 rpm, then the
                    // speed found on the p1–p2 line, and p1 itself is left out. For example,
                    // p1=(10,16000), p2=(20,17000) and TurnOffDuty=15 give (15,0) then (15,16500).
                    // With shutdown disabled, p1 is kept.
                    if ((p1.X < TurnOffDuty) && (TurnOffDuty <= p2.X))
                    {
                        if (m_csCoolFanParam.MotorShutDownEnable == 1)
                        {
                            p0 = new Point();
                            p0.X = TurnOffDuty;
                            p0.Y = 0;

                            m_SpeedCurvePoints.Add(p0);

                            p0 = new Point();
                            p0.X = TurnOffDuty;
                            p0.Y = Math.Round(PointYAtOneLine(p1, p2, p0.X), 0);

                            m_SpeedCurvePoints.Add(p0);
                        }
                        else
                        {
                            m_SpeedCurvePoints.Add(p1);
                        }

                    }
                    else if (p1.X >= TurnOffDuty)
                    {
                        m_SpeedCurvePoints.Add(p1);
                    }
                    // With shutdown enabled and TurnOffDuty below TurnOnDuty, a point is added
                    // where the segment reaches the turn-on duty. For example, the same p1 and p2
                    // with TurnOnDuty=18 add (18,16800).
                    if ((p1.X < TurnOnDuty) && (TurnOnDuty <= p2.X))
                    {
                        if (m_csCoolFanParam.MotorShutDownEnable == 1)
                        {
                            if (TurnOffDuty < TurnOnDuty)
                            {
                                p0 = new Point();
                                p0.X = TurnOnDuty;
                                p0.Y = Math.Round(PointYAtOneLine(p1, p2, p0.X), 0);

                                m_SpeedCurvePoints.Add(p0);
                            }

                        }
                    }
                }


                // If the last row stops short of 100%, the curve is extended flat to 100% at the
                // last speed, so the X range reaches at least 100 whenever rows exist.
                if (dtSpeedCurve.Rows.Count > 0)
                {
                    p1.X = Convert.ToDouble(dtSpeedCurve.Rows[dtSpeedCurve.Rows.Count - 1].ItemArray[0]);
                    p1.Y = Convert.ToDouble(dtSpeedCurve.Rows[dtSpeedCurve.Rows.Count - 1].ItemArray[1]);
                    if (p1.X < 100)
                    {
                        p0 = new Point();
                        p0.X = 100;
                        p0.Y = p1.Y;
                        m_SpeedCurvePoints.Add(p0);
                    }
                }

                

            }
            catch (Exception exc)
            {
                // A conversion failure in any cell stops the rebuild. m_SpeedCurvePoints then
                // holds only the points added so far, and the exception message is shown.
                System.Windows.MessageBox.Show(exc.Message, "SC格式不正确", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Scans m_SpeedCurvePoints for the first segment whose right end is at or past mousePos.X
        /// and returns the Y interpolated on it. An exact hit on either end returns that end's Y,
        /// and an X left of the first point is extrapolated along the first segment. Only X of the
        /// argument is used. The result is 0 when X lies past the last point or fewer than two
        /// points exist. At the turn-off step the pair (15,0),(15,16500) is reached by the segment
        /// ending at (15,0) first, so X = 15 returns 0.
        /// </summary>
        private double GetPointY(Point mousePos)
        {
            double m_y = 0;

            int index = 0;
            int pointNum = m_SpeedCurvePoints.Count;
            for (index = 0; index < pointNum - 1; index++)
            {
                Point p1 = m_SpeedCurvePoints[index];
                Point p2 = m_SpeedCurvePoints[index + 1];
                if (mousePos.X > p2.X)
                {
                    continue;
                }
                if (mousePos.X == p1.X)
                {
                    m_y = p1.Y;
                    break;
                }
                if (mousePos.X == p2.X)
                {
                    m_y = p2.Y;
                    break;
                }

                m_y = PointYAtOneLine(p1, p2, mousePos.X);
                break;
            }

            return m_y;
        }

        /// <summary>
        /// Same search and the same edge rules as the overload above, applied to the given points
        /// instead of m_SpeedCurvePoints.
        /// </summary>
        double GetPointY(double x, PointCollection points)
        {
            double y = 0;

            int index = 0;
            int pointNum = points.Count;
            for (index = 0; index < pointNum - 1; index++)
            {
                Point p1 = points[index];
                Point p2 = points[index + 1];
                if (x > p2.X)
                {
                    continue;
                }
                if (x == p1.X)
                {
                    y = p1.Y;
                    break;
                }
                if (x == p2.X)
                {
                    y = p2.Y;
                    break;
                }
                y = PointYAtOneLine(p1, p2, x);
                break;
            }

            return y;
        }

        /// <summary>
        /// Evaluates y = kx + b on the line through the two points, so an x outside their span is
        /// extrapolated. When both X values match, as at a vertical step, it returns point1.Y
        /// instead of dividing by zero. Example: (0,15000) and (100,25000) at x = 30 give k = 100,
        /// b = 15000 and y = 18000.
        /// </summary>
        public double PointYAtOneLine(Point point1, Point point2, double x)
        {
            double y = 0;
            double k = 0;
            double b = 0;
            if (point1.X != point2.X)
            {
                k = (point2.Y - point1.Y) / (point2.X - point1.X);
                b = point1.Y - k * point1.X;
                y = k * x + b;
            }
            else
            {
                y = point1.Y;
            }
            return y;
        }

        /// <summary>
        /// Adds horizontal Line shapes to grid_Curve, each 90% of the grid width and stroked with
        /// the grid's background brush. The first loop uses Y offsets 0, -1, -2… for 80% of half
        /// the height, and the second uses 0, 2, 4… for half the height. If grid_Curve.Height is
        /// unset (NaN), both loop tests are false and nothing is added.
        /// </summary>
        private void DrawGridLines()
		{
			var g = grid_Curve;
			var count = 0;
			//绘制 X轴 网格线 （左右）
			Line line;
			for (count = 0; count < g.Height / 2 * 0.8; count++)
			{
				line = new Line();
				line.Stroke = g.Background;
				line.Fill = Brushes.LightSteelBlue;
                line.X1 = 0;
                line.Y1 = count * -1;
                line.X2 = g.Width * .9;
                line.Y2 = count * -1;
				line.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
				line.VerticalAlignment = System.Windows.VerticalAlignment.Center;

				line.StrokeThickness = 2;
				grid_Curve.Children.Add(line);
			}

			//绘制 X轴 网格线 （左右）
			for (count = 0; count < g.Height / 2; count++)
			{
				line = new Line();
				line.Stroke = g.Background;
				line.Fill = Brushes.LightSteelBlue;
                line.X1 = 0;
                line.Y1 = count * 2;
                line.X2 = g.Width* .9;
                line.Y2 = count * 2;
				line.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
				line.VerticalAlignment = System.Windows.VerticalAlignment.Center;

				line.StrokeThickness = 2;
				grid_Curve.Children.Add(line);
			}

		}

        /// <summary>
        /// Records the cell being edited in m_row and m_col, and its value rounded to one decimal
        /// in m_dgvCellPreValue. The validating, mouse-leave and end-edit handlers write this saved
        /// value back when input is rejected. An empty cell leaves the earlier saved value
        /// unchanged.
        /// </summary>
        private void dgv_SpeedCurve_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            m_row = (byte)e.RowIndex;
            m_col = (byte)e.ColumnIndex;

            string strValue = (sender as System.Windows.Forms.DataGridView)[e.ColumnIndex, e.RowIndex].Value.ToString();
            if (strValue != "")
            {
                m_dgvCellPreValue = Math.Round(Convert.ToDouble(strValue), 1);
            }
        }

		/// <summary>
		/// Runs before typed text is committed. Empty text sets m_IsDataValid to false and ends the
		/// edit, so CellEndEdit restores the saved value. Other text is range-checked per column:
		/// 0–100 for the input, 0–BaseSpeed for the speed. nErr 2 marks a number out of range and
		/// nErr 1 text that will not convert.
		/// </summary>
		private void dgv_SpeedCurve_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
		{
			string strTemp = e.FormattedValue.ToString();

            string info = "";
            Double dVal = 0;
            int nErr = 0;

            DataGridView dgView = sender as DataGridView;
            
            if (strTemp == "")
            {
                m_IsDataValid = false;
                dgv_SpeedCurve.EndEdit(); // 当在一个单元格直接更改为空时触发此方法
            }
            else
            {
                info = string.Format("Value:{0:s}.\r\n\r\nPosition: Row[{1:d}], Column[{2:d}].\r\n\r\n",
                    e.FormattedValue.ToString(), e.RowIndex + 1, e.ColumnIndex + 1);
                dgView.Rows[e.RowIndex].ErrorText = "";

                // BaseSpeed is refreshed from the motor-diameter combo on every check, so the
                // speed limit follows the current selection. Index 0 gives 80000 and index 1 gives
                // 60000. Anything else gives 40000, including no selection: -1 becomes 255 as a
                // byte.
                byte motor = (byte)cmb_MotorDiameter.SelectedIndex;
                if (motor == 0)
                    m_csCoolFanParam.BaseSpeed = 80000;
                else if (motor == 1)
                    m_csCoolFanParam.BaseSpeed = 60000;
                else
                    m_csCoolFanParam.BaseSpeed = 40000;

                UInt32 BaseSpeed = m_csCoolFanParam.BaseSpeed;
                try
                {

                    dVal = Convert.ToDouble(strTemp);

                    switch (e.ColumnIndex)
                    {
                        case 0:
                            if (dVal < 0 || dVal > 100)
                            {
                                info += "The input value range is between 0 and 100.";
                                nErr = 2;
                            }
                            break;
                        case 1:
                            if (dVal < 0 || dVal > (double)BaseSpeed)
                            {
                                info += "The input value range is between 0 and " + BaseSpeed.ToString() + " .";
                                nErr = 2;
                            }
                            break;
                    }
                    // An out-of-range value ends the edit with m_IsDataValid false, so CellEndEdit
                    // writes back the value saved at begin-edit.
                    if (nErr == 2)
                    {
                        m_IsDataValid = false;
                        dgv_SpeedCurve.EndEdit();
                    }
                }
                catch (Exception)
                {
                    // A conversion failure at row 0, column 2 is ignored and leaves nErr at 0, so
                    // that commit goes ahead. Every other cell records a format error.
                    if (e.RowIndex == 0 && e.ColumnIndex == 2)
                    {
                    }
                    else
                    {
                        info += "The input is not in the correct format!";
                        dgv_SpeedCurve.EndEdit();

                        nErr = 1;
                    }

                }
                // Cancelling keeps the grid on the cell, while the cell's error text and the
                // message box show the value, its 1-based row and column, and the limit broken.
                if (nErr != 0)
                {
                    e.Cancel = true;
                    dgView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
                    dgView[e.ColumnIndex, e.RowIndex].ErrorText = info;
                    System.Windows.MessageBox.Show(info, "Out Of Range");
                }
            }
			
		}

        /// <summary>
        /// When the pointer leaves the grid, any pending edit is committed. The last edited cell
        /// (m_row, m_col) is then checked again with the same limits as CellValidating. An empty
        /// cell gets the saved begin-edit value back and is refreshed.
        /// </summary>
        private void dgv_SpeedCurve_MouseLeave(object sender, EventArgs e)
        {

            dgv_SpeedCurve.EndEdit();

            DataGridView dgView = sender as DataGridView;

            string info = "";
            Double dVal = 0;
            int nErr = 0;

            string strTemp = dgView.Rows[m_row].Cells[m_col].Value.ToString();

            if (strTemp == "")
            {
                dgView.Rows[m_row].Cells[m_col].Value = m_dgvCellPreValue;
                dgView.RefreshEdit();
            }
            else
            {
                info = string.Format("Value:{0:s}.\r\n\r\nPosition: Row[{1:d}], Column[{2:d}].\r\n\r\n",
                    strTemp, m_row + 1, m_col + 1);
                dgView.Rows[m_row].ErrorText = "";

                byte motor = (byte)cmb_MotorDiameter.SelectedIndex;
                if (motor == 0)
                    m_csCoolFanParam.BaseSpeed = 80000;
                else if (motor == 1)
                    m_csCoolFanParam.BaseSpeed = 60000;
                else
                    m_csCoolFanParam.BaseSpeed = 40000;

                UInt32 BaseSpeed = m_csCoolFanParam.BaseSpeed;
                dVal = Convert.ToDouble(strTemp);

                switch (m_col)
                {
                    case 0:
                        if (dVal < 0 || dVal > 100)
                        {
                            info += "The input value range is between 0 and 100.";
                            nErr = 2;
                        }
                        break;
                    case 1:
                        if (dVal < 0 || dVal > (double)BaseSpeed)
                        {
                            info += "The input value range is between 0 and " + BaseSpeed.ToString() + " .";
                            nErr = 2;
                        }
                        break;
                }
                // Only an out-of-range value is reverted and triggers a redraw here; an in-range
                // value leaves the grid and curve as they are.
                if (nErr == 2)
                {
                    dgView.Rows[m_row].Cells[m_col].Value = m_dgvCellPreValue;
                    UpdateSpeedCurve();
                }
            }

        }

        /// <summary>
        /// Applies a finished edit. If the edit was marked invalid, the saved value is put back
        /// first. Then dtSpeedCurve is taken again from the grid's data source and its changes are
        /// accepted. Text in column 0 or 1 that is not a plain number with at most one decimal is
        /// reverted. Otherwise dtSpeedCurve_CL is overwritten with a copy of the edited table and
        /// the curve is rebuilt.
        /// </summary>
        private void dgv_SpeedCurve_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView dgView = sender as DataGridView;

            if (!m_IsDataValid)
            {
                if (m_col == 0)
                {
                    dgView.Rows[m_row].Cells[m_col].Value = m_dgvCellPreValue;
                }
                else
                {
                    // The speed column is written back through a UInt32 cast, which drops any
                    // fraction: 18000.4 becomes 18000. m_IsDataValid is then set true again so the
                    // next edit starts as valid.
                    dgView.Rows[m_row].Cells[m_col].Value = (UInt32)m_dgvCellPreValue;
                }
                m_IsDataValid = true;
            }
            dgView.RefreshEdit(); // we must re-update the CheNum, rsp switch to other block and switch back.
            dtSpeedCurve = dgView.DataSource as DataTable;
            dtSpeedCurve.AcceptChanges();

            object objValue = dgView[e.ColumnIndex, e.RowIndex].FormattedValue;
            if (objValue == "")
            {
                dgView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
                dgView[e.ColumnIndex, e.RowIndex].Selected = true;
                dgView[e.ColumnIndex, e.RowIndex].ErrorText = "The input value cannot be empty!";
                System.Windows.MessageBox.Show("The input value cannot be empty!", "Speed curve input warning", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            else
            {
                if (e.ColumnIndex == 0 || e.ColumnIndex == 1)
                {
                    // Allows digits with an optional single decimal place: '25' and '25.5' pass,
                    // while '25.55', '-5' and '.5' fail.
                    string regex = "^[0-9]+(\\.\\d{1})?$";
                    var isDouble = Regex.IsMatch(objValue.ToString(), regex);
                    if (!isDouble)
                    {
                        System.Windows.MessageBox.Show("Please one decimal number.", "WrongFormat", MessageBoxButton.OK, MessageBoxImage.Warning);
                        dgView[e.ColumnIndex, e.RowIndex].Value = m_dgvCellPreValue;
                        return;
                    }
                }

                dtSpeedCurve_CL = dtSpeedCurve.Copy();
                UpdateSpeedCurve();
            }
        }

        /// <summary>
        /// Binds the grid to the current dtSpeedCurve before redrawing, for when dtSpeedCurve has
        /// been replaced rather than edited in place.
        /// </summary>
        private void UpdateSpeedCurveDgv()
        {
            dgv_SpeedCurve.DataSource = dtSpeedCurve;
            UpdateSpeedCurve();

        }

        /// <summary>
        /// Rebuilds the point list before the chart, because InitSpeedCurve reads
        /// m_SpeedCurvePoints. A null table leaves the existing chart as it is.
        /// </summary>
        private void UpdateSpeedCurve()
        {
            if (dtSpeedCurve == null) return;
            InitSpeedCurvePoints();
            InitSpeedCurve();
        }

        /// <summary>
        /// Builds a new DrawCurve from m_SpeedCurvePoints and places it in cc_SpeedCurve. XMax and
        /// YMax are the largest point values; YMin is the smallest, raised to 0 if negative. With
        /// no points, the chart already shown stays.
        /// </summary>
        private void InitSpeedCurve()
        {
            DrawCurve drawCurve = new DrawCurve();

            if (m_SpeedCurvePoints.Count > 0)
            {
                drawCurve.XUnitStr = "%";
                drawCurve.YUnitStr = "rpm";

                // Starting from the first point rather than from 0 lets YMin sit above 0 when
                // every speed is above it. For example, speeds 15000..25000 give YMin 15000, while
                // any shutdown point at 0 rpm gives YMin 0.
                drawCurve.XMax = m_SpeedCurvePoints[0].X;
                drawCurve.YMax = m_SpeedCurvePoints[0].Y;
                drawCurve.YMin = m_SpeedCurvePoints[0].Y;
                foreach (Point pt in m_SpeedCurvePoints)
                {
                    if (drawCurve.XMax < pt.X) drawCurve.XMax = pt.X;
                    if (drawCurve.YMax < pt.Y) drawCurve.YMax = pt.Y;
                    if (drawCurve.YMin > pt.Y) drawCurve.YMin = pt.Y;
                }
                if (drawCurve.YMin < 0) drawCurve.YMin = 0;
                
                drawCurve.Points = m_SpeedCurvePoints;
                drawCurve.SetSolidPen(Brushes.Yellow, 1);
                drawCurve.SetDashPen(Brushes.LightGray, 1);
                drawCurve.SetAxisPen(Brushes.Yellow, 1);
                drawCurve.SetTextPen(Brushes.LightBlue, 1);

                cc_SpeedCurve.Content = drawCurve;
            }
        }


        /// <summary>
        /// Commits any pending edit, then rebuilds 10 default rows and redraws them: 0..90% in
        /// steps of 10, mapped to 15000..24000 rpm. PointNum is not updated here.
        /// </summary>
        private void btn_ResetSpeedCurve_Click(object sender, RoutedEventArgs e)
        {
            dgv_SpeedCurve.EndEdit();
            InitSpeedCurveDgv(10);
            InitSpeedCurve();
        }

        /// <summary>
        /// Commits the pending edit first so the bound table holds the typed value, then redraws.
        /// </summary>
        private void btn_RefreshSpeedCurve_Click(object sender, RoutedEventArgs e)
        {
            dgv_SpeedCurve.EndEdit();
			UpdateSpeedCurve();
        }

		/// <summary>
		/// Turns the pointer's X over the chart into an input percentage and shows it with the
		/// speed read from the curve. The plot is taken to span 90% of the control width. For
		/// example, width 500, XMax 100 and pointer X 225 give 225/450*100 = 50%.
		/// </summary>
		private void grid_Curve_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
			Grid thisControl = sender as Grid;
			// Expects the grid's first child to be the ContentControl that holds the DrawCurve.
			ContentControl cc = thisControl.Children[0] as ContentControl;
			DrawCurve dc = cc.Content as DrawCurve;

            Point pointOfMouse = e.GetPosition(cc);
			if (pointOfMouse.X < 0 || pointOfMouse.Y < 0) return;

            double XVal = pointOfMouse.X / (cc.RenderSize.Width * .9) * dc.XMax;
			// A position that maps outside 0–100 shows 0% instead of being clamped to 100. Inside
			// that range the value is floored to a whole percent before the lookup.
			if (XVal > 100 || XVal < 0)
				XVal = 0;
			else
				XVal = Math.Floor(XVal);

			double Yval = GetPointY(new Point(XVal, 0)); 
			lb_Input.Content = string.Format("Input: {0:F0}%", XVal);
			lb_Output.Content = string.Format("Speed: {0:F0}rpm", Yval);
        }

        /// <summary>
        /// Resets the table to count default rows and binds a copy of it as dtSpeedCurve, so grid
        /// edits do not change dtSpeedCurve_CL. It then rebuilds the points and styles the grid.
        /// Row height is 29 scaled by the horizontal DPI: at 144 DPI the factor is 1.5, and
        /// Convert.ToInt32(43.5) rounds to the even value 44.
        /// </summary>
        private void InitSpeedCurveDgv(byte count)
        {
            InitDataTable_CloseLoop(count);
            dtSpeedCurve = dtSpeedCurve_CL.Copy();
            // m_row goes back to 0 so the mouse-leave check starts from the first row of the new
            // table.
            m_row = 0;

            InitSpeedCurvePoints();

			var dgv = dgv_SpeedCurve;
			dgv.DataSource = dtSpeedCurve;
            System.Drawing.Color color1 = System.Drawing.Color.FromArgb(229, 229, 229);
            dgv.BackgroundColor = color1;
            dgv_SpeedCurve.AllowUserToAddRows = false;
            System.Drawing.Color color2 = System.Drawing.Color.FromArgb(188, 188, 188);
            dgv.AlternatingRowsDefaultCellStyle.BackColor = color2;
            dgv.BorderStyle = BorderStyle.None;
            dgv.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgv.ColumnHeadersHeight = 30;
            DataGridViewRow dgvRow = dgv.RowTemplate;
            System.Drawing.Graphics g = System.Drawing.Graphics.FromHwnd(dgv.Handle);
            double dx = g.DpiX / 96f;
            double dy = g.DpiY / 96f;
            dgvRow.Height = Convert.ToInt32(29 * dx);
        }

		/// <summary>
		/// Renumbers every row header 1..n whenever any row changes state, such as on selection,
		/// then repaints the grid.
		/// </summary>
		private void dgv_SpeedCurve_RowStateChanged(object sender, DataGridViewRowStateChangedEventArgs e)
		{
			for (int i = 0; i < dgv_SpeedCurve.Rows.Count; i++)
			{
				dgv_SpeedCurve.Rows[i].HeaderCell.Value = string.Format("{0}", (i + 1));
			}
			dgv_SpeedCurve.Refresh();
		}

		/// <summary>
		/// On Enter, limits the point count to 2–11 using CheckInputValid: a result of 1 sets the
		/// text to 2, and any other non-zero result sets it to 11. The count is stored in PointNum,
		/// and the table and chart are rebuilt with that many default rows, discarding edited
		/// values.
		/// </summary>
		private void textBox_PointNum_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
		{
			if (e.Key == System.Windows.Input.Key.Enter)
			{
				int result = CheckInputValid((sender as TextBox).Text, 2, 11);
				if (result != 0)
				{
					if (result == 1)
						(sender as TextBox).Text = "2";
					else
						(sender as TextBox).Text = "11";
				}

				m_csCoolFanParam.PointNum = Convert.ToByte((sender as TextBox).Text);
				InitSpeedCurveDgv(m_csCoolFanParam.PointNum);
				InitSpeedCurve();
			}
		}

		/// <summary>
		/// Same clamp and rebuild as the Enter handler, so leaving the box after pressing Enter
		/// rebuilds the table a second time.
		/// </summary>
		private void textBox_PointNum_LostFocus(object sender, RoutedEventArgs e)
		{
			int result = CheckInputValid((sender as TextBox).Text, 2, 11);
			if (result != 0)
			{
				if (result == 1)
					(sender as TextBox).Text = "2";
				else
					(sender as TextBox).Text = "11";
			}

			m_csCoolFanParam.PointNum = Convert.ToByte((sender as TextBox).Text);
			InitSpeedCurveDgv(m_csCoolFanParam.PointNum);
			InitSpeedCurve();
		}

		/// <summary>
		/// Lets the user pick a .bin file, reads BUF_SIZE bytes from START_ADDR_COOLFAN_6832 and
		/// decodes them into the UI with ShowbackOnUI. A block whose byte sum is 0, which happens
		/// only when every byte is 0, is reported as not showable and nothing changes.
		/// </summary>
		public void ReadbackAndDisplay()
        {
            var ofd = new OpenFileDialog();
            ofd.InitialDirectory = AppDomain.CurrentDomain.BaseDirectory + "UserCode";
            ofd.Filter = "BIN File(*.bin)|*.bin";
            if (ofd.ShowDialog() != true) return;

            byte[] bottomData = CommonFunc.ReadFromFile(ofd.FileName, START_ADDR_COOLFAN_6832, BUF_SIZE);
            int check = bottomData.Sum(x => x);
            if (check == 0x00)
            {
                MessageBox.Show("Current program does not support to show back. It may be encrypted.", "Showback failed");
                return;
            }

            int ret = ShowbackOnUI(bottomData);

            if (ret == 0)
                MessageBox.Show("Showback succeeded.", "Success", MessageBoxButton.OK, MessageBoxImage.Information);
            else
                MessageBox.Show("Showback failed!", "Error", MessageBoxButton.OK, MessageBoxImage.Error);

            return;
        }

        /// <summary>
        /// Turns the stored parameter encoding back into values. Each field is read as a byte or a
        /// big-endian 16-bit word at a fixed offset, then scaled back, mostly by ReverseQ15 or
        /// ReverseQn times a base quantity. The PWM period, voltage ratio, current scale and
        /// electrical speed are worked out first because later fields use them, so that order must
        /// be kept. The filled object goes to SetParam.
        /// </summary>
        private int ShowbackOnUI(byte[] bottomData)
        {
            int err = 0;
            byte val8;
            UInt16 val16;
            float valf;
            Formula_58 COOLDEBUG_FUNCTION = new Formula_58();
            // Reads a big-endian word: word(285) is bottomData[285] << 8 | bottomData[286]. Signed
            // fields cast the result to short.
            Func<int, UInt16> word = i => (UInt16)((bottomData[i] << 8) | bottomData[i + 1]);

            // 块中没有的参数（分流电阻、电机直径/BaseSpeed、点数）沿用当前值，其余按CalcParams反算
            CSParamCoolFan_6832 p = (CSParamCoolFan_6832)GetParam();
            double PAI = 3.1415926;
            double SpeedBase = p.BaseSpeed;
            double RSHUNT = p.HardwareParam_HW_RSHUNT;

            val8 = bottomData[258];
            double amp = val8;
            // The gain byte becomes its index in {2,4,8,16}, so 8 gives 2. A value not in the list
            // gives -1, which is stored as 255, while amp keeps the raw gain for the current
            // scale.
            p.HW_AmpGain = (byte)Array.IndexOf(new byte[] { 2, 4, 8, 16 }, val8);
            p.HW_RVMode = bottomData[259];
            // Frequency is 48000 divided by the period word: a word of 3000 gives 16, which the
            // 1E-3 period below treats as kHz.
            p.DriverSignal_PwmFrequency = (byte)Math.Round(48000.0 / word(285));
            double PWMCyclePeriod = 1E-3 / p.DriverSignal_PwmFrequency;
            p.DriverSignal_PwmDeadTime = Math.Round(bottomData[256] / 24.0, 1);
            // 1000 / frequency is integer division, since both values are integers. At 16 it gives
            // 62, and 65535/62 gives 1057 counts, which the wind-time byte times 16 is divided by.
            p.DriverSignal_PwmWindTime = Math.Round(bottomData[257] * 16.0 / (65535 / (1000 / p.DriverSignal_PwmFrequency)), 1);
            // RV2 is fixed at 1, so RV1 comes back as a ratio to it. SP_InitVoltage_Proportion
            // then rebuilds the factor 5*(RV1+RV2)/RV2 used for every voltage field below.
            p.HardwareParam_RV2 = 1.0;
            p.HardwareParam_RV1 = Math.Round(6.5 / COOLDEBUG_FUNCTION.ReverseQ15(word(451)) / 5 - 1, 1);
            double SP_InitVoltage_Proportion = 5 * (p.HardwareParam_RV1 + p.HardwareParam_RV2) / p.HardwareParam_RV2;
            // 1.732 stands for √3.
            double VDD = SP_InitVoltage_Proportion / 1.732;
            double CurQ = RSHUNT * amp / 5;    // 电流 -> Q15

            p.MotorDirection = bottomData[260];
            p.StartParam_MotorOpenAccCnt = bottomData[263];
            p.StartParam_MotorOmegaRampAcc = bottomData[264];
            p.SpeedRunSet_SpeedRefreshTime = bottomData[265];
            p.SpeedMode = bottomData[266];
            p.PWMInvertEnable = bottomData[267];
            p.MotorShutDownEnable = bottomData[268];
            p.RotateSignalType = bottomData[269];
            p.CurrLimitEnable = bottomData[270];
            // Limit-source bytes 1, 3 and 13 become indexes 0, 1 and 2.
            p.CurrLimitSource = (byte)Array.IndexOf(new byte[] { 1, 3, 13 }, bottomData[271]);
            p.WattLimitEnable = bottomData[272];
            p.WattLimit_DecValue = bottomData[273];
            p.MotorBrakeMode = bottomData[276];
            p.OverModulationEnable = bottomData[277];
            p.VoltProcEnable = bottomData[278];
            p.StallProcEnable = bottomData[279];
            p.StallRetryStartEnable = bottomData[280];
            // The word is read as signed, and ±32767 is mapped to ±180 degrees; for example 16384
            // gives 90.
            p.SpeedRunSet_SMOOffsetDegree = (sbyte)Math.Round((short)word(281) * 180.0 / 32767);
            p.Align_AlignAngle = (short)Math.Round((short)word(283) * 180.0 / 32767);

            // 极对数：由堵转检测常数 4.607859375E10 / PolePairs / SpeedBase 反算
            long stallK = ((long)bottomData[489] << 24) | ((long)bottomData[490] << 16) | ((long)bottomData[491] << 8) | bottomData[492];
            // stallK is the big-endian 32-bit value in bytes 489–492, and rounding the quotient to
            // a byte gives the pole-pair count.
            p.MotorParam_PolePairs = (byte)Math.Round(4.607859375E10 / stallK / SpeedBase);
            // Converts SpeedBase from rpm to electrical Hz: 60000 rpm with 2 pole pairs gives
            // 2000.
            double SpeedHz = SpeedBase * p.MotorParam_PolePairs / 60;

            // RS、LD、Ke：由 289~294 三个系数反算
            double a = COOLDEBUG_FUNCTION.ReverseQ15(word(289));                 // LD / (RS*T + LD)
            double b = COOLDEBUG_FUNCTION.ReverseQn(word(291), 13);              // T / (RS*T + LD) * VDD / PreAMP
            double c = COOLDEBUG_FUNCTION.ReverseQ15(word(293));                 // T / (RS*T + LD) * Keq / PreAMP
            double D = PWMCyclePeriod * VDD * CurQ / b;                          // RS*T + LD
            // With D known, LD = a*D and RS*T = D - LD. For Ke, c/b cancels the shared
            // T/(RS*T+LD)/PreAMP factor, which leaves Keq/VDD; multiplying by VDD gives Keq, which
            // is then scaled by 1000/SpeedBase.
            p.MotorParam_LD = Math.Round(a * D, 7);
            p.MotorParam_RS = Math.Round((D - a * D) / PWMCyclePeriod, 2);
            p.MotorParam_Ke = Math.Round(c / b * VDD * 1000 / SpeedBase, 4);

            p.Protection_DACOverCurValue = Math.Round((word(287) - 127) / 255.0 / CurQ, 2);
            p.StartParam_StartDelayTime = word(299);
            p.Align_AlignTime = word(301);
            p.Align_AlignDQValue = Math.Round(COOLDEBUG_FUNCTION.ReverseQ15(word(303)) * 100, 1);
            p.Align_AlignDQMaxValue = Math.Round(COOLDEBUG_FUNCTION.ReverseQ15(word(305)) * 100, 1);
            // Speed fields are Q15 fractions of SpeedBase: 0.25 with SpeedBase 60000 gives 15000
            // rpm.
            p.StartParam_MotorOpenAcc = (UInt16)Math.Round(COOLDEBUG_FUNCTION.ReverseQ15(word(307)) * SpeedBase);
            p.StartParam_MotorOmegaAccMin = (UInt16)Math.Round(COOLDEBUG_FUNCTION.ReverseQ15(word(309)) * SpeedBase);
            p.StartParam_MotorOmegaAccEnd = (UInt16)Math.Round(COOLDEBUG_FUNCTION.ReverseQ15(word(311)) * SpeedBase);
            // Current fields divide by CurQ (RSHUNT*amp/5). For example, RSHUNT 0.05 with gain 8
            // gives CurQ 0.08, so a Q15 fraction of 0.08 reads back as 1.0.
            p.StartParam_IQStartCur = Math.Round(COOLDEBUG_FUNCTION.ReverseQ15(word(313)) / CurQ, 2);
            p.StartParam_IQRunCur = Math.Round(COOLDEBUG_FUNCTION.ReverseQ15(word(315)) / CurQ, 2);
            // Proportional gains use Q12 through ReverseQn(…, 12), while the integral gains use
            // Q15.
            p.SpeedKP = Math.Round(COOLDEBUG_FUNCTION.ReverseQn(word(317), 12), 3);
            p.SpeedKI = Math.Round(COOLDEBUG_FUNCTION.ReverseQ15(word(319)), 3);
            p.SpeedRunSet_SOUTMIN = Math.Round(COOLDEBUG_FUNCTION.ReverseQ15(word(321)) / CurQ, 2);
            p.SpeedRunSet_SOUTMAX = Math.Round(COOLDEBUG_FUNCTION.ReverseQ15(word(323)) / CurQ, 2);
            p.SpeedControl_NoneModeSpeed = (UInt16)Math.Round(COOLDEBUG_FUNCTION.ReverseQ15(word(325)) * SpeedBase);
            p.SpeedControl_PwmDutyTurnOFF = Math.Round(COOLDEBUG_FUNCTION.ReverseQ15(word(327)), 3);
            p.SpeedControl_PwmDutyTurnON = Math.Round(COOLDEBUG_FUNCTION.ReverseQ15(word(329)), 3);
            p.SpeedControl_MotorMinSpeed = (UInt16)Math.Round(COOLDEBUG_FUNCTION.ReverseQ15(word(335)) * SpeedBase);
            p.SpeedControl_MotorMaxSpeed = (UInt16)Math.Round(COOLDEBUG_FUNCTION.ReverseQ15(word(337)) * SpeedBase);
            // The minimum observer speed word is also divided by 4π·SpeedHz·T, with T the PWM
            // period, before being scaled to rpm.
            p.StartParam_MotorSpeedSmominRPM = (UInt16)Math.Round(COOLDEBUG_FUNCTION.ReverseQ15(word(339)) * SpeedBase / (4 * PAI * SpeedHz * PWMCyclePeriod));
            p.TailWind_TailWindStartSpeed = (UInt16)Math.Round(COOLDEBUG_FUNCTION.ReverseQ15(word(341)) * SpeedBase);
            p.TailWind_WindHighSpeedThreshold = (UInt16)Math.Round(COOLDEBUG_FUNCTION.ReverseQ15(word(343)) * SpeedBase);
            p.TailWind_TailWindAlignTime = word(345);
            p.TailWind_TailWindDQKP = Math.Round(COOLDEBUG_FUNCTION.ReverseQn(word(347), 12), 3);
            p.TailWind_TailWindDQKI = Math.Round(COOLDEBUG_FUNCTION.ReverseQ15(word(349)), 3);
            p.TailWind_TailWindSpeedKp = Math.Round(COOLDEBUG_FUNCTION.ReverseQn(word(351), 12), 3);
            p.TailWind_TailWindSpeedKi = Math.Round(COOLDEBUG_FUNCTION.ReverseQ15(word(353)), 3);
            p.TailWind_DQKPTailWind = Math.Round(COOLDEBUG_FUNCTION.ReverseQn(word(355), 12), 3);
            p.TailWind_DQKITailWind = Math.Round(COOLDEBUG_FUNCTION.ReverseQ15(word(357)), 3);
            p.TailWind_IQTailWindCCWRunCur = Math.Round(COOLDEBUG_FUNCTION.ReverseQ15(word(359)) / CurQ, 2);
            p.CurLimit_Threshold = Math.Round(COOLDEBUG_FUNCTION.ReverseQ15(word(361)) / CurQ, 2);
            p.Protection_OverSoftCurValue = Math.Round(COOLDEBUG_FUNCTION.ReverseQ15(word(363)) / CurQ, 2);
            p.Protection_OverCurRecoverTime = word(365);
            // Voltage thresholds are Q15 fractions of SP_InitVoltage_Proportion.
            p.Protection_OverProtectVol = Math.Round(COOLDEBUG_FUNCTION.ReverseQ15(word(367)) * SP_InitVoltage_Proportion, 1);
            p.Protection_OverRecoverVol = Math.Round(COOLDEBUG_FUNCTION.ReverseQ15(word(369)) * SP_InitVoltage_Proportion, 1);
            p.Protection_UnderRecoverVol = Math.Round(COOLDEBUG_FUNCTION.ReverseQ15(word(371)) * SP_InitVoltage_Proportion, 1);
            p.Protection_UnderProtectVol = Math.Round(COOLDEBUG_FUNCTION.ReverseQ15(word(373)) * SP_InitVoltage_Proportion, 1);
            p.Protection_StallRecoverTime = word(375);
            // The byte casts keep only the low byte of these words.
            p.Protection_StallSensitivity = (byte)word(377);
            p.Protection_StallRetryStartCount = (byte)word(379);
            long watt = ((long)bottomData[381] << 24) | ((long)bottomData[382] << 16) | ((long)bottomData[383] << 8) | bottomData[384];
            // The 32-bit value in bytes 381–384 is divided by both the current scale (32767*CurQ)
            // and the voltage scale (32767/SP_InitVoltage_Proportion).
            p.WattLimit_Threshold = (UInt16)Math.Round(watt / (32767 * CurQ * (32767 / SP_InitVoltage_Proportion)));

            // 速度曲线：每点6字节（起点、偏移、斜率），从385开始
            double[] input = new double[11];
            uint[] output = new uint[11];
            // Only the first two words of each 6-byte point are read. The input at 385+6i is a Q15
            // fraction of 100%, and the speed at 387+6i is a Q15 fraction of SpeedBase; the word
            // at 389+6i is not read. For example, i = 2 reads words 397 and 399.
            for (int i = 0; i < 11; i++)
            {
                // For example, 16384/32767*100 rounds to 50.0%.
                input[i] = Math.Round(word(385 + 6 * i) / 32767.0 * 100, 1);
                output[i] = (uint)Math.Round(word(387 + 6 * i) / 32767.0 * SpeedBase);
            }
            p.Input1 = input[0]; p.Output1 = output[0];
            p.Input2 = input[1]; p.Output2 = output[1];
            p.Input3 = input[2]; p.Output3 = output[2];
            p.Input4 = input[3]; p.Output4 = output[3];
            p.Input5 = input[4]; p.Output5 = output[4];
            p.Input6 = input[5]; p.Output6 = output[5];
            p.Input7 = input[6]; p.Output7 = output[6];
            p.Input8 = input[7]; p.Output8 = output[7];
            p.Input9 = input[8]; p.Output9 = output[8];
            p.Input10 = input[9]; p.Output10 = output[9];
            p.Input11 = input[10]; p.Output11 = output[10];

            // 观测器带宽：Q12 增益 -> ATO_BW
            Func<int, UInt16> atoBw = i => (UInt16)Math.Round(COOLDEBUG_FUNCTION.ReverseQn(word(i), 12) * SpeedHz / (4 * PAI * 0.85));
            // atoBw reads a Q12 gain and scales it by SpeedHz/(4π·0.85). The six bandwidth words
            // sit 4 bytes apart, starting at 453.
            p.ATO_BW = atoBw(453);
            p.ATO_BW_Run = atoBw(457);
            p.ATO_BW_Run1 = atoBw(461);
            p.ATO_BW_Run2 = atoBw(465);
            p.ATO_BW_Run3 = atoBw(469);
            p.ATO_BW_Run4 = atoBw(473);
            // FG is stored in tenths, so 25 becomes 2.5.
            p.FG = word(497) / 10.0;
            p.StartParam_MotorLoopRPM = (UInt16)Math.Round(COOLDEBUG_FUNCTION.ReverseQ15(word(499)) * SpeedBase);

            //Fill parameters to UI
            SetParam(p);
            return err;
        }

        /// <summary>
        /// Accepts a chosen bin image only when it is exactly 16 KB, then shows its CRC16 over the
        /// whole file and keeps it in m_SrcCrcValue for Verify. The path and CRC label are cleared
        /// first, so a file of the wrong size leaves no file selected.
        /// </summary>
        private void btn_Open_Click(object sender, RoutedEventArgs e)
        {
            string fullPath = "";
            UInt16 dCrcVal = 0;

            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.InitialDirectory = AppDomain.CurrentDomain.BaseDirectory + "UserCode";
            openFileDialog.Filter = "Bin File(*.Bin,*.bin)|*.Bin;*.bin";
            openFileDialog.RestoreDirectory = true;
            if (openFileDialog.ShowDialog() == false) return;
            fullPath = openFileDialog.FileName;
            textBox_CodeFile.Text = "";
            label_SrcCrc.Content = "Bin__CRC: 0x0000";

            if (CommonFunc.GetFileSize(fullPath) != 16 * 1024)
            {
                System.Windows.MessageBox.Show("The file size is not 16 KB. Please choose a new file.", "File Size Unmatch", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            else
            {
                dCrcVal = CommonFunc.crc16_file(fullPath, 0, (int)(new FileInfo(fullPath).Length));
                m_SrcCrcValue = dCrcVal;
                textBox_CodeFile.Text = fullPath;
                label_SrcCrc.Content = "Bin__CRC: 0x" + dCrcVal.ToString("X4");
            }

        }

        /// <summary>
        /// The write and verify buttons are enabled only while this checkbox is checked.
        /// </summary>
        private void checkBox_EnableWritingMode_Checked(object sender, RoutedEventArgs e)
        {
            btn_WriteEfuse.IsEnabled = true;
            btn_Verify.IsEnabled = true;
        }

        private void checkBox_EnableWritingMode_Unchecked(object sender, RoutedEventArgs e)
        {
            btn_WriteEfuse.IsEnabled = false;
            btn_Verify.IsEnabled = false;
        }

        /// <summary>
        /// Resets the verify lamp and the target CRC, gives the selected file to mainWindow and
        /// starts a download. m_dTimer is then started with m_OptionType 1, so the tick reads the
        /// download status.
        /// </summary>
        private void btn_WriteEfuse_Click(object sender, RoutedEventArgs e)
        {
            ellipse_Verify.Fill = System.Windows.Media.Brushes.Gray;
            textBlock_TargetCrc.Text = "";

            mainWindow.SetTgtCrcValue((UInt16)0);
            mainWindow.UpdateWriteSrcBinFile(textBox_CodeFile.Text);
            mainWindow.Download();

            m_OptionType = 1;
            m_dTimer.Start();
        }

        /// <summary>
        /// Needs a selected file. It starts a verify against m_SrcCrcValue and sets m_OptionType 2,
        /// so the tick shows the chip CRC.
        /// </summary>
        private void btn_Verify_Click(object sender, RoutedEventArgs e)
        {
            ellipse_Verify.Fill = System.Windows.Media.Brushes.Gray;
            textBlock_TargetCrc.Text = "IC__CRC:";

            if (textBox_CodeFile.Text == "")
            {
                System.Windows.MessageBox.Show("please select a valid bin file.", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            else
            {
                mainWindow.SetTgtCrcValue((UInt16)0);
                mainWindow.UpdateWriteSrcBinFile(textBox_CodeFile.Text);
                mainWindow.Verify(m_SrcCrcValue);

                m_OptionType = 2;
                m_dTimer.Start();
            }
        }

        /// <summary>
        /// Returns at once while mainWindow's background worker is busy. Once it is idle, the
        /// result is shown a single time and the timer stops. A verify uses the operation status; a
        /// download uses the download status and adds one to the total and to the passed or failed
        /// count. Status 0 turns the lamp green and anything else turns it red.
        /// </summary>
        private void m_dTimer_Tick(object sender, EventArgs e)
        {
            int total = 0;
            int passed = 0;
            int failed = 0;
            int status = 0;

            if (mainWindow.IsBwBusy())
            {
                return;
            }

            if (m_OptionType == 2)
            {
                textBlock_TargetCrc.Text = "CRC: 0x" + mainWindow.GetTgtCrcValue().ToString("X4");

                status = mainWindow.GetOperationStatus();
            }
            else
            {
                status = mainWindow.GetDownloadStatus();

                // The counters live only in the text boxes, so text that does not parse restarts
                // that count from 0.
                int.TryParse(textBox_TotalCnt.Text, out total);
                int.TryParse(textBox_PassedCnt.Text, out passed);
                int.TryParse(textBox_FailedCnt.Text, out failed);

                total += 1;
                if (status == 0)
                    passed += 1;
                else
                    failed += 1;

                textBox_TotalCnt.Text = total.ToString();
                textBox_PassedCnt.Text = passed.ToString();
                textBox_FailedCnt.Text = failed.ToString();
            }

            if (status == 0)
            {
                passed += 1;
                ellipse_Verify.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 1, 211, 40));
            }
            else
            {
                failed += 1;
                ellipse_Verify.Fill = System.Windows.Media.Brushes.Red;
            }

            m_dTimer.Stop();
        }

        /// <summary>
        /// Encodes the current parameters into a 512-byte block with CalcParams and copies the
        /// template image to a new file in UserCode with the time in its name. The block is written
        /// at 0x3C00 = 15360, covering bytes 15360–15871, and the CRC is shown. File.Copy raises
        /// IOException if the target already exists, such as after two clicks within the same
        /// second.
        /// </summary>
        private void btn_Generate_Click(object sender, RoutedEventArgs e)
        {
            byte[] srcBuf = new byte[512]; 

            ushort StartAddr = 0x3C00;
            ushort param_len = 512;
            ushort crcVal = 0;

            bool bRet = true;

            string binFileTemp = AppDomain.CurrentDomain.BaseDirectory + "UserCode\\CoolingFanCode_6832.bin";
            string binFile = AppDomain.CurrentDomain.BaseDirectory + "UserCode\\SELLEZO_" + DateTime.Now.ToString("yyyyMMdd_HHmmss.bin");

            CalcParams(srcBuf, 0x00, srcBuf.Length);

            try
            {
                System.IO.File.Copy(binFileTemp, binFile);
            }
            catch (System.IO.IOException ex)
            {
                System.Windows.MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK);
                return;
            }
            bRet = MergeParam2BinFile(srcBuf, binFile, StartAddr, param_len);
            if (bRet == true)
            {
                crcVal = CommonFunc.crc16_file(binFile, 0, (int)(new System.IO.FileInfo(binFile).Length));
                m_SrcCrcValue = crcVal;
                textBox_CodeFile.Text = binFile;
                label_SrcCrc.Content = "Bin__CRC: 0x" + crcVal.ToString("X4");
            }
            else
                System.Windows.MessageBox.Show("Create bin file failed.", "Error", MessageBoxButton.OK);
        }

        /// <summary>
        /// Writes len bytes of buffer into binFile from fileOffset in chunks of up to 128 bytes, so
        /// 512 bytes go as four chunks. OpenOrCreate keeps the rest of the file as it was. The
        /// method returns true on every path, and I/O errors surface as exceptions.
        /// </summary>
        private bool MergeParam2BinFile(byte[] buffer, string binFile, int fileOffset, int len)
        {
            FileStream fsWrite = new FileStream(binFile, FileMode.OpenOrCreate);
            BinaryWriter binWrite = new BinaryWriter(fsWrite);
            int copyLen = 128;
            int copied = 0;

            byte[] dataBuf = new byte[copyLen];

            binWrite.BaseStream.Seek(fileOffset, SeekOrigin.Begin);  // position begin

            while (copied < len)
            {
                // The last chunk is cut to what remains: len 300 gives chunks of 128, 128 and 44.
                copyLen = (dataBuf.Length <= (len - copied)) ? dataBuf.Length : (len - copied);
                Array.Copy(buffer, copied, dataBuf, 0x00, copyLen);
                binWrite.Write(dataBuf, 0x00, copyLen);
                copied += copyLen;
            }

            binWrite.Close();
            fsWrite.Close();

            return true;
        }

    }
}
