/// <summary>
/// The data store requests that the access-frequency guideline counts, numbered as
/// WUNC_Core.GUIDELINE_DATASTORE numbers them.
/// </summary>
public enum AccessToDataStore
{
    RatingGet = 1,
    RatingInit = 2,
    Delete = 3,
    MetaGet = 4,
    ChangeMeta = 5,
    Get = 6,
    PostMeta = 7,
    Update = 8,
    Rate = 9,
    UpdateObjectInfo = 10,
    PerpetuatePersistence = 11,
    UnperpetuatePersistence = 12,
    GetPersistenceInfo = 13,
    Search = 14,
}
