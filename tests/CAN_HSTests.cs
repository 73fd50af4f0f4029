/*
 * These xUnit tests drive the CAN_HS wrapper against one attached module. The constructor opens
 * the first listed module and resets it, the tests share that handle, and Dispose closes it.
 * Frames are sent on port 0 and checked on port 1. Several read-back values are joined into one
 * space-separated string so that a single assertion compares them all and a failure shows every
 * field at once.
 */
using System;
using static CAN_HS_Net.CAN_HS;
using Xunit;

/*every test opens the module and resets it, so the ports start disabled and empty*/
public class CAN_HSTests : IDisposable
{
	/// <summary>
	/// Handle set by the constructor and used by all helpers and tests.
	/// </summary>
	UInt16 wDevice_id;

	/// <summary>
	/// A nonzero status fails the test, and the failure message shows the returned code.
	/// </summary>
	static void Ok(int i_status) => Assert.Equal(0, i_status);

	public CAN_HSTests()
	{
		// These arrays hold one entry, so only the first listed module is opened.
		UInt16[] wPID = new UInt16[1];
		UInt32[] dwBID = new UInt32[1];
		CANHS_ListDevice(wPID, dwBID);
		Ok(CANHS_OpenDevice(out wDevice_id, wPID[0], dwBID[0]));
		// ModuleInfo and LedSnAndReset show that a reset returns module status, receive count and
		// hardware send mode to 0, so settings from an earlier test do not carry over.
		Ok(CANHS_ResetModule(wDevice_id));
	}

	public void Dispose() => CANHS_CloseDevice(wDevice_id);

	/// <summary>
	/// Both ports need enabling before a frame sent on port 0 can show up in port 1's receive
	/// buffer.
	/// </summary>
	void EnablePorts()
	{
		Ok(CANHS_SetCANOPMode(wDevice_id, 0, 1, 0));
		Ok(CANHS_SetCANOPMode(wDevice_id, 1, 1, 0));
	}

	/// <summary>
	/// Reads one frame and formats mode, hex ID, RTR, DLC and only the first DLC data bytes, e.g.
	/// "1 1ABCDEF 0 3 01-02-03". SendAndReceive gets frames back in the order they were sent.
	/// </summary>
	string RxMsg(Byte i_byCANPort)
	{
		Byte[] byData = new Byte[8];
		Ok(CANHS_GetCANRxMsg(wDevice_id, i_byCANPort, out _, out Byte byMode, out UInt32 dwID, out Byte byRTR, out Byte byDlen, byData, out UInt32 dwS, out _));
		Assert.NotEqual(0u, dwS);
		return $"{byMode} {dwID:X} {byRTR} {byDlen} {BitConverter.ToString(byData, 0, byDlen)}";
	}

	[Fact]
	public void ScanListOpenClose()
	{
		Assert.NotEqual(0u, CANHS_GetDllVersion());
		int n = CANHS_ScanDevice();
		// This test expects exactly one module to be attached.
		Assert.Equal(1, n);
		UInt16[] wPID = new UInt16[n];
		UInt32[] dwBID = new UInt32[n];
		Assert.Equal(0, CANHS_ListDevice(wPID, dwBID));
		// A second open of the same module must succeed while the constructor's handle is still
		// open.
		Ok(CANHS_OpenDevice(out UInt16 wDevice_id2, wPID[0], dwBID[0]));
		Ok(CANHS_CloseDevice(wDevice_id2));
	}

	[Fact]
	public void ModuleInfo()
	{
		Ok(CANHS_GetFwVer(wDevice_id, out UInt16 wFwVer));
		Assert.NotEqual(0, wFwVer);
		Ok(CANHS_SetCANOPMode(wDevice_id, 1, 1, 0));
		Ok(CANHS_GetModuleStatus(wDevice_id, out UInt32 dwStatus));
		// With only port 1 enabled, the expected module status is 2.
		Assert.Equal(2u, dwStatus);
		Ok(CANHS_GetINITPinStatus(wDevice_id, out Byte bStatus));
		Assert.Equal(0, bStatus);
	}

	[Fact]
	public void PortSettings()
	{
		Ok(CANHS_SetCANOPMode(wDevice_id, 1, 1, 3));
		Ok(CANHS_SetCANBaudSP(wDevice_id, 1, 250000, 800));
		Ok(CANHS_SetCANFilter(wDevice_id, 1, 2, 0x7F0, 0x120));
		Ok(CANHS_SetCANHWSendMode(wDevice_id, 1, 2));
		Ok(CANHS_GetCANOPMode(wDevice_id, 1, out UInt16 wEnable, out UInt16 wMode));
		Ok(CANHS_GetCANBaudSP(wDevice_id, 1, out UInt32 dwBaud, out UInt32 dwSP));
		// The EEPROM read-back is expected to equal the values just set on port 1.
		Ok(CANHS_GetCANBaudSPEEP(wDevice_id, 1, out UInt32 dwBaudEE, out UInt32 dwSPEE));
		Ok(CANHS_GetCANFilter(wDevice_id, 1, out Byte byMode, out UInt32 dwMask, out UInt32 dwArbitration));
		Ok(CANHS_GetCANHWSendMode(wDevice_id, 1, out Byte byHWMode));
		Assert.Equal("1 3 250000 800 250000 800 2 7F0 120 2", $"{wEnable} {wMode} {dwBaud} {dwSP} {dwBaudEE} {dwSPEE} {byMode} {dwMask:X} {dwArbitration:X} {byHWMode}");
		// Port 0 was not touched after the reset, so it reads as disabled.
		Ok(CANHS_GetCANOPMode(wDevice_id, 0, out wEnable, out _));
		Assert.Equal(0, wEnable);
	}

	[Fact]
	public void WhiteAndBlackLists()
	{
		Ok(CANHS_SetCANWhiteListMode(wDevice_id, 0, 1));
		// 0x1FFFFFFF is the largest 29-bit extended ID. The read-back arrays below are sized to
		// the counts written.
		Ok(CANHS_SetCANWhiteListCANID(wDevice_id, 0, 3, new UInt32[] { 0x100, 0x200, 0x1FFFFFFF }));
		Ok(CANHS_SetCANBlackListMode(wDevice_id, 0, 1));
		Ok(CANHS_SetCANBlackListCANID(wDevice_id, 0, 2, new UInt32[] { 0x300, 0x301 }));
		UInt32[] dwWCID = new UInt32[3], dwBCID = new UInt32[2];
		Ok(CANHS_GetCANWhiteListMode(wDevice_id, 0, out Byte byWMode));
		Ok(CANHS_GetCANWhiteListCANID(wDevice_id, 0, out UInt16 wWNum, dwWCID));
		Ok(CANHS_GetCANBlackListMode(wDevice_id, 0, out Byte byBMode));
		Ok(CANHS_GetCANBlackListCANID(wDevice_id, 0, out UInt16 wBNum, dwBCID));
		Assert.Equal("1 3 1 2", $"{byWMode} {wWNum} {byBMode} {wBNum}");
		Assert.Equal(new UInt32[] { 0x100, 0x200, 0x1FFFFFFF }, dwWCID);
		Assert.Equal(new UInt32[] { 0x300, 0x301 }, dwBCID);
	}

	[Fact]
	public void SendAndReceive()
	{
		EnablePorts();
		// Baseline rate, so the check below accepts either exactly 2 or this value plus 2.
		Ok(CANHS_GetCANRxFramePerSec(wDevice_id, 1, out UInt16 wRxFPS0));
		Ok(CANHS_SetCANTxMsg(wDevice_id, 0, 1, 0x1ABCDEF, 0, 3, new Byte[] { 1, 2, 3 }));
		Ok(CANHS_SetCANTxMsg(wDevice_id, 0, 2, 0x123, 1, 8, new Byte[] { 8, 7, 6, 5, 4, 3, 2, 1 }));
		Ok(CANHS_GetCANRxMsgCount(wDevice_id, 1, out UInt32 dwCount));
		Assert.Equal(2u, dwCount);
		Ok(CANHS_GetCANRxFramePerSec(wDevice_id, 1, out UInt16 wRxFPS));
		Assert.True(wRxFPS == 2 || wRxFPS == wRxFPS0 + 2);
		Assert.Equal("1 1ABCDEF 0 3 01-02-03", RxMsg(1));
		Assert.Equal("2 123 1 8 08-07-06-05-04-03-02-01", RxMsg(1));
		// Frame 0x124 is received and then cleared, so a count of 0 shows that the clear dropped
		// it.
		Ok(CANHS_SetCANTxMsg(wDevice_id, 0, 2, 0x124, 0, 0, new Byte[8]));
		Ok(CANHS_ClearCANRxBuf(wDevice_id, 1));
		Ok(CANHS_GetCANRxMsgCount(wDevice_id, 1, out dwCount));
		Assert.Equal(0u, dwCount);

		// With port 1 disabled, frame 0x125 has no receiver. Port 0 then reports 1 for CAN status,
		// error count and buffer status, and clearing its transmit buffer brings buffer status to
		// 0.
		Ok(CANHS_SetCANOPMode(wDevice_id, 1, 0, 0));
		Ok(CANHS_SetCANTxMsg(wDevice_id, 0, 2, 0x125, 0, 0, new Byte[8]));
		Ok(CANHS_GetCANStatus(wDevice_id, 0, out UInt32 dwCANStatus, out UInt32 dwErrCnt, out UInt32 dwBufStatus));
		Assert.Equal("1 1 1", $"{dwCANStatus} {dwErrCnt} {dwBufStatus}");
		Ok(CANHS_ClearCANTxBuf(wDevice_id, 0));
		Ok(CANHS_GetCANStatus(wDevice_id, 0, out _, out _, out dwBufStatus));
		Assert.Equal(0u, dwBufStatus);
	}

	[Fact]
	public void HWSend()
	{
		EnablePorts();
		// The final argument 3 matches the three frames counted on port 1 once mode 2 is set.
		Ok(CANHS_SetCANHWSendMsg(wDevice_id, 0, 2, 0x321, 0, 2, new Byte[] { 9, 8 }, 100, 3));
		Ok(CANHS_SetCANHWSendMode(wDevice_id, 0, 2));
		Ok(CANHS_GetCANRxMsgCount(wDevice_id, 1, out UInt32 dwCount));
		Assert.Equal(3u, dwCount);
		Assert.Equal("2 321 0 2 09-08", RxMsg(1));
	}

	[Fact]
	public void LedSnAndReset()
	{
		Ok(CANHS_SetLED(wDevice_id, 1));
		Ok(CANHS_SetSN(wDevice_id, 12345));
		Ok(CANHS_SetQCLedFlag(wDevice_id, 1));
		// Both reset calls run against the same setup. The expected string shows that the baud
		// survives while status, receive count and send mode go back to 0.
		foreach (Func<UInt16, int> reset in new Func<UInt16, int>[] { CANHS_ResetModule, CANHS_ResetModuleWDT })
		{
			Ok(CANHS_SetCANBaudSP(wDevice_id, 0, 125000, 750));
			EnablePorts();
			Ok(CANHS_SetCANHWSendMode(wDevice_id, 0, 1));
			Ok(CANHS_SetCANTxMsg(wDevice_id, 0, 2, 0x10, 0, 0, new Byte[8]));
			Ok(reset(wDevice_id));
			Ok(CANHS_GetModuleStatus(wDevice_id, out UInt32 dwStatus));
			Ok(CANHS_GetCANRxMsgCount(wDevice_id, 1, out UInt32 dwCount));
			Ok(CANHS_GetCANHWSendMode(wDevice_id, 0, out Byte byMode));
			Ok(CANHS_GetCANBaudSP(wDevice_id, 0, out UInt32 dwBaud, out UInt32 dwSP));
			Assert.Equal("0 0 0 125000 750", $"{dwStatus} {dwCount} {byMode} {dwBaud} {dwSP}");
		}
	}

	[Fact]
	public void ErrorsGiveNonZeroStatus()
	{
		// Each call here gets bad input: an unknown PID, port 2, 1000 whitelist IDs, DLC 9, an
		// empty receive buffer, and finally a closed handle.
		Assert.NotEqual(0, CANHS_OpenDevice(out _, 0xFFFF, 0));
		Assert.NotEqual(0, CANHS_SetCANOPMode(wDevice_id, 2, 1, 0));
		Assert.NotEqual(0, CANHS_SetCANWhiteListCANID(wDevice_id, 0, 1000, new UInt32[1000]));
		Assert.NotEqual(0, CANHS_SetCANTxMsg(wDevice_id, 0, 2, 0x123, 0, 9, new Byte[9]));
		Assert.NotEqual(0, CANHS_GetCANRxMsg(wDevice_id, 1, out _, out _, out _, out _, out _, new Byte[8], out _, out _));
		Ok(CANHS_CloseDevice(wDevice_id));
		Assert.NotEqual(0, CANHS_SetLED(wDevice_id, 1));
	}
}
