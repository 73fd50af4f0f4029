/* Stand-in for the vendor's CAN_HS.dll and the USB module behind it, for machines that have neither.
   One module with two CAN ports (0 and 1) on one bus; every value returned comes from the state kept here. */
#include <stdint.h>
#include <string.h>
#include <time.h>

typedef uint8_t BYTE; typedef uint16_t WORD; typedef uint32_t DWORD;

#define SUCCESS		0
#define ERR_DEVICE	1
#define ERR_PORT	2
#define ERR_PARAM	3
#define ERR_EMPTY	4
#define CAN_PORT_MAX	1
#define MAX_LIST_CANID	32
#define CAN_BUF_MAX	256
#define DLL_VER	0x0100
#define MODULE_PID	0x0C01
#define MODULE_BID	0x00000001
#define MODULE_FWVER	0x0102
#define DEVICE_ID	1

typedef struct { BYTE byMode, byRTR, byDlen, byData[8]; DWORD dwID, dwS, dwUs; } CAN_MSG;
typedef struct { BYTE byMode; WORD wCIDNum; DWORD dwCID[MAX_LIST_CANID]; } CAN_LIST;
typedef struct {
	WORD wEnable, wMode, wRxFPS;
	BYTE byFilter, byHWMode;
	DWORD dwBaud, dwSP, dwBaudEE, dwSPEE, dwMask, dwArb, dwErrCnt, dwTimer, dwCounter, dwRxNum, dwTxNum, dwFPSSec;
	CAN_LIST stWhite, stBlack;
	CAN_MSG stHW, stRx[CAN_BUF_MAX], stTx[CAN_BUF_MAX];
} CAN_PORT;
static struct { int bOpen; BYTE byLED, byQCLEDFlag; DWORD dwSN; CAN_PORT stPort[CAN_PORT_MAX + 1]; } g_Module;

#define DEV	if (!g_Module.bOpen || i_wDevice_id != DEVICE_ID) return ERR_DEVICE;
#define PORT	DEV if (i_byCANPort > CAN_PORT_MAX) return ERR_PORT; CAN_PORT *p = &g_Module.stPort[i_byCANPort];

/*put a frame on the bus: every other enabled port receives it, else it waits in the sender's Tx buffer*/
static void SendMsg(CAN_PORT *p, const CAN_MSG *i_pMsg)
{
	struct timespec ts; int bSent = 0;
	clock_gettime(CLOCK_REALTIME, &ts);
	for (int i = 0; i <= CAN_PORT_MAX; i++) {
		CAN_PORT *r = &g_Module.stPort[i];
		if (r == p || !r->wEnable || !p->wEnable) continue;
		bSent = 1;
		if (r->dwFPSSec != (DWORD)ts.tv_sec) { r->dwFPSSec = ts.tv_sec; r->wRxFPS = 0; }
		r->wRxFPS++;
		if (r->dwRxNum == CAN_BUF_MAX) continue;
		CAN_MSG *m = &r->stRx[r->dwRxNum++];
		*m = *i_pMsg; m->dwS = ts.tv_sec; m->dwUs = ts.tv_nsec / 1000;
	}
	if (bSent) return;
	p->dwErrCnt++;
	if (p->dwTxNum < CAN_BUF_MAX) p->stTx[p->dwTxNum++] = *i_pMsg;
}

/*a frame with DLC 0~8*/
static int SetMsg(CAN_MSG *o_pMsg, BYTE i_byMode, DWORD i_dwID, BYTE i_byRTR, BYTE i_byDlen, const BYTE *i_byData)
{
	if (i_byDlen > 8) return ERR_PARAM;
	*o_pMsg = (CAN_MSG){ .byMode = i_byMode, .byRTR = i_byRTR, .byDlen = i_byDlen, .dwID = i_dwID };
	memcpy(o_pMsg->byData, i_byData, i_byDlen); return SUCCESS;
}

static int SetList(CAN_LIST *l, WORD i_wCIDNum, const DWORD *i_dwCID)
{
	if (i_wCIDNum > MAX_LIST_CANID) return ERR_PARAM;
	l->wCIDNum = i_wCIDNum; memcpy(l->dwCID, i_dwCID, i_wCIDNum * sizeof(DWORD)); return SUCCESS;
}

static int GetList(const CAN_LIST *l, WORD *o_wCIDNum, DWORD *o_dwCID)
{
	*o_wCIDNum = l->wCIDNum; memcpy(o_dwCID, l->dwCID, l->wCIDNum * sizeof(DWORD)); return SUCCESS;
}

DWORD CANHS_GetDllVersion(void) { return DLL_VER; }
int CANHS_ScanDevice(void) { return 1; }
BYTE CANHS_ListDevice(WORD *o_wPID, DWORD *o_dwBID) { o_wPID[0] = MODULE_PID; o_dwBID[0] = MODULE_BID; return SUCCESS; }

int CANHS_OpenDevice(WORD *o_wDevice_id, WORD i_wpid, DWORD i_wbid)
{
	if (i_wpid != MODULE_PID || i_wbid != MODULE_BID) return ERR_DEVICE;
	g_Module.bOpen = 1; *o_wDevice_id = DEVICE_ID; return SUCCESS;
}

int CANHS_CloseDevice(WORD i_wDevice_id) { DEV g_Module.bOpen = 0; return SUCCESS; }
int CANHS_GetFwVer(WORD i_wDevice_id, WORD *o_wFwVer) { DEV *o_wFwVer = MODULE_FWVER; return SUCCESS; }

int CANHS_GetModuleStatus(WORD i_wDevice_id, DWORD *o_dwStatus)
{
	DEV *o_dwStatus = 0;
	for (int i = 0; i <= CAN_PORT_MAX; i++) if (g_Module.stPort[i].wEnable) *o_dwStatus |= 1u << i;
	return SUCCESS;
}

int CANHS_GetINITPinStatus(WORD i_wDevice_id, BYTE *o_bStatus) { DEV *o_bStatus = 0; return SUCCESS; }
int CANHS_GetCANOPMode(WORD i_wDevice_id, BYTE i_byCANPort, WORD *o_wEnable, WORD *o_wMode) { PORT *o_wEnable = p->wEnable; *o_wMode = p->wMode; return SUCCESS; }

int CANHS_GetCANStatus(WORD i_wDevice_id, BYTE i_byCANPort, DWORD *o_dwCANStatus, DWORD *o_dwErrCnt, DWORD *o_dwBufStatus)
{
	PORT *o_dwCANStatus = p->wEnable; *o_dwErrCnt = p->dwErrCnt; *o_dwBufStatus = p->dwTxNum; return SUCCESS;
}

int CANHS_GetCANBaudSPEEP(WORD i_wDevice_id, BYTE i_byCANPort, DWORD *o_dwBaud, DWORD *o_dwSP) { PORT *o_dwBaud = p->dwBaudEE; *o_dwSP = p->dwSPEE; return SUCCESS; }
int CANHS_GetCANBaudSP(WORD i_wDevice_id, BYTE i_byCANPort, DWORD *o_dwBaud, DWORD *o_dwSP) { PORT *o_dwBaud = p->dwBaud; *o_dwSP = p->dwSP; return SUCCESS; }
int CANHS_GetCANFilter(WORD i_wDevice_id, BYTE i_byCANPort, BYTE *o_byMode, DWORD *o_dwMask, DWORD *o_dwArbitration) { PORT *o_byMode = p->byFilter; *o_dwMask = p->dwMask; *o_dwArbitration = p->dwArb; return SUCCESS; }
int CANHS_GetCANHWSendMode(WORD i_wDevice_id, BYTE i_byCANPort, BYTE *o_byMode) { PORT *o_byMode = p->byHWMode; return SUCCESS; }
int CANHS_GetCANWhiteListMode(WORD i_wDevice_id, BYTE i_byCANPort, BYTE *o_byMode) { PORT *o_byMode = p->stWhite.byMode; return SUCCESS; }
int CANHS_GetCANBlackListMode(WORD i_wDevice_id, BYTE i_byCANPort, BYTE *o_byMode) { PORT *o_byMode = p->stBlack.byMode; return SUCCESS; }
int CANHS_GetCANWhiteListCANID(WORD i_wDevice_id, BYTE i_byCANPort, WORD *o_wCIDNum, DWORD *o_dwCID) { PORT return GetList(&p->stWhite, o_wCIDNum, o_dwCID); }
int CANHS_GetCANBlackListCANID(WORD i_wDevice_id, BYTE i_byCANPort, WORD *o_wCIDNum, DWORD *o_dwCID) { PORT return GetList(&p->stBlack, o_wCIDNum, o_dwCID); }

int CANHS_GetCANRxFramePerSec(WORD i_wDevice_id, BYTE i_byCANPort, WORD *o_wRxFPS)
{
	PORT *o_wRxFPS = p->dwFPSSec == (DWORD)time(NULL) ? p->wRxFPS : 0; return SUCCESS;
}

int CANHS_GetCANRxMsgCount(WORD i_wDevice_id, BYTE i_byCANPort, DWORD *o_dwCount) { PORT *o_dwCount = p->dwRxNum; return SUCCESS; }

int CANHS_GetCANRxMsg(WORD i_wDevice_id, BYTE i_byCANPort, BYTE *o_byType, BYTE *o_byMode, DWORD *o_dwID, BYTE *o_byRTR, BYTE *o_byDlen,
	BYTE *o_byData, DWORD *o_dw_TimeStamp_s, DWORD *o_dw_TimeStamp_us)
{
	PORT if (!p->dwRxNum) return ERR_EMPTY;
	CAN_MSG m = p->stRx[0];
	memmove(p->stRx, p->stRx + 1, --p->dwRxNum * sizeof(CAN_MSG));
	*o_byType = 0; *o_byMode = m.byMode; *o_dwID = m.dwID; *o_byRTR = m.byRTR; *o_byDlen = m.byDlen;
	memcpy(o_byData, m.byData, m.byDlen); *o_dw_TimeStamp_s = m.dwS; *o_dw_TimeStamp_us = m.dwUs;
	return SUCCESS;
}

int CANHS_SetLED(WORD i_wDevice_id, BYTE i_byLED) { DEV g_Module.byLED = i_byLED; return SUCCESS; }
int CANHS_SetSN(WORD i_wDevice_id, DWORD i_dwSN) { DEV g_Module.dwSN = i_dwSN; return SUCCESS; }
int CANHS_SetQCLedFlag(WORD i_wDevice_id, BYTE i_byQCLEDFlag) { DEV g_Module.byQCLEDFlag = i_byQCLEDFlag; return SUCCESS; }
int CANHS_SetCANOPMode(WORD i_wDevice_id, BYTE i_byCANPort, WORD i_wEnable, WORD i_wMode) { PORT p->wEnable = i_wEnable; p->wMode = i_wMode; return SUCCESS; }

int CANHS_SetCANBaudSP(WORD i_wDevice_id, BYTE i_byCANPort, DWORD i_dwBR, DWORD i_dwSP)
{
	PORT p->dwBaud = p->dwBaudEE = i_dwBR; p->dwSP = p->dwSPEE = i_dwSP; return SUCCESS;
}

int CANHS_SetCANFilter(WORD i_wDevice_id, BYTE i_byCANPort, BYTE i_byMode, DWORD i_dwMask, DWORD i_dwArbitration) { PORT p->byFilter = i_byMode; p->dwMask = i_dwMask; p->dwArb = i_dwArbitration; return SUCCESS; }

int CANHS_SetCANHWSendMsg(WORD i_wDevice_id, BYTE i_byCANPort, BYTE i_byMode, DWORD i_dwID, BYTE i_byRTR, BYTE i_byDlen,
	BYTE *i_byData, DWORD i_dwTimer, DWORD i_dwCounter)
{
	PORT if (SetMsg(&p->stHW, i_byMode, i_dwID, i_byRTR, i_byDlen, i_byData)) return ERR_PARAM;
	p->dwTimer = i_dwTimer; p->dwCounter = i_dwCounter; return SUCCESS;
}

/*the timer isn't simulated: the stored frame is sent counter times at once*/
int CANHS_SetCANHWSendMode(WORD i_wDevice_id, BYTE i_byCANPort, BYTE i_byMode)
{
	PORT p->byHWMode = i_byMode;
	if (i_byMode && p->wEnable) for (DWORD i = 0; i < p->dwCounter; i++) SendMsg(p, &p->stHW);
	return SUCCESS;
}

int CANHS_SetCANWhiteListMode(WORD i_wDevice_id, BYTE i_byCANPort, BYTE i_byMode) { PORT p->stWhite.byMode = i_byMode; return SUCCESS; }
int CANHS_SetCANBlackListMode(WORD i_wDevice_id, BYTE i_byCANPort, BYTE i_byMode) { PORT p->stBlack.byMode = i_byMode; return SUCCESS; }
int CANHS_SetCANWhiteListCANID(WORD i_wDevice_id, BYTE i_byCANPort, WORD i_wCIDNum, DWORD *i_dwCID) { PORT return SetList(&p->stWhite, i_wCIDNum, i_dwCID); }
int CANHS_SetCANBlackListCANID(WORD i_wDevice_id, BYTE i_byCANPort, WORD i_wCIDNum, DWORD *i_dwCID) { PORT return SetList(&p->stBlack, i_wCIDNum, i_dwCID); }

int CANHS_SetCANTxMsg(WORD i_wDevice_id, BYTE i_byCANPort, BYTE i_byMode, DWORD i_dwID, BYTE i_byRTR, BYTE i_byDlen, BYTE *i_byData)
{
	CAN_MSG m; PORT if (SetMsg(&m, i_byMode, i_dwID, i_byRTR, i_byDlen, i_byData)) return ERR_PARAM;
	SendMsg(p, &m); return SUCCESS;
}

/*ports disabled, buffers emptied, HW send to standby, baud and sample point back to the saved ones*/
int CANHS_ResetModule(WORD i_wDevice_id)
{
	DEV for (int i = 0; i <= CAN_PORT_MAX; i++) {
		CAN_PORT *p = &g_Module.stPort[i];
		p->wEnable = 0; p->dwRxNum = p->dwTxNum = 0; p->byHWMode = 0; p->dwBaud = p->dwBaudEE; p->dwSP = p->dwSPEE;
	}
	return SUCCESS;
}

int CANHS_ResetModuleWDT(WORD i_wDevice_id) { return CANHS_ResetModule(i_wDevice_id); }
int CANHS_ClearCANRxBuf(WORD i_wDevice_id, BYTE i_byCANPort) { PORT p->dwRxNum = 0; return SUCCESS; }
int CANHS_ClearCANTxBuf(WORD i_wDevice_id, BYTE i_byCANPort) { PORT p->dwTxNum = 0; return SUCCESS; }
