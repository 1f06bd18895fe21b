/* Stand-in for the console's network library: shared types and state of the C files. */
#ifndef NEX_H
#define NEX_H

#include <stdint.h>
#include <stdlib.h>
#include <string.h>

typedef int32_t BOOL32;

/* Error codes of the stand-in: bit 31 set, as the plugin's QSUCCEEDED expects. */
#define RC_OK              0
#define RC_INVALID_ARGUMENT ((int32_t)0x80000001)
#define RC_NOT_FOUND        ((int32_t)0x80000002)
#define RC_PERMISSION       ((int32_t)0x80000003)
#define RC_INVALID_STATE    ((int32_t)0x80000004)
#define RC_CONFLICT         ((int32_t)0x80000005)

/* Async result kinds, as WiiUNexPlugin.WUNP_ASYNCRESULT_NUM numbers them. */
enum
{
	K_INITIALIZENEX = 90, K_FINALIZENEX = 91, K_NGSLOGIN = 100, K_UNIQUEID = 101, K_NGSLOGOUT = 102,
	K_POSTMETA = 300, K_POSTOBJECT = 301, K_COMPLETEPOST = 302, K_SEARCH = 303, K_DELETE = 304,
	K_UPDATE = 305, K_GETOBJECT = 306, K_TOUCH = 307, K_GETMETA = 308, K_CHANGEMETA = 309,
	K_RATE = 310, K_GETRATING = 311, K_RESETRATING = 312, K_GETPERSISTENCE = 313,
	K_PERPETUATE = 314, K_UNPERPETUATE = 315, K_GETPASSWORD = 316,
	K_UPLOADCOMMON = 400, K_DELETECOMMON = 401, K_GETCOMMON = 402, K_UPLOADSCORE = 403,
	K_DELETESCORE = 404, K_GETRANKING = 405, K_GETSTATS = 409,
	K_POSTMETA_LIST = 604, K_DELETE_LIST = 605, K_GETMETA_LIST = 606, K_CHANGEMETA_LIST = 607,
	K_RATE_LIST = 608, K_RESETRATING_LIST = 609, K_GETPERSISTENCE_LIST = 610, K_GETPASSWORD_LIST = 611,
	K_JOINRANDOM = 706, K_BROWSE = 707, K_CREATE = 708, K_LEAVE = 709, K_JOIN = 710, K_OPEN = 711, K_CLOSE = 712,
	K_COMMON_INIT = 713, K_COMMON_FIN = 714, K_INET_INIT = 723, K_INET_FIN = 724,
	K_TRANSPORT_INIT = 730, K_TRANSPORT_FIN = 731, K_SEND_UNRELIABLE = 732, K_SEND_RELIABLE = 733,
	K_SESSION_INIT = 750, K_SESSION_FIN = 751, K_SESSION_CLEANUP = 752, K_SESSION_STARTUP = 753,
	K_SYNC_INIT = 761, K_SYNC_FIN = 762, K_SYNC_START = 763, K_SYNC_END = 764, K_SYNC_END_ALONE = 765,
	K_CLONE_INIT = 780, K_CLONE_FIN = 781, K_CLONE_START = 782, K_CLONE_STOP = 783, K_CLONE_REGULATE = 784,
	K_CLONE_REGISTER = 789, K_CLONE_UNREGISTER = 790, K_CLONE_UNREGISTER_ALL = 791,
	K_ELEMENT_UNREGISTER_ALL = 792, K_ELEMENT_REGISTER = 793, K_ELEMENT_UNREGISTER = 794,
	K_CLONE_TRYLOCK = 795, K_CLONE_UNLOCK = 796, K_CLONE_LOCKSTATUS = 797,
	K_CLONE_DELETEALL = 798, K_CLONE_DELETE = 799
};

/* The per-frame result queue the plugin polls (WUNP_ASYNCRESULT_INT). */
typedef struct
{
	uint32_t count;
	uint32_t max;
	int32_t* pNum;
	uint32_t* pNetErrCode;
	int32_t* pReturnCode;
	int32_t* pErrorCode;
	uint32_t* pAsyncId;
	void** pParam1;
	void** pParam2;
} ASYNCRESULT;

typedef struct Result Result;

/* Posts a result; its payload blocks come from ralloc and live until the plugin acknowledges it. */
Result* post(int num, uint32_t asyncId, int32_t rc);
void* ralloc(Result* r, size_t size);
void set_params(Result* r, void* p1, void* p2);
void set_rc(Result* r, int32_t rc);

typedef struct
{
	int16_t year;
	uint8_t month, day, hour, minute, second;
} DATETIME;

void now(DATETIME* t);
void now_plus_days(DATETIME* t, int days);
int64_t datetime_key(const DATETIME* t);
int datetime_cmp(const DATETIME* a, const DATETIME* b);
int datetime_invalid(const DATETIME* t);

/* Session state the other parts read. */
extern int g_nexInitialized;
extern int g_loggedIn;
extern uint32_t g_pid;
extern uint64_t g_uid;

#endif
