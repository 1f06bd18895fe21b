/* Stand-in for the console's network library: the peer-to-peer layers, a loopback with one local station. */
#include "nex.h"

#define MAX_SESSIONS 64
#define MAX_BROWSED 256
#define PAYLOAD_MAX 1430
#define NAME_MAX_CHARS 17
#define TOKEN_SIZE 32
#define STATION_ID_HOST 0xFFFFFFFFFFFFFFFEull
#define STATION_ID_ALL 0xFFFFFFFFFFFFFFFFull
#define MAX_CLONES 64
#define MAX_ELEMENTS 256

/* Session event numbers, as WiiUNexPlugin.PIA_SESSION_EVENT_TYPE and SESSION_CALLBACK_TYPE name them. */
enum { EVENT_SESSION_CREATED = 0, EVENT_STATION_LEFT = 5, EVENT_CONNECT_STATUS = 16 };
enum { SYNC_NOT_SYNCHRONIZED = 0, SYNC_SYNCHRONIZED = 3, SYNC_ENDED_ALONE = 5 };
enum { CLONE_STOPPED = 0, CLONE_STARTED = 1 };
enum { LOCK_UNLOCKED = 0x10, LOCK_LOCKED = 0x30 };
enum { CRITERIA_NORMAL = 1, CRITERIA_RANGE = 2 };

typedef struct
{
	int32_t networkTopology;
	int32_t networkFactory;
	int32_t browsedSessionInfoListNum;
} SESSIONSETTING;

typedef struct
{
	uint32_t maxParticipants;
	uint32_t minParticipants;
	uint32_t gameMode;
	uint32_t sessionType;
	uint32_t userPasswordLength;
	uint16_t* pDescription;
	uint16_t* pUserPassword;
	uint32_t* pAttribute;
	uint8_t* pApplicationDataBuffer;
	uint32_t applicationDataSize;
	uint32_t applicationDataInternalOffset;
	BOOL32 openParticipation;
} CREATESETTING;

typedef struct
{
	uint32_t sessionId;
	uint32_t userPasswordLength;
	uint32_t systemPasswordLength;
	uint16_t* pUserPassword;
	uint16_t* pSystemPassword;
} JOINSETTING;

typedef struct
{
	uint32_t gameMode;
	uint32_t sessionType;
	uint32_t selectionMethod;
	uint32_t maxParticipantsRangeMax;
	uint32_t maxParticipantsRangeMin;
	uint32_t maxParticipants;
	uint32_t minParticipantsRangeMax;
	uint32_t minParticipantsRangeMin;
	uint32_t resultRangeOffset;
	uint32_t resultRangeSize;
	uint32_t minParticipants;
	BOOL32 excludeNonHostPid;
	BOOL32 excludeUserPasswordSet;
	BOOL32 setGameMode;
	BOOL32 jointSession;
	BOOL32 openedOnly;
	BOOL32 vacantOnly;
	uint32_t* pAttributeList[6];
	uint32_t* pAttributeSizeList;
	uint32_t* pAttributeRangeMin;
	uint32_t* pAttributeRangeMax;
	uint32_t minParticipantsMode;
	uint32_t maxParticipantsMode;
} CRITERIA;

typedef struct
{
	uint32_t* pGameMode;
	uint32_t* pSessionId;
	uint32_t* pCurrentParticipants;
	uint32_t* pMaxParticipants;
} SESSIONINFOLIST;

typedef struct
{
	int32_t dataCompressionLevel;
	uint32_t* pDataUnitSize;
	uint32_t dataUnitSizeNum;
	BOOL32 isUsingChangeDelay;
	uint32_t maxDelay;
	uint32_t timeoutFrame;
} SYNCSETTING;

typedef struct
{
	uint32_t id;
	uint32_t gameMode;
	uint32_t sessionType;
	uint32_t maxParticipants;
	uint32_t minParticipants;
	uint32_t attributes[6];
	uint16_t password[32];
	int open;
	uint32_t participants;
} Session;

typedef struct
{
	uint8_t* data;
	int size;
	int reliable;
} Packet;

typedef struct
{
	int32_t type;
	uint32_t cid;
	uint32_t sid;
	int registered;
	int32_t lock;
} Clone;

typedef struct
{
	int32_t cloneType;
	int32_t elementType;
	uint32_t typeNum;
	uint32_t cid;
	uint32_t sid;
	uint32_t id;
	uint8_t value[8];
} Element;

static int s_common, s_inet, s_transport, s_sessionInit, s_startup, s_sync, s_clone;
static int s_browseNum;
static Session s_sessions[MAX_SESSIONS];
static int s_sessionCount;
static uint32_t s_nextSessionId = 1;
static Session* s_current;
static uint32_t s_browsed[MAX_BROWSED];
static int s_browsedCount;
static uint64_t s_stationId;
static uint16_t s_name[NAME_MAX_CHARS];
static uint8_t s_nameLength;
static uint32_t s_language;
static uint64_t s_eventStation[64];
static int32_t s_eventType[64];
static int s_eventCount;
static Packet s_packets[64];
static int s_packetCount;
static int s_syncState;
static uint32_t s_unitSize[16];
static uint32_t s_bitmap;
static uint8_t s_syncData[16][256];
static int s_syncSet[16];
static int s_arrived;
static int s_cloneState;
static Clone s_clones[MAX_CLONES];
static int s_cloneCount;
static Clone s_stage[MAX_CLONES];
static int s_stageCount;
static Element s_elements[MAX_ELEMENTS];
static int s_elementCount;
static Element s_elementStage[MAX_ELEMENTS];
static int s_elementStageCount;
static Element s_received[MAX_ELEMENTS];
static int s_receivedCount;
static Element s_currentElement;

static const int s_typeSize[10] = { 1, 1, 2, 2, 4, 4, 8, 8, 4, 8 };

static void push_event(int32_t type)
{
	if (s_eventCount < 64)
	{
		s_eventStation[s_eventCount] = s_stationId;
		s_eventType[s_eventCount++] = type;
	}
}

static BOOL32 layer_init(int* flag, int ready, int num, uint32_t asyncId)
{
	if (*flag || !ready)
	{
		return 0;
	}
	*flag = 1;
	post(num, asyncId, RC_OK);
	return 1;
}

static BOOL32 layer_finalize(int* flag, int num, uint32_t asyncId)
{
	if (!*flag)
	{
		return 0;
	}
	*flag = 0;
	post(num, asyncId, RC_OK);
	return 1;
}

static void leave(void)
{
	if (s_current != NULL)
	{
		s_current->participants--;
		s_current = NULL;
		s_syncState = SYNC_NOT_SYNCHRONIZED;
		s_cloneState = CLONE_STOPPED;
		push_event(EVENT_STATION_LEFT);
	}
}

BOOL32 InitializePiaCommon(uint32_t asyncId) { return layer_init(&s_common, 1, K_COMMON_INIT, asyncId); }
BOOL32 IsCommonInitialized(void) { return s_common; }
BOOL32 InitializePiaInet(uint32_t asyncId) { return layer_init(&s_inet, s_common && g_nexInitialized, K_INET_INIT, asyncId); }
BOOL32 FinalizePiaInet(uint32_t asyncId) { return layer_finalize(&s_inet, K_INET_FIN, asyncId); }
BOOL32 IsInetInitialized(void) { return s_inet; }
BOOL32 IsTransportInitialized(void) { return s_transport; }
BOOL32 IsSessionInitialized(void) { return s_sessionInit; }
BOOL32 IsSessionStartUped(void) { return s_startup; }
BOOL32 IsInitializedPiaSync(void) { return s_sync; }
BOOL32 IsInitializedPiaClone(void) { return s_clone; }

BOOL32 FinalizePiaCommon(uint32_t asyncId)
{
	return layer_finalize(&s_common, K_COMMON_FIN, asyncId);
}

BOOL32 InitializePiaTransport(void* pSetting, void* pProtocol, uint32_t asyncId)
{
	return layer_init(&s_transport, s_inet, K_TRANSPORT_INIT, asyncId);
}

BOOL32 FinalizePiaTransport(uint32_t asyncId)
{
	for (int i = 0; i < s_packetCount; i++)
	{
		free(s_packets[i].data);
	}
	s_packetCount = 0;
	return layer_finalize(&s_transport, K_TRANSPORT_FIN, asyncId);
}

BOOL32 InitializePiaSession(SESSIONSETTING* setting, uint32_t asyncId)
{
	s_browseNum = setting->browsedSessionInfoListNum;
	return layer_init(&s_sessionInit, s_transport, K_SESSION_INIT, asyncId);
}

BOOL32 FinalizePiaSession(uint32_t asyncId)
{
	leave();
	s_startup = 0;
	return layer_finalize(&s_sessionInit, K_SESSION_FIN, asyncId);
}

/* The local station takes its name (UTF-16 units) from the start-up; its id follows the signed-in principal. */
BOOL32 StartupSession(uint32_t matchMakeGameId, BOOL32 usingHostMigration, uint8_t* pToken, uint8_t* pKey,
	int32_t cryptoMode, uint16_t* pData, uint8_t language, uint8_t length, uint32_t maxSilenceTime,
	uint32_t keepAliveSendingInterval, uint32_t asyncId)
{
	if (!s_sessionInit || !g_loggedIn || s_startup)
	{
		return 0;
	}
	s_startup = 1;
	s_stationId = 0x10000000ull + g_pid;
	s_nameLength = length > NAME_MAX_CHARS ? NAME_MAX_CHARS : length;
	memset(s_name, 0, sizeof(s_name));
	memcpy(s_name, pData, sizeof(uint16_t) * s_nameLength);
	s_language = language;
	post(K_SESSION_STARTUP, asyncId, RC_OK);
	return 1;
}

BOOL32 CleanupSession(uint32_t asyncId)
{
	if (!s_startup)
	{
		return 0;
	}
	leave();
	s_startup = 0;
	post(K_SESSION_CLEANUP, asyncId, RC_OK);
	return 1;
}

static Session* find_session(uint32_t id)
{
	for (int i = 0; i < s_sessionCount; i++)
	{
		if (s_sessions[i].id == id)
		{
			return &s_sessions[i];
		}
	}
	return NULL;
}

static int in_range(uint32_t mode, uint32_t value, uint32_t exact, uint32_t min, uint32_t max)
{
	if (mode == CRITERIA_NORMAL)
	{
		return value == exact;
	}
	if (mode == CRITERIA_RANGE)
	{
		return value >= min && value <= max;
	}
	return 1;
}

static int matches(const CRITERIA* c, const Session* s)
{
	if ((c->setGameMode && s->gameMode != c->gameMode) || s->sessionType != c->sessionType
		|| (c->excludeUserPasswordSet && s->password[0] != 0) || (c->openedOnly && !s->open)
		|| (c->vacantOnly && s->participants >= s->maxParticipants)
		|| !in_range(c->minParticipantsMode, s->minParticipants, c->minParticipants, c->minParticipantsRangeMin, c->minParticipantsRangeMax)
		|| !in_range(c->maxParticipantsMode, s->maxParticipants, c->maxParticipants, c->maxParticipantsRangeMin, c->maxParticipantsRangeMax))
	{
		return 0;
	}
	for (int i = 0; i < 6; i++)
	{
		uint32_t n = c->pAttributeSizeList != NULL ? c->pAttributeSizeList[i] : 1;
		if (c->pAttributeList[i] == NULL || n == 0)
		{
			continue;
		}
		int found = 0;
		for (uint32_t j = 0; j < n; j++)
		{
			found |= c->pAttributeList[i][j] == s->attributes[i];
		}
		if (!found)
		{
			return 0;
		}
	}
	return 1;
}

static void enter(Session* s)
{
	s->participants++;
	s_current = s;
	push_event(EVENT_CONNECT_STATUS);
}

static int32_t create(const CREATESETTING* c)
{
	if (c->maxParticipants == 0 || c->maxParticipants > 32 || c->minParticipants > c->maxParticipants
		|| s_sessionCount == MAX_SESSIONS)
	{
		return RC_INVALID_ARGUMENT;
	}
	Session* s = &s_sessions[s_sessionCount++];
	memset(s, 0, sizeof(Session));
	s->id = s_nextSessionId++;
	s->gameMode = c->gameMode;
	s->sessionType = c->sessionType;
	s->maxParticipants = c->maxParticipants;
	s->minParticipants = c->minParticipants;
	if (c->pAttribute != NULL)
	{
		memcpy(s->attributes, c->pAttribute, sizeof(s->attributes));
	}
	if (c->userPasswordLength > 0)
	{
		for (int i = 0; i < 31 && c->pUserPassword[i] != 0; i++)
		{
			s->password[i] = c->pUserPassword[i];
		}
	}
	s->open = c->openParticipation;
	push_event(EVENT_SESSION_CREATED);
	enter(s);
	return RC_OK;
}

static int32_t join(Session* s, const uint16_t* password)
{
	if (s == NULL)
	{
		return RC_NOT_FOUND;
	}
	if (!s->open)
	{
		return RC_PERMISSION;
	}
	if (s->participants >= s->maxParticipants)
	{
		return RC_CONFLICT;
	}
	for (int i = 0; i < 32; i++)
	{
		uint16_t given = password != NULL ? password[i] : 0;
		if (s->password[i] != given)
		{
			return RC_PERMISSION;
		}
		if (given == 0)
		{
			break;
		}
	}
	enter(s);
	return RC_OK;
}

BOOL32 CreateSession(uint32_t asyncId, CREATESETTING* setting)
{
	if (!s_startup || s_current != NULL)
	{
		return 0;
	}
	post(K_CREATE, asyncId, create(setting));
	return 1;
}

BOOL32 BrowseSession(uint32_t asyncId, CRITERIA* c)
{
	if (!s_startup)
	{
		return 0;
	}
	uint32_t size = c->resultRangeSize == 0 ? (uint32_t)s_browseNum : c->resultRangeSize;
	uint32_t skip = c->resultRangeOffset;
	s_browsedCount = 0;
	for (int i = 0; i < s_sessionCount && s_browsedCount < (int)size && s_browsedCount < s_browseNum; i++)
	{
		if (matches(c, &s_sessions[i]))
		{
			if (skip > 0)
			{
				skip--;
				continue;
			}
			s_browsed[s_browsedCount++] = s_sessions[i].id;
		}
	}
	post(K_BROWSE, asyncId, RC_OK);
	return 1;
}

BOOL32 GetSessionInfoList(SESSIONINFOLIST* list)
{
	for (int i = 0; i < s_browsedCount; i++)
	{
		Session* s = find_session(s_browsed[i]);
		list->pGameMode[i] = s->gameMode;
		list->pSessionId[i] = s->id;
		list->pCurrentParticipants[i] = s->participants;
		list->pMaxParticipants[i] = s->maxParticipants;
	}
	return 1;
}

BOOL32 JoinSession(uint32_t asyncId, JOINSETTING* setting)
{
	if (!s_startup || s_current != NULL)
	{
		return 0;
	}
	post(K_JOIN, asyncId, join(find_session(setting->sessionId), setting->userPasswordLength > 0 ? setting->pUserPassword : NULL));
	return 1;
}

BOOL32 JoinRandomSession(uint32_t asyncId, CREATESETTING* setting, CRITERIA* c1, CRITERIA* c2)
{
	if (!s_startup || s_current != NULL)
	{
		return 0;
	}
	CRITERIA* criteria[2] = { c1, c2 };
	for (int k = 0; k < 2; k++)
	{
		for (int i = 0; criteria[k] != NULL && i < s_sessionCount; i++)
		{
			Session* s = &s_sessions[i];
			if (matches(criteria[k], s) && s->open && s->password[0] == 0 && s->participants < s->maxParticipants)
			{
				post(K_JOINRANDOM, asyncId, join(s, NULL));
				return 1;
			}
		}
	}
	post(K_JOINRANDOM, asyncId, create(setting));
	return 1;
}

BOOL32 LeaveSession(uint32_t asyncId)
{
	if (s_current == NULL)
	{
		return 0;
	}
	leave();
	post(K_LEAVE, asyncId, RC_OK);
	return 1;
}

static BOOL32 participation(int open, int num, uint32_t asyncId)
{
	if (s_current == NULL)
	{
		return 0;
	}
	s_current->open = open;
	post(num, asyncId, RC_OK);
	return 1;
}

BOOL32 OpenParticipationAsync(uint32_t asyncId) { return participation(1, K_OPEN, asyncId); }
BOOL32 CloseParticipationAsync(uint32_t asyncId) { return participation(0, K_CLOSE, asyncId); }

/* The local station is alone in its session, so it is the host. */
BOOL32 IsHost(void)
{
	return s_current != NULL;
}

void GetHostStationId(uint64_t* stationId)
{
	if (s_current != NULL)
	{
		*stationId = s_stationId;
	}
}

void GetSessionId(uint32_t* sessionId)
{
	*sessionId = s_current != NULL ? s_current->id : 0;
}

void GetLocalStationId(uint64_t* stationId)
{
	if (s_startup)
	{
		*stationId = s_stationId;
	}
}

void UpdatePiaSession(uint64_t* stationId, int32_t* type)
{
	if (s_eventCount == 0)
	{
		return;
	}
	*stationId = s_eventStation[0];
	*type = s_eventType[0];
	s_eventCount--;
	memmove(s_eventStation, s_eventStation + 1, sizeof(uint64_t) * s_eventCount);
	memmove(s_eventType, s_eventType + 1, sizeof(int32_t) * s_eventCount);
}

static void station_data(uint16_t* pName, uint8_t* pSize, uint32_t* pLanguage, uint32_t* pPrincipalId, uint8_t* pToken)
{
	memcpy(pName, s_name, sizeof(uint16_t) * s_nameLength);
	*pSize = s_nameLength;
	*pLanguage = s_language;
	*pPrincipalId = g_pid;
	memset(pToken, 0, TOKEN_SIZE);
}

BOOL32 GetStationData(uint16_t* pName, uint8_t* pSize, uint32_t* pLanguage, uint32_t* pPrincipalId, uint8_t* pToken, uint64_t sId)
{
	if (!s_startup || sId != s_stationId)
	{
		return 0;
	}
	station_data(pName, pSize, pLanguage, pPrincipalId, pToken);
	return 1;
}

BOOL32 GetStationDataByStationIndex(uint16_t* pName, uint8_t* pSize, uint32_t* pLanguage, uint32_t* pPrincipalId,
	uint8_t* pToken, uint32_t sIdx, uint64_t* sId)
{
	if (s_current == NULL || sIdx != 0)
	{
		return 0;
	}
	station_data(pName, pSize, pLanguage, pPrincipalId, pToken);
	*sId = s_stationId;
	return 1;
}

/* Messages to the local station, the host or everyone come back to it through ReceiveData. */
static BOOL32 send_packet(uint64_t sId, uint8_t* buffer, int32_t size, int reliable, int num, uint32_t asyncId)
{
	if (!s_transport || s_current == NULL || size < 0 || size > PAYLOAD_MAX || s_packetCount == 64
		|| (sId != s_stationId && sId != STATION_ID_HOST && sId != STATION_ID_ALL))
	{
		return 0;
	}
	Packet* p = &s_packets[s_packetCount++];
	p->data = malloc(size + 1);
	memcpy(p->data, buffer, size);
	p->size = size;
	p->reliable = reliable;
	post(num, asyncId, RC_OK);
	return 1;
}

BOOL32 SendUnreliable(int32_t handle, uint64_t sId, uint8_t* buffer, int32_t size, uint32_t asyncId)
{
	return send_packet(sId, buffer, size, 0, K_SEND_UNRELIABLE, asyncId);
}

BOOL32 SendReliable(int32_t handle, uint64_t sId, uint8_t* buffer, int32_t size, uint32_t asyncId)
{
	return send_packet(sId, buffer, size, 1, K_SEND_RELIABLE, asyncId);
}

BOOL32 CheckReceiveData(void)
{
	return s_packetCount > 0;
}

void ReceiveData(uint8_t* buffer, int32_t* size, uint64_t* sId, uint32_t* netErrCode, int32_t* returnCode, BOOL32* reliable)
{
	if (s_packetCount == 0)
	{
		return;
	}
	Packet p = s_packets[0];
	s_packetCount--;
	memmove(s_packets, s_packets + 1, sizeof(Packet) * s_packetCount);
	memcpy(buffer, p.data, p.size);
	*size = p.size;
	*sId = s_stationId;
	*netErrCode = 0;
	*returnCode = RC_OK;
	*reliable = p.reliable;
	free(p.data);
}

BOOL32 InitializePiaSync(SYNCSETTING* setting, uint32_t asyncId)
{
	if (setting->dataUnitSizeNum > 16)
	{
		return 0;
	}
	memset(s_unitSize, 0, sizeof(s_unitSize));
	for (uint32_t i = 0; i < setting->dataUnitSizeNum; i++)
	{
		s_unitSize[i] = setting->pDataUnitSize[i] > 256 ? 256 : setting->pDataUnitSize[i];
	}
	s_syncState = SYNC_NOT_SYNCHRONIZED;
	return layer_init(&s_sync, s_transport, K_SYNC_INIT, asyncId);
}

BOOL32 FinalizePiaSync(uint32_t asyncId)
{
	s_syncState = SYNC_NOT_SYNCHRONIZED;
	return layer_finalize(&s_sync, K_SYNC_FIN, asyncId);
}

BOOL32 Start(uint32_t asyncId, uint32_t usingDataIdBitmap, int32_t delay, int32_t sendPeriod)
{
	if (!s_sync || s_current == NULL || s_syncState == SYNC_SYNCHRONIZED)
	{
		return 0;
	}
	s_syncState = SYNC_SYNCHRONIZED;
	s_bitmap = usingDataIdBitmap;
	memset(s_syncSet, 0, sizeof(s_syncSet));
	s_arrived = 0;
	post(K_SYNC_START, asyncId, RC_OK);
	return 1;
}

static BOOL32 sync_end(int state, int num, uint32_t asyncId)
{
	if (s_syncState != SYNC_SYNCHRONIZED)
	{
		return 0;
	}
	s_syncState = state;
	post(num, asyncId, RC_OK);
	return 1;
}

BOOL32 End(uint32_t asyncId) { return sync_end(SYNC_NOT_SYNCHRONIZED, K_SYNC_END, asyncId); }
BOOL32 EndAlone(uint32_t asyncId) { return sync_end(SYNC_ENDED_ALONE, K_SYNC_END_ALONE, asyncId); }
int32_t GetSyncState(void) { return s_syncState; }
BOOL32 GetDataIsArrived(void) { return s_arrived; }

void SetSyncData(uint32_t dataId, uint8_t* buffer, int32_t len)
{
	if (s_syncState == SYNC_SYNCHRONIZED && dataId < 16 && (s_bitmap & (1u << dataId)) && len >= 0
		&& (uint32_t)len <= s_unitSize[dataId])
	{
		memset(s_syncData[dataId], 0, sizeof(s_syncData[dataId]));
		memcpy(s_syncData[dataId], buffer, len);
		s_syncSet[dataId] = 1;
		s_arrived = 1;
	}
}

BOOL32 GetSyncData(uint32_t sIdIndex, uint32_t dataId, uint8_t* buffer, uint64_t* sid)
{
	if (s_syncState != SYNC_SYNCHRONIZED || sIdIndex != 0 || dataId >= 16 || !s_syncSet[dataId])
	{
		return 0;
	}
	memcpy(buffer, s_syncData[dataId], s_unitSize[dataId]);
	*sid = s_stationId;
	return 1;
}

BOOL32 InitializePiaClone(void* pSetting, uint32_t asyncId)
{
	s_cloneState = CLONE_STOPPED;
	return layer_init(&s_clone, s_transport, K_CLONE_INIT, asyncId);
}

BOOL32 FinalizePiaClone(uint32_t asyncId)
{
	s_cloneCount = 0;
	s_stageCount = 0;
	s_elementCount = 0;
	s_elementStageCount = 0;
	s_receivedCount = 0;
	s_cloneState = CLONE_STOPPED;
	return layer_finalize(&s_clone, K_CLONE_FIN, asyncId);
}

static BOOL32 clone_state(int from, int to, int num, uint32_t asyncId)
{
	if (!s_clone || s_current == NULL || s_cloneState != from)
	{
		return 0;
	}
	s_cloneState = to;
	post(num, asyncId, RC_OK);
	return 1;
}

BOOL32 StartClone(uint32_t asyncId) { return clone_state(CLONE_STOPPED, CLONE_STARTED, K_CLONE_START, asyncId); }
BOOL32 Stop(uint32_t asyncId) { return clone_state(CLONE_STARTED, CLONE_STOPPED, K_CLONE_STOP, asyncId); }
BOOL32 RegulateClock(uint32_t asyncId) { return clone_state(CLONE_STARTED, CLONE_STARTED, K_CLONE_REGULATE, asyncId); }
int32_t GetCloneState(void) { return s_cloneState; }

static Clone* find_clone(int32_t type, uint32_t cid)
{
	for (int i = 0; i < s_cloneCount; i++)
	{
		if (s_clones[i].type == type && s_clones[i].cid == cid)
		{
			return &s_clones[i];
		}
	}
	return NULL;
}

static Clone* find_clone_id(uint32_t cid)
{
	for (int i = 0; i < s_cloneCount; i++)
	{
		if (s_clones[i].cid == cid && s_clones[i].registered)
		{
			return &s_clones[i];
		}
	}
	return NULL;
}

static Clone* add_clone(int32_t type, uint32_t cid, uint32_t sid)
{
	Clone* c = find_clone(type, cid);
	if (c == NULL && s_cloneCount < MAX_CLONES)
	{
		c = &s_clones[s_cloneCount++];
		c->type = type;
		c->cid = cid;
		c->registered = 0;
		c->lock = LOCK_UNLOCKED;
	}
	if (c != NULL)
	{
		c->sid = sid;
	}
	return c;
}

static void remove_clone(Clone* c)
{
	for (int i = 0; i < s_elementCount; i++)
	{
		if (s_elements[i].cid == c->cid && s_elements[i].cloneType == c->type)
		{
			s_elements[i--] = s_elements[--s_elementCount];
		}
	}
	*c = s_clones[--s_cloneCount];
}

static BOOL32 stage_clone(int32_t type, uint32_t cid, uint32_t sid)
{
	if (!s_clone || s_stageCount == MAX_CLONES)
	{
		return 0;
	}
	s_stage[s_stageCount].type = type;
	s_stage[s_stageCount].cid = cid;
	s_stage[s_stageCount++].sid = sid;
	return 1;
}

BOOL32 CreateClone(int32_t type, uint32_t cid, uint32_t sid)
{
	return s_clone && add_clone(type, cid, sid) != NULL;
}

BOOL32 SetRegisterClone(int32_t type, uint32_t cid, uint32_t sid) { return stage_clone(type, cid, sid); }
BOOL32 SetUnregisterClone(int32_t type, uint32_t cid, uint32_t sid) { return stage_clone(type, cid, sid); }
BOOL32 PushDeleteClone(int32_t type, uint32_t cid, uint32_t sid) { return stage_clone(type, cid, sid); }

BOOL32 RegisterClone(uint32_t asyncId)
{
	if (!s_clone)
	{
		return 0;
	}
	int32_t rc = RC_OK;
	for (int i = 0; i < s_stageCount; i++)
	{
		Clone* c = add_clone(s_stage[i].type, s_stage[i].cid, s_stage[i].sid);
		if (c != NULL)
		{
			c->registered = 1;
		}
		else
		{
			rc = RC_INVALID_ARGUMENT;
		}
	}
	s_stageCount = 0;
	post(K_CLONE_REGISTER, asyncId, rc);
	return 1;
}

static BOOL32 unstage(int del, int num, uint32_t asyncId)
{
	if (!s_clone)
	{
		return 0;
	}
	int32_t rc = RC_OK;
	for (int i = 0; i < s_stageCount; i++)
	{
		Clone* c = find_clone(s_stage[i].type, s_stage[i].cid);
		if (c == NULL)
		{
			rc = RC_NOT_FOUND;
		}
		else if (del)
		{
			remove_clone(c);
		}
		else
		{
			c->registered = 0;
		}
	}
	s_stageCount = 0;
	post(num, asyncId, rc);
	return 1;
}

BOOL32 UnregisterClone(uint32_t asyncId) { return unstage(0, K_CLONE_UNREGISTER, asyncId); }
BOOL32 DeleteClone(uint32_t asyncId) { return unstage(1, K_CLONE_DELETE, asyncId); }

BOOL32 UnregisterAllClone(uint32_t asyncId)
{
	if (!s_clone)
	{
		return 0;
	}
	for (int i = 0; i < s_cloneCount; i++)
	{
		s_clones[i].registered = 0;
	}
	post(K_CLONE_UNREGISTER_ALL, asyncId, RC_OK);
	return 1;
}

BOOL32 DeleteAllClone(uint32_t asyncId)
{
	if (!s_clone)
	{
		return 0;
	}
	s_cloneCount = 0;
	s_elementCount = 0;
	post(K_CLONE_DELETEALL, asyncId, RC_OK);
	return 1;
}

static Element* find_element(int32_t cloneType, uint32_t cid, uint32_t sid, uint32_t id)
{
	for (int i = 0; i < s_elementCount; i++)
	{
		Element* e = &s_elements[i];
		if (e->cloneType == cloneType && e->cid == cid && e->id == id && (sid >= 32 || e->sid == sid))
		{
			return e;
		}
	}
	return NULL;
}

BOOL32 SetRegisterElement(int32_t cloneType, int32_t elementType, uint32_t typeNum, uint32_t cid, uint32_t sid, uint32_t elementId)
{
	if (!s_clone || typeNum > 9 || s_elementStageCount == MAX_ELEMENTS)
	{
		return 0;
	}
	Element* e = &s_elementStage[s_elementStageCount++];
	memset(e, 0, sizeof(Element));
	e->cloneType = cloneType;
	e->elementType = elementType;
	e->typeNum = typeNum;
	e->cid = cid;
	e->sid = sid;
	e->id = elementId;
	return 1;
}

BOOL32 SetUnregisterElement(uint32_t cid, uint32_t sid, uint32_t elementId, int32_t cloneType)
{
	return SetRegisterElement(cloneType, 0, 0, cid, sid, elementId);
}

BOOL32 RegisterElement(uint32_t asyncId)
{
	if (!s_clone)
	{
		return 0;
	}
	int32_t rc = RC_OK;
	for (int i = 0; i < s_elementStageCount; i++)
	{
		Element* e = &s_elementStage[i];
		Clone* c = find_clone(e->cloneType, e->cid);
		if (c == NULL || !c->registered || s_elementCount == MAX_ELEMENTS)
		{
			rc = RC_NOT_FOUND;
		}
		else if (find_element(e->cloneType, e->cid, e->sid, e->id) == NULL)
		{
			s_elements[s_elementCount++] = *e;
		}
	}
	s_elementStageCount = 0;
	post(K_ELEMENT_REGISTER, asyncId, rc);
	return 1;
}

BOOL32 UnregisterElement(uint32_t asyncId)
{
	if (!s_clone)
	{
		return 0;
	}
	int32_t rc = RC_OK;
	for (int i = 0; i < s_elementStageCount; i++)
	{
		Element* e = &s_elementStage[i];
		Element* found = find_element(e->cloneType, e->cid, e->sid, e->id);
		if (found == NULL)
		{
			rc = RC_NOT_FOUND;
		}
		else
		{
			*found = s_elements[--s_elementCount];
		}
	}
	s_elementStageCount = 0;
	post(K_ELEMENT_UNREGISTER, asyncId, rc);
	return 1;
}

BOOL32 UnregisterAllElement(uint32_t asyncId)
{
	if (!s_clone)
	{
		return 0;
	}
	s_elementCount = 0;
	post(K_ELEMENT_UNREGISTER_ALL, asyncId, RC_OK);
	return 1;
}

/* A value set on a registered element comes back to the local station as a received element. */
BOOL32 PushElementValue(uint8_t* pData, uint32_t elementId, uint32_t cid, uint32_t sid, int32_t cloneType)
{
	Element* e = find_element(cloneType, cid, sid, elementId);
	if (!s_clone || e == NULL || s_receivedCount == MAX_ELEMENTS)
	{
		return 0;
	}
	memcpy(e->value, pData, s_typeSize[e->typeNum]);
	s_received[s_receivedCount++] = *e;
	return 1;
}

BOOL32 GetElementData(uint32_t* pElementId, uint32_t* pCid, uint32_t* pSid, uint32_t* pCloneType, uint32_t* pElementType, uint32_t* pTypeNum)
{
	if (s_receivedCount == 0)
	{
		return 0;
	}
	s_currentElement = s_received[0];
	s_receivedCount--;
	memmove(s_received, s_received + 1, sizeof(Element) * s_receivedCount);
	*pElementId = s_currentElement.id;
	*pCid = s_currentElement.cid;
	*pSid = s_currentElement.sid;
	*pCloneType = (uint32_t)s_currentElement.cloneType;
	*pElementType = (uint32_t)s_currentElement.elementType;
	*pTypeNum = s_currentElement.typeNum;
	return 1;
}

BOOL32 GetElementValue(uint8_t* pData, uint32_t typeNum, uint32_t elementType)
{
	if (typeNum > 9)
	{
		return 0;
	}
	memcpy(pData, s_currentElement.value, s_typeSize[typeNum]);
	return 1;
}

static BOOL32 lock(uint32_t cid, int32_t state, int num, uint32_t asyncId)
{
	if (!s_clone)
	{
		return 0;
	}
	Clone* c = find_clone_id(cid);
	Result* r = post(num, asyncId, c == NULL ? RC_NOT_FOUND : RC_OK);
	if (c != NULL)
	{
		if (state != 0)
		{
			c->lock = state;
		}
		uint32_t* id = ralloc(r, sizeof(uint32_t));
		int32_t* st = ralloc(r, sizeof(int32_t));
		*id = cid;
		*st = c->lock;
		set_params(r, id, st);
	}
	return 1;
}

BOOL32 TryLock(uint32_t asyncId, uint32_t cid) { return lock(cid, LOCK_LOCKED, K_CLONE_TRYLOCK, asyncId); }
BOOL32 UnLock(uint32_t asyncId, uint32_t cid) { return lock(cid, LOCK_UNLOCKED, K_CLONE_UNLOCK, asyncId); }
BOOL32 GetLockStatus(uint32_t asyncId, uint32_t cid) { return lock(cid, 0, K_CLONE_LOCKSTATUS, asyncId); }
