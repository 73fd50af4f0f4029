using System;
using System.Linq;
using System.Runtime.CompilerServices;
using static CAN_HS_Net.CAN_HS;

/*send one frame from port 0 to port 1 of the first module and print what port 1 received*/
class Program
{
	/*print the name and status of a call that does not return SUCCESS, and exit 1*/
	static void Check(int i_status, [CallerArgumentExpression("i_status")] string i_sCall = "")
	{
		if (i_status == 0) return;
		Console.WriteLine($"{i_sCall.Split('(')[0]} failed: {i_status}");
		Environment.Exit(1);
	}

	static int Main(string[] args)
	{
		if (args.Length == 0) { Console.WriteLine("usage: example <CAN ID> [up to 8 data bytes], in hex"); return 1; }
		UInt32 dwID = Convert.ToUInt32(args[0], 16);
		Byte[] byData = args.Skip(1).Select(s => Convert.ToByte(s, 16)).ToArray();
		Console.WriteLine($"DLL version: {CANHS_GetDllVersion():X4}");
		int n = CANHS_ScanDevice();
		UInt16[] wPID = new UInt16[n];
		UInt32[] dwBID = new UInt32[n];
		Check(CANHS_ListDevice(wPID, dwBID));
		for (int i = 0; i < n; i++) Console.WriteLine($"module {i}: PID {wPID[i]:X4}, BID {dwBID[i]:X8}");
		Check(CANHS_OpenDevice(out UInt16 wDevice_id, wPID[0], dwBID[0]));
		Check(CANHS_GetFwVer(wDevice_id, out UInt16 wFwVer));
		Console.WriteLine($"firmware version: {wFwVer:X4}");
		for (Byte byPort = 0; byPort <= 1; byPort++)
		{
			Check(CANHS_SetCANBaudSP(wDevice_id, byPort, 500000, 875));
			Check(CANHS_SetCANOPMode(wDevice_id, byPort, 1, 0));
		}
		/*1=EXT for an ID over 0x7FF, 2=STD*/
		Check(CANHS_SetCANTxMsg(wDevice_id, 0, (Byte)(dwID > 0x7FF ? 1 : 2), dwID, 0, (Byte)byData.Length, byData));
		Check(CANHS_GetCANRxMsgCount(wDevice_id, 1, out UInt32 dwCount));
		Byte[] byRx = new Byte[8];
		for (; dwCount > 0; dwCount--)
		{
			Check(CANHS_GetCANRxMsg(wDevice_id, 1, out _, out _, out UInt32 dwRxID, out _, out Byte byDlen, byRx, out UInt32 dwS, out UInt32 dwUs));
			Console.WriteLine($"port 1 received ID {dwRxID:X}, DLC {byDlen}, data {BitConverter.ToString(byRx, 0, byDlen)}, at {dwS}.{dwUs:D6} s");
		}
		Check(CANHS_CloseDevice(wDevice_id));
		return 0;
	}
}
