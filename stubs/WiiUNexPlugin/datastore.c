/* Stand-in for the console's network library: the data store of objects. */
#include "nex.h"

#define NAME_LEN 64
#define TAG_SLOTS 16
#define TAG_LEN 24
#define RATING_SLOTS 16
#define META_MAX 1024
#define INVALID_SLOT 65535

enum { PERMISSION_PUBLIC = 0, PERMISSION_SPECIFIED = 2, PERMISSION_PRIVATE = 3, PERMISSION_SPECIFIED_FRIEND = 4 };
enum { DATA_FLAG_NEED_REVIEW = 0x01, DATA_FLAG_NEED_COMPLETION = 0x40 };
enum { DATA_STATUS_NONE = 0, DATA_STATUS_PENDING = 2, DATA_STATUS_REJECTED = 5 };
enum { RATING_FLAG_DISABLE_SELF_RATING = 0x10 };
enum { RESULT_FLAG_TAGS = 1, RESULT_FLAG_RATINGS = 2, RESULT_FLAG_METABINARY = 4, RESULT_FLAG_PERMITTED_IDS = 8 };
enum
{
	MOD_NAME = 0x1, MOD_ACCESS = 0x2, MOD_UPDATE = 0x4, MOD_PERIOD = 0x8, MOD_META = 0x10, MOD_TAGS = 0x20,
	MOD_UPDATED_TIME = 0x40, MOD_DATA_TYPE = 0x80, MOD_REFERRED_CNT = 0x100, MOD_STATUS = 0x200
};
enum
{
	CMP_NAME = 0x1, CMP_ACCESS = 0x2, CMP_UPDATE = 0x4, CMP_PERIOD = 0x8, CMP_META = 0x10, CMP_TAGS = 0x20,
	CMP_DATA_TYPE = 0x40, CMP_REFERRED_CNT = 0x80, CMP_STATUS = 0x100
};

typedef struct
{
	uint32_t permission;
	uint32_t* pRecipientIds;
	uint32_t recipientIdCount;
} PERMISSION;

typedef struct
{
	int8_t key;
	uint8_t pad0;
	uint16_t pad1;
	int32_t min;
	int64_t initialValue;
	int32_t max;
	uint32_t flag;
} RATINGINIT;

typedef struct
{
	uint16_t slotId;
	uint16_t pad0;
	BOOL32 deleteLastObj;
} PERSISTENCE;

typedef struct
{
	uint32_t size;
	uint16_t* pName;
	uint16_t dataType;
	uint16_t period;
	PERMISSION* pAccessPermission;
	PERMISSION* pUpdatePermission;
	uint32_t dataFlag;
	uint16_t* pTags;
	uint32_t tagsCount;
	RATINGINIT* pRatingInit;
	uint32_t ratingInitCount;
	uint8_t* pMeta;
	uint32_t metaCount;
	PERSISTENCE* pPersistence;
} POSTPARAM;

typedef struct
{
	BOOL32 useOneDataStorePostParam;
	BOOL32 transactional;
	uint32_t countDataIds;
	uint32_t countDataStorePostParam;
	uint64_t* pDataIds;
	POSTPARAM* pDataStorePostParams;
} DATALIST;

typedef struct
{
	int32_t countResult;
	uint32_t* pNetErrCodes;
	int32_t* pReturnErrCodes;
} RESULTS;

typedef struct
{
	int8_t key;
	uint8_t pad0;
	uint16_t pad1;
	int32_t getCount;
	int64_t totalVal;
	int64_t initialVal;
} RATINGINFO;

typedef struct
{
	uint64_t dataId;
	uint32_t ownerId;
	uint32_t size;
	uint16_t* pName;
	uint16_t dataType;
	uint16_t period;
	PERMISSION* pAccessPermission;
	PERMISSION* pUpdatePermission;
	DATETIME* pCreateTime;
	DATETIME* pUpdateTime;
	uint32_t dataStatus;
	uint32_t referredCount;
	uint32_t referDataId;
	uint32_t dataFlag;
	DATETIME* pReferredTime;
	DATETIME* pExpireTime;
	uint16_t* pTags;
	uint32_t tagsCount;
	RATINGINFO* pRating;
	uint32_t ratingCount;
	uint8_t* pMeta;
	uint32_t metaCount;
	BOOL32 isValid;
} METAINFO;

typedef struct
{
	uint32_t offset;
	uint32_t size;
} RESULTRANGE;

typedef struct
{
	uint32_t searchType;
	uint32_t* pOwnerId;
	uint32_t ownerIdCount;
	uint32_t ownerType;
	uint32_t* pDestinationId;
	uint32_t destinationIdCount;
	uint16_t dataType;
	uint16_t pad0;
	DATETIME* pCreatedAfter;
	DATETIME* pCreatedBefore;
	DATETIME* pUpdatedAfter;
	DATETIME* pUpdatedBefore;
	uint32_t sortOrderColumn;
	uint32_t sortOrder;
	RESULTRANGE* pResultRange;
	uint32_t resultOption;
	uint16_t* pTags;
	uint32_t tagsCount;
	uint32_t minimalRatingFrequency;
} SEARCHPARAM;

typedef struct
{
	uint32_t totalCount;
	METAINFO* pResult;
	uint32_t resultCount;
	uint32_t totalCountType;
} RESULTPARAM;

typedef struct
{
	uint64_t dataId;
	uint64_t updatePassword;
} DELETEPARAM;

typedef struct
{
	BOOL32 useDataId;
	BOOL32 transactional;
	uint32_t countDataIds;
	uint32_t countDataStoreDeleteParams;
	uint64_t* pDataIds;
	DELETEPARAM* pDataStoreDeleteParams;
} DELETEDATALIST;

typedef struct
{
	uint64_t dataId;
	uint64_t updatePassword;
	uint32_t size;
} UPDATEPARAM;

typedef struct
{
	uint32_t ownerId;
	uint16_t persistenceSlotId;
	uint16_t pad0;
} PERSISTENCETARGET;

typedef struct
{
	uint64_t dataId;
	uint64_t accessPassword;
	PERSISTENCETARGET* pPersistenceTarget;
} GETPARAM;

typedef struct
{
	uint64_t dataId;
	PERSISTENCETARGET* pPersistenceTarget;
	uint32_t resultOption;
	uint64_t accessPassword;
} GETMETAPARAM;

typedef struct
{
	BOOL32 useDataId;
	uint32_t countDataIds;
	uint32_t countDataStoreGetMetaParams;
	uint64_t* pDataIds;
	GETMETAPARAM* pDataStoreGetMetaParams;
} GETMETADATALIST;

typedef struct
{
	uint64_t count;
	METAINFO* pInfo;
} METAINFOLIST;

typedef struct
{
	uint32_t comparisonFlag;
	uint16_t* pName;
	PERMISSION* pAccessPermission;
	PERMISSION* pUpdatePermission;
	uint16_t period;
	uint16_t dataType;
	uint16_t* pTags;
	uint32_t tagsCount;
	uint8_t* pMeta;
	uint32_t metaCount;
	uint32_t dataStatus;
	uint32_t referredCount;
} CHANGEMETACOMPAREPARAM;

typedef struct
{
	uint64_t dataId;
	uint32_t modificationFlag;
	uint16_t* pName;
	PERMISSION* pAccessPermission;
	PERMISSION* pUpdatePermission;
	uint16_t period;
	uint16_t dataType;
	uint16_t* pTags;
	uint32_t tagsCount;
	uint8_t* pMeta;
	uint32_t metaCount;
	uint32_t dataStatus;
	uint64_t updatePassword;
	uint32_t referredCount;
	CHANGEMETACOMPAREPARAM* pCompareParam;
} CHANGEMETAPARAM;

typedef struct
{
	BOOL32 useOneDataStoreChangeMetaParam;
	BOOL32 transactional;
	uint32_t countDataIds;
	uint32_t countDataStoreChangeMetaParams;
	uint64_t* pDataIds;
	CHANGEMETAPARAM* pDataStoreChangeMetaParams;
} CHANGEMETADATALIST;

typedef struct
{
	uint64_t dataId;
	int8_t slot;
	uint8_t pad0;
	uint16_t pad1;
} RATINGTARGET;

typedef struct
{
	uint64_t accessPassword;
	int32_t ratingValue;
} RATEOBJECTPARAM;

typedef struct
{
	BOOL32 useOneDataStoreRateObjectParam;
	BOOL32 transactional;
	uint32_t countDataStoreRatingTargets;
	uint32_t countDataStoreRateObjectParams;
	RATINGTARGET* pDataStoreRatingTargets;
	RATEOBJECTPARAM* pDataStoreRateObjectParams;
} RATEOBJECTDATALIST;

typedef struct
{
	RATINGINFO* pInfo;
	uint64_t count;
} RATINGINFOLIST;

typedef struct
{
	BOOL32 transactional;
	uint64_t* pDataIds;
	uint32_t countDataIds;
} RESETRATINGDATALIST;

typedef struct
{
	uint32_t principalId;
	uint16_t persistenceSlotId;
	uint16_t pad0;
	uint64_t dataId;
	BOOL32 isValid;
} PERSISTENCEINFO;

typedef struct
{
	uint32_t pid;
	uint32_t countPersistenceSlotIds;
	uint16_t* pPersistenceSlotIds;
} GETPERSISTENCEINFODATALIST;

typedef struct
{
	uint64_t count;
	PERSISTENCEINFO* pInfo;
} PERSISTENCEINFOLIST;

typedef struct
{
	uint64_t dataId;
	uint64_t accessPassword;
	uint64_t updatePassword;
	BOOL32 isValid;
} PASSWORDINFO;

typedef struct
{
	uint64_t countDataIds;
	uint64_t* pDataIds;
} GETPASSWORDINFODATALIST;

typedef struct
{
	uint64_t count;
	PASSWORDINFO* pInfo;
} PASSWORDINFOLIST;

/* What the store holds. */
typedef struct
{
	uint32_t permission;
	uint32_t* ids;
	uint32_t count;
} Perm;

typedef struct
{
	int used;
	int64_t initial;
	int32_t min;
	int32_t max;
	uint32_t flag;
	int64_t total;
	int32_t count;
} Rating;

typedef struct
{
	uint64_t dataId;
	uint32_t ownerId;
	uint16_t name[NAME_LEN];
	uint16_t dataType;
	uint16_t period;
	Perm access;
	Perm update;
	DATETIME created;
	DATETIME updated;
	DATETIME referred;
	DATETIME expire;
	uint32_t status;
	uint32_t referredCount;
	uint32_t dataFlag;
	uint16_t tags[TAG_SLOTS][TAG_LEN];
	uint32_t tagCount;
	Rating rating[RATING_SLOTS];
	uint8_t meta[META_MAX];
	uint32_t metaCount;
	uint8_t* body;
	uint32_t size;
	uint64_t accessPassword;
	uint64_t updatePassword;
	int suspended;
} Obj;

typedef struct
{
	uint32_t pid;
	uint16_t slot;
	uint64_t dataId;
} Slot;

static Obj** s_objs;
static int s_objCount;
static uint64_t s_nextId = 1;
static Slot* s_slots;
static int s_slotCount;

static uint64_t mix(uint64_t x)
{
	x += 0x9E3779B97F4A7C15ull;
	x = (x ^ (x >> 30)) * 0xBF58476D1CE4E5B9ull;
	x = (x ^ (x >> 27)) * 0x94D049BB133111EBull;
	return x ^ (x >> 31);
}

static void copy_text(uint16_t* dst, const uint16_t* src, int max)
{
	memset(dst, 0, sizeof(uint16_t) * max);
	for (int i = 0; src != NULL && i < max && src[i] != 0; i++)
	{
		dst[i] = src[i];
	}
}

static int text_equal(const uint16_t* a, const uint16_t* b, int max)
{
	uint16_t x[NAME_LEN];
	uint16_t y[NAME_LEN];
	copy_text(x, a, max);
	copy_text(y, b, max);
	return memcmp(x, y, sizeof(uint16_t) * max) == 0;
}

static void set_perm(Perm* p, const PERMISSION* src)
{
	free(p->ids);
	p->permission = src->permission;
	p->count = src->pRecipientIds != NULL ? src->recipientIdCount : 0;
	p->ids = malloc(sizeof(uint32_t) * (p->count + 1));
	memcpy(p->ids, src->pRecipientIds, sizeof(uint32_t) * p->count);
}

static void set_tags(Obj* o, const uint16_t* tags, uint32_t count)
{
	o->tagCount = count;
	for (uint32_t i = 0; i < count; i++)
	{
		copy_text(o->tags[i], tags + i * TAG_LEN, TAG_LEN);
	}
}

static int has_tag(const Obj* o, const uint16_t* tag)
{
	for (uint32_t i = 0; i < o->tagCount; i++)
	{
		if (text_equal(o->tags[i], tag, TAG_LEN))
		{
			return 1;
		}
	}
	return 0;
}

static Obj* find(uint64_t dataId)
{
	for (int i = 0; i < s_objCount; i++)
	{
		if (s_objs[i]->dataId == dataId && !s_objs[i]->suspended)
		{
			return s_objs[i];
		}
	}
	return NULL;
}

static Slot* find_slot(uint32_t pid, uint16_t slot)
{
	for (int i = 0; i < s_slotCount; i++)
	{
		if (s_slots[i].pid == pid && s_slots[i].slot == slot)
		{
			return &s_slots[i];
		}
	}
	return NULL;
}

static Obj* find_target(uint64_t dataId, const PERSISTENCETARGET* t)
{
	if (dataId == 0 && t != NULL && t->persistenceSlotId != INVALID_SLOT)
	{
		Slot* s = find_slot(t->ownerId, t->persistenceSlotId);
		return s != NULL ? find(s->dataId) : NULL;
	}
	return find(dataId);
}

static void remove_obj(Obj* o)
{
	for (int i = 0; i < s_slotCount; i++)
	{
		if (s_slots[i].dataId == o->dataId)
		{
			s_slots[i--] = s_slots[--s_slotCount];
		}
	}
	for (int i = 0; i < s_objCount; i++)
	{
		if (s_objs[i] == o)
		{
			s_objs[i] = s_objs[--s_objCount];
			break;
		}
	}
	free(o->access.ids);
	free(o->update.ids);
	free(o->body);
	free(o);
}

static void perpetuate(uint32_t pid, uint16_t slot, uint64_t dataId, int deleteLast)
{
	Slot* s = find_slot(pid, slot);
	if (s == NULL)
	{
		s_slots = realloc(s_slots, sizeof(Slot) * (s_slotCount + 1));
		s = &s_slots[s_slotCount++];
		s->pid = pid;
		s->slot = slot;
	}
	else if (deleteLast && s->dataId != dataId && find(s->dataId) != NULL)
	{
		uint64_t old = s->dataId;
		s->dataId = dataId;
		remove_obj(find(old));
		s = find_slot(pid, slot);
	}
	s->dataId = dataId;
}

static int in_ids(const Perm* p, uint32_t pid)
{
	for (uint32_t i = 0; i < p->count; i++)
	{
		if (p->ids[i] == pid)
		{
			return 1;
		}
	}
	return 0;
}

static int32_t can_read(const Obj* o, uint64_t accessPassword)
{
	if (accessPassword != 0)
	{
		return accessPassword == o->accessPassword ? RC_OK : RC_PERMISSION;
	}
	if (o->ownerId == g_pid || o->access.permission == PERMISSION_PUBLIC || in_ids(&o->access, g_pid))
	{
		return RC_OK;
	}
	return RC_PERMISSION;
}

static int32_t can_write(const Obj* o, uint64_t updatePassword)
{
	if (updatePassword != 0)
	{
		return updatePassword == o->updatePassword ? RC_OK : RC_PERMISSION;
	}
	if (o->ownerId == g_pid || o->update.permission == PERMISSION_PUBLIC || in_ids(&o->update, g_pid))
	{
		return RC_OK;
	}
	return RC_PERMISSION;
}

static int32_t check_post(const POSTPARAM* p)
{
	if (p->tagsCount > TAG_SLOTS || p->metaCount > META_MAX || p->ratingInitCount > RATING_SLOTS)
	{
		return RC_INVALID_ARGUMENT;
	}
	for (uint32_t i = 0; i < p->ratingInitCount; i++)
	{
		if (p->pRatingInit[i].key < 0 || p->pRatingInit[i].key >= RATING_SLOTS)
		{
			return RC_INVALID_ARGUMENT;
		}
	}
	if (p->pPersistence != NULL && p->pPersistence->slotId != INVALID_SLOT && p->pPersistence->slotId >= 16)
	{
		return RC_INVALID_ARGUMENT;
	}
	return RC_OK;
}

static Obj* create(const POSTPARAM* p, const uint8_t* body)
{
	Obj* o = calloc(1, sizeof(Obj));
	o->dataId = s_nextId++;
	o->ownerId = g_pid;
	copy_text(o->name, p->pName, NAME_LEN);
	o->dataType = p->dataType;
	o->period = p->period;
	set_perm(&o->access, p->pAccessPermission);
	set_perm(&o->update, p->pUpdatePermission);
	now(&o->created);
	o->updated = o->created;
	now_plus_days(&o->expire, o->period);
	o->referred = o->created;
	o->dataFlag = p->dataFlag;
	o->status = (p->dataFlag & DATA_FLAG_NEED_REVIEW) ? DATA_STATUS_PENDING : DATA_STATUS_NONE;
	o->suspended = (p->dataFlag & DATA_FLAG_NEED_COMPLETION) != 0;
	set_tags(o, p->pTags, p->tagsCount);
	for (uint32_t i = 0; i < p->ratingInitCount; i++)
	{
		Rating* r = &o->rating[p->pRatingInit[i].key];
		r->used = 1;
		r->initial = p->pRatingInit[i].initialValue;
		r->total = r->initial;
		r->min = p->pRatingInit[i].min;
		r->max = p->pRatingInit[i].max;
		r->flag = p->pRatingInit[i].flag;
	}
	o->metaCount = p->metaCount;
	memcpy(o->meta, p->pMeta, p->metaCount);
	o->size = body != NULL ? p->size : 0;
	o->body = malloc(o->size + 1);
	memcpy(o->body, body, o->size);
	o->accessPassword = mix(o->dataId * 2);
	o->updatePassword = mix(o->dataId * 2 + 1);
	s_objs = realloc(s_objs, sizeof(Obj*) * (s_objCount + 1));
	s_objs[s_objCount++] = o;
	if (p->pPersistence != NULL && p->pPersistence->slotId != INVALID_SLOT)
	{
		perpetuate(g_pid, p->pPersistence->slotId, o->dataId, p->pPersistence->deleteLastObj);
	}
	return o;
}

static RESULTS* make_results(Result* r, int count)
{
	RESULTS* res = ralloc(r, sizeof(RESULTS));
	res->countResult = count;
	res->pNetErrCodes = ralloc(r, sizeof(uint32_t) * count);
	res->pReturnErrCodes = ralloc(r, sizeof(int32_t) * count);
	return res;
}

static void fill_meta(Result* r, METAINFO* m, const Obj* o, uint32_t option)
{
	m->pName = ralloc(r, sizeof(uint16_t) * NAME_LEN);
	m->pAccessPermission = ralloc(r, sizeof(PERMISSION));
	m->pUpdatePermission = ralloc(r, sizeof(PERMISSION));
	m->pCreateTime = ralloc(r, sizeof(DATETIME));
	m->pUpdateTime = ralloc(r, sizeof(DATETIME));
	m->pReferredTime = ralloc(r, sizeof(DATETIME));
	m->pExpireTime = ralloc(r, sizeof(DATETIME));
	if (o == NULL)
	{
		return;
	}
	m->dataId = o->dataId;
	m->ownerId = o->ownerId;
	m->size = o->size;
	memcpy(m->pName, o->name, sizeof(o->name));
	m->dataType = o->dataType;
	m->period = o->period;
	const Perm* perms[2] = { &o->access, &o->update };
	PERMISSION* outs[2] = { m->pAccessPermission, m->pUpdatePermission };
	for (int i = 0; i < 2; i++)
	{
		outs[i]->permission = perms[i]->permission;
		if (option & RESULT_FLAG_PERMITTED_IDS)
		{
			outs[i]->recipientIdCount = perms[i]->count;
			outs[i]->pRecipientIds = ralloc(r, sizeof(uint32_t) * perms[i]->count);
			memcpy(outs[i]->pRecipientIds, perms[i]->ids, sizeof(uint32_t) * perms[i]->count);
		}
	}
	*m->pCreateTime = o->created;
	*m->pUpdateTime = o->updated;
	*m->pReferredTime = o->referred;
	*m->pExpireTime = o->expire;
	m->dataStatus = o->status;
	m->referredCount = o->referredCount;
	m->dataFlag = o->dataFlag;
	if (option & RESULT_FLAG_TAGS)
	{
		m->tagsCount = o->tagCount;
		m->pTags = ralloc(r, sizeof(o->tags));
		memcpy(m->pTags, o->tags, sizeof(o->tags));
	}
	if (option & RESULT_FLAG_RATINGS)
	{
		m->pRating = ralloc(r, sizeof(RATINGINFO) * RATING_SLOTS);
		for (int i = 0; i < RATING_SLOTS; i++)
		{
			if (o->rating[i].used)
			{
				RATINGINFO* ri = &m->pRating[m->ratingCount++];
				ri->key = (int8_t)i;
				ri->getCount = o->rating[i].count;
				ri->totalVal = o->rating[i].total;
				ri->initialVal = o->rating[i].initial;
			}
		}
	}
	if (option & RESULT_FLAG_METABINARY)
	{
		m->metaCount = o->metaCount;
		m->pMeta = ralloc(r, o->metaCount);
		memcpy(m->pMeta, o->meta, o->metaCount);
	}
	m->isValid = 1;
}

static void fill_rating(RATINGINFO* ri, const Obj* o, int slot)
{
	ri->key = (int8_t)slot;
	ri->getCount = o->rating[slot].count;
	ri->totalVal = o->rating[slot].total;
	ri->initialVal = o->rating[slot].initial;
}

/* Each operation below checks its request, and changes the store only when apply is set. */
static int32_t do_delete(uint64_t dataId, uint64_t updatePassword, int apply)
{
	Obj* o = find(dataId);
	int32_t rc = o == NULL ? RC_NOT_FOUND : can_write(o, updatePassword);
	if (rc == RC_OK && apply)
	{
		remove_obj(o);
	}
	return rc;
}

static int32_t do_change(const CHANGEMETAPARAM* p, uint64_t dataId, int apply)
{
	Obj* o = find(dataId);
	if (o == NULL)
	{
		return RC_NOT_FOUND;
	}
	int32_t rc = can_write(o, p->updatePassword);
	if (rc != RC_OK)
	{
		return rc;
	}
	const CHANGEMETACOMPAREPARAM* c = p->pCompareParam;
	uint32_t cf = c != NULL ? c->comparisonFlag : 0;
	if (((cf & CMP_NAME) && !text_equal(o->name, c->pName, NAME_LEN))
		|| ((cf & CMP_ACCESS) && o->access.permission != c->pAccessPermission->permission)
		|| ((cf & CMP_UPDATE) && o->update.permission != c->pUpdatePermission->permission)
		|| ((cf & CMP_PERIOD) && o->period != c->period)
		|| ((cf & CMP_META) && (o->metaCount != c->metaCount || memcmp(o->meta, c->pMeta, c->metaCount) != 0))
		|| ((cf & CMP_DATA_TYPE) && o->dataType != c->dataType)
		|| ((cf & CMP_REFERRED_CNT) && o->referredCount != c->referredCount)
		|| ((cf & CMP_STATUS) && o->status != c->dataStatus))
	{
		return RC_CONFLICT;
	}
	if (cf & CMP_TAGS)
	{
		if (o->tagCount != c->tagsCount)
		{
			return RC_CONFLICT;
		}
		for (uint32_t i = 0; i < c->tagsCount; i++)
		{
			if (!has_tag(o, c->pTags + i * TAG_LEN))
			{
				return RC_CONFLICT;
			}
		}
	}
	uint32_t mf = p->modificationFlag;
	if (((mf & MOD_TAGS) && p->tagsCount > TAG_SLOTS) || ((mf & MOD_META) && p->metaCount > META_MAX))
	{
		return RC_INVALID_ARGUMENT;
	}
	if (!apply)
	{
		return RC_OK;
	}
	if (mf & MOD_NAME)
	{
		copy_text(o->name, p->pName, NAME_LEN);
	}
	if (mf & MOD_ACCESS)
	{
		set_perm(&o->access, p->pAccessPermission);
	}
	if (mf & MOD_UPDATE)
	{
		set_perm(&o->update, p->pUpdatePermission);
	}
	if (mf & MOD_PERIOD)
	{
		o->period = p->period;
	}
	if (mf & MOD_META)
	{
		o->metaCount = p->metaCount;
		memcpy(o->meta, p->pMeta, p->metaCount);
	}
	if (mf & MOD_TAGS)
	{
		set_tags(o, p->pTags, p->tagsCount);
	}
	if (mf & MOD_UPDATED_TIME)
	{
		now(&o->updated);
	}
	if (mf & MOD_DATA_TYPE)
	{
		o->dataType = p->dataType;
	}
	if (mf & MOD_REFERRED_CNT)
	{
		o->referredCount = p->referredCount;
	}
	if (mf & MOD_STATUS)
	{
		o->status = p->dataStatus;
	}
	return RC_OK;
}

static int32_t do_rate(const RATINGTARGET* t, const RATEOBJECTPARAM* p, RATINGINFO* out, int apply)
{
	Obj* o = find(t->dataId);
	if (o == NULL)
	{
		return RC_NOT_FOUND;
	}
	int32_t rc = can_read(o, p->accessPassword);
	if (rc != RC_OK)
	{
		return rc;
	}
	if (t->slot < 0 || t->slot >= RATING_SLOTS)
	{
		return RC_INVALID_ARGUMENT;
	}
	Rating* r = &o->rating[t->slot];
	if (r->min < r->max && (p->ratingValue < r->min || p->ratingValue > r->max))
	{
		return RC_INVALID_ARGUMENT;
	}
	if (apply)
	{
		r->used = 1;
		if (!((r->flag & RATING_FLAG_DISABLE_SELF_RATING) && o->ownerId == g_pid))
		{
			r->total += p->ratingValue;
			r->count++;
		}
		if (out != NULL)
		{
			fill_rating(out, o, t->slot);
		}
	}
	return RC_OK;
}

static int32_t do_reset(uint64_t dataId, int slot, uint64_t accessPassword, int apply)
{
	Obj* o = find(dataId);
	if (o == NULL)
	{
		return RC_NOT_FOUND;
	}
	if (slot < 0 || slot >= RATING_SLOTS)
	{
		return RC_INVALID_ARGUMENT;
	}
	int32_t rc = can_read(o, accessPassword);
	if (rc == RC_OK && apply)
	{
		o->rating[slot].total = o->rating[slot].initial;
		o->rating[slot].count = 0;
	}
	return rc;
}

static int32_t do_password(uint64_t dataId, PASSWORDINFO* out)
{
	Obj* o = find(dataId);
	if (o == NULL)
	{
		return RC_NOT_FOUND;
	}
	if (o->ownerId != g_pid)
	{
		return RC_PERMISSION;
	}
	out->dataId = o->dataId;
	out->accessPassword = o->accessPassword;
	out->updatePassword = o->updatePassword;
	out->isValid = 1;
	return RC_OK;
}

static int32_t do_persistence(uint32_t pid, uint16_t slot, PERSISTENCEINFO* out)
{
	Slot* s = find_slot(pid, slot);
	if (s == NULL || find(s->dataId) == NULL)
	{
		return RC_NOT_FOUND;
	}
	out->principalId = pid;
	out->persistenceSlotId = slot;
	out->dataId = s->dataId;
	out->isValid = 1;
	return RC_OK;
}

/* Runs a list of count operations; a transactional list changes nothing unless every one passes. */
typedef int32_t (*ListOp)(const void* list, int i, int apply, Result* r, void* out);

static void run_list(Result* r, RESULTS* res, const void* list, int count, int transactional, ListOp op, void* out)
{
	int failed = 0;
	for (int i = 0; i < count; i++)
	{
		res->pReturnErrCodes[i] = op(list, i, 0, r, out);
		failed |= res->pReturnErrCodes[i] != RC_OK;
	}
	if (transactional && failed)
	{
		for (int i = 0; i < count; i++)
		{
			res->pReturnErrCodes[i] = res->pReturnErrCodes[i] != RC_OK ? res->pReturnErrCodes[i] : RC_CONFLICT;
		}
		return;
	}
	for (int i = 0; i < count; i++)
	{
		if (res->pReturnErrCodes[i] == RC_OK)
		{
			res->pReturnErrCodes[i] = op(list, i, 1, r, out);
		}
	}
}

BOOL32 DataStore_PostMetaAsync(POSTPARAM* p, uint32_t asyncId)
{
	if (!g_loggedIn)
	{
		return 0;
	}
	int32_t rc = check_post(p);
	Result* r = post(K_POSTMETA, asyncId, rc);
	if (rc == RC_OK)
	{
		uint64_t* id = ralloc(r, sizeof(uint64_t));
		*id = create(p, NULL)->dataId;
		set_params(r, id, NULL);
	}
	return 1;
}

BOOL32 DataStore_PostObjectAsync(POSTPARAM* p, uint8_t* body, uint32_t asyncId)
{
	if (!g_loggedIn)
	{
		return 0;
	}
	int32_t rc = check_post(p);
	Result* r = post(K_POSTOBJECT, asyncId, rc);
	if (rc == RC_OK)
	{
		uint64_t* id = ralloc(r, sizeof(uint64_t));
		*id = create(p, body)->dataId;
		set_params(r, id, NULL);
	}
	return 1;
}

static int32_t post_item(const void* list, int i, int apply, Result* r, void* out)
{
	const DATALIST* l = list;
	const POSTPARAM* p = &l->pDataStorePostParams[l->useOneDataStorePostParam ? 0 : i];
	int32_t rc = check_post(p);
	if (rc == RC_OK && apply)
	{
		create(p, NULL);
	}
	return rc;
}

BOOL32 DataStore_PostObjectAsyncByDataList(DATALIST* l, uint32_t asyncId)
{
	if (!g_loggedIn)
	{
		return 0;
	}
	int count = l->useOneDataStorePostParam ? (int)l->countDataIds : (int)l->countDataStorePostParam;
	Result* r = post(K_POSTMETA_LIST, asyncId, RC_OK);
	RESULTS* res = make_results(r, count);
	run_list(r, res, l, count, l->transactional, post_item, NULL);
	set_params(r, res, NULL);
	return 1;
}

BOOL32 DataStore_CompleteSuspendedPostObjectAsync(uint64_t* ids, uint32_t count, uint32_t asyncId)
{
	if (!g_loggedIn)
	{
		return 0;
	}
	int32_t rc = RC_OK;
	for (uint32_t i = 0; i < count && rc == RC_OK; i++)
	{
		rc = RC_NOT_FOUND;
		for (int j = 0; j < s_objCount; j++)
		{
			if (s_objs[j]->dataId == ids[i] && s_objs[j]->suspended && s_objs[j]->ownerId == g_pid)
			{
				rc = RC_OK;
			}
		}
	}
	for (uint32_t i = 0; i < count && rc == RC_OK; i++)
	{
		for (int j = 0; j < s_objCount; j++)
		{
			if (s_objs[j]->dataId == ids[i])
			{
				s_objs[j]->suspended = 0;
			}
		}
	}
	post(K_COMPLETEPOST, asyncId, rc);
	return 1;
}

static int sort_column;
static int sort_descending;

static int64_t sort_key(const Obj* o)
{
	if (sort_column >= 64 && sort_column < 64 + RATING_SLOTS)
	{
		return o->rating[sort_column - 64].total;
	}
	if (sort_column >= 96 && sort_column < 96 + RATING_SLOTS)
	{
		const Rating* r = &o->rating[sort_column - 96];
		return r->count > 0 ? r->total * 1000 / r->count : 0;
	}
	if (sort_column == 5)
	{
		return datetime_key(&o->created);
	}
	if (sort_column == 6)
	{
		return datetime_key(&o->updated);
	}
	return (int64_t)o->dataId;
}

static int compare_objs(const void* x, const void* y)
{
	const Obj* a = *(const Obj* const*)x;
	const Obj* b = *(const Obj* const*)y;
	int64_t ka = sort_key(a);
	int64_t kb = sort_key(b);
	int c = ka < kb ? -1 : (ka > kb ? 1 : (a->dataId < b->dataId ? -1 : (a->dataId > b->dataId ? 1 : 0)));
	return sort_descending ? -c : c;
}

static int matches(const SEARCHPARAM* p, const Obj* o)
{
	int own = o->ownerId == g_pid;
	switch (p->searchType)
	{
	case 1:
	case 11:
		if (o->access.permission != PERMISSION_PUBLIC || o->status != DATA_STATUS_NONE)
		{
			return 0;
		}
		break;
	case 2:
	case 3:
	case 4:
	case 5:
	case 14:
		if (!own)
		{
			return 0;
		}
		break;
	case 6:
		return 0;
	case 7:
	case 8:
		if (!in_ids(&o->access, g_pid))
		{
			return 0;
		}
		break;
	case 9:
	case 10:
		if (!own || o->access.permission != PERMISSION_PRIVATE)
		{
			return 0;
		}
		break;
	case 12:
	case 13:
		if (!own || o->status != (p->searchType == 12 ? DATA_STATUS_PENDING : DATA_STATUS_REJECTED))
		{
			return 0;
		}
		break;
	}
	if (p->ownerIdCount > 0)
	{
		int listed = 0;
		for (uint32_t i = 0; i < p->ownerIdCount; i++)
		{
			listed |= p->pOwnerId[i] == o->ownerId;
		}
		if (listed == (p->ownerType == 2))
		{
			return 0;
		}
	}
	if (p->dataType != 0xFFFF && p->dataType != o->dataType)
	{
		return 0;
	}
	if ((!datetime_invalid(p->pCreatedAfter) && datetime_cmp(&o->created, p->pCreatedAfter) < 0)
		|| (!datetime_invalid(p->pCreatedBefore) && datetime_cmp(&o->created, p->pCreatedBefore) > 0)
		|| (!datetime_invalid(p->pUpdatedAfter) && datetime_cmp(&o->updated, p->pUpdatedAfter) < 0)
		|| (!datetime_invalid(p->pUpdatedBefore) && datetime_cmp(&o->updated, p->pUpdatedBefore) > 0))
	{
		return 0;
	}
	for (uint32_t i = 0; i < p->tagsCount; i++)
	{
		if (!has_tag(o, p->pTags + i * TAG_LEN))
		{
			return 0;
		}
	}
	return 1;
}

BOOL32 DataStore_SearchObjectAsync(SEARCHPARAM* p, uint32_t asyncId)
{
	if (!g_loggedIn || p->searchType < 1 || p->searchType > 14)
	{
		return 0;
	}
	Obj** found = malloc(sizeof(Obj*) * (s_objCount + 1));
	int n = 0;
	for (int i = 0; i < s_objCount; i++)
	{
		if (!s_objs[i]->suspended && matches(p, s_objs[i]))
		{
			found[n++] = s_objs[i];
		}
	}
	sort_column = (int)p->sortOrderColumn;
	sort_descending = p->sortOrder == 1;
	qsort(found, n, sizeof(Obj*), compare_objs);
	uint32_t offset = p->pResultRange->offset == 0xFFFFFFFFu ? 0 : p->pResultRange->offset;
	uint32_t size = p->pResultRange->size > 100 ? 100 : p->pResultRange->size;
	int first = offset > (uint32_t)n ? n : (int)offset;
	int count = n - first < (int)size ? n - first : (int)size;
	Result* r = post(K_SEARCH, asyncId, RC_OK);
	RESULTPARAM* res = ralloc(r, sizeof(RESULTPARAM));
	res->totalCount = (uint32_t)n;
	res->totalCountType = 1;
	res->resultCount = (uint32_t)count;
	res->pResult = ralloc(r, sizeof(METAINFO) * count);
	for (int i = 0; i < count; i++)
	{
		fill_meta(r, &res->pResult[i], found[first + i], p->resultOption);
	}
	set_params(r, res, NULL);
	free(found);
	return 1;
}

BOOL32 DataStore_DeleteObjectAsync(DELETEPARAM* p, uint32_t asyncId)
{
	if (!g_loggedIn)
	{
		return 0;
	}
	post(K_DELETE, asyncId, do_delete(p->dataId, p->updatePassword, 1));
	return 1;
}

static int32_t delete_item(const void* list, int i, int apply, Result* r, void* out)
{
	const DELETEDATALIST* l = list;
	if (l->useDataId)
	{
		return do_delete(l->pDataIds[i], 0, apply);
	}
	return do_delete(l->pDataStoreDeleteParams[i].dataId, l->pDataStoreDeleteParams[i].updatePassword, apply);
}

BOOL32 DataStore_DeleteObjectAsyncByDataList(DELETEDATALIST* l, uint32_t asyncId)
{
	if (!g_loggedIn)
	{
		return 0;
	}
	int count = l->useDataId ? (int)l->countDataIds : (int)l->countDataStoreDeleteParams;
	Result* r = post(K_DELETE_LIST, asyncId, RC_OK);
	RESULTS* res = make_results(r, count);
	run_list(r, res, l, count, l->transactional, delete_item, NULL);
	set_params(r, res, NULL);
	return 1;
}

BOOL32 DataStore_UpdateObjectAsync(UPDATEPARAM* p, uint8_t* body, uint32_t asyncId)
{
	if (!g_loggedIn)
	{
		return 0;
	}
	Obj* o = find(p->dataId);
	int32_t rc = o == NULL ? RC_NOT_FOUND : can_write(o, p->updatePassword);
	if (rc == RC_OK)
	{
		free(o->body);
		o->size = p->size;
		o->body = malloc(p->size + 1);
		memcpy(o->body, body, p->size);
		now(&o->updated);
	}
	post(K_UPDATE, asyncId, rc);
	return 1;
}

BOOL32 DataStore_GetObjectAsync(GETPARAM* p, uint32_t getBufSize, uint32_t asyncId)
{
	if (!g_loggedIn)
	{
		return 0;
	}
	Obj* o = find_target(p->dataId, p->pPersistenceTarget);
	int32_t rc = o == NULL ? RC_NOT_FOUND : can_read(o, p->accessPassword);
	if (rc == RC_OK && o->size > getBufSize)
	{
		rc = RC_INVALID_ARGUMENT;
	}
	Result* r = post(K_GETOBJECT, asyncId, rc);
	if (rc == RC_OK)
	{
		o->referredCount++;
		now(&o->referred);
		uint8_t* buf = ralloc(r, o->size);
		memcpy(buf, o->body, o->size);
		uint32_t* size = ralloc(r, sizeof(uint32_t));
		*size = o->size;
		set_params(r, buf, size);
	}
	return 1;
}

static int32_t get_meta(const GETMETAPARAM* p, uint64_t dataId, Result* r, METAINFO* out)
{
	Obj* o = find_target(dataId, p->pPersistenceTarget);
	int32_t rc = o == NULL ? RC_NOT_FOUND : can_read(o, p->accessPassword);
	fill_meta(r, out, rc == RC_OK ? o : NULL, p->resultOption);
	return rc;
}

BOOL32 DataStore_GetMetaAsync(GETMETAPARAM* p, uint32_t asyncId)
{
	if (!g_loggedIn)
	{
		return 0;
	}
	Result* r = post(K_GETMETA, asyncId, RC_OK);
	METAINFO* m = ralloc(r, sizeof(METAINFO));
	set_rc(r, get_meta(p, p->dataId, r, m));
	set_params(r, m, NULL);
	return 1;
}

BOOL32 DataStore_GetMetaAsyncByDataList(GETMETADATALIST* l, uint32_t asyncId)
{
	if (!g_loggedIn)
	{
		return 0;
	}
	int count = l->useDataId ? (int)l->countDataIds : (int)l->countDataStoreGetMetaParams;
	Result* r = post(K_GETMETA_LIST, asyncId, RC_OK);
	METAINFOLIST* list = ralloc(r, sizeof(METAINFOLIST));
	list->count = (uint64_t)count;
	list->pInfo = ralloc(r, sizeof(METAINFO) * count);
	RESULTS* res = make_results(r, count);
	for (int i = 0; i < count; i++)
	{
		const GETMETAPARAM* p = &l->pDataStoreGetMetaParams[l->useDataId ? 0 : i];
		res->pReturnErrCodes[i] = get_meta(p, l->useDataId ? l->pDataIds[i] : p->dataId, r, &list->pInfo[i]);
	}
	set_params(r, list, res);
	return 1;
}

BOOL32 DataStore_ChangeMetaAsync(CHANGEMETAPARAM* p, uint32_t asyncId)
{
	if (!g_loggedIn)
	{
		return 0;
	}
	post(K_CHANGEMETA, asyncId, do_change(p, p->dataId, 1));
	return 1;
}

static int32_t change_item(const void* list, int i, int apply, Result* r, void* out)
{
	const CHANGEMETADATALIST* l = list;
	if (l->useOneDataStoreChangeMetaParam)
	{
		return do_change(&l->pDataStoreChangeMetaParams[0], l->pDataIds[i], apply);
	}
	return do_change(&l->pDataStoreChangeMetaParams[i], l->pDataStoreChangeMetaParams[i].dataId, apply);
}

BOOL32 DataStore_ChangeMetaAsyncByDataList(CHANGEMETADATALIST* l, uint32_t asyncId)
{
	if (!g_loggedIn)
	{
		return 0;
	}
	int count = l->useOneDataStoreChangeMetaParam ? (int)l->countDataIds : (int)l->countDataStoreChangeMetaParams;
	Result* r = post(K_CHANGEMETA_LIST, asyncId, RC_OK);
	RESULTS* res = make_results(r, count);
	run_list(r, res, l, count, l->transactional, change_item, NULL);
	set_params(r, res, NULL);
	return 1;
}

BOOL32 DataStore_RateObjectAsync(RATINGTARGET* t, RATEOBJECTPARAM* p, uint32_t asyncId)
{
	if (!g_loggedIn)
	{
		return 0;
	}
	Result* r = post(K_RATE, asyncId, RC_OK);
	RATINGINFO* info = ralloc(r, sizeof(RATINGINFO));
	set_rc(r, do_rate(t, p, info, 1));
	set_params(r, info, NULL);
	return 1;
}

static int32_t rate_item(const void* list, int i, int apply, Result* r, void* out)
{
	const RATEOBJECTDATALIST* l = list;
	const RATEOBJECTPARAM* p = &l->pDataStoreRateObjectParams[l->useOneDataStoreRateObjectParam ? 0 : i];
	return do_rate(&l->pDataStoreRatingTargets[i], p, &((RATINGINFO*)out)[i], apply);
}

BOOL32 DataStore_RateObjectAsyncByDataList(RATEOBJECTDATALIST* l, uint32_t asyncId)
{
	if (!g_loggedIn)
	{
		return 0;
	}
	int count = (int)l->countDataStoreRatingTargets;
	Result* r = post(K_RATE_LIST, asyncId, RC_OK);
	RATINGINFOLIST* list = ralloc(r, sizeof(RATINGINFOLIST));
	list->count = (uint64_t)count;
	list->pInfo = ralloc(r, sizeof(RATINGINFO) * count);
	RESULTS* res = make_results(r, count);
	run_list(r, res, l, count, l->transactional, rate_item, list->pInfo);
	set_params(r, list, res);
	return 1;
}

BOOL32 DataStore_GetRatingAsync(RATINGTARGET* t, uint64_t accessPassword, uint32_t asyncId)
{
	if (!g_loggedIn)
	{
		return 0;
	}
	Obj* o = find(t->dataId);
	int32_t rc = o == NULL ? RC_NOT_FOUND : can_read(o, accessPassword);
	if (rc == RC_OK && (t->slot < 0 || t->slot >= RATING_SLOTS))
	{
		rc = RC_INVALID_ARGUMENT;
	}
	Result* r = post(K_GETRATING, asyncId, rc);
	if (rc == RC_OK)
	{
		RATINGINFO* info = ralloc(r, sizeof(RATINGINFO));
		fill_rating(info, o, t->slot);
		set_params(r, info, NULL);
	}
	return 1;
}

BOOL32 DataStore_ResetRatingAsync(RATINGTARGET* t, uint64_t accessPassword, uint32_t asyncId)
{
	if (!g_loggedIn)
	{
		return 0;
	}
	post(K_RESETRATING, asyncId, do_reset(t->dataId, t->slot, accessPassword, 1));
	return 1;
}

static int32_t reset_item(const void* list, int i, int apply, Result* r, void* out)
{
	const RESETRATINGDATALIST* l = list;
	return do_reset(l->pDataIds[i], 0, 0, apply);
}

BOOL32 DataStore_ResetRatingAsyncByDataList(RESETRATINGDATALIST* l, uint32_t asyncId)
{
	if (!g_loggedIn)
	{
		return 0;
	}
	Result* r = post(K_RESETRATING_LIST, asyncId, RC_OK);
	RESULTS* res = make_results(r, (int)l->countDataIds);
	run_list(r, res, l, (int)l->countDataIds, l->transactional, reset_item, NULL);
	set_params(r, res, NULL);
	return 1;
}

BOOL32 DataStore_GetPersistenceInfoAsync(uint32_t principalId, uint16_t slotId, uint32_t asyncId)
{
	if (!g_loggedIn)
	{
		return 0;
	}
	Result* r = post(K_GETPERSISTENCE, asyncId, RC_OK);
	PERSISTENCEINFO* info = ralloc(r, sizeof(PERSISTENCEINFO));
	set_rc(r, do_persistence(principalId, slotId, info));
	set_params(r, info, NULL);
	return 1;
}

BOOL32 DataStore_GetPersistenceInfoAsyncByDataList(GETPERSISTENCEINFODATALIST* l, uint32_t asyncId)
{
	if (!g_loggedIn)
	{
		return 0;
	}
	int count = (int)l->countPersistenceSlotIds;
	Result* r = post(K_GETPERSISTENCE_LIST, asyncId, RC_OK);
	PERSISTENCEINFOLIST* list = ralloc(r, sizeof(PERSISTENCEINFOLIST));
	list->count = (uint64_t)count;
	list->pInfo = ralloc(r, sizeof(PERSISTENCEINFO) * count);
	RESULTS* res = make_results(r, count);
	for (int i = 0; i < count; i++)
	{
		res->pReturnErrCodes[i] = do_persistence(l->pid, l->pPersistenceSlotIds[i], &list->pInfo[i]);
	}
	set_params(r, list, res);
	return 1;
}

BOOL32 DataStore_PerpetuateObjectAsync(uint16_t slotId, uint64_t dataId, BOOL32 deleteFlag, uint32_t asyncId)
{
	if (!g_loggedIn)
	{
		return 0;
	}
	Obj* o = find(dataId);
	int32_t rc = o == NULL ? RC_NOT_FOUND : (o->ownerId != g_pid ? RC_PERMISSION : (slotId >= 16 ? RC_INVALID_ARGUMENT : RC_OK));
	if (rc == RC_OK)
	{
		perpetuate(g_pid, slotId, dataId, deleteFlag);
	}
	post(K_PERPETUATE, asyncId, rc);
	return 1;
}

BOOL32 DataStore_UnperpetuateObjectAsync(uint16_t slotId, BOOL32 deleteFlag, uint32_t asyncId)
{
	if (!g_loggedIn)
	{
		return 0;
	}
	Slot* s = find_slot(g_pid, slotId);
	int32_t rc = s == NULL ? RC_NOT_FOUND : RC_OK;
	if (s != NULL)
	{
		uint64_t dataId = s->dataId;
		*s = s_slots[--s_slotCount];
		if (deleteFlag && find(dataId) != NULL)
		{
			remove_obj(find(dataId));
		}
	}
	post(K_UNPERPETUATE, asyncId, rc);
	return 1;
}

BOOL32 DataStore_GetPasswordInfoAsync(uint64_t dataId, uint32_t asyncId)
{
	if (!g_loggedIn)
	{
		return 0;
	}
	Result* r = post(K_GETPASSWORD, asyncId, RC_OK);
	PASSWORDINFO* info = ralloc(r, sizeof(PASSWORDINFO));
	set_rc(r, do_password(dataId, info));
	set_params(r, info, NULL);
	return 1;
}

BOOL32 DataStore_GetPasswordInfoAsyncByDataList(GETPASSWORDINFODATALIST* l, uint32_t asyncId)
{
	if (!g_loggedIn)
	{
		return 0;
	}
	int count = (int)l->countDataIds;
	Result* r = post(K_GETPASSWORD_LIST, asyncId, RC_OK);
	PASSWORDINFOLIST* list = ralloc(r, sizeof(PASSWORDINFOLIST));
	list->count = (uint64_t)count;
	list->pInfo = ralloc(r, sizeof(PASSWORDINFO) * count);
	RESULTS* res = make_results(r, count);
	for (int i = 0; i < count; i++)
	{
		res->pReturnErrCodes[i] = do_password(l->pDataIds[i], &list->pInfo[i]);
	}
	set_params(r, list, res);
	return 1;
}
