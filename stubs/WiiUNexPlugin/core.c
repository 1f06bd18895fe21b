/* Stand-in for the console's network library: result queue, NEX start-up and login. */
#include <time.h>
#include "nex.h"

#define QUEUE_CAP 64
#define LOCAL_PID 1001u

struct Result
{
	int num;
	uint32_t asyncId;
	int32_t rc;
	void* p1;
	void* p2;
	void** blocks;
	int blockCount;
	Result* next;
};

static Result* s_head;
static Result* s_tail;
static int s_count;

static int s_thread;
int g_nexInitialized;
int g_loggedIn;
uint32_t g_pid;
uint64_t g_uid;

static void free_result(Result* r)
{
	for (int i = 0; i < r->blockCount; i++)
	{
		free(r->blocks[i]);
	}
	free(r->blocks);
	free(r);
}

Result* post(int num, uint32_t asyncId, int32_t rc)
{
	if (s_count == QUEUE_CAP)
	{
		Result* old = s_head;
		s_head = old->next;
		if (s_head == NULL)
		{
			s_tail = NULL;
		}
		s_count--;
		free_result(old);
	}
	Result* r = calloc(1, sizeof(Result));
	r->num = num;
	r->asyncId = asyncId;
	r->rc = rc;
	if (s_tail != NULL)
	{
		s_tail->next = r;
	}
	else
	{
		s_head = r;
	}
	s_tail = r;
	s_count++;
	return r;
}

void* ralloc(Result* r, size_t size)
{
	void* p = calloc(1, size == 0 ? 1 : size);
	r->blocks = realloc(r->blocks, sizeof(void*) * (r->blockCount + 1));
	r->blocks[r->blockCount++] = p;
	return p;
}

void set_params(Result* r, void* p1, void* p2)
{
	r->p1 = p1;
	r->p2 = p2;
}

void set_rc(Result* r, int32_t rc)
{
	r->rc = rc;
}

void now_plus_days(DATETIME* t, int days)
{
	time_t s = time(NULL) + (time_t)days * 86400;
	struct tm tm;
	gmtime_r(&s, &tm);
	t->year = (int16_t)(tm.tm_year + 1900);
	t->month = (uint8_t)(tm.tm_mon + 1);
	t->day = (uint8_t)tm.tm_mday;
	t->hour = (uint8_t)tm.tm_hour;
	t->minute = (uint8_t)tm.tm_min;
	t->second = (uint8_t)tm.tm_sec;
}

void now(DATETIME* t)
{
	now_plus_days(t, 0);
}

int64_t datetime_key(const DATETIME* t)
{
	return ((((int64_t)t->year * 13 + t->month) * 32 + t->day) * 24 + t->hour) * 3600 + t->minute * 60 + t->second;
}

int datetime_cmp(const DATETIME* a, const DATETIME* b)
{
	int64_t x = datetime_key(a);
	int64_t y = datetime_key(b);
	return x < y ? -1 : (x > y ? 1 : 0);
}

int datetime_invalid(const DATETIME* t)
{
	return t->year == 9999 && t->month == 12 && t->day == 31 && t->hour == 23 && t->minute == 59 && t->second == 59;
}

/* Copies up to max pending results, the newest ones when more are waiting; each stays until acknowledged. */
BOOL32 UpdateNexPiaPlugin(ASYNCRESULT* res, uint32_t* netErrCode, int32_t* returnCode)
{
	int skip = s_count > (int)res->max ? s_count - (int)res->max : 0;
	uint32_t i = 0;
	for (Result* r = s_head; r != NULL; r = r->next)
	{
		if (skip > 0)
		{
			skip--;
			continue;
		}
		res->pNum[i] = r->num;
		res->pNetErrCode[i] = 0;
		res->pReturnCode[i] = r->rc;
		res->pErrorCode[i] = r->rc;
		res->pAsyncId[i] = r->asyncId;
		res->pParam1[i] = r->p1;
		res->pParam2[i] = r->p2;
		i++;
	}
	res->count = i;
	*netErrCode = 0;
	*returnCode = 0;
	return 1;
}

void InitAsyncResultByAsyncId(uint32_t asyncId)
{
	Result* prev = NULL;
	Result* r = s_head;
	while (r != NULL)
	{
		Result* next = r->next;
		if (r->asyncId == asyncId)
		{
			if (prev != NULL)
			{
				prev->next = next;
			}
			else
			{
				s_head = next;
			}
			if (s_tail == r)
			{
				s_tail = prev;
			}
			s_count--;
			free_result(r);
		}
		else
		{
			prev = r;
		}
		r = next;
	}
}

BOOL32 StartNexThread(uint32_t memSize, uint32_t reserveMemSize)
{
	s_thread = 1;
	return 1;
}

BOOL32 EndNexThread(void)
{
	s_thread = 0;
	return 1;
}

BOOL32 IsInitializedNex(void)
{
	return g_nexInitialized;
}

BOOL32 InitializeNex(uint32_t libFlag, uint32_t asyncId)
{
	if (!s_thread || g_nexInitialized)
	{
		return 0;
	}
	g_nexInitialized = 1;
	post(K_INITIALIZENEX, asyncId, RC_OK);
	return 1;
}

BOOL32 FinalizeNex(uint32_t libFlag, uint32_t asyncId)
{
	if (!g_nexInitialized)
	{
		return 0;
	}
	g_nexInitialized = 0;
	g_loggedIn = 0;
	post(K_FINALIZENEX, asyncId, RC_OK);
	return 1;
}

BOOL32 IsNGSLogined(void)
{
	return g_loggedIn;
}

typedef struct
{
	uint32_t gameServerId;
	char accessKey[8];
	uint32_t timeOut;
} NGSINFO;

/* The local user signs in as one principal; a server id of 0 names no game server. */
BOOL32 NGSLoginAsync(NGSINFO info, uint32_t asyncId)
{
	if (!g_nexInitialized)
	{
		return 0;
	}
	if (info.gameServerId == 0)
	{
		post(K_NGSLOGIN, asyncId, RC_NOT_FOUND);
		return 1;
	}
	g_loggedIn = 1;
	g_pid = LOCAL_PID;
	g_uid = ((uint64_t)info.gameServerId << 32) | g_pid;
	Result* r = post(K_NGSLOGIN, asyncId, RC_OK);
	uint32_t* pid = ralloc(r, sizeof(uint32_t));
	*pid = g_pid;
	set_params(r, pid, NULL);
	return 1;
}

BOOL32 GetNexUniqueIDAsync(uint32_t asyncId)
{
	if (!g_loggedIn)
	{
		return 0;
	}
	Result* r = post(K_UNIQUEID, asyncId, RC_OK);
	uint64_t* uid = ralloc(r, sizeof(uint64_t));
	*uid = g_uid;
	set_params(r, uid, NULL);
	return 1;
}

BOOL32 NGSLogoutAsync(uint32_t asyncId)
{
	if (!g_loggedIn)
	{
		return 0;
	}
	g_loggedIn = 0;
	post(K_NGSLOGOUT, asyncId, RC_OK);
	return 1;
}
