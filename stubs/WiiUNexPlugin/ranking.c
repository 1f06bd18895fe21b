/* Stand-in for the console's network library: the ranking tables. */
#include "nex.h"

typedef struct
{
	uint8_t* pData;
	uint8_t size;
	uint8_t pad0;
	int16_t pad1;
} RANKINGCOMMON;

typedef struct
{
	uint32_t category;
	uint32_t score;
	uint8_t orderBy;
	uint8_t updateMode;
	uint8_t group0;
	uint8_t group1;
	uint32_t pad0;
	uint64_t param;
} RANKINGSCORE;

typedef struct
{
	uint32_t mode;
	uint32_t category;
	uint32_t score;
	uint32_t flags;
	uint8_t orderCalc;
	uint8_t groupIndex;
	uint8_t groupNum;
	uint8_t timeScope;
	uint32_t offset;
	uint8_t length;
	uint8_t pad0;
	int16_t pad1;
} RANKINGORDER;

typedef struct
{
	uint32_t principalId;
	uint32_t order;
	uint64_t nexUniqueId;
	uint32_t category;
	uint32_t score;
	uint64_t param;
	uint8_t group0;
	uint8_t group1;
	int16_t pad0;
	RANKINGCOMMON* pCommonData;
} RANKDATA;

typedef struct
{
	uint32_t totalCount;
	RANKDATA* pRankData;
	uint32_t rankDataCount;
	DATETIME* pSinceTime;
} RANKINGRESULT;

typedef struct
{
	double total, sum, min, max, avr;
} RANKINGSTATS;

typedef struct
{
	uint64_t uid;
	uint32_t pid;
	uint32_t category;
	uint32_t score;
	uint8_t group0;
	uint8_t group1;
	uint64_t param;
	uint64_t seq;
} Entry;

typedef struct
{
	uint64_t uid;
	uint8_t size;
	uint8_t data[255];
} Common;

enum { MODE_RANGE = 0, MODE_NEAR = 1, MODE_FRIEND_RANGE = 2, MODE_FRIEND_NEAR = 3, MODE_USER = 4 };
enum { ORDER_BY_ASC = 0, UPDATE_MODE_DELETE_OLD = 1, ORDER_CALCULATION_123 = 1 };
enum { STATS_TOTAL = 1, STATS_SUM = 2, STATS_MIN = 4, STATS_MAX = 8, STATS_AVERAGE = 16 };

static Entry* s_entries;
static int s_entryCount;
static uint64_t s_seq;
static uint8_t s_orderBy[256];
static uint32_t s_orderCategory[256];
static int s_categoryCount;
static Common* s_commons;
static int s_commonCount;

static int ascending(uint32_t category)
{
	for (int i = 0; i < s_categoryCount; i++)
	{
		if (s_orderCategory[i] == category)
		{
			return s_orderBy[i] == ORDER_BY_ASC;
		}
	}
	return 0;
}

static void set_order(uint32_t category, uint8_t orderBy)
{
	for (int i = 0; i < s_categoryCount; i++)
	{
		if (s_orderCategory[i] == category)
		{
			s_orderBy[i] = orderBy;
			return;
		}
	}
	if (s_categoryCount < 256)
	{
		s_orderCategory[s_categoryCount] = category;
		s_orderBy[s_categoryCount++] = orderBy;
	}
}

static Common* find_common(uint64_t uid)
{
	for (int i = 0; i < s_commonCount; i++)
	{
		if (s_commons[i].uid == uid)
		{
			return &s_commons[i];
		}
	}
	return NULL;
}

static int better(uint32_t category, uint32_t a, uint32_t b)
{
	return ascending(category) ? a < b : a > b;
}

static int s_sortAscending;

static int compare_entries(const void* x, const void* y)
{
	const Entry* a = *(const Entry* const*)x;
	const Entry* b = *(const Entry* const*)y;
	if (a->score != b->score)
	{
		return (s_sortAscending ? a->score < b->score : a->score > b->score) ? -1 : 1;
	}
	return a->seq < b->seq ? -1 : 1;
}

/* The entries of the order's category and group, best first. */
static int select_entries(const RANKINGORDER* o, Entry*** out)
{
	Entry** list = malloc(sizeof(Entry*) * (s_entryCount + 1));
	int n = 0;
	for (int i = 0; i < s_entryCount; i++)
	{
		Entry* e = &s_entries[i];
		if (e->category != o->category)
		{
			continue;
		}
		if ((o->groupIndex == 0 && e->group0 != o->groupNum) || (o->groupIndex == 1 && e->group1 != o->groupNum))
		{
			continue;
		}
		list[n++] = e;
	}
	s_sortAscending = ascending(o->category);
	qsort(list, n, sizeof(Entry*), compare_entries);
	*out = list;
	return n;
}

BOOL32 Ranking_UploadScoreAsync(RANKINGSCORE* s, uint64_t nexUniqueId, uint32_t asyncId)
{
	if (!g_loggedIn || nexUniqueId == 0)
	{
		return 0;
	}
	set_order(s->category, s->orderBy);
	Entry* e = NULL;
	for (int i = 0; i < s_entryCount; i++)
	{
		if (s_entries[i].uid == nexUniqueId && s_entries[i].category == s->category)
		{
			e = &s_entries[i];
		}
	}
	if (e == NULL)
	{
		s_entries = realloc(s_entries, sizeof(Entry) * (s_entryCount + 1));
		e = &s_entries[s_entryCount++];
		e->uid = nexUniqueId;
		e->category = s->category;
	}
	else if (s->updateMode != UPDATE_MODE_DELETE_OLD && !better(s->category, s->score, e->score))
	{
		post(K_UPLOADSCORE, asyncId, RC_OK);
		return 1;
	}
	e->pid = g_pid;
	e->score = s->score;
	e->group0 = s->group0;
	e->group1 = s->group1;
	e->param = s->param;
	e->seq = ++s_seq;
	post(K_UPLOADSCORE, asyncId, RC_OK);
	return 1;
}

BOOL32 Ranking_DeleteScoreAsync(uint64_t nexUniqueId, uint32_t asyncId)
{
	if (!g_loggedIn)
	{
		return 0;
	}
	int n = 0;
	for (int i = 0; i < s_entryCount; i++)
	{
		if (s_entries[i].uid != nexUniqueId)
		{
			s_entries[n++] = s_entries[i];
		}
	}
	post(K_DELETESCORE, asyncId, n == s_entryCount ? RC_NOT_FOUND : RC_OK);
	s_entryCount = n;
	return 1;
}

BOOL32 Ranking_GetRankingAsync(RANKINGORDER* o, uint64_t nexUniqueId, uint32_t principalId, uint32_t asyncId)
{
	if (!g_loggedIn)
	{
		return 0;
	}
	Entry** list;
	int n = select_entries(o, &list);
	uint32_t* orders = malloc(sizeof(uint32_t) * (n + 1));
	int own = -1;
	for (int i = 0; i < n; i++)
	{
		int tie = i > 0 && list[i]->score == list[i - 1]->score;
		orders[i] = (tie && o->orderCalc != ORDER_CALCULATION_123) ? orders[i - 1] : (uint32_t)i + 1;
		if (own < 0 && (nexUniqueId != 0 ? list[i]->uid == nexUniqueId : list[i]->pid == principalId))
		{
			own = i;
		}
	}
	int first = 0;
	int count = 0;
	uint32_t total = (uint32_t)n;
	switch (o->mode)
	{
	case MODE_RANGE:
		first = (int)o->offset;
		count = o->length;
		break;
	case MODE_NEAR:
		first = own < 0 ? n : own - o->length / 2;
		count = o->length;
		break;
	case MODE_FRIEND_RANGE:
	case MODE_FRIEND_NEAR:
	case MODE_USER:
		/* The local user has no friends here, so these lists hold the user's own entry alone. */
		first = own < 0 ? n : own;
		count = own < 0 ? 0 : 1;
		total = own < 0 ? 0 : 1;
		break;
	}
	if (first < 0)
	{
		first = 0;
	}
	if (first > n)
	{
		first = n;
	}
	if (count > n - first)
	{
		count = n - first;
	}
	Result* r = post(K_GETRANKING, asyncId, RC_OK);
	RANKINGRESULT* res = ralloc(r, sizeof(RANKINGRESULT));
	res->totalCount = total;
	res->rankDataCount = (uint32_t)count;
	res->pRankData = ralloc(r, sizeof(RANKDATA) * count);
	res->pSinceTime = ralloc(r, sizeof(DATETIME));
	now(res->pSinceTime);
	for (int i = 0; i < count; i++)
	{
		Entry* e = list[first + i];
		RANKDATA* d = &res->pRankData[i];
		d->principalId = e->pid;
		d->order = (o->mode == MODE_FRIEND_RANGE || o->mode == MODE_FRIEND_NEAR) ? 1 : orders[first + i];
		d->nexUniqueId = e->uid;
		d->category = e->category;
		d->score = e->score;
		d->param = e->param;
		d->group0 = e->group0;
		d->group1 = e->group1;
		d->pCommonData = ralloc(r, sizeof(RANKINGCOMMON));
		Common* c = find_common(e->uid);
		if (c != NULL && c->size > 0)
		{
			d->pCommonData->size = c->size;
			d->pCommonData->pData = ralloc(r, c->size);
			memcpy(d->pCommonData->pData, c->data, c->size);
		}
	}
	set_params(r, res, NULL);
	free(orders);
	free(list);
	return 1;
}

BOOL32 Ranking_GetStatsAsync(RANKINGORDER* o, uint32_t asyncId)
{
	if (!g_loggedIn)
	{
		return 0;
	}
	Entry** list;
	int n = select_entries(o, &list);
	Result* r = post(K_GETSTATS, asyncId, RC_OK);
	RANKINGSTATS* st = ralloc(r, sizeof(RANKINGSTATS));
	double sum = 0, min = 0, max = 0;
	for (int i = 0; i < n; i++)
	{
		double v = list[i]->score;
		sum += v;
		min = (i == 0 || v < min) ? v : min;
		max = (i == 0 || v > max) ? v : max;
	}
	st->total = (o->flags & STATS_TOTAL) ? n : 0;
	st->sum = (o->flags & STATS_SUM) ? sum : 0;
	st->min = (o->flags & STATS_MIN) ? min : 0;
	st->max = (o->flags & STATS_MAX) ? max : 0;
	st->avr = ((o->flags & STATS_AVERAGE) && n > 0) ? sum / n : 0;
	set_params(r, st, NULL);
	free(list);
	return 1;
}

BOOL32 Ranking_UploadCommonDataAsync(RANKINGCOMMON* c, uint64_t nexUniqueId, uint32_t asyncId)
{
	if (!g_loggedIn || nexUniqueId == 0)
	{
		return 0;
	}
	Common* e = find_common(nexUniqueId);
	if (e == NULL)
	{
		s_commons = realloc(s_commons, sizeof(Common) * (s_commonCount + 1));
		e = &s_commons[s_commonCount++];
		e->uid = nexUniqueId;
	}
	e->size = c->size;
	memcpy(e->data, c->pData, c->size);
	post(K_UPLOADCOMMON, asyncId, RC_OK);
	return 1;
}

BOOL32 Ranking_GetCommonDataAsync(uint64_t nexUniqueId, uint32_t asyncId)
{
	if (!g_loggedIn)
	{
		return 0;
	}
	Common* c = find_common(nexUniqueId);
	Result* r = post(K_GETCOMMON, asyncId, c == NULL ? RC_NOT_FOUND : RC_OK);
	if (c != NULL)
	{
		RANKINGCOMMON* out = ralloc(r, sizeof(RANKINGCOMMON));
		out->size = c->size;
		out->pData = ralloc(r, c->size);
		memcpy(out->pData, c->data, c->size);
		set_params(r, out, NULL);
	}
	return 1;
}

BOOL32 Ranking_DeleteCommonDataAsync(uint64_t nexUniqueId, uint32_t asyncId)
{
	if (!g_loggedIn)
	{
		return 0;
	}
	Common* c = find_common(nexUniqueId);
	if (c != NULL)
	{
		*c = s_commons[--s_commonCount];
	}
	post(K_DELETECOMMON, asyncId, c == NULL ? RC_NOT_FOUND : RC_OK);
	return 1;
}
