using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;
 

namespace RenvaZo
{
    class DllWriterAPI
    {
        ///////////////////////////////////////////////
        // some initialize definations
        public const int CBCODE_DEVICEPLUGED = 1;
        public const int CBCODE_DEVICEPULLOUTED = 2;
        public const int CBCODE_BEGINTASK = 3;
        public const int CBCODE_DOTASK = 4;
        public const int CBCODE_ENDTASK = 5;
        public const int CBCODE_STATUSTXTCHANGED = 6;
        public const int CBCODE_BEGINSUBTASK = 8;
        public const int CBCODE_DOSUBTASK = 9;
        public const int CBCODE_WRITECODEFILE = 16;
        public const int CBCODE_RESETTYPE = 17;
        public const int CBCODE_SENDTRACKINFO = 18;

        public const int MAX_VALUE = 250;
        public const int MAX_REG_NUM = 100;

		public static int _sTotalStepCnt;
		public static int _sCurrentStepCnt;
		public static string _strTextChanged;
		public static  uint _dwDevStatus;

		public enum E_GPL32_DOWNLOADER_CALLBACK_PARAM_TYPE : int
		{
			eGPL32_DOWNLOADER_CALLBACK_DEVICE_PLUGGED = 0,		//!< New device is plugged into computer and it's skipped? or downloading? Usually, ignore this message.	psDevIndex is valid
			eGPL32_DOWNLOADER_CALLBACK_DEVICE_UNPLUGGED = 1,	//!< A device is unplugged, device resource would be release. Make sure to call back before uninitiate this device. psDevIndex is valid

			eGPL32_DOWNLOADER_CALLBACK_BEGIN_TASK = 2,			//!< If a device want to do some preparation before it starts to write file, so call back before actually download begin. Usually it is like set Progress Bar Max Pos. psParam is valid.
			eGPL32_DOWNLOADER_CALLBACK_DONE_TASK_STEP = 3,		//!< Indicate download progress. Usually used to set Progress bar pos. psParam is valid
			eGPL32_DOWNLOADER_CALLBACK_END_TASK = 4,			//!< If a device want to do something to clear work, callback here after the download process completed.

			eGPL32_DOWNLOADER_CALLBACK_TEXT_CHANGED = 5,		//!< When the status of a device is changed. usually used to update status text string. psText is valid.

			eGPL32_DOWNLOADER_CALLBACK_WRITE_CODE_FILE = 6,		//!< If file name should be identify to distinguish different devices, callback here to set different code file.	psFileName is validate
			eGPL32_DOWNLOADER_CALLBACK_SET_PROGRESS_MAX_POS = 7,//!< set progress bar max pos , 
			eGPL32_DOWNLOADER_CALLBACK_SET_PROGRESS_POS = 8,    //!< progress bar pos

			eGPL32_DOWNLOADER_CALLBACK_SEND_TRACK_INFO = 9,			//!< callback track information.

		};

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		public struct S_DevMapInfo
		{
			public Boolean bDisplayd;

			public ushort wHubIndex;
			public ushort wPortIndex;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_VALUE)]
			public Char[] tszDevSN;

		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		public struct S_UParam
		{
			public UInt32 dwParam;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
			public string ptszParam;
		}

		//typedef struct _S_STATUS_PARAM
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		public struct S_StatusParam
		{
			public byte byFlag;
			public ushort wCBCode;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
			public string ptszDevSN; //[64];	//!< identify which device is calling back
			public IntPtr hStatusReportWnd;        //!< USB agent lib will send message to this window
		};

		/*! Each device will be assigned to a file seperately and run in a seperate thread. 
		 * To make it simple, so USB Downloader Lib defines a callback format. when the status of devices are changed, this device will callback to 
		 * let main module know, and follow it. Every devices will callback in the same way, but different meaning indicated by its param.	 
		 */
		//! Called in an internal usb thread. Update UI with window messages.
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		public struct S_GPL32DownloaderCallbackParam
		{
			public S_UParam sParam;		//!< Unsigned part of the struct
			public E_GPL32_DOWNLOADER_CALLBACK_PARAM_TYPE eParamType;	//!< Indicate the type of callback message.
			public S_StatusParam sStatusParam; //!< Status part of the struct	  
		}

		//S_REGISTER_STRUCT,*PS_REGISTER_STRUCT;
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		public struct S_RegisterStruct
		{
			public byte byRegisterNum;									// 修改寄存器总数
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_REG_NUM)]
			public ushort[] wRegAdd;									// 每个寄存器对应的地址
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_REG_NUM)]
			public byte[] byRegVal;										// 每个地址对应值 
		}

		//S_PREREGISTER_STRUCT,*PS_PREREGISTER_STRUCT;
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		public struct S_PreRegStruct
		{
			public byte byRegisterNum;									// 修改寄存器总数
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_REG_NUM)]
			public uint[] dwRegAddr;									// 每个寄存器对应的地址
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_REG_NUM)]
			public uint[] dwRegVal;

		}

		///////////////////////////////////////////////
		// some initialize 
		private PFN_GPL32DownloaderCallback pfnStatusCallback = _DeviceStatusCallback;

		public DllWriterAPI()
		{
			mainWindow = (MainWindow)System.Windows.Application.Current.MainWindow;
		}

		[DllImport("FTechUsbDownloadDllU.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, ExactSpelling = false)]
		public static extern bool DLL_GPL32DownloaderInitialize(string ptszConfigFile, string ptszScriptFile,
															 PFN_GPL32DownloaderCallback pfnCallback);

		[DllImport("FTechUsbDownloadDllU.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, ExactSpelling = false)]
		public static extern bool DLL_GPL32DownloaderEnumerateDevices();

		[DllImport("FTechUsbDownloadDllU.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, ExactSpelling = false)]
		public static extern int DLL_GPL32DownloaderGetDeviceCount();

		[DllImport("FTechUsbDownloadDllU.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode, ExactSpelling = false)]
		public static extern int DLL_GPL32DownloaderGetDeviceSerial(int i32DeviceIndex, StringBuilder strBldDevSn);

		//bool WINAPI DLL_GPL32DownloadPlugInDevice(IN WORD wHubId, IN WORD wPortId, IN TCHAR *ptszDeviceSN);
		[DllImport("FTechUsbDownloadDllU.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, ExactSpelling = false)]
		public static extern bool DLL_GPL32DownloadPlugInDevice(ushort wHubId, ushort wPortId, string ptszDeviceSN);

		//bool WINAPI DLL_GPL32DownloadPlugOutDevice(IN WORD wHubId, IN WORD wPortId, IN TCHAR *ptszDeviceSN);
		[DllImport("FTechUsbDownloadDllU.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, ExactSpelling = false)]
		public static extern bool DLL_GPL32DownloadPlugOutDevice(ushort wHubId, ushort wPortId, string ptszDeviceSN);

		//int  WINAPI DLL_GPL32DownloaderStartDownloadByDeviceIndex(IN int i32DeviceIndex);
		[DllImport("FTechUsbDownloadDllU.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, ExactSpelling = false)]
		public static extern int DLL_GPL32DownloaderStartDownloadByDeviceIndex(int i32DeviceIndex);

		//int  CALLBACK DLL_GPL32DownloaderStartDownloadByDeviceSerial(IN TCHAR *ptszDeviceSN);
		[DllImport("FTechUsbDownloadDllU.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, ExactSpelling = false)]
		public static extern int DLL_GPL32DownloaderStartDownloadByDeviceSerial(string ptszDeviceSN);

		//int  WINAPI DLL_GPLB32DownloaderGetNandID(IN TCHAR *ptszDeviceSN, OUT BYTE *pbyNandID);
		[DllImport("FTechUsbDownloadDllU.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, ExactSpelling = false)]
		public static extern int DLL_GPLB32DownloaderGetNandID(string ptszDeviceSN, Byte[] pbyNandID);

		// GP56xx SPI specifie command set
		[DllImport("FTechUsbDownloadDllU.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, ExactSpelling = false)]
		public static extern int DLL_GPL32DownloadReadData(ref S_RegisterStruct regStruct, Byte byMemAcc, Byte byMemOpt, int CmdIndex);

		[DllImport("FTechUsbDownloadDllU.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, ExactSpelling = false)]
		public static extern int DLL_GPL32DownloadWriteData(ref S_PreRegStruct preRegStruct, Byte byMemAcc, Byte byMemOpt, int CmdIndex);

		//int WINAPI DLL_GPLB32DownloaderUninit(IN TCHAR *ptszDevSN);
		[DllImport("FTechUsbDownloadDllU.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, ExactSpelling = false)]
		public static extern int DLL_GPLB32DownloaderUninit(string ptszDevSN);

		//int WINAPI DLL_GPL32DownloadUninitUSBAgentLib();	
		[DllImport("FTechUsbDownloadDllU.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, ExactSpelling = false)]
		public static extern int DLL_GPL32DownloadUninitUSBAgentLib();

		//bool WINAPI DLL_GPDwnLibGetUSBPortInfoByIdx(IN int i32DevIndex, OUT S_DEVICE_MAPPING_INFO *psMapInfo);
		[DllImport("FTechUsbDownloadDllU.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, ExactSpelling = false)]
		public static extern bool DLL_GPDwnLibGetUSBPortInfoByIdx(int i32DevIndex, ref S_DevMapInfo psMapInfo);

		[DllImport("FTechUsbDownloadDllU.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, ExactSpelling = false)]
		//TCHAR * DLL_GPL32DownloadGetParseBootScriptVerErrorMsg();
		public static extern IntPtr DLL_GPL32DownloadGetParseBootScriptVerErrorMsg();

		[DllImport("FTechUsbDownloadDllU.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, ExactSpelling = false)]
		//TCHAR * DLL_GPL32DownloadGetUSBToolINIVerErrorMsg();
		public static extern IntPtr DLL_GPL32DownloadGetUSBToolINIVerErrorMsg();

		[UnmanagedFunctionPointerAttribute(CallingConvention.Cdecl)]
		public delegate  void PFN_GPL32DownloaderCallback(ref S_GPL32DownloaderCallbackParam psParam);

		public static void _DeviceStatusCallback(ref S_GPL32DownloaderCallbackParam pParam)
		{
			uint eEvent = 0;
			UInt32 dwParam = ((uint)pParam.eParamType);
			string ptszDeviceSn = pParam.sStatusParam.ptszDevSN;
			switch (pParam.eParamType)
			{
				case E_GPL32_DOWNLOADER_CALLBACK_PARAM_TYPE.eGPL32_DOWNLOADER_CALLBACK_DEVICE_PLUGGED:
					eEvent = DllWriterAPI.CBCODE_DEVICEPLUGED;
					dwParam = 0;
					break;
				case E_GPL32_DOWNLOADER_CALLBACK_PARAM_TYPE.eGPL32_DOWNLOADER_CALLBACK_DEVICE_UNPLUGGED:
					eEvent = DllWriterAPI.CBCODE_DEVICEPULLOUTED;
					dwParam = 0;
					break;
				case E_GPL32_DOWNLOADER_CALLBACK_PARAM_TYPE.eGPL32_DOWNLOADER_CALLBACK_BEGIN_TASK:
					eEvent = DllWriterAPI.CBCODE_BEGINTASK;
					dwParam = pParam.sParam.dwParam;
					_sTotalStepCnt = (int)dwParam;
					_dwDevStatus = 4;// DEVICE_WILLDOTASK;
					break;
				case E_GPL32_DOWNLOADER_CALLBACK_PARAM_TYPE.eGPL32_DOWNLOADER_CALLBACK_DONE_TASK_STEP:
					eEvent = DllWriterAPI.CBCODE_DOTASK;
					dwParam = (ushort)(pParam.sParam.dwParam);
					_sCurrentStepCnt = (int)dwParam;
					_dwDevStatus = 2;// DEVICE_DOWNLOADING;
					break;
				case E_GPL32_DOWNLOADER_CALLBACK_PARAM_TYPE.eGPL32_DOWNLOADER_CALLBACK_END_TASK:
					eEvent = DllWriterAPI.CBCODE_ENDTASK;
					dwParam = pParam.sParam.dwParam;
					_dwDevStatus = 3;// DEVICE_DOWNLOADED;
					break;
				case E_GPL32_DOWNLOADER_CALLBACK_PARAM_TYPE.eGPL32_DOWNLOADER_CALLBACK_TEXT_CHANGED:
					eEvent = DllWriterAPI.CBCODE_STATUSTXTCHANGED;
					ptszDeviceSn = pParam.sParam.ptszParam;
					_strTextChanged = ptszDeviceSn;
					break;
				case E_GPL32_DOWNLOADER_CALLBACK_PARAM_TYPE.eGPL32_DOWNLOADER_CALLBACK_WRITE_CODE_FILE:
					eEvent = DllWriterAPI.CBCODE_WRITECODEFILE;
					ptszDeviceSn = pParam.sParam.ptszParam;
					break;
				case E_GPL32_DOWNLOADER_CALLBACK_PARAM_TYPE.eGPL32_DOWNLOADER_CALLBACK_SET_PROGRESS_MAX_POS:
					eEvent = DllWriterAPI.CBCODE_BEGINSUBTASK;
					dwParam = pParam.sParam.dwParam ;
					break;
				case E_GPL32_DOWNLOADER_CALLBACK_PARAM_TYPE.eGPL32_DOWNLOADER_CALLBACK_SET_PROGRESS_POS:
					eEvent = DllWriterAPI.CBCODE_DOSUBTASK;
					 dwParam = pParam.sParam.dwParam ;
					break;
				case E_GPL32_DOWNLOADER_CALLBACK_PARAM_TYPE.eGPL32_DOWNLOADER_CALLBACK_SEND_TRACK_INFO:
					eEvent = DllWriterAPI.CBCODE_SENDTRACKINFO;
					ptszDeviceSn = pParam.sParam.ptszParam;
					break;
				default:
					break;
			}
		}

		public MainWindow mainWindow
		{
			get
			{
				return this.m_mainWindow;
			}
			set
			{
				this.m_mainWindow = value;
			}
		}

		private MainWindow m_mainWindow;
	}
}
