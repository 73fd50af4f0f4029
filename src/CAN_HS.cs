using System;
using System.Collections.Generic;

namespace CAN_HS_Net
{
	/// <summary>
	/// Each member is a static extern entry point resolved by name from CAN_HS.dll at first call;
	/// renaming a method or changing a parameter type or order breaks the native binding, since the
	/// managed signature must match the exported function exactly. The DLL must be loadable from
	/// the process, and this project targets x86, so the native library must be the 32-bit build.
	/// </summary>
	public class CAN_HS
	{
		/// <summary>
		/// This attribute binds to the declaration that follows, with the comment sitting between
		/// them; only CANHS_GetDllVersion returns a plain UInt32 instead of a status code, so there
		/// is no success value to test here.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("CAN_HS.dll")]
        /*Get the DLL version, recommended to debug DLL when using*/
		public static extern UInt32 CANHS_GetDllVersion();


		/*scan a PCAN-HS-Module on usb*/
		[System.Runtime.InteropServices.DllImport("CAN_HS.dll")]
		public static extern int CANHS_ScanDevice();


		/*List both ProductID(PID) and BroadcastID(BID) of the detect device*/
		[System.Runtime.InteropServices.DllImport("CAN_HS.dll")]
		public static extern Byte CANHS_ListDevice([System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out] UInt16[] o_wPID, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out] UInt32[] o_dwBID);


		/*do this before other function, use result ONLY when return value is SUCCESS*/
		[System.Runtime.InteropServices.DllImport("CAN_HS.dll")]
		public static extern int CANHS_OpenDevice(out UInt16 o_wDevice_id, UInt16 i_wpid, UInt32 i_wbid);


		/*close a device*/
		[System.Runtime.InteropServices.DllImport("CAN_HS.dll")]
		public static extern int CANHS_CloseDevice(UInt16 i_wDevice_id);


		/*Get detect device Firmware Version*/
		[System.Runtime.InteropServices.DllImport("CAN_HS.dll")]
		public static extern int CANHS_GetFwVer(UInt16 i_wDevice_id, out UInt16 o_wFwVer);


		/*GET Device status*/
		[System.Runtime.InteropServices.DllImport("CAN_HS.dll")]
		public static extern int CANHS_GetModuleStatus(UInt16 i_wDevice_id, out UInt32 o_dwStatus);


		/*GET device INIT status*/
		[System.Runtime.InteropServices.DllImport("CAN_HS.dll")]
		public static extern int CANHS_GetINITPinStatus(UInt16 i_wDevice_id, out Byte o_bStatus);


		/*Get CAN OP Mode*/
		[System.Runtime.InteropServices.DllImport("CAN_HS.dll")]
		public static extern int CANHS_GetCANOPMode(UInt16 i_wDevice_id, Byte i_byCANPort/*0~CAN_PORT_MAX*/, out UInt16 o_wEnable/*0=false;1=true*/, out UInt16 o_wMode);


		/*Get CAN Status*/
		[System.Runtime.InteropServices.DllImport("CAN_HS.dll")]
		public static extern int CANHS_GetCANStatus(UInt16 i_wDevice_id, Byte i_byCANPort/*0~CAN_PORT_MAX*/, out UInt32 o_dwCANStatus, out UInt32 o_dwErrCnt, out UInt32 o_dwBufStatus);


		/*Get CAN BaudRate SPEEP*/
		[System.Runtime.InteropServices.DllImport("CAN_HS.dll")]
		public static extern int CANHS_GetCANBaudSPEEP(UInt16 i_wDevice_id, Byte i_byCANPort/*0~CAN_PORT_MAX*/, out UInt32 o_dwBaud, out UInt32 o_dwSP);


		/*Get CAN BaudRate SP*/
		[System.Runtime.InteropServices.DllImport("CAN_HS.dll")]
		public static extern int CANHS_GetCANBaudSP(UInt16 i_wDevice_id, Byte i_byCANPort/*0~CAN_PORT_MAX*/, out UInt32 o_dwBaud, out UInt32 o_dwSP);


		/*Get CAN Filter*/
		[System.Runtime.InteropServices.DllImport("CAN_HS.dll")]
		public static extern int CANHS_GetCANFilter(UInt16 i_wDevice_id, Byte i_byCANPort/*0~CAN_PORT_MAX*/, out Byte o_byMode/*0=DISABLE,1=EXT,2=STD,3=ELEMENT*/, out UInt32 o_dwMask, out UInt32 o_dwArbitration);


		/*Get CAN HW Send Mode*/
		[System.Runtime.InteropServices.DllImport("CAN_HS.dll")]
		public static extern int CANHS_GetCANHWSendMode(UInt16 i_wDevice_id, Byte i_byCANPort/*0~CAN_PORT_MAX*/, out Byte o_byMode/*0=STANDBY,1=EXT,2=STD*/);


		/*Get CAN White List Mode*/
		[System.Runtime.InteropServices.DllImport("CAN_HS.dll")]
		public static extern int CANHS_GetCANWhiteListMode(UInt16 i_wDevice_id, Byte i_byCANPort/*0~CAN_PORT_MAX*/, out Byte o_byMode/*0=DISABLE,1=ENALBE*/);


		/*Get CAN Black List Mode*/
		[System.Runtime.InteropServices.DllImport("CAN_HS.dll")]
		public static extern int CANHS_GetCANBlackListMode(UInt16 i_wDevice_id, Byte i_byCANPort/*0~CAN_PORT_MAX*/, out Byte o_byMode/*0=DISABLE,1=ENABLE*/);


		/*Get CAN WhiteList CANID*/
		[System.Runtime.InteropServices.DllImport("CAN_HS.dll")]
		public static extern int CANHS_GetCANWhiteListCANID(UInt16 i_wDevice_id, Byte i_byCANPort/*0~CAN_PORT_MAX*/, out UInt16 o_wCIDNum/*0~MAX_LIST_CANID*/, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out] UInt32[] o_dwCID);


		/*Get CAN BlackList CANID*/
		[System.Runtime.InteropServices.DllImport("CAN_HS.dll")]
		public static extern int CANHS_GetCANBlackListCANID(UInt16 i_wDevice_id, Byte i_byCANPort/*0~CAN_PORT_MAX*/, out UInt16 o_wCIDNum/*0~MAX_LIST_CANID*/, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out] UInt32[] o_dwCID);


		/*Get CAN Frame Per Sec IN Rx Buffer*/
		[System.Runtime.InteropServices.DllImport("CAN_HS.dll")]
		public static extern int CANHS_GetCANRxFramePerSec(UInt16 i_wDevice_id, Byte i_byCANPort/*0~CAN_PORT_MAX*/, out UInt16 o_wRxFPS/*0~CAN_MAX_FPS*/);


		/*Get CAN Msg Count In Rx Buffer*/
		[System.Runtime.InteropServices.DllImport("CAN_HS.dll")]
		public static extern int CANHS_GetCANRxMsgCount(UInt16 i_wDevice_id, Byte i_byCANPort/*0~CAN_PORT_MAX*/, out UInt32 o_dwCount);


		/*GET CAN MSG*/
		[System.Runtime.InteropServices.DllImport("CAN_HS.dll")]
		public static extern int CANHS_GetCANRxMsg(UInt16 i_wDevice_id, Byte i_byCANPort/*0~CAN_PORT_MAX*/, out Byte o_byType,
		                                               out Byte o_byMode, out UInt32 o_dwID, out Byte o_byRTR, out Byte o_byDlen,
		                                               [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out] Byte[] o_byData, out UInt32 o_dw_TimeStamp_s, out UInt32 o_dw_TimeStamp_us);


		/*SET CMD LED Flash*/
		[System.Runtime.InteropServices.DllImport("CAN_HS.dll")]
		public static extern int CANHS_SetLED(UInt16 i_wDevice_id, Byte i_byLED);


		/*SET Module SN*/
		[System.Runtime.InteropServices.DllImport("CAN_HS.dll")]
		public static extern int CANHS_SetSN(UInt16 i_wDevice_id, UInt32 i_dwSN);


		/*SET Module QC Led Flag*/
		[System.Runtime.InteropServices.DllImport("CAN_HS.dll")]
		public static extern int CANHS_SetQCLedFlag(UInt16 i_wDevice_id, Byte i_byQCLEDFlag);


		/*SET CAN OP Mode*/
		[System.Runtime.InteropServices.DllImport("CAN_HS.dll")]
		public static extern int CANHS_SetCANOPMode(UInt16 i_wDevice_id, Byte i_byCANPort/*0~CAN_PORT_MAX*/, UInt16 i_wEnable/*0=false;1=true*/, UInt16 i_wMode);


		/*SET CAN BaudRate*/
		[System.Runtime.InteropServices.DllImport("CAN_HS.dll")]
		public static extern int CANHS_SetCANBaudSP(UInt16 i_wDevice_id, Byte i_byCANPort/*0~CAN_PORT_MAX*/, UInt32 i_dwBR, UInt32 i_dwSP);


		/*SET CAN FILTER*/
		[System.Runtime.InteropServices.DllImport("CAN_HS.dll")]
		public static extern int CANHS_SetCANFilter(UInt16 i_wDevice_id, Byte i_byCANPort/*0~CAN_PORT_MAX*/, Byte i_byMode/*0=DISABLE,1=EXT,2=STD,3=ELEMENT*/, UInt32 i_dwMask, UInt32 i_dwArbitration);


		/*SET CAN HW Send Msg*/
		[System.Runtime.InteropServices.DllImport("CAN_HS.dll")]
		public static extern int CANHS_SetCANHWSendMsg(UInt16 i_wDevice_id, Byte i_byCANPort/*0~CAN_PORT_MAX*/, Byte i_byMode/*0=DISABLE,1=EXT,2=STD*/,
		                                                   UInt32 i_dwID, Byte i_byRTR, Byte i_byDlen,
		                                                   [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out] Byte[] i_byData, UInt32 i_dwTimer, UInt32 i_dwCounter);


		/*SET CAN HW Send Mode*/
		[System.Runtime.InteropServices.DllImport("CAN_HS.dll")]
		public static extern int CANHS_SetCANHWSendMode(UInt16 i_wDevice_id, Byte i_byCANPort/*0~CAN_PORT_MAX*/, Byte i_byMode/*0=STANDBY,1=EXT,2=STD*/);


		/*SET CAN White List Mode*/
		[System.Runtime.InteropServices.DllImport("CAN_HS.dll")]
		public static extern int CANHS_SetCANWhiteListMode(UInt16 i_wDevice_id, Byte i_byCANPort/*0~CAN_PORT_MAX*/, Byte i_byMode/*0=DISABLE,1=ENALBE*/);


		/*SET CAN Black List Mode*/
		[System.Runtime.InteropServices.DllImport("CAN_HS.dll")]
		public static extern int CANHS_SetCANBlackListMode(UInt16 i_wDevice_id, Byte i_byCANPort/*0~CAN_PORT_MAX*/, Byte i_byMode/*0=DISABLE,1=ENABLE*/);


		/*SET CAN WhiteList CANID*/
		[System.Runtime.InteropServices.DllImport("CAN_HS.dll")]
		public static extern int CANHS_SetCANWhiteListCANID(UInt16 i_wDevice_id, Byte i_byCANPort/*0~CAN_PORT_MAX*/, UInt16 i_wCIDNum/*0~MAX_LIST_CANID*/, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out] UInt32[] i_dwCID);


		/*SET CAN BlackList CANID*/
		[System.Runtime.InteropServices.DllImport("CAN_HS.dll")]
		public static extern int CANHS_SetCANBlackListCANID(UInt16 i_wDevice_id, Byte i_byCANPort/*0~CAN_PORT_MAX*/, UInt16 i_wCIDNum/*0~MAX_LIST_CANID*/, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out] UInt32[] i_dwCID);


		/*SET CAN MSG*/
		[System.Runtime.InteropServices.DllImport("CAN_HS.dll")]
		public static extern int CANHS_SetCANTxMsg(UInt16 i_wDevice_id, Byte i_byCANPort/*0~CAN_PORT_MAX*/, Byte i_byMode,
		                                               UInt32 i_dwID, Byte i_byRTR, Byte i_byDlen,
		                                               [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out] Byte[] i_byData);


		/*SET Module Reset*/
		[System.Runtime.InteropServices.DllImport("CAN_HS.dll")]
		public static extern int CANHS_ResetModule(UInt16 i_wDevice_id);


		/*SET Module WDT Reset*/
		[System.Runtime.InteropServices.DllImport("CAN_HS.dll")]
		public static extern int CANHS_ResetModuleWDT(UInt16 i_wDevice_id);


		/*Clear CAN Rx Buffer*/
		[System.Runtime.InteropServices.DllImport("CAN_HS.dll")]
		public static extern int CANHS_ClearCANRxBuf(UInt16 i_wDevice_id, Byte i_byCANPort/*0~CAN_PORT_MAX*/);


		/*Clear CAN Tx Buffer*/
		[System.Runtime.InteropServices.DllImport("CAN_HS.dll")]
		public static extern int CANHS_ClearCANTxBuf(UInt16 i_wDevice_id, Byte i_byCANPort/*0~CAN_PORT_MAX*/);
	}
}
