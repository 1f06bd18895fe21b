/*
 * Builds DataStore request parameters from inspector fields and runs upload-side DataStore
 * operations through WiiUNexPlugin: posting metadata or data, completing suspended posts,
 * updating, changing metadata singly or in batches, and perpetuating or unperpetuating. Each
 * public *Async method first calls InitializeNexs. If that starts a missing setup step (Pia
 * stages, Nex or login), the request waits in a per-operation pending list keyed by asyncId, and
 * the step's callback re-enters the same method. Once setup is ready, the plugin request starts
 * and waits in the same list until Update matches its finished result by operation number and
 * asyncId, invokes the caller's callback and drops the entry. The shared fields m_NetErrCode,
 * m_ReturnCode, m_ErrCode and m_Results hold the latest outcome, and a rolling 60-second log of
 * access types warns when one type is issued too often.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

/// <summary>
/// One type plays two roles: the component that issues requests, and the holder of one parameter
/// set on child GameObjects. The list builders below collect those child components in hierarchy
/// order and ask each for its own parameter struct.
/// </summary>
public class WUNC_DataStore_Upload : WUNC_Core
{
	//---- Const ------//
	public const DATA_FLAG DATA_FLAG_ALL = (DATA_FLAG)15;
	/// <summary>
	/// 7 is 0x1|0x2|0x4, so all three RATING_FLAG bits are set.
	/// </summary>
	public const RATING_FLAG RATING_FLAG_ALL = (RATING_FLAG)7;
	/// <summary>
	/// 511 is 0x1FF, so all nine MODIFICATION_FLAG bits from 0x1 to 0x100 are set.
	/// </summary>
	public const MODIFICATION_FLAG MODIFICATION_FLAG_ALL = (MODIFICATION_FLAG)511;
	/// <summary>
	/// 255 is 0xFF, so all eight COMPARISON_FLAG bits from 0x1 to 0x80 are set.
	/// </summary>
	public const COMPARISON_FLAG COMPARISON_FLAG_ALL = (COMPARISON_FLAG)255;


	//---- Enum ------//
	public enum PERMISSION
	{
		/// <summary>
		/// Values run 0 to 4 in declaration order and are sent to the plugin as that number.
		/// SPECIFIED (2) and SPECIFIED_FRIEND (4) are the two values that get a nonzero recipient
		/// count in GetPostParam and in the compare block of GetChangeMetaParam.
		/// </summary>
		PUBLIC,
		FRIEND,
		SPECIFIED,
		PRIVATE,
		SPECIFIED_FRIEND,
	}

	public enum DATA_FLAG
	{
		/// <summary>
		/// These bits are local to this class. GetPostParam tests each one and ORs in the matching
		/// WiiUNexPlugin constant, so the numbers here need not equal the plugin's values.
		/// </summary>
		NEED_REVIEW					= 0x1,
		PERIOD_FROM_LAST_REFERRED	= 0x2,
		USE_NOTIFICATION_ON_POST	= 0x4,
		NEED_COMPLETION				= 0x8
	}
	public enum RATING_FLAG 
	{
		/// <summary>
		/// Translated per rating slot in GetPostParam into the WiiUNexPlugin RATING_FLAG constants,
		/// one bit at a time.
		/// </summary>
		MODIFIABLE					= 0x1,
		ROUND_MINUS					= 0x2,
		DISABLE_SELF_RATING			= 0x4,
	}

	public enum MODIFICATION_FLAG
	{
		/// <summary>
		/// Translated bit by bit in GetChangeMetaParam. Here 0x40 is UPDATED_TIME, while in
		/// COMPARISON_FLAG 0x40 is DATA_TYPE, so a value of one enum cannot be cast to the other
		/// and keep its meaning.
		/// </summary>
		NAME						= 0x1,
		ACCESS_PERMISSION			= 0x2,
		UPDATE_PERMISSION			= 0x4,
		PERIOD						= 0x8,
		METABINARY					= 0x10,
		TAGS						= 0x20,
		UPDATED_TIME				= 0x40,
		DATA_TYPE					= 0x80,
		STATUS						= 0x100
	}

	public enum COMPARISON_FLAG
	{
		/// <summary>
		/// COMPARISON_FLAG has no UPDATED_TIME bit, so DATA_TYPE and STATUS sit one position lower
		/// than in MODIFICATION_FLAG. These bits are read only when m_ChangeMetaCompareEnable is
		/// set.
		/// </summary>
		NAME						= 0x1,
		ACCESS_PERMISSION			= 0x2,
		UPDATE_PERMISSION			= 0x4,
		PERIOD						= 0x8,
		METABINARY					= 0x10,
		TAGS						= 0x20,
		DATA_TYPE					= 0x40,
		STATUS						= 0x80,
	}

	public enum DATA_STATUS 
	{
		/// <summary>
		/// Cast straight to uint into the dataStatus fields of a change-meta struct. The numbers
		/// are sent exactly as listed, gaps included.
		/// </summary>
		NONE						= 0,
		PENDING						= 2,
		REJECTED					= 5
	}


	//---- Unity Event Function ------//

	public override void Awake()
	{
		// All lifecycle overrides in this class except Update only forward to WUNC_Core. Update
		// adds the dispatch of finished DataStore requests after the base update has run.
		base.Awake();
	}

	public override void Start()
	{
		base.Start();
	}


	public override void OnApplicationQuit()
	{
		base.OnApplicationQuit();
	}


	public override void Update()
	{
		base.Update();

		// ret is the success flag handed to each callback and is cleared again for every result
		// entry.
		bool ret = false;

		// Every entry of s_AsyncResultList is examined each frame. res.num is the operation number
		// that the start method passed to InitializeNexs: 300 PostMeta, 301 PostData, 302
		// completion, 305 update, 309 change meta, 604 and 607 the batch forms, 314 and 315
		// perpetuate and unperpetuate. A result whose number is not listed, or whose asyncId
		// matches no pending entry, is left untouched.
		foreach(WUNC_ASYNCRESULT res in s_AsyncResultList)
		{
			ret = false;

			switch(res.num)
			{
			case 300: // PostMeta
			{
				WUNC_LOG("WUNC:: PostMetaAsync End res.asyncId:" + res.asyncId);
				WUNC_LOG("WUNC:: m_PostAsyncArgList.Count:" + m_PostAsyncArgList.Count);
				// The loop runs backwards so that removing the entry at i does not shift entries
				// that have not been visited yet.
				for(int i = m_PostAsyncArgList.Count-1; i >= 0; i--)
				{
					if(m_PostAsyncArgList[i].asyncId==res.asyncId)
					{
						// The data ID stays 0 when the request failed or when the result carries a
						// null pointer.
						ulong dataId = 0; 
                        // Codes are copied into the shared fields before the test so that they are
                        // still readable after the callback returns. A result counts as success
                        // only when the network code is 0 and both the return code and the error
                        // code pass QSUCCEEDED.
                        m_NetErrCode = res.netErrCode;
                       m_ReturnCode = res.returnCode;
						m_ErrCode = (int)res.errCode;
						if(m_NetErrCode!=0 || !QSUCCEEDED(m_ReturnCode) || !QSUCCEEDED(m_ErrCode))
						{
							ret = false;
							WUNC_LOG("WUNC::  *** NetworkErrorCode:" + m_NetErrCode);
							WUNC_LOG("WUNC::  *** ReturnCode      :0x" + m_ReturnCode.ToString("x"));
						}
						else
						{
							ret = true;
                            // On success pParam1 may point at the new data ID. Marshal.ReadInt64
                            // reads 8 bytes there, and the cast to ulong keeps the bit pattern: a
                            // stored -1 comes out as 18446744073709551615.
                            IntPtr pDataIdIntPtr = res.pParam1;
							if(pDataIdIntPtr.ToInt64() != 0)
							{
								dataId = (ulong)Marshal.ReadInt64(res.pParam1);
							}
						}
						// The callback runs before the entry is handed back and removed, so it
						// still sees the shared error fields set just above.
						if(m_PostAsyncArgList[i].callback!=null)
                            m_PostAsyncArgList[i].callback.Invoke(ret, dataId, m_NetErrCode, m_ReturnCode);
                        // The asyncId is handed back to the plugin only after the callback has
                        // run. Removing the entry then guarantees that this pending post is
                        // dispatched at most once, even if the same result is still listed in a
                        // later frame.
                        WiiUNexPlugin.InitAsyncResultByAsyncId(m_PostAsyncArgList[i].asyncId);
                        m_PostAsyncArgList.Remove(m_PostAsyncArgList[i]);
						WUNC_LOG("WUNC:: m_PostAsyncArgList Remove Count:" + m_PostAsyncArgList.Count);
					}
				}
				break;
			}
			// PostData shares m_PostAsyncArgList and the same handling as PostMeta; only the
			// operation number differs. Pending posts of both kinds are therefore told apart only
			// by asyncId.
			case 301: // PostData
			{
                WUNC_LOG("WUNC:: PostDataAsync End res.asyncId:" + res.asyncId);
                WUNC_LOG("WUNC:: m_PostAsyncArgList.Count:" + m_PostAsyncArgList.Count);
                for (int i = m_PostAsyncArgList.Count - 1; i >= 0; i--)
                {
                    if (m_PostAsyncArgList[i].asyncId == res.asyncId)
                    {
                        ulong dataId = 0;
                        m_NetErrCode = res.netErrCode;
                        m_ReturnCode = res.returnCode;
                        m_ErrCode = (int)res.errCode;
                        if (m_NetErrCode != 0 || !QSUCCEEDED(m_ReturnCode) || !QSUCCEEDED(m_ErrCode))
                        {
                            ret = false;
                            WUNC_LOG("WUNC::  *** NetworkErrorCode:" + m_NetErrCode);
                            WUNC_LOG("WUNC::  *** ReturnCode      :0x" + m_ReturnCode.ToString("x"));
                        }
                        else
                        {
                            ret = true;
                            IntPtr pDataIdIntPtr = res.pParam1;
                            if (pDataIdIntPtr.ToInt64() != 0)
                            {
                                dataId = (ulong)Marshal.ReadInt64(res.pParam1);
                            }
                        }
                        if (m_PostAsyncArgList[i].callback != null)
                            m_PostAsyncArgList[i].callback.Invoke(ret, dataId, m_NetErrCode, m_ReturnCode);
                        WiiUNexPlugin.InitAsyncResultByAsyncId(m_PostAsyncArgList[i].asyncId);
                        m_PostAsyncArgList.Remove(m_PostAsyncArgList[i]);
                        WUNC_LOG("WUNC:: m_PostAsyncArgList Remove Count:" + m_PostAsyncArgList.Count);
                    }
                }
				break;
			}
			// Completing suspended posts returns no data ID, so the callback receives only the
			// outcome and the codes.
			case 302: // CompleteSuspendedPostObject
			{
				WUNC_LOG("WUNC:: CompDataAsync End res.asyncId:" + res.asyncId);
				WUNC_LOG("WUNC:: m_CompAsyncArgList.Count:" + m_CompAsyncArgList.Count);
				for(int i = m_CompAsyncArgList.Count-1; i >= 0; i--)
				{
					if(m_CompAsyncArgList[i].asyncId==res.asyncId)
					{
						m_NetErrCode = res.netErrCode;
                       m_ReturnCode = res.returnCode;
						m_ErrCode  = (int)res.errCode;
						if(m_NetErrCode!=0 || !QSUCCEEDED(m_ReturnCode) || !QSUCCEEDED(m_ErrCode))
						{
							ret = false;
							WUNC_LOG("WUNC::  *** NetworkErrorCode:" + m_NetErrCode);
							WUNC_LOG("WUNC::  *** ReturnCode      :0x" + m_ReturnCode.ToString("x"));
						}
						else
						{
							ret = true;
						}
						if(m_CompAsyncArgList[i].callback!=null)
                            m_CompAsyncArgList[i].callback.Invoke(ret, m_NetErrCode, m_ReturnCode);
                        WiiUNexPlugin.InitAsyncResultByAsyncId(m_CompAsyncArgList[i].asyncId);
                        m_CompAsyncArgList.Remove(m_CompAsyncArgList[i]);
						WUNC_LOG("WUNC:: m_CompAsyncArgList Remove Count:" + m_CompAsyncArgList.Count);
					}
				}
				break;
			}
			// An update reports only success and codes. The data that was sent is not echoed back.
			case 305: // UpdateData
			{
				WUNC_LOG("WUNC:: UpdateDataAsync End res.asyncId:" + res.asyncId);
				WUNC_LOG("WUNC:: m_UpdateAsyncArgList.Count:" + m_UpdateAsyncArgList.Count);
				for(int i = m_UpdateAsyncArgList.Count-1; i >= 0; i--)
				{
					if(m_UpdateAsyncArgList[i].asyncId == res.asyncId)
					{
						m_NetErrCode = res.netErrCode;
                        m_ReturnCode = res.returnCode;
						m_ErrCode = (int)res.errCode;
						if(m_NetErrCode!=0 || !QSUCCEEDED(m_ReturnCode) || !QSUCCEEDED(m_ErrCode))
						{
							ret = false;
							WUNC_LOG("WUNC::  *** NetworkErrorCode:" + m_NetErrCode);
							WUNC_LOG("WUNC::  *** ReturnCode      :0x" + m_ReturnCode.ToString("x"));
						}
						else
						{
							ret = true;
						}
						if(m_UpdateAsyncArgList[i].callback!=null)
                            m_UpdateAsyncArgList[i].callback.Invoke(ret, m_NetErrCode, m_ReturnCode);
                        WiiUNexPlugin.InitAsyncResultByAsyncId(m_UpdateAsyncArgList[i].asyncId);
                        m_UpdateAsyncArgList.Remove(m_UpdateAsyncArgList[i]);
						WUNC_LOG("WUNC:: m_UpdateAsyncArgList Remove Count:" + m_UpdateAsyncArgList.Count);
					}
				}
				break;
			}
			// A single metadata change carries no result payload; its outcome travels only through
			// ret and the copied codes.
			case 309: // ChangeMeta
			{
				WUNC_LOG("WUNC:: ChangeMetaAsync End res.asyncId:" + res.asyncId);
				WUNC_LOG("WUNC:: m_ChangeMetaAsyncArgList.Count:" + m_ChangeMetaAsyncArgList.Count);
				for(int i = m_ChangeMetaAsyncArgList.Count-1; i >= 0; i--)
				{
					if(m_ChangeMetaAsyncArgList[i].asyncId == res.asyncId)
					{
						m_NetErrCode = res.netErrCode;
						m_ReturnCode = res.returnCode;
						m_ErrCode  = (int)res.errCode;
						if(m_NetErrCode!=0 || !QSUCCEEDED(m_ReturnCode) || !QSUCCEEDED(m_ErrCode))
						{
							ret = false;
                            WUNC_LOG("WUNC:: *** NetworkErrorCode:" + m_NetErrCode);
							WUNC_LOG("WUNC:: *** ReturnCode      :0x" + m_ReturnCode.ToString("x"));
						}
						else
						{
							ret = true;
						}
						if(m_ChangeMetaAsyncArgList[i].callback!=null)
                            m_ChangeMetaAsyncArgList[i].callback.Invoke(ret, m_NetErrCode, m_ReturnCode);
                        WiiUNexPlugin.InitAsyncResultByAsyncId(m_ChangeMetaAsyncArgList[i].asyncId);
                        m_ChangeMetaAsyncArgList.Remove(m_ChangeMetaAsyncArgList[i]);
						WUNC_LOG("WUNC:: m_ChangeMetaAsyncArgList Remove Count:" + m_ChangeMetaAsyncArgList.Count);
					}
				}
				break;
			}
			// Batch post. On success, DataStore_ExchangeResults fills the shared m_Results from
			// pParam1. On failure, the callback receives m_Results as it was last left: reset by
			// the start method or filled by an earlier exchange.
			case 604: // PostMeta by list
			{
				WUNC_LOG("WUNC:: Post meta by list async End res.asyncId:" + res.asyncId);
				WUNC_LOG("WUNC:: m_PostMetaByListAsyncArgList.Count:" + m_PostMetaByListAsyncArgList.Count);
				for(int i = m_PostMetaByListAsyncArgList.Count-1; i >= 0; i--)
				{
					if(m_PostMetaByListAsyncArgList[i].asyncId==res.asyncId)
					{
						m_NetErrCode = res.netErrCode;
                       m_ReturnCode = res.returnCode;
						m_ErrCode = (int)res.errCode;
						if(m_NetErrCode!=0 || !QSUCCEEDED(m_ReturnCode) || !QSUCCEEDED(m_ErrCode))
						{
							ret = false;
							WUNC_LOG("WUNC::  *** NetworkErrorCode:" + m_NetErrCode);
							WUNC_LOG("WUNC::  *** ReturnCode      :0x" + m_ReturnCode.ToString("x"));
						}
						else
						{
							ret = true;
                            
                            // m_Results is passed by ref, so the callback below sees the exchanged
                            // contents.
                            WiiUNexPlugin.DataStore_ExchangeResults(ref m_Results, res.pParam1);
						}
						if(m_PostMetaByListAsyncArgList[i].callback!=null)
                            m_PostMetaByListAsyncArgList[i].callback.Invoke(ret, m_Results, m_NetErrCode, m_ReturnCode);
                        WiiUNexPlugin.InitAsyncResultByAsyncId(m_PostMetaByListAsyncArgList[i].asyncId);
                        m_PostMetaByListAsyncArgList.Remove(m_PostMetaByListAsyncArgList[i]);
						WUNC_LOG("WUNC:: m_PostMetaByListAsyncArgList Remove Count:" + m_PostMetaByListAsyncArgList.Count);
					}
				}
				break;
			}
			// Batch metadata change, handled exactly like the batch post above, including the use
			// of the shared m_Results buffer.
			case 607: // ChangeMeta by list
			{
				WUNC_LOG("WUNC:: Change meta by list async End res.asyncId:" + res.asyncId);
				WUNC_LOG("WUNC:: m_ChangeMetabyListAsyncArgList.Count:" + m_ChangeMetabyListAsyncArgList.Count);
				for(int i = m_ChangeMetabyListAsyncArgList.Count-1; i >= 0; i--)
				{
					if(m_ChangeMetabyListAsyncArgList[i].asyncId==res.asyncId)
					{
						m_NetErrCode = res.netErrCode;
                       m_ReturnCode = res.returnCode;
						m_ErrCode = (int)res.errCode;
						if(m_NetErrCode!=0 || !QSUCCEEDED(m_ReturnCode) || !QSUCCEEDED(m_ErrCode))
						{
							ret = false;
							WUNC_LOG("WUNC::  *** NetworkErrorCode:" + m_NetErrCode);
							WUNC_LOG("WUNC::  *** ReturnCode      :0x" + m_ReturnCode.ToString("x"));
						}
						else
						{
							ret = true;
                            
                            WiiUNexPlugin.DataStore_ExchangeResults(ref m_Results, res.pParam1);
						}
						if(m_ChangeMetabyListAsyncArgList[i].callback!=null)
                            m_ChangeMetabyListAsyncArgList[i].callback.Invoke(ret, m_Results, m_NetErrCode, m_ReturnCode);
                        WiiUNexPlugin.InitAsyncResultByAsyncId(m_ChangeMetabyListAsyncArgList[i].asyncId);
                        m_ChangeMetabyListAsyncArgList.Remove(m_ChangeMetabyListAsyncArgList[i]);
						WUNC_LOG("WUNC:: m_ChangeMetabyListAsyncArgList Remove Count:" + m_ChangeMetabyListAsyncArgList.Count);
					}
				}
				break;
			}
			// Perpetuation reports only success and codes. The slot and data ID stay in the
			// caller's argument struct.
			case 314: // Perpetuate
			{
				WUNC_LOG("WUNC:: PerpetuateAsync End res.asyncId:" + res.asyncId);
				WUNC_LOG("WUNC:: m_PerpetuateAsyncArgList.Count:" + m_PerpetuateAsyncArgList.Count);
				for(int i = m_PerpetuateAsyncArgList.Count-1; i >= 0; i--)
				{
					if(m_PerpetuateAsyncArgList[i].asyncId==res.asyncId)
					{
						m_NetErrCode = res.netErrCode;
                       m_ReturnCode = res.returnCode;
						m_ErrCode = (int)res.errCode;
						if(m_NetErrCode!=0 || !QSUCCEEDED(m_ReturnCode) || !QSUCCEEDED(m_ErrCode))
						{
							ret = false;
							WUNC_LOG("WUNC::  *** NetworkErrorCode:" + m_NetErrCode);
							WUNC_LOG("WUNC::  *** ReturnCode      :0x" + m_ReturnCode.ToString("x"));
						}
						else
						{
							ret = true;
						}
						if(m_PerpetuateAsyncArgList[i].callback!=null)
                            m_PerpetuateAsyncArgList[i].callback.Invoke(ret, m_NetErrCode, m_ReturnCode);
                        WiiUNexPlugin.InitAsyncResultByAsyncId(m_PerpetuateAsyncArgList[i].asyncId);
                        m_PerpetuateAsyncArgList.Remove(m_PerpetuateAsyncArgList[i]);
						WUNC_LOG("WUNC:: m_PerpetuateAsyncArgList Remove Count:" + m_PerpetuateAsyncArgList.Count);
					}
				}
				break;
			}
			// Unperpetuation follows the same pattern as perpetuation, with its own pending list.
			case 315: // Unperpetuate
			{
				WUNC_LOG("WUNC:: UnperpetuateAsync End res.asyncId:" + res.asyncId);
				WUNC_LOG("WUNC:: m_UnperpetuateAsyncArgList.Count:" + m_UnperpetuateAsyncArgList.Count);
				for(int i = m_UnperpetuateAsyncArgList.Count-1; i >= 0; i--)
				{
					if(m_UnperpetuateAsyncArgList[i].asyncId==res.asyncId)
					{
						m_NetErrCode = res.netErrCode;
                       m_ReturnCode = res.returnCode;
						m_ErrCode = (int)res.errCode;
						if(m_NetErrCode!=0 || !QSUCCEEDED(m_ReturnCode) || !QSUCCEEDED(m_ErrCode))
						{
							ret = false;
							WUNC_LOG("WUNC::  *** NetworkErrorCode:" + m_NetErrCode);
							WUNC_LOG("WUNC::  *** ReturnCode      :0x" + m_ReturnCode.ToString("x"));
						}
						else
						{
							ret = true;
						}
						if(m_UnperpetuateAsyncArgList[i].callback!=null)
                            m_UnperpetuateAsyncArgList[i].callback.Invoke(ret, m_NetErrCode, m_ReturnCode);
                        WiiUNexPlugin.InitAsyncResultByAsyncId(m_UnperpetuateAsyncArgList[i].asyncId);
                        m_UnperpetuateAsyncArgList.Remove(m_UnperpetuateAsyncArgList[i]);
						WUNC_LOG("WUNC:: m_UnperpetuateAsyncArgList Remove Count:" + m_UnperpetuateAsyncArgList.Count);
					}
				}
				break;
			}
			}

		}
	}


	public override void LateUpdate()
	{
		base.LateUpdate();
	}


	//---- Class Function -----//

	// PostMeta
	public void PostMetaAsync(POSTDATA_ARG arg)
	{
		// Starts a metadata-only post. A null callback makes the method return without doing
		// anything. InitializeNexs decides the path: greater than 0 means a setup step started, so
		// the argument waits under that step's asyncId; less than 0 means a step could not start,
		// so the callback fires at once; 0 means setup is complete and the plugin request is
		// issued.
		bool  ret = false;
		ulong dlId = 0;
        uint netErrCode = 0;
        int returnCode = 0;
		uint asyncId = 0;

		int nexret = 0;

		//------------------------
		// NEX初期化チェック --> Pia--> Login

		if(arg.callback==null)
		{
			WUNC_LOG("WUNC::PostMetaAsync: Error! no callback");
			return;
		}

		// 300 tags this request. Update and the three setup callbacks switch on it to find
		// m_PostAsyncArgList.
		nexret = InitializeNexs( 300, ref asyncId );
		if( nexret > 0 )
		{
			// This asyncId belongs to the setup step, not to the DataStore request. The step's
			// callback matches it and calls PostMetaAsync again with this argument.
			arg.asyncId= asyncId;
			m_PostAsyncArgList.Add(arg);
			return;
		}
		else if( nexret < 0 )
		{
			// When a setup step cannot start, the callback reports false, data ID 0 and zero
			// codes, because no error code has been read yet.
			if(arg.callback!=null) arg.callback(ret, dlId, netErrCode, returnCode);
			return;
		}
		//------------------------


        ret = WiiUNexPlugin.DataStore_PostMetaAsync(ref arg.param, ref arg.asyncId); 
		// The plugin writes the request's own asyncId into arg.asyncId through the ref parameter.
		// The argument then waits for Update to match the result under operation 300.
		if (ret)
		{
            // Every post that starts is recorded in the rolling access window under the PostMeta
            // type.
            GuidelineSafeDataStoreUpload((int)AccessToDataStore.PostMeta);
			m_PostAsyncArgList.Add(arg);
			WUNC_LOG("WUNC:: m_PostAsyncArgList Add Count:" + m_PostAsyncArgList.Count);
		}
		else
		{
            // When the plugin call fails to start, the codes come from GetNetErrCode and
            // GetReturnCode. The attempt is counted in the access window only if a network error
            // code is present. The callback runs immediately and nothing is parked.
            netErrCode = GetNetErrCode();
			returnCode = GetReturnCode();
            if (netErrCode != 0)
            {
                GuidelineSafeDataStoreUpload((int)AccessToDataStore.PostMeta);
            }
            arg.callback.Invoke(ret, dlId, netErrCode, returnCode);
		}
	}

    // Post meta by list async
    public void PostMetaByDataListAsync(POSTMETA_BYLIST_ARG arg)
    {
        // Batch post of metadata. A batch larger than BATCH_PROCESSING_CAPACITY_POST_OBJECT
        // returns before anything else, with no callback. m_Results is then cleared so that an
        // early failure reports zero results.
        bool ret = false;
        uint netErrCode = 0;
        int returnCode = 0;
        uint asyncId = 0;
        int nexret = 0;

        if (arg.param.countdataStorePostParam > WiiUNexPlugin.BATCH_PROCESSING_CAPACITY_POST_OBJECT)
        {
            WUNC_LOG("WUNC::PostMetaByDataList: Error! arg.param.countdataStorePostParam > WiiUNexPlugin.BATCH_PROCESSING_CAPACITY_POST_OBJECT");
            return;
        }
        ResetResults(ref m_Results);

        // The callback test comes after the capacity check and the reset, so a null callback still
        // clears m_Results.
        if (arg.callback == null)
        {
            WUNC_LOG("WUNC::PostMetaByDataListAsync: Error! no callback");
            return;
        }

        //------------------------
        // NEX初期化チェック

        nexret = InitializeNexs(604, ref asyncId);
        // The same resume path as PostMetaAsync: the argument waits under the setup step's asyncId
        // and is re-sent by the step's callback.
        if( nexret > 0 )
        {
            arg.asyncId = asyncId;
            m_PostMetaByListAsyncArgList.Add(arg);
            return;
        }
        else if( nexret < 0 )
        {
			if(arg.callback!=null) arg.callback(ret, m_Results, netErrCode, returnCode);
			return;
        }
        //------------------------

        ret = WiiUNexPlugin.DataStore_PostMetaAsyncByDataList(ref arg.param, ref arg.asyncId);
        // A whole batch counts once in the access window, under PostMeta, regardless of how many
        // items it carries.
        if (ret)
        {
            GuidelineSafeDataStoreUpload((int)AccessToDataStore.PostMeta);
            m_PostMetaByListAsyncArgList.Add(arg);
            WUNC_LOG("WUNC:: m_PostMetaByListAsyncArgList Add Count:" + m_PostMetaByListAsyncArgList.Count);
        }
        else
        {
            netErrCode = GetNetErrCode();
            returnCode = GetReturnCode();
            if (netErrCode != 0)
            {
                GuidelineSafeDataStoreUpload((int)AccessToDataStore.PostMeta);
            }
            arg.callback.Invoke(ret, m_Results, netErrCode, returnCode);
        }
    }

    // PostData
    public void PostDataAsync(POSTDATA_ARG arg)
    {
        // Posts metadata together with the byte payload in arg.dataArray. Apart from the plugin
        // call and operation number 301, it follows the same flow as PostMetaAsync and uses the
        // same pending list.
        bool ret = false;
        ulong dlId = 0;
        uint netErrCode = 0;
        int returnCode = 0;
        uint async_id = 0;

		int nexret = 0;

		//------------------------
		// NEX初期化チェック --> Pia--> Login

		if(arg.callback==null)
		{
			WUNC_LOG("WUNC::PostDataAsync: Error! no callback");
			return;
		}

		nexret = InitializeNexs( 301, ref async_id );
		if( nexret > 0 )
		{
			arg.asyncId= async_id;
			m_PostAsyncArgList.Add(arg);
			return;
		}
		else if( nexret < 0 )
		{
			if(arg.callback!=null) arg.callback(ret, dlId, netErrCode, returnCode);
			return;
		}
		//------------------------

        ret = WiiUNexPlugin.DataStore_PostObjectAsync<byte>(ref arg.param, ref arg.dataArray, ref arg.asyncId);
        if (ret)
        {
            // Uploading a payload is counted under the PostMeta type as well.
            GuidelineSafeDataStoreUpload((int)AccessToDataStore.PostMeta);
            m_PostAsyncArgList.Add(arg);
            WUNC_LOG("WUNC:: m_PostAsyncArgList Add Count:" + m_PostAsyncArgList.Count);
        }
        else
        {
            netErrCode = GetNetErrCode();
            returnCode = GetReturnCode();
            if (netErrCode != 0)
            {
                GuidelineSafeDataStoreUpload((int)AccessToDataStore.PostMeta);
            }
            arg.callback.Invoke(ret, dlId, netErrCode, returnCode);
        }
    }

	// CompleteSuspendedPostObject
	public void CompDataAsync(COMPDATA_ARG arg)
	{
		// Finishes posts that were left suspended, whose IDs are given in arg.dataIdList. This
		// operation writes nothing to the access window, neither on success nor on a failed start.
		bool ret = false;
        uint netErrCode = 0;
        int returnCode = 0;
		uint async_id = 0;

		int nexret = 0;

		//------------------------
		// NEX初期化チェック --> Pia--> Login

		if(arg.callback==null)
		{
			WUNC_LOG("WUNC::CompDataAsync: Error! no callback");
			return;
		}

		nexret = InitializeNexs( 302, ref async_id );
		if( nexret > 0 )
		{
			arg.asyncId= async_id;
			m_CompAsyncArgList.Add(arg);
			return;
		}
		else if( nexret < 0 )
		{
			if(arg.callback!=null) arg.callback(ret, netErrCode, returnCode);
			return;
		}
		//------------------------
        
		ret = WiiUNexPlugin.DataStore_CompleteSuspendedPostObjectAsync(arg.dataIdList, ref arg.asyncId);
		// dataIdList is handed over as it stands; its length and contents are not checked here.
		if (ret)
		{
			m_CompAsyncArgList.Add (arg);
			WUNC_LOG("WUNC:: m_CompAsyncArgList Add Count:" + m_CompAsyncArgList.Count);
		}
		else
		{
            netErrCode = GetNetErrCode();
			returnCode = GetReturnCode();
			arg.callback(ret, netErrCode, returnCode);
		}
	}

    // UpdateObject
    public void UpdateDataAsync(UPDATEDATA_ARG arg)
    {
        // Replaces the data of an existing object with arg.dataArray, as described by arg.param.
        // InitUpdateParam can zero that struct's dataId, updatePassword and size beforehand. Each
        // started update is counted under the Update type.
        bool ret = false;
        uint netErrCode = 0;
        int returnCode = 0;
        uint async_id = 0;

        int nexret = 0;

		//------------------------
		// NEX初期化チェック --> Pia--> Login

		if(arg.callback==null)
		{
			WUNC_LOG("WUNC::UpdateDataAsync: Error! no callback");
			return;
		}

		nexret = InitializeNexs( 305, ref async_id );
		if( nexret > 0 )
		{
			arg.asyncId= async_id;
			m_UpdateAsyncArgList.Add(arg);
			return;
		}
		else if( nexret < 0 )
		{
			if(arg.callback!=null) arg.callback(ret, netErrCode, returnCode);
			return;
		}
		//------------------------

        ret = WiiUNexPlugin.DataStore_UpdateObjectAsync<byte>(ref arg.param, ref arg.dataArray, ref arg.asyncId);
        if (ret)
        {
            // On success and on a failed start with a network code, the access counts under Update
            // rather than PostMeta.
            GuidelineSafeDataStoreUpload((int)AccessToDataStore.Update);
            m_UpdateAsyncArgList.Add(arg);
            WUNC_LOG("WUNC:: m_UpdateAsyncArgList Add Count:" + m_UpdateAsyncArgList.Count);
        }
        else
        {
            netErrCode = GetNetErrCode();
            returnCode = GetReturnCode();
            if (netErrCode != 0)
            {
                GuidelineSafeDataStoreUpload((int)AccessToDataStore.Update);
            }
            arg.callback.Invoke(ret, netErrCode, returnCode);
        }
    }

	// ChangeMeta
	public void ChangeMetaAsync(CHANGEMETA_ARG arg)
	{
		// Changes the metadata of one object as described by arg.param, usually built by
		// GetChangeMetaParam. It is counted under ChangeMeta and resumed through the setup
		// callbacks with operation 309.
		bool ret = false;
		uint netErrCode = 0;
		int returnCode = 0;
		uint async_id = 0;

		int nexret = 0;

		//------------------------
		// NEX初期化チェック --> Pia--> Login

		if(arg.callback==null)
		{
			WUNC_LOG("WUNC::ChangeMetaAsync: Error! no callback");
			return;
		}

		nexret = InitializeNexs( 309, ref async_id );
		if( nexret > 0 )
		{
			arg.asyncId= async_id;
			m_ChangeMetaAsyncArgList.Add(arg);
			return;
		}
		else if( nexret < 0 )
		{
			if(arg.callback!=null) arg.callback(ret, netErrCode, returnCode);
			return;
		}
		//------------------------

		ret = WiiUNexPlugin.DataStore_ChangeMetaAsync(ref arg.param, ref arg.asyncId);
		if (ret)
		{
            GuidelineSafeDataStoreUpload((int)AccessToDataStore.ChangeMeta);
			m_ChangeMetaAsyncArgList.Add(arg);
			WUNC_LOG("WUNC:: m_ChangeMetaAsyncArgList Add Count:" + m_ChangeMetaAsyncArgList.Count);
		}
		else
		{
			netErrCode = GetNetErrCode();
            returnCode = GetReturnCode();
            if (netErrCode != 0)
            {
                GuidelineSafeDataStoreUpload((int)AccessToDataStore.ChangeMeta);
            }
			arg.callback(ret, netErrCode, returnCode);
		}
	}

	// Change meta by list async
	public void ChangeMetaByDataListAsync(CHANGEMETA_BYLIST_ARG arg)
	{
		// Batch metadata change. Here m_Results is cleared before the capacity check. A batch with
		// more entries than BATCH_PROCESSING_CAPACITY then returns without calling back.
		bool ret = false;
		uint netErrCode = 0;
        int returnCode = 0;
		uint asyncId = 0;

		int nexret = 0;

		ResetResults(ref m_Results);

		if(arg.param.countDataStoreChangeMetaParams>WiiUNexPlugin.BATCH_PROCESSING_CAPACITY)
		{
			WUNC_LOG("WUNC::ChangeMetaByList: Error! arg.param.countDataStoreChangeMetaParams > WiiUNexPlugin.BATCH_PROCESSING_CAPACITY");
			return;
		}

		if(arg.callback==null)
		{
			WUNC_LOG("WUNC::ChangeMetaByDataListAsync: Error! no callback");
			return;
		}

		nexret = InitializeNexs( 607, ref asyncId );
		if( nexret > 0 )
		{
			arg.asyncId= asyncId;
			m_ChangeMetabyListAsyncArgList.Add(arg);
			return;
		}
		else if( nexret < 0 )
		{
			if(arg.callback!=null) arg.callback(ret, m_Results, netErrCode, returnCode);
			return;
		}
		//------------------------

		ret = WiiUNexPlugin.DataStore_ChangeMetaAsyncByDataList(ref arg.param, ref arg.asyncId);
		if (ret)
		{
            // A whole batch of changes counts once under ChangeMeta.
            GuidelineSafeDataStoreUpload((int)AccessToDataStore.ChangeMeta);
			m_ChangeMetabyListAsyncArgList.Add(arg);
			WUNC_LOG("WUNC:: m_ChangeMetabyListAsyncArgList Add Count:" + m_ChangeMetabyListAsyncArgList.Count);
		}
		else
		{
			netErrCode = GetNetErrCode();
            returnCode = GetReturnCode();
            if (netErrCode != 0)
            {
                GuidelineSafeDataStoreUpload((int)AccessToDataStore.ChangeMeta);
            }
			arg.callback(ret, m_Results, netErrCode, returnCode);
		}
	}


	// PerpetuateObject
	public void PerpetuateAsync(PERPETUATE_ARG arg)
	{
		// Binds arg.dataId to persistence slot arg.slotId, passing deleteFlag through to the
		// plugin. Each started request is counted under PerpetuatePersistence.
		bool ret = false;
		uint netErrCode = 0;
        int returnCode = 0;
		uint asyncId = 0;
		int nexret = 0;

		//------------------------
		// NEX初期化チェック --> Pia--> Login

		if(arg.callback==null)
		{
			WUNC_LOG("WUNC::PerpetuateAsync: Error! no callback");
			return;
		}

		nexret = InitializeNexs( 314, ref asyncId );
		if( nexret > 0 )
		{
			arg.asyncId= asyncId;
			m_PerpetuateAsyncArgList.Add(arg);
			return;
		}
		else if( nexret < 0 )
		{
			if(arg.callback!=null) arg.callback(ret, netErrCode, returnCode);
			return;
		}
		//------------------------

		ret = WiiUNexPlugin.DataStore_PerpetuateObjectAsync(arg.slotId, arg.dataId, arg.deleteFlag, ref arg.asyncId);
		if (ret)
		{
            GuidelineSafeDataStoreUpload((int)AccessToDataStore.PerpetuatePersistence);
			m_PerpetuateAsyncArgList.Add(arg);
			WUNC_LOG("WUNC:: m_PerpetuateAsyncArgList Add Count:" + m_PerpetuateAsyncArgList.Count);
		}
		else
		{
            netErrCode = GetNetErrCode();
			returnCode = GetReturnCode();
            if (netErrCode != 0)
            {
                GuidelineSafeDataStoreUpload((int)AccessToDataStore.PerpetuatePersistence);
            }
			arg.callback(ret, netErrCode, returnCode);
		}
	}

	// UnperpetuateObject
	public void UnperpetuateAsync(UNPERPETUATE_ARG arg)
	{
		// Releases persistence slot arg.slotId, passing deleteFlag through; no data ID is
		// involved. Each started request is counted under UnperpetuatePersistence.
		bool ret = false;
		uint nerErrCode = 0;
		int returnCode = 0;
		uint asyncId = 0;
		int nexret = 0;

		//------------------------
		// NEX初期化チェック

		if(arg.callback==null)
		{
			WUNC_LOG("WUNC::UnperpetuateAsync: Error! no callback");
			return;
		}

		nexret = InitializeNexs( 315, ref asyncId );
		if( nexret > 0 )
		{
			arg.asyncId= asyncId;
			m_UnperpetuateAsyncArgList.Add(arg);
			return;
		}
		else if( nexret < 0 )
		{
			if(arg.callback!=null) arg.callback(ret, nerErrCode, returnCode);
			return;
		}
		//------------------------

		ret = WiiUNexPlugin.DataStore_UnperpetuateObjectAsync(arg.slotId, arg.deleteFlag, ref arg.asyncId);
		if (ret)
		{
            GuidelineSafeDataStoreUpload((int)AccessToDataStore.UnperpetuatePersistence);
			m_UnperpetuateAsyncArgList.Add(arg);
			WUNC_LOG("WUNC:: m_UnperpetuateAsyncArgList Add Count:" + m_UnperpetuateAsyncArgList.Count);
		}
		else
		{
			nerErrCode = GetNetErrCode();
			returnCode = GetReturnCode();
            if (nerErrCode != 0)
            {
                GuidelineSafeDataStoreUpload((int)AccessToDataStore.UnperpetuatePersistence);
            }
			arg.callback(ret, nerErrCode, returnCode);
		}
	}

	/// <summary>
	/// Advances the connection setup by at most one step per call and reports the state: 1 when a
	/// step was started (async_id then holds its id), -1 when a step could not be started, 0 when
	/// every required stage is ready. The order is Pia common (only with m_PiaLib), then Nex, then,
	/// with m_PiaLib, Pia inet, transport and session, and finally NGS login. Each step's callback
	/// re-enters the caller, which calls here again, so a cold start walks the chain one callback
	/// at a time.
	/// </summary>
	private int InitializeNexs( int async_num, ref uint async_id )
	{
		bool stepStarted;

		// Piaが必要で、まだPia初期化が完了していない場合
		if( m_PiaLib && !WiiUNexPlugin.IsCommonInitialized() )
		{
			PIACOMMON_INIT_ARG common_arg = new PIACOMMON_INIT_ARG();
			// async_num carries the caller's operation number through to PiaInitCallBack, which
			// switches on it to find the right pending list.
			common_arg.async_num	= async_num;
			common_arg.callback		= new PiaCommonInitCB( PiaInitCallBack );

			stepStarted = InitPiaCommonAsync( ref common_arg );

			// Piaの初期化に成功した場合
			if( stepStarted )
			{
				async_id = common_arg.async_id;
				return 1;
			}
			else
			{
				return -1;
			}
		}

		// Nexがまだ初期化されていない場合
		// 念のためPiaの条件分岐にNexもいれる
		if( !WiiUNexPlugin.IsInitializedNex() )
		{
			// The outcome of NexInitAsync is not examined here. The request waits under
			// nex_arg.async_id, and success or failure is handled in DataStoreUploadNexInitCB.
			NEXINIT_ARG nex_arg = new NEXINIT_ARG();
			nex_arg.async_num	= async_num;
			nex_arg.callback = new NexInitCB( DataStoreUploadNexInitCB );

			NexInitAsync( ref nex_arg );

			async_id = nex_arg.async_id;

			return 1;
		}
		// The three Pia network stages are started in order, each only once the previous one
		// reports initialized. All three report back through PiaInitCallBack.
		if( m_PiaLib )
		{
			if( !WiiUNexPlugin.IsInetInitialized() )
			{
				PIAINET_INIT_ARG inet_arg = new PIAINET_INIT_ARG();
				inet_arg.async_num	= async_num;
				inet_arg.callback	= new PiaInetInitCB( PiaInitCallBack );

				stepStarted = InitPiaInetAsync( ref inet_arg );

				// Iaの初期化に成功した場合
				if( stepStarted )
				{
					async_id = inet_arg.async_id;
					return 1;
				}
				else
				{
					return -1;
				}
			}
			else if( !WiiUNexPlugin.IsTransportInitialized() )
			{
				PIATRANSPORT_INIT_ARG trans_arg = new PIATRANSPORT_INIT_ARG();
				trans_arg.async_num	= async_num;
				trans_arg.callback	= new PiaTransportInitCB( PiaInitCallBack );

				stepStarted = InitPiaTransportAsync( ref trans_arg );

				// Iaの初期化に成功した場合
				if( stepStarted )
				{
					async_id = trans_arg.async_id;
					return 1;
				}
				else
				{
					return -1;
				}
			}
			else if( !WiiUNexPlugin.IsSessionInitialized() )
			{
				PIASESSION_INIT_ARG session_arg = new PIASESSION_INIT_ARG();
				session_arg.async_num	= async_num;
				session_arg.callback	= new PiaSessionInitCB( PiaInitCallBack );

				stepStarted = InitPiaSessionAsync( ref session_arg );

				// Iaの初期化に成功した場合
				if( stepStarted )
				{
					async_id = session_arg.async_id;
					return 1;
				}
				else
				{
					return -1;
				}
			}
		}

		// Login is the last step and is required whether or not Pia is used. Example: with
		// m_PiaLib false, Nex ready and no login yet, this branch starts the login and returns 1.
		if( !WiiUNexPlugin.IsNGSLogined() )
		{
			LOGIN_ARG log_arg = new LOGIN_ARG();
			log_arg.async_num	= async_num;
			log_arg.callback = new NGSLoginCB( DataStoreUploadLoginCB );

			stepStarted = LoginAsync( ref log_arg );

			if( stepStarted )
			{
				async_id = log_arg.async_id;
				return 1;
			}
			else
			{
				return -1;
			}
		}

		// 0 tells the caller to issue its DataStore request now.
		return 0;
	}

	/// <summary>
	/// Runs when Nex init finishes. asyncNum picks the pending list of the operation that triggered
	/// init, and asyncId picks the waiting argument in it. On success, the original method is
	/// called again with that argument, to start the next step or the request itself. On failure,
	/// the caller's callback gets false with the init codes. The waiting entry is removed either
	/// way.
	/// </summary>
	private void DataStoreUploadNexInitCB( bool ret, int asyncNum, uint netErrCode, int returnCode, uint asyncId )
	{
		// The init codes are stored in the shared fields before any callback or re-call can read
		// or overwrite them.
		m_NetErrCode = netErrCode;
		m_ReturnCode = returnCode;

		WUNC_LOG("WUNC:: WUNC_DataStore_Upload:: Nex Init Async End");
		WUNC_LOG("WUNC:: ret             :" + ret);
		WUNC_LOG("WUNC:: Async Num       :" + asyncNum);
		WUNC_LOG("WUNC:: NetworkErrorCode:" + netErrCode);
		WUNC_LOG("WUNC:: ReturnCode      :0x" + returnCode.ToString("x"));
		WUNC_LOG("WUNC:: Async ID        :" + asyncId);

		switch( asyncNum )
		{
		case 300: // PostMeta
		{
			WUNC_LOG("WUNC:: For PostMeta:" + m_PostAsyncArgList.Count);
			
			// The loop runs backwards. A re-call such as PostMetaAsync may append a new entry to
			// this same list; appended entries sit above i, so this pass does not revisit them,
			// and index i still names the original entry.
			for(int i = m_PostAsyncArgList.Count-1; i >= 0; i--)
			{
				if( m_PostAsyncArgList[i].asyncId == asyncId )
				{
					if( ret )
					{
						PostMetaAsync(m_PostAsyncArgList[i]);
					}
					else
					{
						// PostMeta and PostData callbacks receive data ID 0 when init fails.
						if(m_PostAsyncArgList[i].callback!=null) 
                            m_PostAsyncArgList[i].callback.Invoke(ret, 0, netErrCode, returnCode);
					}
					
					// List.Remove compares the struct fields, so it drops the first entry equal to
					// the one at i. The entry appended by a successful re-call stays in the list
					// for the next stage.
					m_PostAsyncArgList.Remove(m_PostAsyncArgList[i]);
					WUNC_LOG("WUNC:: m_PostAsyncArgList Remove Count:" + m_PostAsyncArgList.Count);
				}
			}
			break;
		}
		case 301: // PostData
		{
            WUNC_LOG("WUNC:: For PostData:" + m_PostAsyncArgList.Count);
            
			for(int i = m_PostAsyncArgList.Count-1; i >= 0; i--)
			{
				if( m_PostAsyncArgList[i].asyncId == asyncId )
				{
					if( ret )
					{
						PostDataAsync(m_PostAsyncArgList[i]);
					}
					else
					{
						if(m_PostAsyncArgList[i].callback!=null) 
                            m_PostAsyncArgList[i].callback.Invoke(ret, 0, netErrCode, returnCode);
					}
					
					m_PostAsyncArgList.Remove(m_PostAsyncArgList[i]);
					WUNC_LOG("WUNC:: m_PostAsyncArgList Remove Count:" + m_PostAsyncArgList.Count);
				}
			}
			break;
		}
		case 302: // CompleteSuspendedPostObject
		{
			WUNC_LOG("WUNC:: For CompleteSuspendedPostObject:" + m_CompAsyncArgList.Count);
			
			for(int i = m_CompAsyncArgList.Count-1; i >= 0; i--)
			{
				if( m_CompAsyncArgList[i].asyncId == asyncId )
				{
					if( ret )
					{
						CompDataAsync(m_CompAsyncArgList[i]);
					}
					else
					{
						if(m_CompAsyncArgList[i].callback!=null) 
                            m_CompAsyncArgList[i].callback.Invoke(ret, netErrCode, returnCode);
					}
					
					m_CompAsyncArgList.Remove(m_CompAsyncArgList[i]);
					WUNC_LOG("WUNC:: m_CompAsyncArgList Remove Count:" + m_CompAsyncArgList.Count);
				}
			}
			break;
		}
		case 305: // UpdateData
		{
			WUNC_LOG("WUNC:: For UpdateData:" + m_UpdateAsyncArgList.Count);
			
			for(int i = m_UpdateAsyncArgList.Count-1; i >= 0; i--)
			{
				if( m_UpdateAsyncArgList[i].asyncId == asyncId )
				{
					if( ret )
					{
						UpdateDataAsync(m_UpdateAsyncArgList[i]);
					}
					else
					{
						if(m_UpdateAsyncArgList[i].callback!=null) 
                            m_UpdateAsyncArgList[i].callback.Invoke(ret, netErrCode, returnCode);
					}
					
					m_UpdateAsyncArgList.Remove(m_UpdateAsyncArgList[i]);
					WUNC_LOG("WUNC:: m_UpdateAsyncArgList Remove Count:" + m_UpdateAsyncArgList.Count);
				}
			}
			break;
		}
		case 309: // ChangeMeta
		{
			WUNC_LOG("WUNC:: For ChangeMeta:" + m_ChangeMetaAsyncArgList.Count);
			
			for(int i = m_ChangeMetaAsyncArgList.Count-1; i >= 0; i--)
			{
				if( m_ChangeMetaAsyncArgList[i].asyncId == asyncId )
				{
					if( ret )
					{
						ChangeMetaAsync(m_ChangeMetaAsyncArgList[i]);
					}
					else
					{
						if(m_ChangeMetaAsyncArgList[i].callback!=null) 
							m_ChangeMetaAsyncArgList[i].callback.Invoke(ret, netErrCode, returnCode);
					}
					
					m_ChangeMetaAsyncArgList.Remove(m_ChangeMetaAsyncArgList[i]);
					WUNC_LOG("WUNC:: m_ChangeMetaAsyncArgList Remove Count:" + m_ChangeMetaAsyncArgList.Count);
				}
			}
			break;
		}
		case 607: // ChangeMeta by list
		{
			WUNC_LOG("WUNC:: For ChangeMeta by list:" + m_ChangeMetabyListAsyncArgList.Count);
			
			for(int i = m_ChangeMetabyListAsyncArgList.Count-1; i >= 0; i--)
			{
				if( m_ChangeMetabyListAsyncArgList[i].asyncId == asyncId )
				{
					if( ret )
					{
						ChangeMetaByDataListAsync(m_ChangeMetabyListAsyncArgList[i]);
					}
					else
					{
						// For batch operations, m_Results is cleared before the failure callback
						// so that no results from an earlier batch are reported.
						ResetResults(ref m_Results);
						if(m_ChangeMetabyListAsyncArgList[i].callback!=null) 
							m_ChangeMetabyListAsyncArgList[i].callback.Invoke(ret, m_Results, netErrCode, returnCode);
					}
					
					m_ChangeMetabyListAsyncArgList.Remove(m_ChangeMetabyListAsyncArgList[i]);
					WUNC_LOG("WUNC:: m_ChangeMetabyListAsyncArgList Remove Count:" + m_ChangeMetabyListAsyncArgList.Count);
				}
			}
			break;
		}
		case 314: // Perpetuate
		{
			WUNC_LOG("WUNC:: For Perpetuate:" + m_PerpetuateAsyncArgList.Count);
			
			for(int i = m_PerpetuateAsyncArgList.Count-1; i >= 0; i--)
			{
				if( m_PerpetuateAsyncArgList[i].asyncId == asyncId )
				{
					if( ret )
					{
						PerpetuateAsync(m_PerpetuateAsyncArgList[i]);
					}
					else
					{
						if(m_PerpetuateAsyncArgList[i].callback!=null) 
                            m_PerpetuateAsyncArgList[i].callback.Invoke(ret, netErrCode, returnCode);
					}
					
					m_PerpetuateAsyncArgList.Remove(m_PerpetuateAsyncArgList[i]);
					WUNC_LOG("WUNC:: m_PerpetuateAsyncArgList Remove Count:" + m_PerpetuateAsyncArgList.Count);
				}
			}
			break;
		}
		case 315: // Unperpetuate
		{
			WUNC_LOG("WUNC:: For Unperpetuate:" + m_UnperpetuateAsyncArgList.Count);
			
			for(int i = m_UnperpetuateAsyncArgList.Count-1; i >= 0; i--)
			{
				if( m_UnperpetuateAsyncArgList[i].asyncId == asyncId )
				{
					if( ret )
					{
						UnperpetuateAsync(m_UnperpetuateAsyncArgList[i]);
					}
					else
					{
						if(m_UnperpetuateAsyncArgList[i].callback!=null) 
							m_UnperpetuateAsyncArgList[i].callback.Invoke(ret, netErrCode, returnCode);
					}
					
					m_UnperpetuateAsyncArgList.Remove(m_UnperpetuateAsyncArgList[i]);
					WUNC_LOG("WUNC:: m_UnperpetuateAsyncArgList Remove Count:" + m_UnperpetuateAsyncArgList.Count);
				}
			}
			break;
		}
		case 604: // PostMeta by list
		{
			WUNC_LOG("WUNC:: For PostMeta by list:" + m_PostMetaByListAsyncArgList.Count);
			for(int i = m_PostMetaByListAsyncArgList.Count-1; i >= 0; i--)
			{
				if( m_PostMetaByListAsyncArgList[i].asyncId == asyncId )
				{
					if( ret )
					{
						// A successful re-call starts over with the capacity check and the reset
						// of m_Results in PostMetaByDataListAsync.
						PostMetaByDataListAsync(m_PostMetaByListAsyncArgList[i]);
					}
					else
					{
						ResetResults(ref m_Results);
						if(m_PostMetaByListAsyncArgList[i].callback!=null) 
							m_PostMetaByListAsyncArgList[i].callback.Invoke(ret, m_Results, netErrCode, returnCode);
					}
					m_PostMetaByListAsyncArgList.Remove(m_PostMetaByListAsyncArgList[i]);
					WUNC_LOG("WUNC:: m_PostMetaByListAsyncArgList Remove Count:" + m_PostMetaByListAsyncArgList.Count);
				}
			}
			break;
		}
		}
	}

	// Nexログイン完了コールバック
	private void DataStoreUploadLoginCB( bool ret,
                                          int asyncNum, 
										  uint principalId,
                                          uint netErrCode,
                                          int returnCode,
                                          uint asyncId )
	{
		// Same dispatch as DataStoreUploadNexInitCB, but run after NGS login. principalId is only
		// written to the log.
		m_NetErrCode = netErrCode;
		m_ReturnCode = returnCode;

		WUNC_LOG("WUNC:: WUNC_DataStore_Upload:: Login Async End");
		WUNC_LOG("WUNC:: ret             :" + ret);
		WUNC_LOG("WUNC:: Async Num       :" + asyncNum);
		WUNC_LOG("WUNC:: PID             : " + principalId);
		WUNC_LOG("WUNC:: NetworkErrorCode:" + netErrCode);
		WUNC_LOG("WUNC:: ReturnCode      :0x" + returnCode.ToString("x"));
		WUNC_LOG("WUNC:: Async ID        :" + asyncId);

		switch( asyncNum )
		{
		case 300: // PostMeta
		{
			WUNC_LOG("WUNC:: For PostMeta:" + m_PostAsyncArgList.Count);
			
			for(int i = m_PostAsyncArgList.Count-1; i >= 0; i--)
			{
				if( m_PostAsyncArgList[i].asyncId == asyncId )
				{
					if( ret )
					{
						// After a successful login, InitializeNexs normally returns 0 on this
						// re-call, so the DataStore request itself is issued and parked under its
						// own asyncId.
						PostMetaAsync(m_PostAsyncArgList[i]);
					}
					else
					{
						if(m_PostAsyncArgList[i].callback!=null) 
                            m_PostAsyncArgList[i].callback.Invoke(ret, 0, netErrCode, returnCode);
					}
					
					m_PostAsyncArgList.Remove(m_PostAsyncArgList[i]);
					WUNC_LOG("WUNC:: m_PostAsyncArgList Remove Count:" + m_PostAsyncArgList.Count);
				}
			}
			break;
		}
		case 301: // PostData
		{
			WUNC_LOG("WUNC:: For PostData:" + m_PostAsyncArgList.Count);
			
			for(int i = m_PostAsyncArgList.Count-1; i >= 0; i--)
			{
				if( m_PostAsyncArgList[i].asyncId == asyncId )
				{
					if( ret )
					{
						PostDataAsync(m_PostAsyncArgList[i]);
					}
					else
					{
						if(m_PostAsyncArgList[i].callback!=null) 
                            m_PostAsyncArgList[i].callback.Invoke(ret, 0, netErrCode, returnCode);
					}
					
					m_PostAsyncArgList.Remove(m_PostAsyncArgList[i]);
					WUNC_LOG("WUNC:: m_PostAsyncArgList Remove Count:" + m_PostAsyncArgList.Count);
				}
			}
			break;
		}
		case 302: // CompleteSuspendedPostObject
		{
			WUNC_LOG("WUNC:: For CompleteSuspendedPostObject:" + m_CompAsyncArgList.Count);
			
			for(int i = m_CompAsyncArgList.Count-1; i >= 0; i--)
			{
				if( m_CompAsyncArgList[i].asyncId == asyncId )
				{
					if( ret )
					{
						CompDataAsync(m_CompAsyncArgList[i]);
					}
					else
					{
						if(m_CompAsyncArgList[i].callback!=null) 
                            m_CompAsyncArgList[i].callback.Invoke(ret, netErrCode, returnCode);
					}
					
					m_CompAsyncArgList.Remove(m_CompAsyncArgList[i]);
					WUNC_LOG("WUNC:: m_CompAsyncArgList Remove Count:" + m_CompAsyncArgList.Count);
				}
			}
			break;
		}
		case 305: // UpdateData
		{
			WUNC_LOG("WUNC:: For UpdateData:" + m_UpdateAsyncArgList.Count);
			
			for(int i = m_UpdateAsyncArgList.Count-1; i >= 0; i--)
			{
				if( m_UpdateAsyncArgList[i].asyncId == asyncId )
				{
					if( ret )
					{
						UpdateDataAsync(m_UpdateAsyncArgList[i]);
					}
					else
					{
						if(m_UpdateAsyncArgList[i].callback!=null) 
                            m_UpdateAsyncArgList[i].callback.Invoke(ret, netErrCode, returnCode);
					}
					
					m_UpdateAsyncArgList.Remove(m_UpdateAsyncArgList[i]);
					WUNC_LOG("WUNC:: m_UpdateAsyncArgList Remove Count:" + m_UpdateAsyncArgList.Count);
				}
			}
			break;
		}
		case 309: // ChangeMeta
		{
			WUNC_LOG("WUNC:: For ChangeMeta:" + m_ChangeMetaAsyncArgList.Count);
			
			for(int i = m_ChangeMetaAsyncArgList.Count-1; i >= 0; i--)
			{
				if( m_ChangeMetaAsyncArgList[i].asyncId == asyncId )
				{
					if( ret )
					{
						ChangeMetaAsync(m_ChangeMetaAsyncArgList[i]);
					}
					else
					{
						if(m_ChangeMetaAsyncArgList[i].callback!=null) 
							m_ChangeMetaAsyncArgList[i].callback.Invoke(ret, netErrCode, returnCode);
					}
					
					m_ChangeMetaAsyncArgList.Remove(m_ChangeMetaAsyncArgList[i]);
					WUNC_LOG("WUNC:: m_ChangeMetaAsyncArgList Remove Count:" + m_ChangeMetaAsyncArgList.Count);
				}
			}
			break;
		}
		case 607: // ChangeMeta by list
		{
			WUNC_LOG("WUNC:: For ChangeMeta by list:" + m_ChangeMetabyListAsyncArgList.Count);
			
			for(int i = m_ChangeMetabyListAsyncArgList.Count-1; i >= 0; i--)
			{
				if( m_ChangeMetabyListAsyncArgList[i].asyncId == asyncId )
				{
					if( ret )
					{
						ChangeMetaByDataListAsync(m_ChangeMetabyListAsyncArgList[i]);
					}
					else
					{
						// A failed login on a batch change reports an empty result set, matching
						// the early-failure path of the start method.
						ResetResults(ref m_Results);
						if(m_ChangeMetabyListAsyncArgList[i].callback!=null) 
							m_ChangeMetabyListAsyncArgList[i].callback.Invoke(ret, m_Results, netErrCode, returnCode);
					}
					
					m_ChangeMetabyListAsyncArgList.Remove(m_ChangeMetabyListAsyncArgList[i]);
					WUNC_LOG("WUNC:: m_ChangeMetabyListAsyncArgList Remove Count:" + m_ChangeMetabyListAsyncArgList.Count);
				}
			}
			break;
		}
		case 314: // Perpetuate
		{
			WUNC_LOG("WUNC:: For Perpetuate:" + m_PerpetuateAsyncArgList.Count);
			
			for(int i = m_PerpetuateAsyncArgList.Count-1; i >= 0; i--)
			{
				if( m_PerpetuateAsyncArgList[i].asyncId == asyncId )
				{
					if( ret )
					{
						PerpetuateAsync(m_PerpetuateAsyncArgList[i]);
					}
					else
					{
						if(m_PerpetuateAsyncArgList[i].callback!=null) 
                            m_PerpetuateAsyncArgList[i].callback.Invoke(ret, netErrCode, returnCode);
					}
					
					m_PerpetuateAsyncArgList.Remove(m_PerpetuateAsyncArgList[i]);
					WUNC_LOG("WUNC:: m_PerpetuateAsyncArgList Remove Count:" + m_PerpetuateAsyncArgList.Count);
				}
			}
			break;
		}
		case 315: // Unperpetuate
		{
			WUNC_LOG("WUNC:: For Unperpetuate:" + m_UnperpetuateAsyncArgList.Count);
			
			for(int i = m_UnperpetuateAsyncArgList.Count-1; i >= 0; i--)
			{
				if( m_UnperpetuateAsyncArgList[i].asyncId == asyncId )
				{
					if( ret )
					{
						UnperpetuateAsync(m_UnperpetuateAsyncArgList[i]);
					}
					else
					{
						if(m_UnperpetuateAsyncArgList[i].callback!=null) 
							m_UnperpetuateAsyncArgList[i].callback.Invoke(ret, netErrCode, returnCode);
					}
					
					m_UnperpetuateAsyncArgList.Remove(m_UnperpetuateAsyncArgList[i]);
					WUNC_LOG("WUNC:: m_UnperpetuateAsyncArgList Remove Count:" + m_UnperpetuateAsyncArgList.Count);
				}
			}
			break;
		}
		case 604: // PostMeta by list
		{
			WUNC_LOG("WUNC:: For PostMeta by list:" + m_PostMetaByListAsyncArgList.Count);
			for(int i = m_PostMetaByListAsyncArgList.Count-1; i >= 0; i--)
			{
				if( m_PostMetaByListAsyncArgList[i].asyncId == asyncId )
				{
					if( ret )
					{
						PostMetaByDataListAsync(m_PostMetaByListAsyncArgList[i]);
					}
					else
					{
						ResetResults(ref m_Results);
						if(m_PostMetaByListAsyncArgList[i].callback!=null) 
							m_PostMetaByListAsyncArgList[i].callback.Invoke(ret, m_Results, netErrCode, returnCode);
					}
					m_PostMetaByListAsyncArgList.Remove(m_PostMetaByListAsyncArgList[i]);
					WUNC_LOG("WUNC:: m_PostMetaByListAsyncArgList Remove Count:" + m_PostMetaByListAsyncArgList.Count);
				}
			}
			break;
		}
		}
	}

	// Pia初期化完了コールバック
	void PiaInitCallBack( bool ret, int asyncNum, uint netErrCode, int returnCode, uint asyncId )
	{
		// Shared by the Pia common, inet, transport and session steps. Each success re-enters the
		// original method, which asks InitializeNexs for the next stage. A failure at any stage
		// ends the request with the stage's codes.
		m_NetErrCode = netErrCode;
		m_ReturnCode = returnCode;

		WUNC_LOG("WUNC:: WUNC_DataStore_Upload:: Pia Init Async End");
		WUNC_LOG("WUNC:: ret             :" + ret);
		WUNC_LOG("WUNC:: Async Num       :" + asyncNum);
		WUNC_LOG("WUNC:: NetworkErrorCode:" + netErrCode);
		WUNC_LOG("WUNC:: ReturnCode      :0x" + returnCode.ToString("x"));
		WUNC_LOG("WUNC:: Async ID        :" + asyncId);

		switch( asyncNum )
		{
		case 300: // PostMeta
			{
				WUNC_LOG("WUNC:: For PostMeta:" + m_PostAsyncArgList.Count);
				
				for(int i = m_PostAsyncArgList.Count-1; i >= 0; i--)
				{
					if( m_PostAsyncArgList[i].asyncId == asyncId )
					{
						if( ret )
						{
							// After Pia common succeeds, the re-call typically starts Nex init
							// next, because InitializeNexs checks Nex right after Pia common.
							PostMetaAsync(m_PostAsyncArgList[i]);
						}
						else
						{
							if(m_PostAsyncArgList[i].callback!=null) 
								m_PostAsyncArgList[i].callback.Invoke(ret, 0, netErrCode, returnCode);
						}
						
						m_PostAsyncArgList.Remove(m_PostAsyncArgList[i]);
						WUNC_LOG("WUNC:: m_PostAsyncArgList Remove Count:" + m_PostAsyncArgList.Count);
					}
				}
				break;
			}
		case 301: // PostData
			{
				WUNC_LOG("WUNC:: For PostData:" + m_PostAsyncArgList.Count);
				
				for(int i = m_PostAsyncArgList.Count-1; i >= 0; i--)
				{
					if( m_PostAsyncArgList[i].asyncId == asyncId )
					{
						if( ret )
						{
							PostDataAsync(m_PostAsyncArgList[i]);
						}
						else
						{
							if(m_PostAsyncArgList[i].callback!=null) 
								m_PostAsyncArgList[i].callback.Invoke(ret, 0, netErrCode, returnCode);
						}
						
						m_PostAsyncArgList.Remove(m_PostAsyncArgList[i]);
						WUNC_LOG("WUNC:: m_PostAsyncArgList Remove Count:" + m_PostAsyncArgList.Count);
					}
				}
				break;
			}
		case 302: // CompleteSuspendedPostObject
			{
				WUNC_LOG("WUNC:: For CompleteSuspendedPostObject:" + m_CompAsyncArgList.Count);
				
				for(int i = m_CompAsyncArgList.Count-1; i >= 0; i--)
				{
					if( m_CompAsyncArgList[i].asyncId == asyncId )
					{
						if( ret )
						{
							CompDataAsync(m_CompAsyncArgList[i]);
						}
						else
						{
							if(m_CompAsyncArgList[i].callback!=null) 
								m_CompAsyncArgList[i].callback.Invoke(ret, netErrCode, returnCode);
						}
						
						m_CompAsyncArgList.Remove(m_CompAsyncArgList[i]);
						WUNC_LOG("WUNC:: m_CompAsyncArgList Remove Count:" + m_CompAsyncArgList.Count);
					}
				}
				break;
			}
		case 305: // UpdateData
			{
				WUNC_LOG("WUNC:: For UpdateData:" + m_UpdateAsyncArgList.Count);
				
				for(int i = m_UpdateAsyncArgList.Count-1; i >= 0; i--)
				{
					if( m_UpdateAsyncArgList[i].asyncId == asyncId )
					{
						if( ret )
						{
							UpdateDataAsync(m_UpdateAsyncArgList[i]);
						}
						else
						{
							if(m_UpdateAsyncArgList[i].callback!=null) 
								m_UpdateAsyncArgList[i].callback.Invoke(ret, netErrCode, returnCode);
						}
						
						m_UpdateAsyncArgList.Remove(m_UpdateAsyncArgList[i]);
						WUNC_LOG("WUNC:: m_UpdateAsyncArgList Remove Count:" + m_UpdateAsyncArgList.Count);
					}
				}
				break;
			}
		case 309: // ChangeMeta
			{
				WUNC_LOG("WUNC:: For ChangeMeta:" + m_ChangeMetaAsyncArgList.Count);
				
				for(int i = m_ChangeMetaAsyncArgList.Count-1; i >= 0; i--)
				{
					if( m_ChangeMetaAsyncArgList[i].asyncId == asyncId )
					{
						if( ret )
						{
							ChangeMetaAsync(m_ChangeMetaAsyncArgList[i]);
						}
						else
						{
							if(m_ChangeMetaAsyncArgList[i].callback!=null) 
								m_ChangeMetaAsyncArgList[i].callback.Invoke(ret, netErrCode, returnCode);
						}
						
						m_ChangeMetaAsyncArgList.Remove(m_ChangeMetaAsyncArgList[i]);
						WUNC_LOG("WUNC:: m_ChangeMetaAsyncArgList Remove Count:" + m_ChangeMetaAsyncArgList.Count);
					}
				}
				break;
			}
		case 607: // ChangeMeta by list
			{
				WUNC_LOG("WUNC:: For ChangeMeta by list:" + m_ChangeMetabyListAsyncArgList.Count);
				
				for(int i = m_ChangeMetabyListAsyncArgList.Count-1; i >= 0; i--)
				{
					if( m_ChangeMetabyListAsyncArgList[i].asyncId == asyncId )
					{
						if( ret )
						{
							ChangeMetaByDataListAsync(m_ChangeMetabyListAsyncArgList[i]);
						}
						else
						{
							ResetResults(ref m_Results);
							if(m_ChangeMetabyListAsyncArgList[i].callback!=null) 
								m_ChangeMetabyListAsyncArgList[i].callback.Invoke(ret, m_Results, netErrCode, returnCode);
						}
						
						m_ChangeMetabyListAsyncArgList.Remove(m_ChangeMetabyListAsyncArgList[i]);
						WUNC_LOG("WUNC:: m_ChangeMetabyListAsyncArgList Remove Count:" + m_ChangeMetabyListAsyncArgList.Count);
					}
				}
				break;
			}
		case 314: // Perpetuate
			{
				WUNC_LOG("WUNC:: For Perpetuate:" + m_PerpetuateAsyncArgList.Count);
				
				for(int i = m_PerpetuateAsyncArgList.Count-1; i >= 0; i--)
				{
					if( m_PerpetuateAsyncArgList[i].asyncId == asyncId )
					{
						if( ret )
						{
							PerpetuateAsync(m_PerpetuateAsyncArgList[i]);
						}
						else
						{
							if(m_PerpetuateAsyncArgList[i].callback!=null) 
                                m_PerpetuateAsyncArgList[i].callback.Invoke(ret, netErrCode, returnCode);
						}
						
						m_PerpetuateAsyncArgList.Remove(m_PerpetuateAsyncArgList[i]);
						WUNC_LOG("WUNC:: m_PerpetuateAsyncArgList Remove Count:" + m_PerpetuateAsyncArgList.Count);
					}
				}
				break;
			}
		case 315: // Unperpetuate
			{
				WUNC_LOG("WUNC:: For Unperpetuate:" + m_UnperpetuateAsyncArgList.Count);
				
				for(int i = m_UnperpetuateAsyncArgList.Count-1; i >= 0; i--)
				{
					if( m_UnperpetuateAsyncArgList[i].asyncId == asyncId )
					{
						if( ret )
						{
							UnperpetuateAsync(m_UnperpetuateAsyncArgList[i]);
						}
						else
						{
							if(m_UnperpetuateAsyncArgList[i].callback!=null) 
								m_UnperpetuateAsyncArgList[i].callback.Invoke(ret, netErrCode, returnCode);
						}
						
						m_UnperpetuateAsyncArgList.Remove(m_UnperpetuateAsyncArgList[i]);
						WUNC_LOG("WUNC:: m_UnperpetuateAsyncArgList Remove Count:" + m_UnperpetuateAsyncArgList.Count);
					}
				}
				break;
			}
		case 604: // PostMeta by list
			{
				WUNC_LOG("WUNC:: For PostMeta by list:" + m_PostMetaByListAsyncArgList.Count);
				for(int i = m_PostMetaByListAsyncArgList.Count-1; i >= 0; i--)
				{
					if( m_PostMetaByListAsyncArgList[i].asyncId == asyncId )
					{
						if( ret )
						{
							PostMetaByDataListAsync(m_PostMetaByListAsyncArgList[i]);
						}
						else
						{
							ResetResults(ref m_Results);
							if(m_PostMetaByListAsyncArgList[i].callback!=null) 
								m_PostMetaByListAsyncArgList[i].callback.Invoke(ret, m_Results, netErrCode, returnCode);
						}
						m_PostMetaByListAsyncArgList.Remove(m_PostMetaByListAsyncArgList[i]);
						WUNC_LOG("WUNC:: m_PostMetaByListAsyncArgList Remove Count:" + m_PostMetaByListAsyncArgList.Count);
					}
				}
				break;
			}
		}
	}


	// --- Util ---------------------------------------------------------------

	public void GetPostParam(ref WiiUNexPlugin.WUNP_DATASTOREPOSTPARAM pPostParam)
	{
		// Fills a post parameter struct from this component's inspector fields. It is used for
		// single posts and, through the list builders, once per child component. Text inputs are
		// parsed leniently: any entry that is not a valid number becomes 0 instead of raising an
		// error.
		pPostParam.name = m_PostName;
		// Casting to ushort keeps the low 16 bits, so m_PostType 65537 is sent as 1. The same
		// applies to m_PostPeriod on the next line.
		pPostParam.dataType = (ushort)m_PostType;
		pPostParam.period = (ushort)m_PostPeriod;

		pPostParam.accessPermission = new WiiUNexPlugin.WUNP_DATASTOREPERMISSION();
		// Casting through int to uint sends the declaration index of the enum value, so FRIEND is
		// sent as 1.
		pPostParam.accessPermission.permission = (uint)(int)m_PostAccessPermission;
		// The recipient count is nonzero only for SPECIFIED and SPECIFIED_FRIEND. The ID array
		// below is still built whenever the text list has entries, whatever the permission.
		if(pPostParam.accessPermission.permission == (uint)PERMISSION.SPECIFIED || pPostParam.accessPermission.permission == (uint)PERMISSION.SPECIFIED_FRIEND)
		{
			pPostParam.accessPermission.recipientIdCount = (uint)m_PostAccessPermissionTextList.Count;
		}
		else
		{
			pPostParam.accessPermission.recipientIdCount = 0;
		}
		if(m_PostAccessPermissionTextList.Count > 0)
		{
			pPostParam.accessPermission.recipientIds = new uint[m_PostAccessPermissionTextList.Count];
			for(int i = 0; i < m_PostAccessPermissionTextList.Count; ++i)
			{
				uint recipientId = 0;
				// uint.TryParse fails on negative, blank or non-numeric text and on values above
				// 4294967295. "-5", "" and "abc" therefore all become 0, while "1234" becomes
				// 1234.
				if(!uint.TryParse(m_PostAccessPermissionTextList[i], out recipientId))
				{
					recipientId = 0;
				}
				pPostParam.accessPermission.recipientIds[i] = recipientId;
			}
		}

		pPostParam.updatePermission = new WiiUNexPlugin.WUNP_DATASTOREPERMISSION();
		pPostParam.updatePermission.permission = (uint)(int)m_PostUpdatePermission;
		// The update permission follows the same rules as the access permission above: the count
		// only for the two SPECIFIED kinds, the IDs whenever text is present.
		if(pPostParam.updatePermission.permission == (uint)PERMISSION.SPECIFIED || pPostParam.updatePermission.permission == (uint)PERMISSION.SPECIFIED_FRIEND)
		{
			pPostParam.updatePermission.recipientIdCount = (uint)m_PostUpdatePermissionTextList.Count;
		}
		else
		{
			pPostParam.updatePermission.recipientIdCount = 0;
		}
		if(m_PostUpdatePermissionTextList.Count > 0)
		{
			pPostParam.updatePermission.recipientIds = new uint[m_PostUpdatePermissionTextList.Count];
			for(int i = 0; i < m_PostUpdatePermissionTextList.Count; ++i)
			{
				uint recipientId = 0;
				if(!uint.TryParse(m_PostUpdatePermissionTextList[i], out recipientId))
				{
					recipientId = 0;
				}
				pPostParam.updatePermission.recipientIds[i] = recipientId;
			}
		}

		// Each local DATA_FLAG bit is tested on its own and replaced by the plugin constant. For
		// example, NEED_REVIEW|NEED_COMPLETION (0x9) yields
		// DATA_FLAG_NEED_REVIEW|DATA_FLAG_NEED_COMPLETION from WiiUNexPlugin.
		uint dataFlag = 0;
		if((m_PostDataFlag & DATA_FLAG.NEED_REVIEW) == DATA_FLAG.NEED_REVIEW)
		{
			dataFlag = dataFlag | WiiUNexPlugin.DATA_FLAG_NEED_REVIEW;
		}
		if((m_PostDataFlag & DATA_FLAG.PERIOD_FROM_LAST_REFERRED) == DATA_FLAG.PERIOD_FROM_LAST_REFERRED)
		{
			dataFlag = dataFlag | WiiUNexPlugin.DATA_FLAG_PERIOD_FROM_LAST_REFERRED;
		}
		if((m_PostDataFlag & DATA_FLAG.USE_NOTIFICATION_ON_POST) == DATA_FLAG.USE_NOTIFICATION_ON_POST)
		{
			dataFlag = dataFlag | WiiUNexPlugin.DATA_FLAG_USE_NOTIFICATION_ON_POST;
		}
		if((m_PostDataFlag & DATA_FLAG.NEED_COMPLETION) == DATA_FLAG.NEED_COMPLETION)
		{
			dataFlag = dataFlag | WiiUNexPlugin.DATA_FLAG_NEED_COMPLETION;
		}
		pPostParam.dataFlag = dataFlag;

		// The tag count equals the list length; no upper limit is applied here.
		pPostParam.tagsCount = (uint)m_TagTextList.Count;
		if(m_TagTextList.Count > 0)
		{
			pPostParam.tags = new string[m_TagTextList.Count];
			for(int i = 0; i < m_TagTextList.Count; ++i)
			{
				// A tag longer than 24 characters is cut to its first 24, and the cut is written
				// back into m_TagTextList, so the serialized list itself changes. A 30-character
				// tag keeps characters 0 to 23.
				if(m_TagTextList[i].Length > 24 )
				{
					m_TagTextList[i] = m_TagTextList[i].Remove(24);
				}
				pPostParam.tags[i] = m_TagTextList[i];
			}
		}

		// m_RateCount decides how many rating slots are sent. The parallel lists m_RateKey,
		// m_RateInitialValue, m_RateMin, m_RateMax and m_RateFlagList must each hold at least that
		// many items, or indexing throws ArgumentOutOfRangeException.
		pPostParam.ratingInitCount = (uint)m_RateCount;
		if(pPostParam.ratingInitCount > 0)
		{
			pPostParam.ratingInit = new WiiUNexPlugin.WUNP_DATASTORERATINGINIT[pPostParam.ratingInitCount];
			for(int i = 0; i < pPostParam.ratingInitCount; ++i)
			{
				// Casting to sbyte keeps the low 8 bits, so a key of 200 is sent as -56.
				pPostParam.ratingInit[i].key = (sbyte)m_RateKey[i];
				// The initial value is typed as text and parsed as long; a failed parse leaves 0.
				if(!long.TryParse(m_RateInitialValue[i], out pPostParam.ratingInit[i].initialValue))
				{
					pPostParam.ratingInit[i].initialValue = 0;
				}
				pPostParam.ratingInit[i].min = m_RateMin[i];
				pPostParam.ratingInit[i].max = m_RateMax[i];

				// Rating flags are translated bit by bit like the data flags. For example,
				// MODIFIABLE|DISABLE_SELF_RATING (0x5) becomes
				// RATING_FLAG_MODIFIABLE|RATING_FLAG_DISABLE_SELF_RATING.
				uint ratingFlag = 0;
				if((m_RateFlagList[i] & RATING_FLAG.MODIFIABLE) == RATING_FLAG.MODIFIABLE)
				{
					ratingFlag = ratingFlag | WiiUNexPlugin.RATING_FLAG_MODIFIABLE;
				}
				if((m_RateFlagList[i] & RATING_FLAG.ROUND_MINUS) == RATING_FLAG.ROUND_MINUS)
				{
					ratingFlag = ratingFlag | WiiUNexPlugin.RATING_FLAG_ROUND_MINUS;
				}
				if((m_RateFlagList[i] & RATING_FLAG.DISABLE_SELF_RATING) == RATING_FLAG.DISABLE_SELF_RATING)
				{
					ratingFlag = ratingFlag | WiiUNexPlugin.RATING_FLAG_DISABLE_SELF_RATING;
				}
				pPostParam.ratingInit[i].flag = ratingFlag;
			}
		}

		// metaCount is always 0 here, so no meta binary is included in a post built by this
		// method.
		pPostParam.metaCount = 0;
		pPostParam.persistence = new WiiUNexPlugin.WUNP_DATASTOREPERSISTENCE();
		// When persistence is disabled, INVALID_PERSISTENCE_SLOT_ID is sent instead of
		// m_PersistSlotId. deleteLastObj is passed in both cases.
		if(m_PersistEnable == false)
		{
			pPostParam.persistence.slotId = WiiUNexPlugin.INVALID_PERSISTENCE_SLOT_ID;
		}
		else
		{
			// Casting to ushort keeps the low 16 bits of the slot number.
			pPostParam.persistence.slotId = (ushort)m_PersistSlotId;
		}
		pPostParam.persistence.deleteLastObj = m_PersistDeletelastobj;
	}

    // Getter metadata param
    public bool GetPostMetaDataListParam( ref WiiUNexPlugin.WUNP_DATASTOREDATALIST pPostMetaDataListParam )
    {
        // Collects this GameObject's direct children in hierarchy order. Children without this
        // component are skipped, and grandchildren and this object itself are not looked at. One
        // post parameter is built per collected child. Returns false, writing nothing, when no
        // child qualifies.
        List<WUNC_DataStore_Upload> pwparamlist = new List<WUNC_DataStore_Upload>();

        // Children component search
        for(int i = 0; i < transform.childCount; i++)
        {
            GameObject childGameObject = transform.GetChild(i).gameObject;

            WUNC_DataStore_Upload pwparam = childGameObject.GetComponent< WUNC_DataStore_Upload >();
            if(pwparam != null) pwparamlist.Add(pwparam);
        }

        if( pwparamlist.Count == 0 )
        {
            WUNC_LOG("WUNC:: ParameterList.Count == 0");
            return false;
        }

        WUNC_LOG("WUNC:: ParameterList.Count == " + pwparamlist.Count);

        // 16件以上の場合は16件に切る
        if( pwparamlist.Count > 16 )
        {
            // More than 16 children are cut to the first 16. For example, 20 children produce 16
            // parameters, and children 16 to 19 are left out.
            pwparamlist.RemoveRange( 16 , pwparamlist.Count - 16 );
        }
        uint metaCount;
        metaCount = (uint)pwparamlist.Count;

        pPostMetaDataListParam.countdataStorePostParam	= metaCount;

        // The array is sized to the count actually sent, so countdataStorePostParam and the array
        // length always agree.
        pPostMetaDataListParam.dataStorePostParams = new WiiUNexPlugin.WUNP_DATASTOREPOSTPARAM[ metaCount ];

        for( int i = 0 ; i < (int)metaCount ; i++ )
        {
            // Each child fills its own slot from its own fields through GetPostParam, which can
            // also shorten that child's tag list.
            pwparamlist[i].GetPostParam( ref pPostMetaDataListParam.dataStorePostParams[i] );
        }

        return true;
    }

    public bool GetPostMetaDataListParamDo( ref WiiUNexPlugin.WUNP_DATASTOREDATALIST pPostMetaDataListParam, int index, uint num )
    {
        // Builds a list of num post parameters. It checks that index is below the child count,
        // that num does not exceed BATCH_PROCESSING_CAPACITY_POST_OBJECT, and that at least one
        // child exists. With num 0 it returns true with an empty array.
        List<WUNC_DataStore_Upload> pwparamlist = new List<WUNC_DataStore_Upload>();

        // Children component search
        for(int i = 0; i < transform.childCount; i++)
        {
            GameObject childGameObject = transform.GetChild(i).gameObject;

            WUNC_DataStore_Upload pwparam = childGameObject.GetComponent<WUNC_DataStore_Upload>();
            if(pwparam != null) pwparamlist.Add(pwparam);
        }

        if( index >= pwparamlist.Count )
        {
            WUNC_LOG("WUNC:: index >= upParameterList.Count");
            return false;
        }

        if( num > WiiUNexPlugin.BATCH_PROCESSING_CAPACITY_POST_OBJECT )
        {
            WUNC_LOG("WUNC:: num > WiiUNexPlugin.BATCH_PROCESSING_CAPACITY_POST_OBJECT");
            return false;
        }

        if( pwparamlist.Count == 0 )
        {
            WUNC_LOG("WUNC:: ParameterList.Count == 0");
            return false;
        }

        pPostMetaDataListParam.countdataStorePostParam	= num;

        pPostMetaDataListParam.dataStorePostParams = new WiiUNexPlugin.WUNP_DATASTOREPOSTPARAM[ (int)num ];

        for( int i = 0 ; i < (int)num ; i++ )
        {
            // Every one of the num slots is filled from the child at index. For example, index 2
            // with num 3 gives three sets of child 2's parameters.
            pwparamlist[ index ].GetPostParam( ref pPostMetaDataListParam.dataStorePostParams[i] );
        }

        return true;
    }

    public bool GetPostMetaDataListParamRange( ref WiiUNexPlugin.WUNP_DATASTOREDATALIST pPostMetaDataListParam, uint begin, uint end )
    {
        // Takes the children from begin up to end - 1. begin must be below end, and both begin and
        // end must be below the child count. Example: with 5 children, begin 1 and end 4 give 3
        // parameters from children 1, 2 and 3, while end 5 is refused.
        List<WUNC_DataStore_Upload> pwparamlist = new List<WUNC_DataStore_Upload>();

        // Children component search
        for(int i = 0; i < transform.childCount; i++)
        {
            GameObject childGameObject = transform.GetChild(i).gameObject;

            WUNC_DataStore_Upload pwparam = childGameObject.GetComponent< WUNC_DataStore_Upload >();
            if(pwparam != null) pwparamlist.Add(pwparam);
        }

        if( pwparamlist.Count == 0 )
        {
            WUNC_LOG("WUNC:: ParameterList.Count == 0");
            return false;
        }

        if( begin >= end )
        {
            WUNC_LOG("WUNC:: begin >= end");
            return false;
        }
        
        if( begin >= pwparamlist.Count )
        {
            WUNC_LOG("WUNC:: begin >= upParameterList.Count");
            return false;
        }
        
        if( end >= pwparamlist.Count )
        {
            WUNC_LOG("WUNC:: end >=  ParameterList.Count");
            return false;
        }

        uint metaCount;
        // end - begin cannot underflow here, because begin >= end was refused above.
        metaCount = end - begin;

        // 16件以上の場合は16件に切る
        if( metaCount > WiiUNexPlugin.BATCH_PROCESSING_CAPACITY_POST_OBJECT )
        {
            // A span above BATCH_PROCESSING_CAPACITY_POST_OBJECT is clipped by moving end as well,
            // so the loop below stays within the smaller array.
            metaCount = WiiUNexPlugin.BATCH_PROCESSING_CAPACITY_POST_OBJECT;
            end = begin + WiiUNexPlugin.BATCH_PROCESSING_CAPACITY_POST_OBJECT;
        }

        pPostMetaDataListParam.countdataStorePostParam	= metaCount;

        pPostMetaDataListParam.dataStorePostParams = new WiiUNexPlugin.WUNP_DATASTOREPOSTPARAM[ metaCount ];

        for( uint i = begin ; i < end ; i++ )
        {
            // i - begin maps child begin to slot 0, child begin + 1 to slot 1, and so on.
            pwparamlist[ (int)i ].GetPostParam( ref pPostMetaDataListParam.dataStorePostParams[i - begin] );
        }

        return true;
    }

    public bool GetPostMetaDataListParamIndex( ref WiiUNexPlugin.WUNP_DATASTOREDATALIST pPostMetaDataListParam, uint index, uint num )
    {
        // Takes num children starting at index. index, num and index + num must each be below the
        // child count. With 6 children, index 2 and num 3 pass (5 < 6) and copy children 2, 3 and
        // 4, whereas index 2 and num 4 fail because 6 is not below 6.
        List<WUNC_DataStore_Upload> pwparamlist = new List<WUNC_DataStore_Upload>();

        // Children component search
        for(int i = 0; i < transform.childCount; i++)
        {
            GameObject childGameObject = transform.GetChild(i).gameObject;

            WUNC_DataStore_Upload pwparam = childGameObject.GetComponent< WUNC_DataStore_Upload >();
            if(pwparam != null) pwparamlist.Add(pwparam);
        }

        if( pwparamlist.Count == 0 )
        {
            WUNC_LOG("WUNC:: ParameterList.Count == 0");
            return false;
        }

        if( index >= pwparamlist.Count )
        {
            WUNC_LOG("WUNC:: index >= ParameterList.Count");
            return false;
        }

        if( num >= pwparamlist.Count )
        {
            WUNC_LOG("WUNC:: num >= ParameterList.Count");
            return false;
        }

        if( index + num >= pwparamlist.Count )
        {
            WUNC_LOG("WUNC:: index + num >= ParameterList.Count");
            return false;
        }


        uint metaCount;
        metaCount = num;

        // 16件以上の場合は16件に切る
        if( metaCount > WiiUNexPlugin.BATCH_PROCESSING_CAPACITY_POST_OBJECT )
        {
            // Clipping num to the batch capacity shortens the copy, which then covers index up to
            // index + capacity - 1.
            metaCount = WiiUNexPlugin.BATCH_PROCESSING_CAPACITY_POST_OBJECT;
        }

        pPostMetaDataListParam.countdataStorePostParam	= metaCount;

        pPostMetaDataListParam.dataStorePostParams = new WiiUNexPlugin.WUNP_DATASTOREPOSTPARAM[ metaCount ];

        for( uint i = index ; i < index + metaCount ; i++ )
        {
            pwparamlist[ (int)i ].GetPostParam( ref pPostMetaDataListParam.dataStorePostParams[i - index] );
        }

        return true;
    }

	/// <summary>
	/// Only dataId, updatePassword and size are cleared. Every other field of the struct keeps
	/// whatever it held before.
	/// </summary>
	public void InitUpdateParam(ref WiiUNexPlugin.WUNP_DATASTOREUPDATEPARAM pUpdateParam)
	{
		//Reset
		pUpdateParam.dataId = 0;
		pUpdateParam.updatePassword = 0;
		pUpdateParam.size = 0;
	}

	public void GetChangeMetaParam(ref WiiUNexPlugin.WUNP_DATASTORECHANGEMETAPARAM pChangeMetaParam)
	{
		// Fills a change-meta struct from the same name, type, period, permission and tag fields
		// used for posting, plus the change-meta inspector fields. dataId is set to 0, and nothing
		// else in this method writes it.
		pChangeMetaParam.dataId = 0;
		
		// Each MODIFICATION_FLAG bit is translated on its own. For example, NAME|TAGS (0x21)
		// becomes MODIFICATION_FLAG_NAME|MODIFICATION_FLAG_TAGS from WiiUNexPlugin.
		uint modificationFlag = 0;
		if((m_ChangeMetaModificationFlag & MODIFICATION_FLAG.NAME) == MODIFICATION_FLAG.NAME)
		{
			modificationFlag = modificationFlag | WiiUNexPlugin.MODIFICATION_FLAG_NAME;
		}
		if((m_ChangeMetaModificationFlag & MODIFICATION_FLAG.ACCESS_PERMISSION) == MODIFICATION_FLAG.ACCESS_PERMISSION)
		{
			modificationFlag = modificationFlag | WiiUNexPlugin.MODIFICATION_FLAG_ACCESS_PERMISSION;
		}
		if((m_ChangeMetaModificationFlag & MODIFICATION_FLAG.UPDATE_PERMISSION) == MODIFICATION_FLAG.UPDATE_PERMISSION)
		{
			modificationFlag = modificationFlag | WiiUNexPlugin.MODIFICATION_FLAG_UPDATE_PERMISSION;
		}
		if((m_ChangeMetaModificationFlag & MODIFICATION_FLAG.PERIOD) == MODIFICATION_FLAG.PERIOD)
		{
			modificationFlag = modificationFlag | WiiUNexPlugin.MODIFICATION_FLAG_PERIOD;
		}
		if((m_ChangeMetaModificationFlag & MODIFICATION_FLAG.METABINARY) == MODIFICATION_FLAG.METABINARY)
		{
			modificationFlag = modificationFlag | WiiUNexPlugin.MODIFICATION_FLAG_METABINARY;
		}
		if((m_ChangeMetaModificationFlag & MODIFICATION_FLAG.TAGS) == MODIFICATION_FLAG.TAGS)
		{
			modificationFlag = modificationFlag | WiiUNexPlugin.MODIFICATION_FLAG_TAGS;
		}
		if((m_ChangeMetaModificationFlag & MODIFICATION_FLAG.UPDATED_TIME) == MODIFICATION_FLAG.UPDATED_TIME)
		{
			modificationFlag = modificationFlag | WiiUNexPlugin.MODIFICATION_FLAG_UPDATED_TIME;
		}
		if((m_ChangeMetaModificationFlag & MODIFICATION_FLAG.DATA_TYPE) == MODIFICATION_FLAG.DATA_TYPE)
		{
			modificationFlag = modificationFlag | WiiUNexPlugin.MODIFICATION_FLAG_DATA_TYPE;
		}
		if((m_ChangeMetaModificationFlag & MODIFICATION_FLAG.STATUS) == MODIFICATION_FLAG.STATUS)
		{
			modificationFlag = modificationFlag | WiiUNexPlugin.MODIFICATION_FLAG_STATUS;
		}
		pChangeMetaParam.modificationFlag = modificationFlag;

		pChangeMetaParam.name = m_PostName;
		pChangeMetaParam.dataType = (ushort)m_PostType;
		pChangeMetaParam.period = (ushort)m_PostPeriod;

		pChangeMetaParam.accessPermission = new WiiUNexPlugin.WUNP_DATASTOREPERMISSION();
		pChangeMetaParam.accessPermission.permission = (uint)(int)m_PostAccessPermission;
		// Unlike GetPostParam, the recipient count here always equals the text list length,
		// whatever the permission value.
		pChangeMetaParam.accessPermission.recipientIdCount = (uint)m_PostAccessPermissionTextList.Count;
		if(m_PostAccessPermissionTextList.Count > 0)
		{
			pChangeMetaParam.accessPermission.recipientIds = new uint[m_PostAccessPermissionTextList.Count];
			for(int i = 0; i < m_PostAccessPermissionTextList.Count; ++i)
			{
				uint recipientId = 0;
				if(!uint.TryParse(m_PostAccessPermissionTextList[i], out recipientId))
				{
					recipientId = 0;
				}
				pChangeMetaParam.accessPermission.recipientIds[i] = recipientId;
			}
		}

		pChangeMetaParam.updatePermission = new WiiUNexPlugin.WUNP_DATASTOREPERMISSION();
		pChangeMetaParam.updatePermission.permission = (uint)(int)m_PostUpdatePermission;
		pChangeMetaParam.updatePermission.recipientIdCount = (uint)m_PostUpdatePermissionTextList.Count;
		if(m_PostUpdatePermissionTextList.Count > 0)
		{
			pChangeMetaParam.updatePermission.recipientIds = new uint[m_PostUpdatePermissionTextList.Count];
			for(int i = 0; i < m_PostUpdatePermissionTextList.Count; ++i)
			{
				uint recipientId = 0;
				if(!uint.TryParse(m_PostUpdatePermissionTextList[i], out recipientId))
				{
					recipientId = 0;
				}
				pChangeMetaParam.updatePermission.recipientIds[i] = recipientId;
			}
		}

		pChangeMetaParam.tagsCount = (uint)m_TagTextList.Count;
		if(m_TagTextList.Count > 0)
		{
			pChangeMetaParam.tags = new string[m_TagTextList.Count];
			for(int i = 0; i < m_TagTextList.Count; ++i)
			{
				// As in GetPostParam, a tag over 24 characters is cut and the cut is written back
				// into m_TagTextList.
				if(m_TagTextList[i].Length > 24 )
				{
					m_TagTextList[i] = m_TagTextList[i].Remove(24);
				}
				pChangeMetaParam.tags[i] = m_TagTextList[i];
			}
		}

		// metaCount, updatePassword and referredCount are always 0. dataStatus is sent as the raw
		// number of m_ChangeMetaDataStatus.
		pChangeMetaParam.metaCount = 0;
		pChangeMetaParam.dataStatus = (uint)m_ChangeMetaDataStatus;
		pChangeMetaParam.updatePassword = 0;
		pChangeMetaParam.referredCount = 0;
		// The compare block is first filled with neutral values: flag 0, empty name, permissions
		// 0, DEFAULT_PERIOD, no tags, type and status 0. With comparison disabled, the struct
		// therefore still has every compare field set.
		pChangeMetaParam.compareParam = new WiiUNexPlugin.WUNP_DATASTORECHANGEMETACOMPAREPARAM();
		pChangeMetaParam.compareParam.comparisonFlag = 0;
		pChangeMetaParam.compareParam.name = "";
		pChangeMetaParam.compareParam.accessPermission = new WiiUNexPlugin.WUNP_DATASTOREPERMISSION();
		pChangeMetaParam.compareParam.accessPermission.permission = 0;
		pChangeMetaParam.compareParam.accessPermission.recipientIdCount = 0;
		pChangeMetaParam.compareParam.updatePermission = new WiiUNexPlugin.WUNP_DATASTOREPERMISSION();
		pChangeMetaParam.compareParam.updatePermission.permission = 0;
		pChangeMetaParam.compareParam.updatePermission.recipientIdCount = 0;
		pChangeMetaParam.compareParam.period = WiiUNexPlugin.DEFAULT_PERIOD;
		pChangeMetaParam.compareParam.dataType = 0;
		pChangeMetaParam.compareParam.tagsCount = 0;
		pChangeMetaParam.compareParam.metaCount = 0;
		pChangeMetaParam.compareParam.dataStatus = 0;
		pChangeMetaParam.compareParam.referredCount = 0;

		if(m_ChangeMetaCompareEnable)
		{
			// COMPARISON_FLAG bits are translated one by one. Each compare field below is then
			// taken from the inspector only when its plugin bit is present, and set back to a
			// neutral value otherwise.
			uint comparisonFlag = 0;
			if((m_ChangeMetaComparisonFlag & COMPARISON_FLAG.NAME) == COMPARISON_FLAG.NAME)
			{
				comparisonFlag = comparisonFlag | WiiUNexPlugin.COMPARISON_FLAG_NAME;
			}
			if((m_ChangeMetaComparisonFlag & COMPARISON_FLAG.ACCESS_PERMISSION) == COMPARISON_FLAG.ACCESS_PERMISSION)
			{
				comparisonFlag = comparisonFlag | WiiUNexPlugin.COMPARISON_FLAG_ACCESS_PERMISSION;
			}
			if((m_ChangeMetaComparisonFlag & COMPARISON_FLAG.UPDATE_PERMISSION) == COMPARISON_FLAG.UPDATE_PERMISSION)
			{
				comparisonFlag = comparisonFlag | WiiUNexPlugin.COMPARISON_FLAG_UPDATE_PERMISSION;
			}
			if((m_ChangeMetaComparisonFlag & COMPARISON_FLAG.PERIOD) == COMPARISON_FLAG.PERIOD)
			{
				comparisonFlag = comparisonFlag | WiiUNexPlugin.COMPARISON_FLAG_PERIOD;
			}
			if((m_ChangeMetaComparisonFlag & COMPARISON_FLAG.METABINARY) == COMPARISON_FLAG.METABINARY)
			{
				comparisonFlag = comparisonFlag | WiiUNexPlugin.COMPARISON_FLAG_METABINARY;
			}
			if((m_ChangeMetaComparisonFlag & COMPARISON_FLAG.TAGS) == COMPARISON_FLAG.TAGS)
			{
				comparisonFlag = comparisonFlag | WiiUNexPlugin.COMPARISON_FLAG_TAGS;
			}
			if((m_ChangeMetaComparisonFlag & COMPARISON_FLAG.DATA_TYPE) == COMPARISON_FLAG.DATA_TYPE)
			{
				comparisonFlag = comparisonFlag | WiiUNexPlugin.COMPARISON_FLAG_DATA_TYPE;
			}
			if((m_ChangeMetaComparisonFlag & COMPARISON_FLAG.STATUS) == COMPARISON_FLAG.STATUS)
			{
				comparisonFlag = comparisonFlag | WiiUNexPlugin.COMPARISON_FLAG_STATUS;
			}
			pChangeMetaParam.compareParam.comparisonFlag = comparisonFlag;

			// The name is compared only when the NAME bit was set; otherwise it stays empty.
			if((pChangeMetaParam.compareParam.comparisonFlag & WiiUNexPlugin.COMPARISON_FLAG_NAME) == WiiUNexPlugin.COMPARISON_FLAG_NAME)
			{
				pChangeMetaParam.compareParam.name = m_ChangeMetaCompareName;
			}
			else
			{
				pChangeMetaParam.compareParam.name = "";
			}

			pChangeMetaParam.compareParam.accessPermission = new WiiUNexPlugin.WUNP_DATASTOREPERMISSION();
			if((pChangeMetaParam.compareParam.comparisonFlag & WiiUNexPlugin.COMPARISON_FLAG_ACCESS_PERMISSION) == WiiUNexPlugin.COMPARISON_FLAG_ACCESS_PERMISSION)
			{
				pChangeMetaParam.compareParam.accessPermission.permission = (uint)(int)m_ChangeMetaCompareAccessPermission;
				// As in GetPostParam, only SPECIFIED and SPECIFIED_FRIEND get a recipient count,
				// while the ID array follows the text list and unparseable entries become 0.
				if(pChangeMetaParam.compareParam.accessPermission.permission == (uint)PERMISSION.SPECIFIED || pChangeMetaParam.compareParam.accessPermission.permission == (uint)PERMISSION.SPECIFIED_FRIEND)
				{
					pChangeMetaParam.compareParam.accessPermission.recipientIdCount = (uint)m_ChangeMetaCompareAccessPermissionTextList.Count;
				}
				else
				{
					pChangeMetaParam.compareParam.accessPermission.recipientIdCount = 0;
				}

				if(m_ChangeMetaCompareAccessPermissionTextList.Count > 0)
				{
					pChangeMetaParam.compareParam.accessPermission.recipientIds = new uint[m_ChangeMetaCompareAccessPermissionTextList.Count];
					for(int i = 0; i < m_ChangeMetaCompareAccessPermissionTextList.Count; ++i)
					{
						uint recipientId = 0;
						if(!uint.TryParse(m_ChangeMetaCompareAccessPermissionTextList[i], out recipientId))
						{
							recipientId = 0;
						}
						pChangeMetaParam.compareParam.accessPermission.recipientIds[i] = recipientId;
					}
				}
			}
			else
			{
				pChangeMetaParam.compareParam.accessPermission.permission = 0;
				pChangeMetaParam.compareParam.accessPermission.recipientIdCount = 0;
			}

			pChangeMetaParam.compareParam.updatePermission = new WiiUNexPlugin.WUNP_DATASTOREPERMISSION();
			if((pChangeMetaParam.compareParam.comparisonFlag & WiiUNexPlugin.COMPARISON_FLAG_UPDATE_PERMISSION) == WiiUNexPlugin.COMPARISON_FLAG_UPDATE_PERMISSION)
			{
				pChangeMetaParam.compareParam.updatePermission.permission = (uint)(int)m_ChangeMetaCompareUpdatePermission;
				if(pChangeMetaParam.compareParam.updatePermission.permission == (uint)PERMISSION.SPECIFIED || pChangeMetaParam.compareParam.updatePermission.permission == (uint)PERMISSION.SPECIFIED_FRIEND)
				{
					pChangeMetaParam.compareParam.updatePermission.recipientIdCount = (uint)m_ChangeMetaCompareUpdatePermissionTextList.Count;
				}
				else
				{
					pChangeMetaParam.compareParam.updatePermission.recipientIdCount = 0;
				}

				if(m_ChangeMetaCompareUpdatePermissionTextList.Count > 0)
				{
					pChangeMetaParam.compareParam.updatePermission.recipientIds = new uint[m_ChangeMetaCompareUpdatePermissionTextList.Count];
					for(int i = 0; i < m_ChangeMetaCompareUpdatePermissionTextList.Count; ++i)
					{
						uint recipientId = 0;
						if(!uint.TryParse(m_ChangeMetaCompareUpdatePermissionTextList[i], out recipientId))
						{
							recipientId = 0;
						}
						pChangeMetaParam.compareParam.updatePermission.recipientIds[i] = recipientId;
					}
				}
			}
			else
			{
				pChangeMetaParam.compareParam.updatePermission.permission = 0;
				pChangeMetaParam.compareParam.updatePermission.recipientIdCount = 0;
			}

			if((pChangeMetaParam.compareParam.comparisonFlag & WiiUNexPlugin.COMPARISON_FLAG_PERIOD) == WiiUNexPlugin.COMPARISON_FLAG_PERIOD)
			{
				pChangeMetaParam.compareParam.period = (ushort)m_ChangeMetaComparePeriod;
			}
			else
			{
				pChangeMetaParam.compareParam.period = (ushort)m_ChangeMetaComparePeriod;
			}

			pChangeMetaParam.compareParam.metaCount = 0;

			// The tag count is nonzero only with the TAGS bit set, but the tag array below is
			// built whenever the compare tag list has entries.
			if((pChangeMetaParam.compareParam.comparisonFlag & WiiUNexPlugin.COMPARISON_FLAG_TAGS) == WiiUNexPlugin.COMPARISON_FLAG_TAGS)
			{
				pChangeMetaParam.compareParam.tagsCount = (uint)m_ChangeMetaCompareTagTextList.Count;
			}
			else
			{
				pChangeMetaParam.compareParam.tagsCount = 0;
			}

			if(m_ChangeMetaCompareTagTextList.Count > 0)
			{
				pChangeMetaParam.compareParam.tags = new string[m_ChangeMetaCompareTagTextList.Count];
				for(int i = 0; i < m_ChangeMetaCompareTagTextList.Count; ++i)
				{
					// The 24-character cut is written back into m_ChangeMetaCompareTagTextList.
					if(m_ChangeMetaCompareTagTextList[i].Length > 24 )
					{
						m_ChangeMetaCompareTagTextList[i] = m_ChangeMetaCompareTagTextList[i].Remove(24);
					}
					pChangeMetaParam.compareParam.tags[i] = m_ChangeMetaCompareTagTextList[i];
				}
			}

			// Casting to ushort keeps the low 16 bits of m_ChangeMetaCompareDataType; without the
			// DATA_TYPE bit, 0 is sent.
			if((pChangeMetaParam.compareParam.comparisonFlag & WiiUNexPlugin.COMPARISON_FLAG_DATA_TYPE) == WiiUNexPlugin.COMPARISON_FLAG_DATA_TYPE)
			{
				pChangeMetaParam.compareParam.dataType = (ushort)m_ChangeMetaCompareDataType;
			}
			else
			{
				pChangeMetaParam.compareParam.dataType = 0;
			}

			// The status is compared only with the STATUS bit set; otherwise dataStatus stays 0.
			if((pChangeMetaParam.compareParam.comparisonFlag & WiiUNexPlugin.COMPARISON_FLAG_STATUS) == WiiUNexPlugin.COMPARISON_FLAG_STATUS)
			{
				pChangeMetaParam.compareParam.dataStatus = (uint)m_ChangeMetaCompareDataStatus;
			}
			else
			{
				pChangeMetaParam.compareParam.dataStatus = 0;
			}
		}
	}

    public bool GetChangeMetaDataListParam(ref WiiUNexPlugin.WUNP_DATASTORECHANGEMETADATALIST pChangeMetaListParam)
    {
        // Same child collection as GetPostMetaDataListParam, but building change-meta parameters
        // through GetChangeMetaParam and keeping at most the first 100 children.
        List<WUNC_DataStore_Upload> pwparamlist = new List<WUNC_DataStore_Upload>();

        // Children component search
        for(int i = 0; i < transform.childCount; i++)
        {
            GameObject childGameObject = transform.GetChild(i).gameObject;

            WUNC_DataStore_Upload pwparam = childGameObject.GetComponent< WUNC_DataStore_Upload >();
            if(pwparam != null) pwparamlist.Add(pwparam);
        }

        if( pwparamlist.Count == 0 )
        {
            WUNC_LOG("WUNC:: ParameterList.Count == 0");
            return false;
        }

        // 100件以上の場合は100件に切る
        if( pwparamlist.Count > 100 )
        {
			// For example, 130 children yield 100 parameters from children 0 to 99.
			pwparamlist.RemoveRange (100, pwparamlist.Count - 100);
        }

        uint metaCount;
        metaCount = (uint)pwparamlist.Count;

        pChangeMetaListParam.countDataStoreChangeMetaParams	= metaCount;

        pChangeMetaListParam.pDataStoreChangeMetaParams = new WiiUNexPlugin.WUNP_DATASTORECHANGEMETAPARAM[ metaCount ];

        for( uint i = 0 ; i < metaCount ; i++ )
        {
            pwparamlist[ (int)i ].GetChangeMetaParam( ref pChangeMetaListParam.pDataStoreChangeMetaParams[ i ] );
        }

        return true;
    }

    public bool GetChangeMetaDataListParamDo( ref WiiUNexPlugin.WUNP_DATASTORECHANGEMETADATALIST pChangeMetaListParam, int index, uint num )
    {
        // Change-meta counterpart of GetPostMetaDataListParamDo. num is limited by
        // BATCH_PROCESSING_CAPACITY, and index must be below the child count.
        List<WUNC_DataStore_Upload> dlParameterList = new List<WUNC_DataStore_Upload>();

        // Children component search
        for(int i = 0; i < transform.childCount; i++)
        {
            GameObject childGameObject = transform.GetChild(i).gameObject;

            WUNC_DataStore_Upload pwparam = childGameObject.GetComponent<WUNC_DataStore_Upload>();
            if(pwparam != null) dlParameterList.Add(pwparam);
        }

        if( index >= dlParameterList.Count )
        {
            WUNC_LOG("WUNC:: index >= dlParameterList.Count");
            return false;
        }

        if( num > WiiUNexPlugin.BATCH_PROCESSING_CAPACITY )
        {
            WUNC_LOG("WUNC:: num > WiiUNexPlugin.BATCH_PROCESSING_CAPACITY");
            return false;
        }

        if( dlParameterList.Count == 0 )
        {
            WUNC_LOG("WUNC:: ParameterList.Count == 0");
            return false;
        }

        pChangeMetaListParam.countDataStoreChangeMetaParams	= num;

        pChangeMetaListParam.pDataStoreChangeMetaParams = new WiiUNexPlugin.WUNP_DATASTORECHANGEMETAPARAM[ num ];

        for( uint i = 0 ; i < num ; i++ )
        {
            // Every slot is filled from the child at index, so index 1 with num 4 gives four sets
            // of child 1's change-meta parameters.
            dlParameterList[ index ].GetChangeMetaParam( ref pChangeMetaListParam.pDataStoreChangeMetaParams[i] );
        }

        return true;
    }

    public bool GetChangeMetaDataListParamRange( ref WiiUNexPlugin.WUNP_DATASTORECHANGEMETADATALIST pChangeMetaListParam, uint begin, uint end )
    {
        // Change-meta counterpart of GetPostMetaDataListParamRange, with the same rules: begin <
        // end, and both below the child count. Children begin to end - 1 are taken, clipped to
        // BATCH_PROCESSING_CAPACITY.
        List<WUNC_DataStore_Upload> pwparamlist = new List<WUNC_DataStore_Upload>();

        // Children component search
        for(int i = 0; i < transform.childCount; i++)
        {
            GameObject childGameObject = transform.GetChild(i).gameObject;

            WUNC_DataStore_Upload pwparam = childGameObject.GetComponent< WUNC_DataStore_Upload >();
            if(pwparam != null) pwparamlist.Add(pwparam);
        }

        if( pwparamlist.Count == 0 )
        {
            WUNC_LOG("WUNC:: ParameterList.Count == 0");
            return false;
        }
        
        if( begin >= end )
        {
            WUNC_LOG("WUNC:: begin >= end");
            return false;
        }
        
        if( begin >= pwparamlist.Count )
        {
            WUNC_LOG("WUNC:: begin >= ParameterList.Count");
            return false;
        }
        
        if( end >= pwparamlist.Count )
        {
            WUNC_LOG("WUNC:: end >= ParameterList.Count");
            return false;
        }

         uint metaCount;
        metaCount = end - begin;

        // 100件以上の場合は100件に切る
        if( metaCount > WiiUNexPlugin.BATCH_PROCESSING_CAPACITY )
        {
            metaCount = WiiUNexPlugin.BATCH_PROCESSING_CAPACITY;
            // Moving end keeps the loop bound consistent with the clipped array size.
            end = begin + WiiUNexPlugin.BATCH_PROCESSING_CAPACITY;
        }

        pChangeMetaListParam.countDataStoreChangeMetaParams	= metaCount;

        pChangeMetaListParam.pDataStoreChangeMetaParams = new WiiUNexPlugin.WUNP_DATASTORECHANGEMETAPARAM[ metaCount ];

        for( uint i = begin ; i < end ; i++ )
        {
            pwparamlist[ (int)i ].GetChangeMetaParam( ref pChangeMetaListParam.pDataStoreChangeMetaParams[i - begin] );
        }

        return true;
    }

    public bool GetChangeMetaDataListParamIndex( ref WiiUNexPlugin.WUNP_DATASTORECHANGEMETADATALIST pChangeMetaListParam, uint index, uint num )
    {
        // Change-meta counterpart of GetPostMetaDataListParamIndex. index, num and index + num
        // must all be below the child count, and the copy is clipped to BATCH_PROCESSING_CAPACITY.
        List<WUNC_DataStore_Upload> pwparamlist = new List<WUNC_DataStore_Upload>();

        // Children component search
        for(int i = 0; i < transform.childCount; i++)
        {
            GameObject childGameObject = transform.GetChild(i).gameObject;

            WUNC_DataStore_Upload pwparam = childGameObject.GetComponent< WUNC_DataStore_Upload >();
            if(pwparam != null) pwparamlist.Add(pwparam);
        }

        if( pwparamlist.Count == 0 )
        {
            WUNC_LOG("WUNC:: ParameterList.Count == 0");
            return false;
        }

        if( index >= pwparamlist.Count )
        {
            WUNC_LOG("WUNC:: index >= ParameterList.Count");
            return false;
        }

        if( num >= pwparamlist.Count )
        {
            WUNC_LOG("WUNC:: num >= ParameterList.Count");
            return false;
        }

        if( index + num >= pwparamlist.Count )
        {
            WUNC_LOG("WUNC:: index + num >= ParameterList.Count");
            return false;
        }


        uint metaCount;
        metaCount = num;
        
        // 100件以上の場合は100件に切る
        if( metaCount > WiiUNexPlugin.BATCH_PROCESSING_CAPACITY )
        {
            metaCount = WiiUNexPlugin.BATCH_PROCESSING_CAPACITY;
        }

        pChangeMetaListParam.countDataStoreChangeMetaParams	= metaCount;

        pChangeMetaListParam.pDataStoreChangeMetaParams = new WiiUNexPlugin.WUNP_DATASTORECHANGEMETAPARAM[ metaCount ];

        for( uint i = index ; i < index + metaCount ; i++ )
        {
            pwparamlist[ (int)i ].GetChangeMetaParam( ref pChangeMetaListParam.pDataStoreChangeMetaParams[i - index] );
        }

        return true;
    }

	//container
	private WiiUNexPlugin.WUNP_DATASTORERESULTS m_Results = new WiiUNexPlugin.WUNP_DATASTORERESULTS();
    /// <summary>
    /// The inspector fields below are read by GetPostParam and GetChangeMetaParam when those
    /// methods are called; nothing is cached in between.
    /// </summary>
    public string m_PostName = "";
    public bool m_PostPeriodDefault = true;
	/// <summary>
	/// Sent as a ushort, so only the low 16 bits count.
	/// </summary>
	public int m_PostPeriod = WiiUNexPlugin.DEFAULT_PERIOD;
    public PERMISSION m_PostAccessPermission = PERMISSION.PRIVATE;
    /// <summary>
    /// Recipient IDs are typed as text and parsed to uint when a parameter struct is built; entries
    /// that fail to parse are sent as 0.
    /// </summary>
    [SerializeField] public List<string> m_PostAccessPermissionTextList = new List<string>();
    public PERMISSION m_PostUpdatePermission = PERMISSION.PRIVATE;
    [SerializeField] public List<string> m_PostUpdatePermissionTextList = new List<string>();
	public bool m_DataListObject = false;
	public int m_DataListObjectCount = 0;
	public int m_PostType = 0;
	public DATA_FLAG m_PostDataFlag;
	/// <summary>
	/// The capacity of 16 only presizes the list. More tags can be added, and GetPostParam sends
	/// all of them.
	/// </summary>
	[SerializeField] public List<string> m_TagTextList = new List<string>(16);
	[SerializeField] public bool m_RateFold = false;
	/// <summary>
	/// The number of rating slots sent. The parallel rating lists below must hold at least this
	/// many items.
	/// </summary>
	[SerializeField] public int m_RateCount;
	[SerializeField] public List<bool> m_RateSlotFold = new List<bool>(16);
	/// <summary>
	/// Parallel lists indexed by rating slot. Entry i of each list describes slot i.
	/// </summary>
	[SerializeField] public List<int> m_RateKey = new List<int>(16);
	[SerializeField] public List<string> m_RateInitialValue = new List<string>(16);
	[SerializeField] public List<int> m_RateMin = new List<int>(16);
	[SerializeField] public List<int> m_RateMax = new List<int>(16);
	[SerializeField] public List<RATING_FLAG> m_RateFlagList = new List<RATING_FLAG>(16);
    /// <summary>
    /// With m_PersistEnable false, the slot number is replaced by INVALID_PERSISTENCE_SLOT_ID when
    /// a post is built.
    /// </summary>
    public bool m_PersistEnable = false;
    public int m_PersistSlotId = 0;
    public bool m_PersistDeletelastobj = false;

	public bool m_ChangeMetaFold = false;
	/// <summary>
	/// Selects which metadata fields a change applies to. It is translated into the plugin
	/// constants in GetChangeMetaParam.
	/// </summary>
	[SerializeField] public MODIFICATION_FLAG m_ChangeMetaModificationFlag;
	[SerializeField] public DATA_STATUS m_ChangeMetaDataStatus = DATA_STATUS.NONE;

	/// <summary>
	/// Enables the compare block of a change request. Without it, every compare field keeps its
	/// neutral value.
	/// </summary>
	public bool m_ChangeMetaCompareEnable = false;
	[SerializeField] public COMPARISON_FLAG m_ChangeMetaComparisonFlag;
	public string m_ChangeMetaCompareName;
    /// <summary>
    /// Compare period, sent as a ushort when comparison is enabled.
    /// </summary>
    public int m_ChangeMetaComparePeriod = WiiUNexPlugin.DEFAULT_PERIOD;
	public PERMISSION m_ChangeMetaCompareAccessPermission = PERMISSION.PRIVATE;
    [SerializeField] public List<string> m_ChangeMetaCompareAccessPermissionTextList = new List<string>();
	public PERMISSION m_ChangeMetaCompareUpdatePermission = PERMISSION.PRIVATE;
    [SerializeField] public List<string> m_ChangeMetaCompareUpdatePermissionTextList = new List<string>();
	public int m_ChangeMetaCompareDataType = 0;
	[SerializeField] public List<string> m_ChangeMetaCompareTagTextList = new List<string>(16);
	[SerializeField] public DATA_STATUS m_ChangeMetaCompareDataStatus = DATA_STATUS.NONE;

	//----- Async arguments -----//
	private List<POSTDATA_ARG> m_PostAsyncArgList = new List<POSTDATA_ARG>();
	/// <summary>
	/// Pending lists, one per operation; PostMeta and PostData share m_PostAsyncArgList. An entry
	/// stays in its list while a setup step or the DataStore request is in flight, and is removed
	/// once its callback has been invoked.
	/// </summary>
	private List<COMPDATA_ARG> m_CompAsyncArgList = new List<COMPDATA_ARG>();
	private List<UPDATEDATA_ARG> m_UpdateAsyncArgList = new List<UPDATEDATA_ARG>();
    private List<POSTMETA_BYLIST_ARG> m_PostMetaByListAsyncArgList = new List<POSTMETA_BYLIST_ARG>();
	private List<CHANGEMETA_ARG> m_ChangeMetaAsyncArgList = new List<CHANGEMETA_ARG>();
	private List<CHANGEMETA_BYLIST_ARG> m_ChangeMetabyListAsyncArgList = new List<CHANGEMETA_BYLIST_ARG>();
	private List<PERPETUATE_ARG> m_PerpetuateAsyncArgList = new List<PERPETUATE_ARG>();
	private List<UNPERPETUATE_ARG> m_UnperpetuateAsyncArgList = new List<UNPERPETUATE_ARG>();


	//---- Async Struct ------//

    // Post data
    public struct POSTDATA_ARG
    {
		/// <summary>
		/// Overwritten by InitializeNexs or by the plugin call before the argument is parked, so
		/// callers need not set it.
		/// </summary>
		public uint asyncId;
		public WiiUNexPlugin.WUNP_DATASTOREPOSTPARAM param;
        /// <summary>
        /// Only PostDataAsync sends this payload; PostMetaAsync ignores it.
        /// </summary>
        public byte[] dataArray;
        public PostDataCB callback;
    }

    // Post meta by list
    public struct POSTMETA_BYLIST_ARG
    {
        public uint asyncId;
        public WiiUNexPlugin.WUNP_DATASTOREDATALIST param;
        public PostMetaByListCB callback;
    }

	// Compdata
	public struct COMPDATA_ARG
	{
		public uint asyncId;
		/// <summary>
		/// Passed unchanged to DataStore_CompleteSuspendedPostObjectAsync.
		/// </summary>
		public ulong[] dataIdList;
		public CompDataCB callback;
	}

    // Update
	public struct UPDATEDATA_ARG
    {
		public uint asyncId;
		/// <summary>
		/// Usually prepared by InitUpdateParam and then filled by the caller before
		/// UpdateDataAsync.
		/// </summary>
		public WiiUNexPlugin.WUNP_DATASTOREUPDATEPARAM param;
        public byte[] dataArray;
        public UpdateDataCB callback;
    }

	// ChangeMeta
	public struct CHANGEMETA_ARG
	{
		public uint asyncId;
		public WiiUNexPlugin.WUNP_DATASTORECHANGEMETAPARAM param;
		public ChangeMetaCB callback;
	}

	// ChangeMeta by list
	public struct CHANGEMETA_BYLIST_ARG
	{
		public uint asyncId;
		public WiiUNexPlugin.WUNP_DATASTORECHANGEMETADATALIST param;
		public ChangeMetaByListCB callback;
	}

	// Perpetuate
	public struct PERPETUATE_ARG
	{
		public uint asyncId;
		/// <summary>
		/// The object to bind to slotId; it is not used by the unperpetuate form.
		/// </summary>
		public ulong dataId;
		public ushort slotId;
		public bool deleteFlag;
		public PerpetuateCB callback;
	}
	
	// Unperpetuate
	public struct UNPERPETUATE_ARG
	{
		public uint asyncId;
		public ushort slotId;
		public bool deleteFlag;
		public UnperpetuateCB callback;
	}
	
	//---- Delegate ------//
	public delegate void PostDataCB(bool ret, ulong dataId, uint netErrCode, int returnCode);
    /// <summary>
    /// In every callback, ret is the success flag, and netErrCode and returnCode are the codes of
    /// the step that finished or failed. Post callbacks also receive the new data ID (0 on
    /// failure), and batch callbacks receive the shared m_Results.
    /// </summary>
    public delegate void PostMetaByListCB(bool ret, WiiUNexPlugin.WUNP_DATASTORERESULTS results, uint netErrCode, int returnCode);
	public delegate void CompDataCB(bool ret, uint netErrCode, int returnCode);
	public delegate void UpdateDataCB(bool ret, uint netErrCode, int returnCode);
	public delegate void ChangeMetaCB(bool ret, uint netErrCode, int returnCode);
	public delegate void ChangeMetaByListCB(bool ret, WiiUNexPlugin.WUNP_DATASTORERESULTS results, uint netErrCode, int returnCode);
	public delegate void PerpetuateCB(bool ret, uint netErrCode, int returnCode);
	public delegate void UnperpetuateCB(bool ret, uint netErrCode, int returnCode);


	//---- Ex funtion -------//
	private void ResetResults(ref WiiUNexPlugin.WUNP_DATASTORERESULTS pResults)
	{
		// Only countResult is zeroed; any entry data already in the buffer is left as it is.
		pResults.countResult = 0;
	}

    // Guideline Check
    private bool GuidelineSafeDataStoreUpload(int type)
    {
        // Records one access of the given type and reports whether that type has gone over its
        // per-minute budget: more than 5 for Search, more than 10 for every other type.
        bool res = false;

        // リストに挿入
        GUIDELINE_ACCESS_FREQUENCY guideline;
        // The newest entry goes to the front, so s_SafeGuidelineDataStoreList stays ordered newest
        // first. realtimeSinceStartup is not affected by Time.timeScale, so the window measures
        // real seconds.
        guideline.type = type;
        guideline.time = Time.realtimeSinceStartup;
        s_SafeGuidelineDataStoreList.Insert(0, guideline);

        // 単位時間外を調べる
        int index;
        // Finds the first entry more than 60 seconds older than the one just inserted, then drops
        // it and everything after it, since every later entry is older still. Example with times
        // 100, 90, 45, 30: at index 2, 100 - 45 = 55 keeps it; at index 3, 100 - 30 = 70 removes
        // entry 3 onward.
        for (index = 0; index < s_SafeGuidelineDataStoreList.Count; index++)
        {
            if (s_SafeGuidelineDataStoreList[0].time - s_SafeGuidelineDataStoreList[index].time > 60f)
            {
                s_SafeGuidelineDataStoreList.RemoveRange(index, s_SafeGuidelineDataStoreList.Count - index);
                break;
            }
        }

        // 単位時間内の同一処理回数を数える
        int count = 0;
        // The count includes the entry just added. The 11th PostMeta within a minute gives 11 and
        // triggers the warning, and for Search the 6th call already does.
        for (int i = 0; i < s_SafeGuidelineDataStoreList.Count; i++)
        {
            if (s_SafeGuidelineDataStoreList[i].type == type)
            {
                count++;
            }
        }
        if (type == (int)AccessToDataStore.Search)
        {
            if (count > 5)
            {
                res = true;
                WUNC_LOG(string.Format("Object search frequency exceeds 5 times in a one-minute span."));
            }
        }
        else
        {
            if (count > 10)
            {
                res = true;
                // Only the log text depends on the type. The return value is true for any type
                // over its limit, including types with no message in this switch.
                switch (type)
                {
                    case (int)AccessToDataStore.RatingGet:
                        WUNC_LOG(string.Format("Rating retrieval frequency exceeds 10 times in a one-minute span."));
                        break;
                    case (int)AccessToDataStore.RatingInit:
                        WUNC_LOG(string.Format("Rating initialization frequency exceeds 10 times in a one-minute span."));
                        break;
                    case (int)AccessToDataStore.Delete:
                        WUNC_LOG(string.Format("Data deletion frequency exceeds 10 times in a one-minute span."));
                        break;
                    case (int)AccessToDataStore.MetaGet:
                        WUNC_LOG(string.Format("Metadata retrieval frequency exceeds 10 times in a one-minute span."));
                        break;
                    case (int)AccessToDataStore.ChangeMeta:
                        WUNC_LOG(string.Format("Metadata modification frequency exceeds 10 times in a one-minute span."));
                        break;
                    case (int)AccessToDataStore.Get:
                        WUNC_LOG(string.Format("Data retrieval frequency exceeds 10 times in a one-minute span."));
                        break;
                    case (int)AccessToDataStore.PostMeta:
                        WUNC_LOG(string.Format("Data posting frequency exceeds 10 times in a one-minute span."));
                        break;
                    case (int)AccessToDataStore.Update:
                        WUNC_LOG(string.Format("Data update frequency exceeds 10 times in a one-minute span."));
                        break;
                    case (int)AccessToDataStore.Rate:
                        WUNC_LOG(string.Format("Rating frequency exceeds 10 times in a one-minute span."));
                        break;
                    case (int)AccessToDataStore.UpdateObjectInfo:
                        WUNC_LOG(string.Format("Expiration update frequency exceeds 10 times in a one-minute span."));
                        break;
                    case (int)AccessToDataStore.PerpetuatePersistence:
                        WUNC_LOG(string.Format("Data perpetuation frequency exceeds 10 times in a one-minute span."));
                        break;
                    case (int)AccessToDataStore.UnperpetuatePersistence:
                        WUNC_LOG(string.Format("Data unperpetuation frequency exceeds 10 times in a one-minute span."));
                        break;
                    case (int)AccessToDataStore.GetPersistenceInfo:
                        WUNC_LOG(string.Format("Persistence information retrieval frequency exceeds 10 times in a one-minute span."));
                        break;
                }
            }
        }
        return res;
    }

}
