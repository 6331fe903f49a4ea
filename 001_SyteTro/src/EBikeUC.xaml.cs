/*
 * Binds one block of electric bike controller settings to radio buttons, a combo box, a hex text
 * box and hosted Windows Forms NumericUpDown controls. SetParams attaches the main window's
 * configuration, and UpdateParamsToUI loads its m_sEBikeCfg fields into the controls. Per-control
 * handlers then write each edit back, UpdateUIToParams copies the whole form in one pass, and
 * GetParams hands m_sEBikeCfg back to the main window. Radio groups are stored as small codes (0,
 * 1, 2...), except rated voltage, which is stored as the volt number itself. The Calc/Get pairs
 * convert voltages, hysteresis values, the RV figure and the angle correction to and from 16-bit
 * words split into high and low bytes, scaling by short.MaxValue.
 */
using System;


using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Runtime.InteropServices;
using System.Drawing;

#region "MyRegion"
namespace Prod_SyteTro
{
    /// <summary>
    /// EBikeUC.xaml 的交互逻辑
    /// </summary>
    public partial class EBikeUC : System.Windows.Controls.UserControl
    {
        // Global variables
        private ParamStructureDef p;
        
        /// <summary>
        /// Configuration shared by every handler below. It stays null until SetParams or a caller
        /// of this setter attaches one, and each value handler checks for that null before writing.
        /// </summary>
        public ParamStructureDef m_sParamCfg { get { return this.p; } set { this.p = value; } }
        /// <summary>
        /// Main window whose m_sParamCfg is the source for SetParams and the target for GetParams.
        /// </summary>
        MainWindow mainWindow;
        /// <summary>
        /// Holds the NumericUpDown about to be assigned, so that a catch block can colour that
        /// control red and reset it.
        /// </summary>
        public object m_obCtrl;

        public EBikeUC()
        {
            InitializeComponent();
            // The explicit cast throws InvalidCastException if the application's main window is
            // some other Window type; GetParams and SetParams depend on this reference.
            mainWindow = (MainWindow)Application.Current.MainWindow;
        }

        /// <summary>
        /// Assigns -1 to nud_Ver1, which throws ArgumentOutOfRangeException whenever that control's
        /// Minimum is above -1, and runs the same red-marking path that UpdateParamsToUI uses.
        /// </summary>
        private void ExceptionTest()
        {
            try
            {
                m_obCtrl = nud_Ver1;
                nud_Ver1.Value = -1;
            }
            catch (Exception e)
            {
                // Only a range error raised inside a NumericUpDown is reported, matched by the
                // declaring type name of the throwing method and by the exception type name; any
                // other exception is caught and ignored.
                if (e.TargetSite.ReflectedType.Name == "NumericUpDown" &&
                    e.GetType().ToString() == "System.ArgumentOutOfRangeException")
                {
                    (m_obCtrl as System.Windows.Forms.NumericUpDown).ForeColor = System.Drawing.Color.Red;
                    MessageBox.Show(e.ToString(), e.GetType().ToString());
                }

            }
        }

        //初始化InitRadioButton
        private void InitRadioButton()
        {
            // Setting IsChecked to true raises each button's Checked handler, so these defaults
            // also disable the winding-direction buttons and the start speed and leave only level
            // 1 enabled. Click handlers are not raised, so m_sParamCfg is not written here.
            rb_MotorAngel120.IsChecked = true;
            rb_HallRepair_Protect.IsChecked = true;
            rb_HallAutoLearn_Close.IsChecked = true;
            rb_WAA_Close.IsChecked = true;
            rb_WD_Auto.IsChecked = true;
            rb_MotorD_CW.IsChecked = true;
            rb_StartMode_Zero.IsChecked = true;
            rb_UnderVoltM_Normal.IsChecked = true;
            rb_RatedVolt_48V.IsChecked = true;
            rb_AdjDefaultMode1.IsChecked = true;
            rb_Motor2PC_Normal.IsChecked = true;
        }

        // 从UI更新参数保存结构
        public void UpdateUIToParams()
        {
            // Copies every control into m_sEBikeCfg in one pass; m_sParamCfg must already be
            // attached. Radio groups use else-if chains, so a group with no checked button writes
            // nothing and its field keeps the old value.
            ushort m_u16Data = 0;

            //版本号
            m_sParamCfg.m_sEBikeCfg.byVer1 = (byte)nud_Ver1.Value;
            // Explicit decimal-to-integer casts drop any fraction and throw OverflowException
            // outside the target range, e.g. 300 into a byte. Nothing here catches that, so fields
            // copied before the failing control stay written.
            m_sParamCfg.m_sEBikeCfg.byVer2 = (byte)nud_Ver2.Value;
            m_sParamCfg.m_sEBikeCfg.byVer3 = (byte)nud_Ver3.Value;
            m_sParamCfg.m_sEBikeCfg.byVer4 = (byte)nud_Ver4.Value;
            m_sParamCfg.m_sEBikeCfg.byVer5 = (byte)nud_Ver5.Value;
            m_sParamCfg.m_sEBikeCfg.byVer6 = (byte)nud_Ver6.Value;
            m_sParamCfg.m_sEBikeCfg.byVer7 = (byte)nud_Ver7.Value;
            m_sParamCfg.m_sEBikeCfg.byVer8 = (byte)nud_Ver8.Value;
            //电机极对数
            m_sParamCfg.m_sEBikeCfg.byPolePairs = (byte)nud_PolePairs.Value;
            //电机电压矢量角度范围
            if (rb_MotorAngel120.IsChecked == true)
                m_sParamCfg.m_sEBikeCfg.byMotorAngel = 0;
            else if (rb_MotorAngel60.IsChecked == true)
                m_sParamCfg.m_sEBikeCfg.byMotorAngel = 1;
            //相位修正修正方式
            m_sParamCfg.m_sEBikeCfg.byHallPhase = (byte)cmb_HallPhase.SelectedIndex;
            //电角度修正
            m_sParamCfg.m_sEBikeCfg.i16HallThetaComp = (Int16)nud_HallThetaComp.Value;
            //检修方式
            if (rb_HallRepair_Protect.IsChecked == true)
                m_sParamCfg.m_sEBikeCfg.byHallRepair = 0;
            else if (rb_HallRepair_Comp.IsChecked == true)
                m_sParamCfg.m_sEBikeCfg.byHallRepair = 1;
            //自动学习
            if (rb_HallAutoLearn_Close.IsChecked == true)
                m_sParamCfg.m_sEBikeCfg.byHallAutoLearn = 0;
            else if (rb_HallAutoLearn_Open.IsChecked == true)
                m_sParamCfg.m_sEBikeCfg.byHallAutoLearn = 1;
            //缠绳角度判断
            if (rb_WAA_Close.IsChecked == true)
                m_sParamCfg.m_sEBikeCfg.byWAA = 0;
            else if (rb_WAA_Open.IsChecked == true)
                m_sParamCfg.m_sEBikeCfg.byWAA = 1;
            //绕组方向
            if (rb_WD_Auto.IsChecked == true)
                m_sParamCfg.m_sEBikeCfg.byWindingDirect = 0;
            else if (rb_WD_CW.IsChecked == true)
                m_sParamCfg.m_sEBikeCfg.byWindingDirect = 1;
            else if (rb_WD_CCW.IsChecked == true)
                m_sParamCfg.m_sEBikeCfg.byWindingDirect = 2;
            //电机旋转方向
            if (rb_MotorD_CW.IsChecked == true)
                m_sParamCfg.m_sEBikeCfg.byMotorDirect = 0;
            else if (rb_MotorD_CCW.IsChecked == true)
                m_sParamCfg.m_sEBikeCfg.byMotorDirect = 1;
            //电机正反转改相
            if(rb_Motor2PC_Normal.IsChecked == true)
                m_sParamCfg.m_sEBikeCfg.byMotor2PhasesChg = 0;
            else if (rb_Motor2PC_Change.IsChecked == true)
                m_sParamCfg.m_sEBikeCfg.byMotor2PhasesChg = 1;
            //UF控制
            ushort.TryParse(tb_UserFunc.Text, System.Globalization.NumberStyles.HexNumber,null, out m_u16Data);
            // TryParse leaves 0 in m_u16Data when the text is not hex (empty, above FFFF, or
            // carrying a 0x prefix). An invalid entry is therefore stored as 0 silently, unlike
            // the TextChanged path, which shows a Format Error box.
            m_sParamCfg.m_sEBikeCfg.wUserFunc = m_u16Data;
            //初始化起步方式
            if(rb_StartMode_Zero.IsChecked == true)
                m_sParamCfg.m_sEBikeCfg.byStartMode = 0; 
            else if (rb_StartMode_NonZero.IsChecked == true)
                m_sParamCfg.m_sEBikeCfg.byStartMode = 1;
            //设定转速
            m_sParamCfg.m_sEBikeCfg.sbStartSpeed = (sbyte)nud_StartSpeed.Value;
            //软启动时间
            m_sParamCfg.m_sEBikeCfg.bySoftStartTime = (byte)nud_SoftStartTime.Value;
            //电池电压过低点保护
            if (rb_UnderVoltM_Normal.IsChecked == true)
                m_sParamCfg.m_sEBikeCfg.byUnderVoltMode = 0;
            else if (rb_UnderVoltM_Soft.IsChecked == true)
                m_sParamCfg.m_sEBikeCfg.byUnderVoltMode = 1;
            //额定电压
            if (rb_RatedVolt_24V.IsChecked == true)
                m_sParamCfg.m_sEBikeCfg.byRVol = 24;
            else if (rb_RatedVolt_36V.IsChecked == true)
                m_sParamCfg.m_sEBikeCfg.byRVol = 36;
            else if (rb_RatedVolt_48V.IsChecked == true)
                m_sParamCfg.m_sEBikeCfg.byRVol = 48;
            else if (rb_RatedVolt_60V.IsChecked == true)
                m_sParamCfg.m_sEBikeCfg.byRVol = 60;
            else if (rb_RatedVolt_72V.IsChecked == true)
                m_sParamCfg.m_sEBikeCfg.byRVol = 72;
            else if (rb_RatedVolt_84V.IsChecked == true)
                m_sParamCfg.m_sEBikeCfg.byRVol = 84;
            else if (rb_RatedVolt_96V.IsChecked == true)
                m_sParamCfg.m_sEBikeCfg.byRVol = 96;
            //欠压点
            m_sParamCfg.m_sEBikeCfg.byUVol = (byte)nud_UVol.Value;
            //过压点
            m_sParamCfg.m_sEBikeCfg.byOVol = (byte)nud_OVol.Value;
            //欠压回差
            m_sParamCfg.m_sEBikeCfg.dURVol = (double)nud_URVol.Value;
            //过压回差
            m_sParamCfg.m_sEBikeCfg.dORVol = (double)nud_ORVol.Value;
            //软欠压压差
            m_sParamCfg.m_sEBikeCfg.dSUVol = (double)nud_SUVol.Value;
            //采样电阻RV
            m_sParamCfg.m_sEBikeCfg.dRV = (double)nud_RV.Value;
            //功率控制电流
            m_sParamCfg.m_sEBikeCfg.sbPCR = (sbyte)nud_PCR.Value;
            //电池欠流点
            m_sParamCfg.m_sEBikeCfg.sbBCR = (sbyte)nud_BCR.Value;
            //软欠压电流
            m_sParamCfg.m_sEBikeCfg.sbHOCR = (sbyte)nud_HOCR.Value;
            //调速方式
            if(rb_AdjDefaultMode1.IsChecked == true)
                m_sParamCfg.m_sEBikeCfg.byLevelMode = 0;
            else if (rb_AdjSwitchMode2.IsChecked == true)
                m_sParamCfg.m_sEBikeCfg.byLevelMode = 1;
            else if (rb_AdjSwitchMode3.IsChecked == true)
                m_sParamCfg.m_sEBikeCfg.byLevelMode = 2;
            else if (rb_AdjKeyMode2.IsChecked == true)
                m_sParamCfg.m_sEBikeCfg.byLevelMode = 3;
            else if (rb_AdjKeyMode3.IsChecked == true)
                m_sParamCfg.m_sEBikeCfg.byLevelMode = 4;
            else if (rb_AdjKeyMode4.IsChecked == true)
                m_sParamCfg.m_sEBikeCfg.byLevelMode = 5;
            //电机等级1
            m_sParamCfg.m_sEBikeCfg.byLevel1Speed = (byte)nud_Level1Speed.Value;
            // All four levels are copied even when EnableAdjLevel has disabled some of them, so a
            // disabled control still contributes its current value.
            m_sParamCfg.m_sEBikeCfg.byLevel1CurrLimit = (byte)nud_Level1CurrentLimit.Value;
            //电机等级2
            m_sParamCfg.m_sEBikeCfg.byLevel2Speed = (byte)nud_Level2Speed.Value;
            m_sParamCfg.m_sEBikeCfg.byLevel2CurrLimit = (byte)nud_Level2CurrentLimit.Value;
            //电机等级3
            m_sParamCfg.m_sEBikeCfg.byLevel3Speed = (byte)nud_Level3Speed.Value;
            m_sParamCfg.m_sEBikeCfg.byLevel3CurrLimit = (byte)nud_Level3CurrentLimit.Value;
            //电机等级4
            m_sParamCfg.m_sEBikeCfg.byLevel4Speed = (byte)nud_Level4Speed.Value;
            m_sParamCfg.m_sEBikeCfg.byLevel4CurrLimit = (byte)nud_Level4CurrentLimit.Value;
        }

        // 从参数结构更新UI
        public void UpdateParamsToUI()
        {
            // Setting a NumericUpDown Value raises ValueChanged, and setting IsChecked to true
            // raises Checked. Each assignment below therefore also writes the same value back into
            // m_sParamCfg and refreshes which dependent controls are enabled.
            try
            {
                //版本号
                m_obCtrl = nud_Ver1;
                // A value outside the control's Minimum..Maximum throws
                // ArgumentOutOfRangeException. For that reason m_obCtrl is moved before each
                // assignment, so the catch knows which control failed.
                nud_Ver1.Value = m_sParamCfg.m_sEBikeCfg.byVer1;
                m_obCtrl = nud_Ver2;
                nud_Ver2.Value = m_sParamCfg.m_sEBikeCfg.byVer2;
                m_obCtrl = nud_Ver3;
                nud_Ver3.Value = m_sParamCfg.m_sEBikeCfg.byVer3;
                m_obCtrl = nud_Ver4;
                nud_Ver4.Value = m_sParamCfg.m_sEBikeCfg.byVer4;
                m_obCtrl = nud_Ver5;
                nud_Ver5.Value = m_sParamCfg.m_sEBikeCfg.byVer5;
                m_obCtrl = nud_Ver6;
                nud_Ver6.Value = m_sParamCfg.m_sEBikeCfg.byVer6;
                m_obCtrl = nud_Ver7;
                nud_Ver7.Value = m_sParamCfg.m_sEBikeCfg.byVer7;
                m_obCtrl = nud_Ver8;
                nud_Ver8.Value = m_sParamCfg.m_sEBikeCfg.byVer8;
                //电机极对数
                m_obCtrl = nud_PolePairs;
                nud_PolePairs.Value = m_sParamCfg.m_sEBikeCfg.byPolePairs;
                //电机电压矢量角度范围
                rb_MotorAngel120.IsChecked = (m_sParamCfg.m_sEBikeCfg.byMotorAngel == 0);
                // Both buttons of a group are assigned from the same code. A code outside the
                // group's range, e.g. byMotorAngel 2, leaves every button in the group unchecked.
                rb_MotorAngel60.IsChecked = (m_sParamCfg.m_sEBikeCfg.byMotorAngel == 1);
                //相位修正修正方式
                cmb_HallPhase.SelectedIndex = m_sParamCfg.m_sEBikeCfg.byHallPhase;
                //电角度修正
                m_obCtrl = nud_HallThetaComp;
                // m_obCtrl only follows NumericUpDown assignments. Radio, combo box and text box
                // assignments leave it pointing at the last NumericUpDown recorded.
                nud_HallThetaComp.Value = m_sParamCfg.m_sEBikeCfg.i16HallThetaComp;
                //检修方式
                rb_HallRepair_Protect.IsChecked = (m_sParamCfg.m_sEBikeCfg.byHallRepair == 0);
                rb_HallRepair_Comp.IsChecked = (m_sParamCfg.m_sEBikeCfg.byHallRepair == 1);
                //自动学习
                rb_HallAutoLearn_Close.IsChecked = (m_sParamCfg.m_sEBikeCfg.byHallAutoLearn == 0);
                rb_HallAutoLearn_Open.IsChecked = (m_sParamCfg.m_sEBikeCfg.byHallAutoLearn == 1);
                //缠绳停机
                rb_WAA_Close.IsChecked = (m_sParamCfg.m_sEBikeCfg.byWAA == 0);
                rb_WAA_Open.IsChecked = (m_sParamCfg.m_sEBikeCfg.byWAA == 1);
                //电机绕组方向
                rb_WD_Auto.IsChecked = (m_sParamCfg.m_sEBikeCfg.byWindingDirect == 0);
                rb_WD_CW.IsChecked = (m_sParamCfg.m_sEBikeCfg.byWindingDirect == 1);
                // Winding direction has three codes: 0 auto, 1 for the CW button, 2 for the CCW
                // button.
                rb_WD_CCW.IsChecked = (m_sParamCfg.m_sEBikeCfg.byWindingDirect == 2);
                //电机旋转方向
                rb_MotorD_CW.IsChecked = (m_sParamCfg.m_sEBikeCfg.byMotorDirect == 0);
                rb_MotorD_CCW.IsChecked = (m_sParamCfg.m_sEBikeCfg.byMotorDirect == 1);
                //正反转改相
                rb_Motor2PC_Normal.IsChecked = (m_sParamCfg.m_sEBikeCfg.byMotor2PhasesChg == 0);
                rb_Motor2PC_Change.IsChecked = (m_sParamCfg.m_sEBikeCfg.byMotor2PhasesChg == 1);
                //UF控制
                tb_UserFunc.Text = string.Format("{0:X4}", m_sParamCfg.m_sEBikeCfg.wUserFunc);//十六进制显示两个字节，4个字符
                //初始化起步方式
                rb_StartMode_Zero.IsChecked = (m_sParamCfg.m_sEBikeCfg.byStartMode == 0);
                // Setting tb_UserFunc.Text above raises its TextChanged handler, which parses the
                // text back. {0:X4} pads to four upper-case hex digits, e.g. 26 shows as 001A.
                rb_StartMode_NonZero.IsChecked = (m_sParamCfg.m_sEBikeCfg.byStartMode == 1);
                //设定转速
                m_obCtrl = nud_StartSpeed;
                nud_StartSpeed.Value = m_sParamCfg.m_sEBikeCfg.sbStartSpeed;
                //软启动时间
                m_obCtrl = nud_SoftStartTime;
                nud_SoftStartTime.Value = m_sParamCfg.m_sEBikeCfg.bySoftStartTime;
                //电池电压过低点保护模式
                rb_UnderVoltM_Normal.IsChecked = (m_sParamCfg.m_sEBikeCfg.byUnderVoltMode == 0);
                rb_UnderVoltM_Soft.IsChecked = (m_sParamCfg.m_sEBikeCfg.byUnderVoltMode == 1);
                //额定电压
                rb_RatedVolt_24V.IsChecked = (m_sParamCfg.m_sEBikeCfg.byRVol == 24);
                rb_RatedVolt_36V.IsChecked = (m_sParamCfg.m_sEBikeCfg.byRVol == 36);
                rb_RatedVolt_48V.IsChecked = (m_sParamCfg.m_sEBikeCfg.byRVol == 48);
                rb_RatedVolt_60V.IsChecked = (m_sParamCfg.m_sEBikeCfg.byRVol == 60);
                rb_RatedVolt_72V.IsChecked = (m_sParamCfg.m_sEBikeCfg.byRVol == 72);
                rb_RatedVolt_84V.IsChecked = (m_sParamCfg.m_sEBikeCfg.byRVol == 84);
                // byRVol holds volts, so any value other than 24 to 96 in steps of 12 leaves every
                // rated-voltage button unchecked.
                rb_RatedVolt_96V.IsChecked = (m_sParamCfg.m_sEBikeCfg.byRVol == 96);
                //欠压点
                m_obCtrl = nud_UVol;
                nud_UVol.Value = m_sParamCfg.m_sEBikeCfg.byUVol;
                //过压点
                m_obCtrl = nud_OVol;
                nud_OVol.Value = m_sParamCfg.m_sEBikeCfg.byOVol;
                //欠压回差
                m_obCtrl = nud_URVol;
                // The doubles are cast to decimal for the control; that cast throws
                // OverflowException for NaN or infinity, which the catch below then handles.
                nud_URVol.Value = (decimal)m_sParamCfg.m_sEBikeCfg.dURVol;
                //过压回差
                m_obCtrl = nud_ORVol;
                nud_ORVol.Value = (decimal)m_sParamCfg.m_sEBikeCfg.dORVol;
                //软欠压压差
                m_obCtrl = nud_SUVol;
                nud_SUVol.Value = (decimal)m_sParamCfg.m_sEBikeCfg.dSUVol;
                //采样电阻RV
                m_obCtrl = nud_RV;
                nud_RV.Value = (decimal)m_sParamCfg.m_sEBikeCfg.dRV;
                //功率控制电流
                m_obCtrl = nud_PCR;
                nud_PCR.Value = m_sParamCfg.m_sEBikeCfg.sbPCR;
                //电池欠流点
                m_obCtrl = nud_BCR;
                nud_BCR.Value = m_sParamCfg.m_sEBikeCfg.sbBCR;
                //软欠压电流
                m_obCtrl = nud_HOCR;
                nud_HOCR.Value = m_sParamCfg.m_sEBikeCfg.sbHOCR;
                //调速方式
                rb_AdjDefaultMode1.IsChecked = (m_sParamCfg.m_sEBikeCfg.byLevelMode == 0);
                rb_AdjSwitchMode2.IsChecked = (m_sParamCfg.m_sEBikeCfg.byLevelMode == 1);
                rb_AdjSwitchMode3.IsChecked = (m_sParamCfg.m_sEBikeCfg.byLevelMode == 2);
                rb_AdjKeyMode2.IsChecked = (m_sParamCfg.m_sEBikeCfg.byLevelMode == 3);
                rb_AdjKeyMode3.IsChecked = (m_sParamCfg.m_sEBikeCfg.byLevelMode == 4);
                // Six level-mode codes, 0 to 5. The selected button's Checked handler calls
                // EnableAdjLevel, so the level controls below are enabled or disabled before they
                // are filled.
                rb_AdjKeyMode4.IsChecked = (m_sParamCfg.m_sEBikeCfg.byLevelMode == 5);
                //电机等级1
                m_obCtrl = nud_Level1Speed;
                nud_Level1Speed.Value = m_sParamCfg.m_sEBikeCfg.byLevel1Speed;
                m_obCtrl = nud_Level1CurrentLimit;
                nud_Level1CurrentLimit.Value = m_sParamCfg.m_sEBikeCfg.byLevel1CurrLimit;
                //电机等级2
                m_obCtrl = nud_Level2Speed;
                nud_Level2Speed.Value = m_sParamCfg.m_sEBikeCfg.byLevel2Speed;
                m_obCtrl = nud_Level2CurrentLimit;
                nud_Level2CurrentLimit.Value = m_sParamCfg.m_sEBikeCfg.byLevel2CurrLimit;
                //电机等级3
                m_obCtrl = nud_Level3Speed;
                nud_Level3Speed.Value = m_sParamCfg.m_sEBikeCfg.byLevel3Speed;
                m_obCtrl = nud_Level3CurrentLimit;
                nud_Level3CurrentLimit.Value = m_sParamCfg.m_sEBikeCfg.byLevel3CurrLimit;
                //电机等级4
                m_obCtrl = nud_Level4Speed;
                nud_Level4Speed.Value = m_sParamCfg.m_sEBikeCfg.byLevel4Speed;
                m_obCtrl = nud_Level4CurrentLimit;
                nud_Level4CurrentLimit.Value = m_sParamCfg.m_sEBikeCfg.byLevel4CurrLimit;
            }
            catch (Exception ex)
            {
                // The load stops at the first failure, and later fields keep whatever the controls
                // showed before. The recorded NumericUpDown is turned red and reset to its
                // Minimum, and through ValueChanged that minimum is also written into m_sParamCfg.
                LOG.Write(ex.ToString());
                MessageBox.Show("Update EBike setting1 parameters failed." + ex.ToString());
                (m_obCtrl as System.Windows.Forms.NumericUpDown).ForeColor = System.Drawing.Color.Red;
                (m_obCtrl as System.Windows.Forms.NumericUpDown).Value = (m_obCtrl as System.Windows.Forms.NumericUpDown).Minimum;
            }
        }

        public void ClearErrorHighLight()
        {
            // Passes black to CommonFunc.SetForeColor for the children of myGrid1, the counterpart
            // to the red marking applied by UpdateParamsToUI and ExceptionTest.
            CommonFunc.SetForeColor(this.myGrid1.Children, System.Drawing.Color.Black);
        }

        /// <summary>
        /// Drives every NumericUpDown to its own Minimum. With a configuration attached, each
        /// ValueChanged handler copies that minimum into m_sParamCfg; radio buttons, the combo box
        /// and the hex text box are left unchanged.
        /// </summary>
        public void SetAllNudValueMin()
        {
            //版本号
            nud_Ver1.Value = nud_Ver1.Minimum;
            nud_Ver2.Value = nud_Ver2.Minimum;
            nud_Ver3.Value = nud_Ver3.Minimum;
            nud_Ver4.Value = nud_Ver4.Minimum;
            nud_Ver5.Value = nud_Ver5.Minimum;
            nud_Ver6.Value = nud_Ver6.Minimum;
            nud_Ver7.Value = nud_Ver7.Minimum;
            nud_Ver8.Value = nud_Ver8.Minimum;
            //电机极对数
            nud_PolePairs.Value = nud_PolePairs.Minimum;
            //电角度修正
            nud_HallThetaComp.Value = nud_HallThetaComp.Minimum;
            //设定转速
            nud_StartSpeed.Value = nud_StartSpeed.Minimum;
            //软启动时间
            nud_SoftStartTime.Value = nud_SoftStartTime.Minimum;
            //欠压点
            nud_UVol.Value = nud_UVol.Minimum;
            //过压点
            nud_OVol.Value = nud_OVol.Minimum;
            //欠压回差
            nud_URVol.Value = nud_URVol.Minimum;
            //过压回差
            nud_ORVol.Value = nud_ORVol.Minimum;
            //软欠压压差
            nud_SUVol.Value = nud_SUVol.Minimum;
            //采样电阻RV
            nud_RV.Value = nud_RV.Minimum;
            //功率控制电流
            nud_PCR.Value = nud_PCR.Minimum;
            //电池欠流点
            nud_BCR.Value = nud_BCR.Minimum;
            //软欠压电流
            nud_HOCR.Value = nud_HOCR.Minimum;
            //电机等级1
            nud_Level1Speed.Value = nud_Level1Speed.Minimum;
            nud_Level1CurrentLimit.Value = nud_Level1CurrentLimit.Minimum;
            //电机等级2
            nud_Level2Speed.Value = nud_Level2Speed.Minimum;
            nud_Level2CurrentLimit.Value = nud_Level2CurrentLimit.Minimum;
            //电机等级3
            nud_Level3Speed.Value = nud_Level3Speed.Minimum;
            nud_Level3CurrentLimit.Value = nud_Level3CurrentLimit.Minimum;
            //电机等级4
            nud_Level4Speed.Value = nud_Level4Speed.Minimum;
            nud_Level4CurrentLimit.Value = nud_Level4CurrentLimit.Minimum;
        }
        // 获取参数值
        public void GetParams()
        {
            // Copies only m_sEBikeCfg into the main window's configuration. Call it after edits or
            // UpdateUIToParams so that the main window sees them.
            mainWindow.m_sParamCfg.m_sEBikeCfg = m_sParamCfg.m_sEBikeCfg;
        }

        // 设置参数值
        public void SetParams()
        {
            // Attaches the main window's configuration. Until this runs, the value handlers skip
            // their writes and UpdateParamsToUI has nothing to read.
            m_sParamCfg = mainWindow.m_sParamCfg;
        }
        //使能各级别
        private void EnableAdjLevel(bool level1Enable, bool level2Enable, bool level3Enable, bool level4Enable)
        {
            // Speed and current limit of one level are always enabled together. The level-mode
            // handlers pass a prefix of trues: 1, 2, 3 or 4 levels.
            nud_Level1Speed.Enabled = level1Enable;
            nud_Level1CurrentLimit.Enabled = level1Enable;
            nud_Level2Speed.Enabled = level2Enable;
            nud_Level2CurrentLimit.Enabled = level2Enable;
            nud_Level3Speed.Enabled = level3Enable;
            nud_Level3CurrentLimit.Enabled = level3Enable;
            nud_Level4Speed.Enabled = level4Enable;
            nud_Level4CurrentLimit.Enabled = level4Enable;
        }

        //计算电角度修正
        public Int16 CalcThetaComp(Int16 i16ThetaComp)
        {
            // Maps degrees onto the signed 16-bit range, 180 to 32767. For example, 90 gives 32767
            // * 0.5 = 16383.5, and the cast truncates to 16383.
            Int16 m_i16ThetaComp = (Int16)(short.MaxValue * (i16ThetaComp / 180.0));
            return m_i16ThetaComp;
        }
        //获取电角度修正
        public Int16 GetThetaComp(byte byTCHighByte, byte byTCLowByte)
        {
            // Rebuilds the word from its bytes, e.g. high 0x3F, low 0xFF gives 0x3FFF = 16383.
            // Under default unchecked conversion, a high byte of 0x80 or more yields a negative
            // angle.
            Int16 m_i16ThetaComp = (Int16)(byTCLowByte | (byTCHighByte << 8));
            // Decodes back to degrees with truncation, e.g. 16383 / 32767 * 180 = 89.997, which
            // becomes 89.
            Int16 m_i16Data = (Int16)(m_i16ThetaComp / (double)short.MaxValue * 180.0);
            return m_i16Data;
        }
        //计算欠压点电压
        public UInt16 CalcUVol(byte byUVol, double dRV)
        {
            // Scales volts by the full-scale figure dRV * 5, truncating. For example, UVol 42 with
            // RV 20.0 gives 32767 * 42 / 100 = 13762.14, stored as 13762.
            UInt16 m_u16UVol = (UInt16)(short.MaxValue * (byUVol / (dRV * 5.0)));
            return m_u16UVol;
        }
        //获取欠压点电压
        public byte GetUVol(byte byUVolHighByte, byte byUVolLowByte, double dRV)
        {
            UInt16 m_u16UVol = (UInt16)(byUVolLowByte | (byUVolHighByte << 8));
            // Rounds rather than truncates on the way back, so 13762 * 100 / 32767 = 41.9996
            // returns 42.
            double m_Data = Math.Round(m_u16UVol / (double)short.MaxValue * (dRV * 5.0), 0);
            return (byte)m_Data;
        }
        //计算过压点电压
        public UInt16 CalcOVol(byte byOVol, double dRV)
        {
            // Same scaling as CalcUVol, e.g. OVol 60 with RV 20.0 gives 19660.2, stored as 19660.
            UInt16 m_u16OVol = (UInt16)(short.MaxValue * (byOVol / (dRV * 5.0)));
            return m_u16OVol;
        }
        //获取过压点电压
        public byte GetOVol(byte byOVolHighByte, byte byOVolLowByte, double dRV)
        {
            UInt16 m_u16OVol = (UInt16)(byOVolLowByte | (byOVolHighByte << 8));
            // 19660 * 100 / 32767 = 59.9994, rounded to 60.
            double m_Data = Math.Round(m_u16OVol / (double)short.MaxValue * (dRV * 5.0), 0);
            return (byte)m_Data;
        }
        //计算欠压回差
        public UInt16 CalcURVol(byte byUVol, double dURVol, double dRV)
        {
            // Encodes the recovery point UVol plus the hysteresis, rounded. For example, 42 + 2.5
            // with RV 20.0 gives 32767 * 44.5 / 100 = 14581.3, stored as 14581.
            double m_dURVol = Math.Round(short.MaxValue * ((byUVol + dURVol) / (dRV * 5.0)), 0);
            return (UInt16)m_dURVol;
        }
        //获取欠压回差
        public double GetURVol(byte byURVolHighByte, byte byURVolLowByte, byte byUVol, double dRV)
        {
            UInt16 m_u16URVol = (UInt16)(byURVolLowByte | (byURVolHighByte << 8));
            // Decodes the absolute point and subtracts UVol, rounding to one decimal: 14581 * 100
            // / 32767 = 44.499, minus 42 gives 2.5. The byUVol passed in must match the one used
            // to encode.
            double m_Data = Math.Round((m_u16URVol * (dRV * 5.0)) / (double)short.MaxValue - byUVol, 1);
            return m_Data;
        }
        //计算过压回差
        public UInt16 CalcORVol(byte byOVol, double dORVol, double dRV)
        {
            // The recovery point lies below OVol, so the hysteresis is subtracted. For example, 60
            // - 3.0 with RV 20.0 gives 32767 * 57 / 100 = 18677.19, stored as 18677.
            double m_dORVol = Math.Round(short.MaxValue * ((byOVol - dORVol) / (dRV * 5.0)), 0);
            return (UInt16)m_dORVol;
        }
        /// <summary>
        /// Win32 call that sends a string to an attached debugger's output; GetORVol uses it for a
        /// trace line.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        private static extern void OutputDebugString(string message);

        //获取过压回差
        public double GetORVol(byte byORVolHighByte, byte byORVolLowByte, byte byOVol, double dRV)
        {
            UInt16 m_u16ORVol = (UInt16)(byORVolLowByte | (byORVolHighByte << 8));
            // Inverse of CalcORVol: 18677 * 100 / 32767 = 56.9994, and 60 minus that gives 3.0006,
            // rounded to 3.0.
            double m_Data = Math.Round(byOVol - (m_u16ORVol * (dRV * 5.0)) / (double)short.MaxValue, 1);
            // Traces the raw word, OVol, RV and the decoded hysteresis to the debugger output.
            OutputDebugString("rec:" + m_u16ORVol+", OVol:"+ byOVol+", RV:"+dRV+", ORVol:" + m_Data);
            return m_Data;
        }

        //计算软欠压压差
        public UInt16 CalcSUVol(byte byUVol, double dSUVol, double dRV)
        {
            // Encoded like CalcURVol, as UVol plus the soft under-voltage difference.
            double m_dSUVol = Math.Round(short.MaxValue * ((byUVol + dSUVol) / (dRV * 5.0)), 0);
            return (UInt16)m_dSUVol;
        }
        //获取软欠压压差
        public double GetSUVol(byte bySUVolHighByte, byte bySUVolLowByte, byte byUVol, double dRV)
        {
            UInt16 m_u16SUVol = (UInt16)(bySUVolLowByte | (bySUVolHighByte << 8));
            // Decoded like GetURVol: the absolute point minus UVol, rounded to one decimal.
            double m_Data = Math.Round((m_u16SUVol * (dRV * 5.0)) / (double)short.MaxValue - byUVol, 1);
            return m_Data;
        }
        //计算采样电阻
        public UInt16 CalcRV(double dRV)
        {
            // Stores tenths, truncating, e.g. 20.0 becomes 200 and 20.07 becomes 200.
            UInt16 m_u16RV = (UInt16)(dRV * 10.0);
            return m_u16RV;
        }
        //获取采样电阻
        public double GetRV(byte byRVHighByte, byte byRVLowByte)
        {
            UInt16 m_u16RV = (UInt16)(byRVLowByte | (byRVHighByte << 8));
            // 200 / 10 gives back 20.0; the rounding to one decimal matches the tenths resolution.
            double m_Data = Math.Round(m_u16RV / 10.0, 1);
            return m_Data;
        }

        /// <summary>
        /// With the WAA option off, the winding-direction buttons are disabled, but their stored
        /// code is kept.
        /// </summary>
        private void rb_WAA_Close_Checked(object sender, RoutedEventArgs e)
        {
            rb_WD_Auto.IsEnabled = false;
            rb_WD_CW.IsEnabled = false;
            rb_WD_CCW.IsEnabled = false;
        }

        private void rb_WAA_Open_Checked(object sender, RoutedEventArgs e)
        {
            rb_WD_Auto.IsEnabled = true;
            rb_WD_CW.IsEnabled = true;
            rb_WD_CCW.IsEnabled = true;
        }     

        //启动方式  0启动 非零启动
        private void rb_StartMode_Zero_Checked(object sender, RoutedEventArgs e)
        {
            // Zero start disables the start speed field; the stored sbStartSpeed is left
            // unchanged.
            nud_StartSpeed.Enabled = false;
        }

        private void rb_StartMode_NonZero_Checked(object sender, RoutedEventArgs e)
        {
            nud_StartSpeed.Enabled = true;
        }

        /// <summary>
        /// The switch and key modes with the same level count enable the same levels: mode 1
        /// enables 1 level, mode 2 enables 2, mode 3 enables 3, and key mode 4 enables all 4.
        /// </summary>
        private void rb_AdjDefaultMode1_Checked(object sender, RoutedEventArgs e)
        {
            EnableAdjLevel(true, false, false, false);
        }

        private void rb_AdjSwitchMode2_Checked(object sender, RoutedEventArgs e)
        {
            EnableAdjLevel(true, true, false, false);
        }

        private void rb_AdjSwitchMode3_Checked(object sender, RoutedEventArgs e)
        {
            EnableAdjLevel(true, true, true, false);
        }

        private void rb_AdjKeyMode2_Checked(object sender, RoutedEventArgs e)
        {
            EnableAdjLevel(true, true, false, false);
        }

        private void rb_AdjKeyMode3_Checked(object sender, RoutedEventArgs e)
        {
            EnableAdjLevel(true, true, true, false);
        }

        private void rb_AdjKeyMode4_Checked(object sender, RoutedEventArgs e)
        {
            EnableAdjLevel(true, true, true, true);
        }        

        /// <summary>
        /// Each ValueChanged handler from here on copies one control into its field. These handlers
        /// fire for programmatic changes too, so loads and resets also pass through them.
        /// </summary>
        private void nud_Ver1_ValueChanged(object sender, EventArgs e)
        {
            //Init不赋值
            if (m_sParamCfg == null)
                return;
            m_sParamCfg.m_sEBikeCfg.byVer1 = (byte)nud_Ver1.Value;
        }

        private void nud_Ver2_ValueChanged(object sender, EventArgs e)
        {
            //Init不赋值
            if (m_sParamCfg == null)
                return;
            m_sParamCfg.m_sEBikeCfg.byVer2 = (byte)nud_Ver2.Value;
        }

        private void nud_Ver3_ValueChanged(object sender, EventArgs e)
        {
            //Init不赋值
            if (m_sParamCfg == null)
                return;
            m_sParamCfg.m_sEBikeCfg.byVer3 = (byte)nud_Ver3.Value;
        }

        private void nud_Ver4_ValueChanged(object sender, EventArgs e)
        {
            //Init不赋值
            if (m_sParamCfg == null)
                return;
            m_sParamCfg.m_sEBikeCfg.byVer4 = (byte)nud_Ver4.Value;
        }

        private void nud_Ver5_ValueChanged(object sender, EventArgs e)
        {
            //Init不赋值
            if (m_sParamCfg == null)
                return;
            m_sParamCfg.m_sEBikeCfg.byVer5 = (byte)nud_Ver5.Value;
        }

        private void nud_Ver6_ValueChanged(object sender, EventArgs e)
        {
            //Init不赋值
            if (m_sParamCfg == null)
                return;
            m_sParamCfg.m_sEBikeCfg.byVer6 = (byte)nud_Ver6.Value;
        }

        private void nud_Ver7_ValueChanged(object sender, EventArgs e)
        {
            //Init不赋值
            if (m_sParamCfg == null)
                return;
            m_sParamCfg.m_sEBikeCfg.byVer7 = (byte)nud_Ver7.Value;
        }

        private void nud_Ver8_ValueChanged(object sender, EventArgs e)
        {
            //Init不赋值
            if (m_sParamCfg == null)
                return;
            m_sParamCfg.m_sEBikeCfg.byVer8 = (byte)nud_Ver8.Value;
        }

        private void nud_PolePairs_ValueChanged(object sender, EventArgs e)
        {
            //Init不赋值
            if (m_sParamCfg == null)
                return;
            m_sParamCfg.m_sEBikeCfg.byPolePairs = (byte)nud_PolePairs.Value;
        }

        /// <summary>
        /// Radio Click handlers run only on user clicks. Each reads the whole group, so the clicked
        /// sender itself is not needed.
        /// </summary>
        private void rb_MotorAngel_Click(object sender, RoutedEventArgs e)
        {
            //Init不赋值
            if (m_sParamCfg == null)
                return;
            if (rb_MotorAngel120.IsChecked == true)
                m_sParamCfg.m_sEBikeCfg.byMotorAngel = 0;
            else if (rb_MotorAngel60.IsChecked == true)
                m_sParamCfg.m_sEBikeCfg.byMotorAngel = 1;
        }

        private void cmb_HallPhase_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            //Init不赋值
            if (m_sParamCfg == null)
                return;
            // With no selection, SelectedIndex is -1, which under default unchecked conversion is
            // stored as 255.
            m_sParamCfg.m_sEBikeCfg.byHallPhase = (byte)cmb_HallPhase.SelectedIndex;
        }
        
        private void nud_HallThetaComp_ValueChanged(object sender, EventArgs e)
        {
            //Init不赋值
            if (m_sParamCfg == null)
                return;
            m_sParamCfg.m_sEBikeCfg.i16HallThetaComp = (Int16)nud_HallThetaComp.Value;
        }

        private void rb_HallRepair_Click(object sender, RoutedEventArgs e)
        {
            //Init不赋值
            if (m_sParamCfg == null)
                return;

            if (rb_HallRepair_Protect.IsChecked == true)
                m_sParamCfg.m_sEBikeCfg.byHallRepair = 0;
            else if (rb_HallRepair_Comp.IsChecked == true)
                m_sParamCfg.m_sEBikeCfg.byHallRepair = 1;
        }

        private void rb_HallAutoLearn_Click(object sender, RoutedEventArgs e)
        {
            //Init不赋值
            if (m_sParamCfg == null)
                return;
            if (rb_HallAutoLearn_Close.IsChecked == true)
                m_sParamCfg.m_sEBikeCfg.byHallAutoLearn = 0;
            else if (rb_HallAutoLearn_Open.IsChecked == true)
                m_sParamCfg.m_sEBikeCfg.byHallAutoLearn = 1;
        }

        private void rb_WAA_Click(object sender, RoutedEventArgs e)
        {
            //Init不赋值
            if (m_sParamCfg == null)
                return;
            if (rb_WAA_Close.IsChecked == true)
                m_sParamCfg.m_sEBikeCfg.byWAA = 0;
            else if (rb_WAA_Open.IsChecked == true)
                m_sParamCfg.m_sEBikeCfg.byWAA = 1;
        }

        private void rb_WD_Click(object sender, RoutedEventArgs e)
        {
            //Init不赋值
            if (m_sParamCfg == null)
                return;
            if (rb_WD_Auto.IsChecked == true)
                m_sParamCfg.m_sEBikeCfg.byWindingDirect = 0;
            else if (rb_WD_CW.IsChecked == true)
                m_sParamCfg.m_sEBikeCfg.byWindingDirect = 1;
            else if (rb_WD_CCW.IsChecked == true)
                m_sParamCfg.m_sEBikeCfg.byWindingDirect = 2;
        }

        private void rb_MotorD_Click(object sender, RoutedEventArgs e)
        {
            //Init不赋值
            if (m_sParamCfg == null)
                return;
            if (rb_MotorD_CW.IsChecked == true)
                m_sParamCfg.m_sEBikeCfg.byMotorDirect = 0;
            else if (rb_MotorD_CCW.IsChecked == true)
                m_sParamCfg.m_sEBikeCfg.byMotorDirect = 1;
        }

        private void rb_Motor2PC_Click(object sender, RoutedEventArgs e)
        {
            //Init不赋值
            if (m_sParamCfg == null)
                return;
            if (rb_Motor2PC_Normal.IsChecked == true)
                m_sParamCfg.m_sEBikeCfg.byMotor2PhasesChg = 0;
            else if (rb_Motor2PC_Change.IsChecked == true)
                m_sParamCfg.m_sEBikeCfg.byMotor2PhasesChg = 1;
        }   

        private void tb_UserFunc_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            //Init不赋值
            if (m_sParamCfg == null)
                return;
            // The event's sender is expected to be tb_UserFunc.
            System.Windows.Controls.TextBox tb = sender as System.Windows.Controls.TextBox;
            ushort u16Data = 0;
            // The return code is ignored; an invalid entry still lands here as 0.
            ParseHexStringToWord(tb, out u16Data);
            m_sParamCfg.m_sEBikeCfg.wUserFunc = u16Data;
        }

        public int ParseHexStringToWord(System.Windows.Controls.TextBox textBox,out ushort value)
        {
            int nRetCode = 0;
            try
            {
                // Guards a null Text; any other text goes to ushort.Parse.
                if (textBox.Text == null)
                    value = 0;
                else
                    value = ushort.Parse(textBox.Text, System.Globalization.NumberStyles.HexNumber);
            }
            catch (Exception ex)
            {
                // Both errors are reported the same way.
                MessageBox.Show(ex.Message, "Format Error");
                value = 0;
                // Writing "0" raises TextChanged again, which parses cleanly and stores 0.
                textBox.Text = value.ToString();
            }
            // Returns 0 on every path; callers read the result through value.
            return nRetCode;
        }

        private void rb_StartMode_Click(object sender, RoutedEventArgs e)
        {
            //Init不赋值
            if (m_sParamCfg == null)
                return;

            if (rb_StartMode_Zero.IsChecked == true)
                m_sParamCfg.m_sEBikeCfg.byStartMode = 0;
            else if (rb_StartMode_NonZero.IsChecked == true)
                m_sParamCfg.m_sEBikeCfg.byStartMode = 1;
        }

        private void nud_StartSpeed_ValueChanged(object sender, EventArgs e)
        {
            //Init不赋值
            if (m_sParamCfg == null)
                return;
            // The decimal-to-sbyte cast limits the start speed to -128..127 and throws
            // OverflowException outside that range.
            m_sParamCfg.m_sEBikeCfg.sbStartSpeed = (sbyte)nud_StartSpeed.Value;
        }

        private void nud_SoftStartTime_ValueChanged(object sender, EventArgs e)
        {
            //Init不赋值
            if (m_sParamCfg == null)
                return;
            m_sParamCfg.m_sEBikeCfg.bySoftStartTime = (byte)nud_SoftStartTime.Value;
        }

        private void rb_UnderVoltM_Click(object sender, RoutedEventArgs e)
        {
            //Init不赋值
            if (m_sParamCfg == null)
                return;
            if (rb_UnderVoltM_Normal.IsChecked == true)
                m_sParamCfg.m_sEBikeCfg.byUnderVoltMode = 0;
            else if (rb_UnderVoltM_Soft.IsChecked == true)
                m_sParamCfg.m_sEBikeCfg.byUnderVoltMode = 1;
        }

        private void rb_RatedVolt_Click(object sender, RoutedEventArgs e)
        {
            //Init不赋值
            if (m_sParamCfg == null)
                return;
            // Stores the volt value itself rather than a button index, matching the checks in
            // UpdateParamsToUI.
            if (rb_RatedVolt_24V.IsChecked == true)
                m_sParamCfg.m_sEBikeCfg.byRVol = 24;
            else if (rb_RatedVolt_36V.IsChecked == true)
                m_sParamCfg.m_sEBikeCfg.byRVol = 36;
            else if (rb_RatedVolt_48V.IsChecked == true)
                m_sParamCfg.m_sEBikeCfg.byRVol = 48;
            else if (rb_RatedVolt_60V.IsChecked == true)
                m_sParamCfg.m_sEBikeCfg.byRVol = 60;
            else if (rb_RatedVolt_72V.IsChecked == true)
                m_sParamCfg.m_sEBikeCfg.byRVol = 72;
            else if (rb_RatedVolt_84V.IsChecked == true)
                m_sParamCfg.m_sEBikeCfg.byRVol = 84;
            else if (rb_RatedVolt_96V.IsChecked == true)
                m_sParamCfg.m_sEBikeCfg.byRVol = 96;
        }

        private void nud_UVol_ValueChanged(object sender, EventArgs e)
        {
            //Init不赋值
            if (m_sParamCfg == null)
                return;
            m_sParamCfg.m_sEBikeCfg.byUVol = (byte)nud_UVol.Value;
        }

        private void nudOVol_ValueChanged(object sender, EventArgs e)
        {
            //Init不赋值
            if (m_sParamCfg == null)
                return;
            m_sParamCfg.m_sEBikeCfg.byOVol = (byte)nud_OVol.Value;
        }

        private void nud_URVol_ValueChanged(object sender, EventArgs e)
        {
            //Init不赋值
            if (m_sParamCfg == null)
                return;
            m_sParamCfg.m_sEBikeCfg.dURVol = (double)nud_URVol.Value;
        }

        private void nud_ORVol_ValueChanged(object sender, EventArgs e)
        {
            //Init不赋值
            if (m_sParamCfg == null)
                return;
            m_sParamCfg.m_sEBikeCfg.dORVol = (double)nud_ORVol.Value;
        }

        private void nud_SUVol_ValueChanged(object sender, EventArgs e)
        {
            //Init不赋值
            if (m_sParamCfg == null)
                return;
            m_sParamCfg.m_sEBikeCfg.dSUVol = (double)nud_SUVol.Value;
        }

        private void nud_RH_ValueChanged(object sender, EventArgs e)
        {
        }

        private void nud_RL_ValueChanged(object sender, EventArgs e)
        {
        }

        private void nud_RV_ValueChanged(object sender, EventArgs e)
        {
            //Init不赋值
            if (m_sParamCfg == null)
                return;
            // dRV appears in every voltage conversion above, so changing it rescales all encoded
            // voltage words even when the volt settings stay the same.
            m_sParamCfg.m_sEBikeCfg.dRV = (double)nud_RV.Value;
        }

        private void nud_PCR_ValueChanged(object sender, EventArgs e)
        {
            //Init不赋值
            if (m_sParamCfg == null)
                return;
            m_sParamCfg.m_sEBikeCfg.sbPCR = (sbyte)nud_PCR.Value;
        }

        private void nud_BCR_ValueChanged(object sender, EventArgs e)
        {
            //Init不赋值
            if (m_sParamCfg == null)
                return;
            m_sParamCfg.m_sEBikeCfg.sbBCR = (sbyte)nud_BCR.Value;
        }

        private void nud_HOCR_ValueChanged(object sender, EventArgs e)
        {
            //Init不赋值
            if (m_sParamCfg == null)
                return;
            m_sParamCfg.m_sEBikeCfg.sbHOCR = (sbyte)nud_HOCR.Value;
        }

        private void rb_LevelMode_Click(object sender, RoutedEventArgs e)
        {
            //Init不赋值
            if (m_sParamCfg == null)
                return;
            // The level-mode buttons split their work: the Click handler stores the code, while
            // the Checked handlers change which level fields are enabled.
            if (rb_AdjDefaultMode1.IsChecked == true)
                m_sParamCfg.m_sEBikeCfg.byLevelMode = 0;
            else if (rb_AdjSwitchMode2.IsChecked == true)
                m_sParamCfg.m_sEBikeCfg.byLevelMode = 1;
            else if (rb_AdjSwitchMode3.IsChecked == true)
                m_sParamCfg.m_sEBikeCfg.byLevelMode = 2;
            else if (rb_AdjKeyMode2.IsChecked == true)
                m_sParamCfg.m_sEBikeCfg.byLevelMode = 3;
            else if (rb_AdjKeyMode3.IsChecked == true)
                m_sParamCfg.m_sEBikeCfg.byLevelMode = 4;
            else if (rb_AdjKeyMode4.IsChecked == true)
                m_sParamCfg.m_sEBikeCfg.byLevelMode = 5;
        }

        private void nud_Level1Speed_ValueChanged(object sender, EventArgs e)
        {
            //Init不赋值
            if (m_sParamCfg == null)
                return;
            // The level speeds and current limits are stored as bytes regardless of whether the
            // level is currently enabled.
            m_sParamCfg.m_sEBikeCfg.byLevel1Speed = (byte)nud_Level1Speed.Value;
        }

        private void nud_Level1CurrentLimit_ValueChanged(object sender, EventArgs e)
        {
            //Init不赋值
            if (m_sParamCfg == null)
                return;
            m_sParamCfg.m_sEBikeCfg.byLevel1CurrLimit = (byte)nud_Level1CurrentLimit.Value;
        }
        
        private void nud_Level2Speed_ValueChanged(object sender, EventArgs e)
        {
            //Init不赋值
            if (m_sParamCfg == null)
                return;
            m_sParamCfg.m_sEBikeCfg.byLevel2Speed = (byte)nud_Level2Speed.Value;
        }

        private void nud_Level2CurrentLimit_ValueChanged(object sender, EventArgs e)
        {
            //Init不赋值
            if (m_sParamCfg == null)
                return;
            m_sParamCfg.m_sEBikeCfg.byLevel2CurrLimit = (byte)nud_Level2CurrentLimit.Value;
        }
        
        private void nud_Level3Speed_ValueChanged(object sender, EventArgs e)
        {
            //Init不赋值
            if (m_sParamCfg == null)
                return;
            m_sParamCfg.m_sEBikeCfg.byLevel3Speed = (byte)nud_Level3Speed.Value;
        }

        private void nud_Level3CurrentLimit_ValueChanged(object sender, EventArgs e)
        {
            //Init不赋值
            if (m_sParamCfg == null)
                return;
            m_sParamCfg.m_sEBikeCfg.byLevel3CurrLimit = (byte)nud_Level3CurrentLimit.Value;
        }

        private void nud_Level4Speed_ValueChanged(object sender, EventArgs e)
        {
            //Init不赋值
            if (m_sParamCfg == null)
                return;
            m_sParamCfg.m_sEBikeCfg.byLevel4Speed = (byte)nud_Level4Speed.Value;
        }

        private void nud_Level4CurrentLimit_ValueChanged(object sender, EventArgs e)
        {
            //Init不赋值
            if (m_sParamCfg == null)
                return;
            m_sParamCfg.m_sEBikeCfg.byLevel4CurrLimit = (byte)nud_Level4CurrentLimit.Value;
        }

        private void nud_TextChanged(object sender, EventArgs e)
        {
        }
    }
}
#endregion
