/*
 * Runs each network component through its asynchronous calls: a test builds an argument, sets its
 * callback, makes the call, and the Await helper runs frames until that callback reports. The
 * tests cover the core's start-up and teardown, ranking uploads and reads, data store posts and
 * reads, and a peer-to-peer session. Static engine state is reset before and after every test. The
 * WUNA_Pia receive and session callbacks are static, so Dispose clears them as well. Within a
 * test, later steps reuse ids, slots and sessions made by earlier ones, so the order of the steps
 * matters.
 */
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

// The network plugin's jobs, each through its real component, configured by the NexInitializer
// asset and the network library's stand-in, pumped by the frame loop.
public class NetworkTests : IDisposable
{
	/// <summary>
	/// xUnit makes a new instance for each test, so this reset runs before every test and no test
	/// sees objects or stored data left by another.
	/// </summary>
	public NetworkTests()
	{
		// The frame loop also pumps the network calls, so resetting it also drops any request or
		// callback still pending.
		EngineLoop.Reset();
	}

	/// <summary>
	/// Runs after every test, whether it passed or failed.
	/// </summary>
	public void Dispose()
	{
		// These three callbacks are static, and the peer-to-peer test points them at lambdas that
		// capture its locals; left set, frames in a later test could call into those lambdas.
		WUNA_Pia.ReceiveCallback = null;
		WUNA_Pia.ReceiveCloneCallback = null;
		WUNA_Pia.SessionUpdateCallback = null;
		// Resetting again leaves no component from this test alive to answer a request in the next
		// one.
		EngineLoop.Reset();
	}

	// Starts a request and runs frames until its callback has come.
	private static T Await<T>(Action<Action<T>> start)
	{
		// The callback may fire inside start itself or during a later frame; this flag, captured
		// by the lambda, tells the loop which has happened.
		bool done = false;
		T value = default(T);
		// The value is kept from whichever callback comes first; a second call would overwrite it,
		// but the loop stops at the first.
		start(v =>
		{
			value = v;
			done = true;
		});
		// If the callback came during start, no frame runs. Otherwise up to 600 frames bound the
		// wait, so a callback that never arrives fails the test instead of hanging it.
		for (int i = 0; i < 600 && !done; i++)
		{
			EngineLoop.Frame();
		}
		// Without this check a missed callback would return default(T), such as false or 0, and a
		// test that expects failure could pass for the wrong reason.
		Assert.True(done, "the callback never came");
		return value;
	}

	/// <summary>
	/// Awaits a full teardown and returns the per-step results list the callback gives; the test
	/// that checks start-up and teardown asserts that every entry is true.
	/// </summary>
	private static bool[] TearDown(WUNC_Core core)
	{
		WUNC_Core.NEXALL_UNINIT_ARG arg = new WUNC_Core.NEXALL_UNINIT_ARG();
		// FINALIZE_DEPTH.ALL asks for every stage to be undone, unlike the NGSLOGOUT depth used
		// once in the core test.
		arg.depth = WUNC_Core.FINALIZE_DEPTH.ALL;
		return Await<bool[]>(cb =>
		{
			// The callback is set inside the start lambda, just before the call, so it is in place
			// before UninitNexAssetAll can report.
			arg.callback = (ret, list, net, rc) => cb(list);
			core.UninitNexAssetAll(arg);
		});
	}

	/// <summary>
	/// Builds a post with the default period and the given tags. tagsCount must match the array, so
	/// it is taken from tags.Length; for Post("ghost", "dungeon", "floor3") it is 2.
	/// </summary>
	private static WiiUNexPlugin.WUNP_DATASTOREPOSTPARAM Post(string name, params string[] tags)
	{
		WiiUNexPlugin.WUNP_DATASTOREPOSTPARAM param = new WiiUNexPlugin.WUNP_DATASTOREPOSTPARAM();
		param.name = name;
		param.period = WiiUNexPlugin.DEFAULT_PERIOD;
		param.tags = tags;
		param.tagsCount = (uint)tags.Length;
		// Unless a caller changes it, the persistence slot stays at INVALID_PERSISTENCE_SLOT_ID;
		// the download test overrides it with slot 5 for the object it later finds through that
		// slot.
		param.persistence.slotId = WiiUNexPlugin.INVALID_PERSISTENCE_SLOT_ID;
		return param;
	}

	/// <summary>
	/// Posts only the metadata, with no body. A failed post is mapped to id 0, which the callers
	/// then assert against.
	/// </summary>
	private static ulong PostMeta(WUNC_DataStore_Upload upload, WiiUNexPlugin.WUNP_DATASTOREPOSTPARAM param)
	{
		WUNC_DataStore_Upload.POSTDATA_ARG arg = new WUNC_DataStore_Upload.POSTDATA_ARG();
		arg.param = param;
		return Await<ulong>(cb =>
		{
			// Folding failure into 0 lets one ulong carry both the outcome and the id.
			arg.callback = (ret, id, net, rc) => cb(ret ? id : 0);
			upload.PostMetaAsync(arg);
		});
	}

	/// <summary>
	/// Posts metadata together with a UTF-8 body and returns the new id, or 0 on failure.
	/// </summary>
	private static ulong PostData(WUNC_DataStore_Upload upload, WiiUNexPlugin.WUNP_DATASTOREPOSTPARAM param, string body)
	{
		WUNC_DataStore_Upload.POSTDATA_ARG arg = new WUNC_DataStore_Upload.POSTDATA_ARG();
		arg.dataArray = Encoding.UTF8.GetBytes(body);
		arg.param = param;
		// The size is the encoded byte count, not the character count, and it is set after param
		// is copied in so that the copy cannot overwrite it. For "level 1" that is 7.
		arg.param.size = (uint)arg.dataArray.Length;
		return Await<ulong>(cb =>
		{
			arg.callback = (ret, id, net, rc) => cb(ret ? id : 0);
			upload.PostDataAsync(arg);
		});
	}

	// Whether the object could be read, its body as text, and the return code.
	private static (bool, string, int) GetData(WUNC_DataStore_Download download, ulong dataId)
	{
		WUNC_DataStore_Download.GETDATA_ARG arg = new WUNC_DataStore_Download.GETDATA_ARG();
		// dataId is written after InitGetParam, so any defaults that call fills in cannot replace
		// it.
		download.InitGetParam(ref arg.param);
		arg.param.dataId = dataId;
		return Await<(bool, string, int)>(cb =>
		{
			// A null buffer stays a null body rather than causing a decoding error. The tests that
			// expect a read to fail look only at the flag and the return code.
			arg.callback = (ret, buf, size, net, rc) => cb((ret, buf == null ? null : Encoding.UTF8.GetString(buf), rc));
			download.GetDataAsync(arg);
		});
	}

	/// <summary>
	/// Returns the metadata whether or not the call succeeded. Callers read the name and the period
	/// from it.
	/// </summary>
	private static WiiUNexPlugin.WUNP_DATASTOREMETAINFO GetMeta(WUNC_DataStore_Download download, ulong dataId)
	{
		WUNC_DataStore_Download.GETMETA_ARG arg = new WUNC_DataStore_Download.GETMETA_ARG();
		arg.param.dataId = dataId;
		arg.param.persistenceTarget.persistenceSlotId = WiiUNexPlugin.INVALID_PERSISTENCE_SLOT_ID;
		// RESULT_FLAG_TAGS is the result option set for this metadata read.
		arg.param.resultOption = WiiUNexPlugin.RESULT_FLAG_TAGS;
		return Await<WiiUNexPlugin.WUNP_DATASTOREMETAINFO>(cb =>
		{
			arg.callback = (ret, meta, net, rc) => cb(meta);
			download.GetMetaAsync(arg);
		});
	}

	[Fact]
	public void CoreBringsUpLogsInAndTearsDown()
	{
		// AddComponent creates the core within the freshly reset frame loop.
		WUNC_Core core = new GameObject("Nex").AddComponent<WUNC_Core>();
		// A teardown that stops after the logout leaves the next one free to run.
		Await<bool[]>(cb => core.UninitNexAssetAll(new WUNC_Core.NEXALL_UNINIT_ARG { depth = WUNC_Core.FINALIZE_DEPTH.NGSLOGOUT, callback = (ret, list, net, rc) => cb(list) }));
		// After the partial teardown, this full one must still run without error; its results are
		// not checked here.
		TearDown(core);

		WUNC_Core.NEXINIT_ARG nex = new WUNC_Core.NEXINIT_ARG();
		// Each stage is awaited before the next one starts, in this order: the base layer, then
		// common, inet, transport, session, sync and clone. The arg goes by ref, and its callback
		// is assigned inside the lambda just before the call.
		Assert.True(Await<bool>(cb => { nex.callback = (r, n, net, rc, id) => cb(r); core.NexInitAsync(ref nex); }));
		WUNC_Core.PIACOMMON_INIT_ARG common = new WUNC_Core.PIACOMMON_INIT_ARG();
		Assert.True(Await<bool>(cb => { common.callback = (r, n, net, rc, id) => cb(r); core.InitPiaCommonAsync(ref common); }));
		WUNC_Core.PIAINET_INIT_ARG inet = new WUNC_Core.PIAINET_INIT_ARG();
		Assert.True(Await<bool>(cb => { inet.callback = (r, n, net, rc, id) => cb(r); core.InitPiaInetAsync(ref inet); }));
		WUNC_Core.PIATRANSPORT_INIT_ARG transport = new WUNC_Core.PIATRANSPORT_INIT_ARG();
		Assert.True(Await<bool>(cb => { transport.callback = (r, n, net, rc, id) => cb(r); core.InitPiaTransportAsync(ref transport); }));
		WUNC_Core.PIASESSION_INIT_ARG session = new WUNC_Core.PIASESSION_INIT_ARG();
		Assert.True(Await<bool>(cb => { session.callback = (r, n, net, rc, id) => cb(r); core.InitPiaSessionAsync(ref session); }));
		WUNC_Core.PIASYNC_INIT_ARG sync = new WUNC_Core.PIASYNC_INIT_ARG();
		Assert.True(Await<bool>(cb => { sync.callback = (r, n, net, rc, id) => cb(r); core.InitPiaSyncAsync(ref sync); }));
		WUNC_Core.PIACLONE_INIT_ARG clone = new WUNC_Core.PIACLONE_INIT_ARG();
		Assert.True(Await<bool>(cb => { clone.callback = (r, n, net, rc, id) => cb(r); core.InitPiaCloneAsync(ref clone); }));

		// A login that fails maps to pid 0, so the NotEqual check catches it. The static GetPid
		// must then report the same pid the callback gave.
		uint pid = Await<uint>(cb => core.LoginAsync(new WUNC_Core.LOGIN_ARG { callback = (r, n, p, net, rc, id) => cb(r ? p : 0) }));
		Assert.NotEqual(0u, pid);
		Assert.Equal(pid, WUNC_Core.GetPid());
		// The unique id is fetched after the login. The next test shows the same call is refused
		// when no login has happened.
		ulong uid = Await<ulong>(cb => core.GetUniqueIDAsync(new WUNC_Core.GETUID_ARG { callback = (r, n, u, net, rc, id) => cb(r ? u : 0) }));
		Assert.NotEqual(0ul, uid);
		Assert.Equal(uid, WUNC_Core.GetUid());

		// Every step of the full teardown must report true, and afterwards the plugin must no
		// longer report itself initialized.
		Assert.All(TearDown(core), Assert.True);
		Assert.False(WiiUNexPlugin.IsInitializedNex());
	}

	[Fact]
	public void CoreRefusesTheUniqueIdWithoutALogin()
	{
		WUNC_Core core = new GameObject("Nex").AddComponent<WUNC_Core>();
		// The teardown leaves no login in place, so the unique id request below runs without one.
		TearDown(core);
		// Only the success flag matters here; a false result is what this test expects.
		Assert.False(Await<bool>(cb => core.GetUniqueIDAsync(new WUNC_Core.GETUID_ARG { callback = (r, n, u, net, rc, id) => cb(r) })));
	}

	[Fact]
	public void RankingKeepsTheBestScoresInOrder()
	{
		WUNA_Ranking ranking = new GameObject("Ranking").AddComponent<WUNA_Ranking>();
		// Uploads and reads use the same category, "1", so the reads see what was uploaded.
		ranking.m_UpCategory = "1";
		ranking.m_GetCategory = "1";
		Func<uint, ulong, bool> upload = (score, uid) =>
		{
			WUNA_Ranking.UPLOADRANK_ARG arg = new WUNA_Ranking.UPLOADRANK_ARG();
			ranking.GetScoreParam(ref arg.param);
			arg.param.score = score;
			arg.uniqueId = uid;
			// A uid of 0 means the score is filed under the current login's unique id instead of
			// an explicit one.
			arg.uniqueIdUseCurrentLogin = uid == 0;
			return Await<bool>(cb => { arg.callback = (r, net, rc) => cb(r); ranking.UploadAsync(arg); });
		};
		Func<WiiUNexPlugin.WUNP_RANKINGRESULT> getRank = () =>
		{
			WUNA_Ranking.GETRANK_ARG arg = new WUNA_Ranking.GETRANK_ARG();
			ranking.GetOrderParam(ref arg.param);
			arg.uniqueIdUseCurrentLogin = true;
			arg.principalIdUseCurrentLogin = true;
			return Await<WiiUNexPlugin.WUNP_RANKINGRESULT>(cb => { arg.callback = (r, result, net, rc) => cb(result); ranking.GetRankAsync(arg); });
		};

		// The current login posts 300 and then 200, and id 77 posts 500. One entry per id
		// survives, and for the current login it is 300, not the later 200, so the total is 2.
		Assert.True(upload(300, 0));
		Assert.True(upload(500, 77));
		Assert.True(upload(200, 0));
		WiiUNexPlugin.WUNP_RANKINGRESULT ranks = getRank();
		Assert.Equal(2u, ranks.totalCount);
		// Scores come highest first with orders 1 and 2, and the second entry, 300, belongs to the
		// current login's unique id.
		Assert.Equal(new uint[] { 500, 300 }, ranks.rankData.Select(d => d.score));
		Assert.Equal(new uint[] { 1, 2 }, ranks.rankData.Select(d => d.order));
		Assert.Equal(WUNC_Core.GetUid(), ranks.rankData[1].nexUniqueId);

		WUNA_Ranking.UPLOADCOMMON_ARG upCommon = new WUNA_Ranking.UPLOADCOMMON_ARG();
		// m_CommonText is set before GetCommonParam, so the text goes into upCommon's parameter.
		ranking.m_CommonText = "Knight";
		ranking.GetCommonParam(ref upCommon.param);
		upCommon.uniqueId = 77;
		Assert.True(Await<bool>(cb => { upCommon.callback = (r, net, rc) => cb(r); ranking.UploadCommonAsync(upCommon); }));
		WUNA_Ranking.GETCOMMON_ARG getCommon = new WUNA_Ranking.GETCOMMON_ARG { uniqueId = 77 };
		WiiUNexPlugin.WUNP_RANKINGCOMMON common = Await<WiiUNexPlugin.WUNP_RANKINGCOMMON>(cb => { getCommon.callback = (r, c, net, rc) => cb(c); ranking.GetCommonAsync(getCommon); });
		// The common data comes back as UTF-16 bytes, so it is decoded with Encoding.Unicode. The
		// same text then shows on id 77's rank entry, which is rankData[0] because 500 leads.
		Assert.Equal("Knight", Encoding.Unicode.GetString(common.data));
		Assert.Equal("Knight", Encoding.Unicode.GetString(getRank().rankData[0].commonData.data));
		WUNA_Ranking.DELETECOMMON_ARG deleteCommon = new WUNA_Ranking.DELETECOMMON_ARG { uniqueId = 77 };
		Assert.True(Await<bool>(cb => { deleteCommon.callback = (r, net, rc) => cb(r); ranking.DeleteCommonAsync(deleteCommon); }));

		WUNA_Ranking.GETSTATS_ARG stats = new WUNA_Ranking.GETSTATS_ARG();
		ranking.GetOrderParam(ref stats.param);
		stats.param.flags = WiiUNexPlugin.STATS_FLAG_TOTAL | WiiUNexPlugin.STATS_FLAG_SUM | WiiUNexPlugin.STATS_FLAG_AVERAGE;
		WiiUNexPlugin.WUNP_RANKINGSTATS totals = Await<WiiUNexPlugin.WUNP_RANKINGSTATS>(cb => { stats.callback = (r, s, net, rc) => cb(s); ranking.GetStatsAsync(stats); });
		// Sum and average cover only the two kept scores: 500 + 300 = 800, and 800 / 2 = 400. The
		// replaced 200 plays no part.
		Assert.Equal(new double[] { 2, 800, 400 }, new[] { totals.total, totals.sum, totals.avr });

		WUNA_Ranking.DELETERANK_ARG delete = new WUNA_Ranking.DELETERANK_ARG { uniqueId = 77 };
		Assert.True(Await<bool>(cb => { delete.callback = (r, net, rc) => cb(r); ranking.DeleteAsync(delete); }));
		// Deleting id 77's score leaves only the current login's entry.
		Assert.Equal(1u, getRank().totalCount);
	}

	[Fact]
	public void RankingRefusesToDeleteAScoreThatIsNotThere()
	{
		WUNA_Ranking ranking = new GameObject("Ranking").AddComponent<WUNA_Ranking>();
		// No score was uploaded for this id in this test, so there is nothing to delete.
		WUNA_Ranking.DELETERANK_ARG delete = new WUNA_Ranking.DELETERANK_ARG { uniqueId = 0xDEAD };
		(bool ok, int rc) = Await<(bool, int)>(cb => { delete.callback = (r, net, code) => cb((r, code)); ranking.DeleteAsync(delete); });
		Assert.False(ok);
		// A refusal has to come with a negative return code, not just a false flag.
		Assert.True(rc < 0);
	}

	[Fact]
	public void DataStoreUploadPostsUpdatesAndPerpetuates()
	{
		GameObject go = new GameObject("DataStore");
		WUNC_DataStore_Upload upload = go.AddComponent<WUNC_DataStore_Upload>();
		WUNC_DataStore_Download download = go.AddComponent<WUNC_DataStore_Download>();

		// Both posting routes must give a non-zero id: metadata only for note, metadata with a
		// body for save.
		ulong note = PostMeta(upload, Post("note"));
		ulong save = PostData(upload, Post("save"), "level 1");
		Assert.NotEqual(0ul, note);
		Assert.NotEqual(0ul, save);

		WiiUNexPlugin.WUNP_DATASTOREPOSTPARAM suspended = Post("replay");
		// DATA_FLAG_NEED_COMPLETION holds the object back; it cannot be read until CompDataAsync
		// completes it.
		suspended.dataFlag = WiiUNexPlugin.DATA_FLAG_NEED_COMPLETION;
		ulong replay = PostData(upload, suspended, "moves");
		Assert.False(GetData(download, replay).Item1);
		// dataIdList lists the ids to complete, here only the replay.
		WUNC_DataStore_Upload.COMPDATA_ARG comp = new WUNC_DataStore_Upload.COMPDATA_ARG { dataIdList = new[] { replay } };
		Assert.True(Await<bool>(cb => { comp.callback = (r, net, rc) => cb(r); upload.CompDataAsync(comp); }));
		Assert.Equal("moves", GetData(download, replay).Item2);

		WUNC_DataStore_Upload.POSTMETA_BYLIST_ARG list = new WUNC_DataStore_Upload.POSTMETA_BYLIST_ARG();
		list.param.dataStorePostParams = new[] { Post("a"), Post("b") };
		// The count is set to match the two entries in the array.
		list.param.countdataStorePostParam = 2;
		WiiUNexPlugin.WUNP_DATASTORERESULTS posted = Await<WiiUNexPlugin.WUNP_DATASTORERESULTS>(cb => { list.callback = (r, res, net, rc) => cb(res); upload.PostMetaByDataListAsync(list); });
		// Each posted entry gets its own return code, and 0 is expected for both.
		Assert.Equal(new[] { 0, 0 }, posted.returnErrCodes);

		WUNC_DataStore_Upload.UPDATEDATA_ARG update = new WUNC_DataStore_Upload.UPDATEDATA_ARG();
		update.dataArray = Encoding.UTF8.GetBytes("level 2");
		update.param.dataId = save;
		// The size must equal the new body's byte count, here 7 for "level 2".
		update.param.size = (uint)update.dataArray.Length;
		Assert.True(Await<bool>(cb => { update.callback = (r, net, rc) => cb(r); upload.UpdateDataAsync(update); }));
		Assert.Equal("level 2", GetData(download, save).Item2);

		WUNC_DataStore_Upload.CHANGEMETA_ARG change = new WUNC_DataStore_Upload.CHANGEMETA_ARG();
		change.param.dataId = note;
		change.param.modificationFlag = WiiUNexPlugin.MODIFICATION_FLAG_NAME;
		change.param.name = "memo";
		// The name is changed only if the current name matches compareParam; it is still "note",
		// so the rename to "memo" goes through.
		change.param.compareParam.comparisonFlag = WiiUNexPlugin.COMPARISON_FLAG_NAME;
		change.param.compareParam.name = "note";
		Assert.True(Await<bool>(cb => { change.callback = (r, net, rc) => cb(r); upload.ChangeMetaAsync(change); }));
		// Names come back padded with NUL characters, so they are trimmed before comparing.
		Assert.Equal("memo", GetMeta(download, note).name.TrimEnd('\0'));

		WUNC_DataStore_Upload.CHANGEMETA_BYLIST_ARG changes = new WUNC_DataStore_Upload.CHANGEMETA_BYLIST_ARG();
		// With useOneDataStoreChangeMetaParam, the single entry in pDataStoreChangeMetaParams
		// applies to both ids, changing only the period, to 30.
		changes.param.useOneDataStoreChangeMetaParam = true;
		changes.param.pDataIds = new[] { note, save };
		changes.param.countDataIds = 2;
		changes.param.pDataStoreChangeMetaParams = new[] { new WiiUNexPlugin.WUNP_DATASTORECHANGEMETAPARAM { modificationFlag = WiiUNexPlugin.MODIFICATION_FLAG_PERIOD, period = 30 } };
		WiiUNexPlugin.WUNP_DATASTORERESULTS changed = Await<WiiUNexPlugin.WUNP_DATASTORERESULTS>(cb => { changes.callback = (r, res, net, rc) => cb(res); upload.ChangeMetaByDataListAsync(changes); });
		Assert.Equal(2, changed.countResult);
		Assert.Equal(30, GetMeta(download, save).period);

		// Puts the save object into persistence slot 3.
		WUNC_DataStore_Upload.PERPETUATE_ARG perpetuate = new WUNC_DataStore_Upload.PERPETUATE_ARG { slotId = 3, dataId = save };
		Assert.True(Await<bool>(cb => { perpetuate.callback = (r, net, rc) => cb(r); upload.PerpetuateAsync(perpetuate); }));
		// With deleteFlag set, freeing slot 3 also deletes the object in it, so it can no longer
		// be read.
		WUNC_DataStore_Upload.UNPERPETUATE_ARG unperpetuate = new WUNC_DataStore_Upload.UNPERPETUATE_ARG { slotId = 3, deleteFlag = true };
		Assert.True(Await<bool>(cb => { unperpetuate.callback = (r, net, rc) => cb(r); upload.UnperpetuateAsync(unperpetuate); }));
		Assert.False(GetData(download, save).Item1);
	}

	[Fact]
	public void DataStoreUploadRefusesAnUpdateWithTheWrongPassword()
	{
		WUNC_DataStore_Upload upload = new GameObject("DataStore").AddComponent<WUNC_DataStore_Upload>();
		WUNC_DataStore_Upload.UPDATEDATA_ARG update = new WUNC_DataStore_Upload.UPDATEDATA_ARG();
		update.dataArray = new byte[] { 1 };
		update.param.dataId = PostData(upload, Post("locked"), "x");
		// An update password of 1 is not one this object was posted with, so the update is
		// expected to be refused.
		update.param.updatePassword = 1;
		update.param.size = 1;
		(bool ok, int rc) = Await<(bool, int)>(cb => { update.callback = (r, net, code) => cb((r, code)); upload.UpdateDataAsync(update); });
		Assert.False(ok);
		Assert.True(rc < 0);
	}

	[Fact]
	public void DataStoreDownloadSearchesReadsRatesAndDeletes()
	{
		GameObject go = new GameObject("DataStore");
		WUNC_DataStore_Upload upload = go.AddComponent<WUNC_DataStore_Upload>();
		WUNC_DataStore_Download download = go.AddComponent<WUNC_DataStore_Download>();
		WiiUNexPlugin.WUNP_DATASTOREPOSTPARAM rated = Post("ghost", "dungeon", "floor3");
		// Rating slot 0 starts at 10, which the rating steps below build on.
		rated.ratingInit = new[] { new WiiUNexPlugin.WUNP_DATASTORERATINGINIT { key = 0, initialValue = 10 } };
		rated.ratingInitCount = 1;
		ulong ghost = PostData(upload, rated, "run");
		WiiUNexPlugin.WUNP_DATASTOREPOSTPARAM kept = Post("best", "dungeon");
		kept.persistence.slotId = 5;
		ulong best = PostMeta(upload, kept);

		WUNC_DataStore_Download.SEARCHDATA_ARG search = new WUNC_DataStore_Download.SEARCHDATA_ARG();
		// The tag is added before GetSearchParam, so the search parameter it builds includes
		// "dungeon". Both objects carry that tag.
		download.m_TagTextList.Add("dungeon");
		download.GetSearchParam(ref search.param);
		WiiUNexPlugin.WUNP_DATASTORERESULTPARAM found = Await<WiiUNexPlugin.WUNP_DATASTORERESULTPARAM>(cb => { search.callback = (r, res, net, rc) => cb(res); download.SearchDataAsync(search); });
		// Both matches come back, best before ghost, and ghost's tags keep their posted order once
		// the NUL padding is trimmed.
		Assert.Equal(new[] { "best", "ghost" }, found.result.Select(m => m.name.TrimEnd('\0')));
		Assert.Equal(new[] { "dungeon", "floor3" }, found.result[1].tags.Select(t => t.TrimEnd('\0')));
		Assert.Equal("run", GetData(download, ghost).Item2);

		WUNC_DataStore_Download.GETMETA_BYLIST_ARG metas = new WUNC_DataStore_Download.GETMETA_BYLIST_ARG();
		metas.param.useDataId = true;
		metas.param.pDataIds = new[] { ghost, best };
		metas.param.countDataIds = 2;
		// One default metadata parameter serves the whole list, and results come back in the order
		// the ids were asked for.
		metas.param.pDataStoreGetMetaParams = new[] { new WiiUNexPlugin.WUNP_DATASTOREGETMETAPARAM() };
		WiiUNexPlugin.WUNP_DATASTOREMETAINFOLIST infos = Await<WiiUNexPlugin.WUNP_DATASTOREMETAINFOLIST>(cb => { metas.callback = (r, res, list, net, rc) => cb(list); download.GetMetaByDataListAsync(metas); });
		Assert.Equal(new ulong[] { ghost, best }, infos.dataStoreMetaInfo.Select(m => m.dataId));

		WiiUNexPlugin.WUNP_DATASTORERATINGTARGET target = new WiiUNexPlugin.WUNP_DATASTORERATINGTARGET { dataId = ghost, slot = 0 };
		WUNC_DataStore_Download.RATING_ARG rate = new WUNC_DataStore_Download.RATING_ARG { target = target };
		rate.param.ratingValue = 5;
		// Rating slot 0 with 5 adds to the initial 10, making 15.
		Assert.Equal(15, Await<WiiUNexPlugin.WUNP_DATASTORERATINGINFO>(cb => { rate.callback = (r, info, net, rc) => cb(info); download.RatingAsync(rate); }).totalVal);
		WUNC_DataStore_Download.RATING_BYLIST_ARG rates = new WUNC_DataStore_Download.RATING_BYLIST_ARG();
		rates.param.useOneDataStoreRateObjectParam = true;
		rates.param.pDataStoreRatingTargets = new[] { target };
		rates.param.countDataStoreRatingTargets = 1;
		rates.param.pDataStoreRateObjectParams = new[] { new WiiUNexPlugin.WUNP_DATASTORERATOBJECTPARAM { ratingValue = 2 } };
		// The batch call adds 2 more, 15 + 2 = 17. Two ratings have now been given, and getCount
		// below reports that number.
		Assert.Equal(17, Await<WiiUNexPlugin.WUNP_DATASTORERATINGINFOLIST>(cb => { rates.callback = (r, res, list, net, rc) => cb(list); download.RatingByDataListAsync(rates); }).dataStoreRatingInfo[0].totalVal);
		WUNC_DataStore_Download.GETRATING_ARG getRating = new WUNC_DataStore_Download.GETRATING_ARG { param = target };
		Assert.Equal(2, Await<WiiUNexPlugin.WUNP_DATASTORERATINGINFO>(cb => { getRating.callback = (r, info, net, rc) => cb(info); download.GetRatingAsync(getRating); }).getCount);
		WUNC_DataStore_Download.RESETRATING_ARG reset = new WUNC_DataStore_Download.RESETRATING_ARG { param = target };
		Assert.True(Await<bool>(cb => { reset.callback = (r, net, rc) => cb(r); download.ResetRatingAsync(reset); }));
		WUNC_DataStore_Download.RESETRATING_BYLIST_ARG resets = new WUNC_DataStore_Download.RESETRATING_BYLIST_ARG();
		resets.param.pDataIds = new[] { ghost };
		resets.param.countDataIds = 1;
		Assert.True(Await<bool>(cb => { resets.callback = (r, res, net, rc) => cb(r); download.ResetRatingByDataListAsync(resets); }));

		WUNC_DataStore_Download.GETPASS_ARG pass = new WUNC_DataStore_Download.GETPASS_ARG { dataId = ghost };
		// The posted object has a non-zero update password, and the list call returns one entry
		// for each of its two ids.
		Assert.NotEqual(0ul, Await<WiiUNexPlugin.WUNP_DATASTOREPASSWORDINFO>(cb => { pass.callback = (r, info, net, rc) => cb(info); download.GetPassAsync(pass); }).updatePassword);
		WUNC_DataStore_Download.GETPASS_BYLIST_ARG passes = new WUNC_DataStore_Download.GETPASS_BYLIST_ARG();
		passes.param.pDataIds = new[] { ghost, best };
		passes.param.countDataIds = 2;
		Assert.Equal(2ul, Await<WiiUNexPlugin.WUNP_DATASTOREPASSWORDINFOLIST>(cb => { passes.callback = (r, res, list, net, rc) => cb(list); download.GetPassByDataListAsync(passes); }).countDataStorePasswordInfo);

		WUNC_DataStore_Download.GETPERSISTENCE_ARG slot = new WUNC_DataStore_Download.GETPERSISTENCE_ARG { principalId = WUNC_Core.GetPid(), slotId = 5 };
		// Slot 5 of the current principal resolves to best, which was posted into that slot.
		Assert.Equal(best, Await<WiiUNexPlugin.WUNP_DATASTOREPERSISTENCEINFO>(cb => { slot.callback = (r, info, net, rc) => cb(info); download.GetPersistenceAsync(slot); }).dataId);
		WUNC_DataStore_Download.GETPERSISTENCE_BYLIST_ARG slots = new WUNC_DataStore_Download.GETPERSISTENCE_BYLIST_ARG();
		slots.param.pid = WUNC_Core.GetPid();
		slots.param.pPersistenceSlotIds = new ushort[] { 5 };
		slots.param.countPersistenceSlotIds = 1;
		Assert.Equal(best, Await<WiiUNexPlugin.WUNP_DATASTOREPERSISTENCEINFOLIST>(cb => { slots.callback = (r, res, list, net, rc) => cb(list); download.GetPersistenceByDataListAsync(slots); }).dataStorePersistenceInfo[0].dataId);

		WUNC_DataStore_Download.DELETEDATA_ARG delete = new WUNC_DataStore_Download.DELETEDATA_ARG();
		delete.param.dataId = ghost;
		Assert.True(Await<bool>(cb => { delete.callback = (r, net, rc) => cb(r); download.DeleteDataAsync(delete); }));
		WUNC_DataStore_Download.DELETEDATA_BYLIST_ARG deletes = new WUNC_DataStore_Download.DELETEDATA_BYLIST_ARG();
		deletes.param.useDataId = true;
		deletes.param.pDataIds = new[] { best };
		deletes.param.countDataIds = 1;
		// The batch delete reports code 0 for its single id, and best can then no longer be read.
		Assert.Equal(new[] { 0 }, Await<WiiUNexPlugin.WUNP_DATASTORERESULTS>(cb => { deletes.callback = (r, res, net, rc) => cb(res); download.DeleteDataByDataListAsync(deletes); }).returnErrCodes);
		Assert.False(GetData(download, best).Item1);
	}

	[Fact]
	public void DataStoreDownloadRefusesAnObjectThatIsNotThere()
	{
		WUNC_DataStore_Download download = new GameObject("DataStore").AddComponent<WUNC_DataStore_Download>();
		(bool ok, string body, int rc) = GetData(download, 0xFFFFFFFFul);
		Assert.False(ok);
		Assert.True(rc < 0);
	}

	[Fact]
	public void PeerToPeerSessionCarriesMessagesSyncDataAndClones()
	{
		WUNA_Pia pia = new GameObject("Pia").AddComponent<WUNA_Pia>();
		string station = null;
		WUNA_Pia.CREATE_SESSION_ARG create = new WUNA_Pia.CREATE_SESSION_ARG();
		pia.GetCreateParam(ref create.createSetting);
		// The session update callback records the station name from the connect-status event it
		// receives.
		create.sessionUpdateCB = d =>
		{
			if (d.type == (int)WiiUNexPlugin.SESSION_CALLBACK_TYPE.SESSION_CALLBACK_SEND_STATION_CONNECT_STATUS)
			{
				station = d.stationData.name;
			}
		};
		Assert.True(Await<bool>(cb => { create.callback = (r, net, rc) => cb(r); pia.PiaSessionCreateAsync(create); }));
		uint sessionId = pia.GetSessionID();
		Assert.True(pia.IsSessionHost());
		// The connect-status event arrives during a frame after the create has completed, so one
		// frame is run before the name is checked.
		EngineLoop.Frame();
		Assert.Equal(pia.m_UseName, station);
		Assert.Equal(pia.m_UseName, WUNA_Pia.GetPiaStationInfoToSID(pia.GetStationID()).name);

		WUNA_Pia.BROWSE_SESSION_ARG browse = new WUNA_Pia.BROWSE_SESSION_ARG { searchSetting = new WiiUNexPlugin.WUPP_SESSION_SEARCH_CRITERIA() };
		pia.GetSearchParam(ref browse.searchSetting);
		Assert.True(Await<bool>(cb => { browse.callback = (r, net, rc) => cb(r); pia.PiaSessionBrowseAsync(browse); }));
		// A browse must find the new session with the host as its only participant.
		Assert.Contains(WUNA_Pia.s_BrowsedSessionList, s => s.sessionId == sessionId && s.currentParticipants == 1);

		string received = "";
		// Messages are tagged R: or U: by how they were sent and joined into one string, so
		// arrival order is part of the check.
		WUNA_Pia.ReceiveCallback = (reliable, sid, buffer) => received += (reliable ? "R:" : "U:") + Encoding.UTF8.GetString(buffer) + " ";
		// Both messages go to this host's own station, so the same process receives them.
		WUNA_Pia.RELIABLE_ARG reliableArg = new WUNA_Pia.RELIABLE_ARG { handle = -1, stationId = pia.GetStationID(), message = Encoding.UTF8.GetBytes("hello") };
		Assert.True(Await<bool>(cb => { reliableArg.callback = (r, net, rc) => cb(r); pia.PiaReliableSendMsg(reliableArg); }));
		WUNA_Pia.UNRELIABLE_ARG unreliableArg = new WUNA_Pia.UNRELIABLE_ARG { handle = -1, stationId = pia.GetStationID(), message = Encoding.UTF8.GetBytes("ping") };
		Assert.True(Await<bool>(cb => { unreliableArg.callback = (r, net, rc) => cb(r); pia.PiaUnreliableSendMsgStation(unreliableArg); }));
		// Delivery happens on later frames; after two, both messages are expected, the reliable
		// one first.
		EngineLoop.Frames(2);
		Assert.Equal("R:hello U:ping ", received);

		WUNA_Pia.START_SYNC_ARG syncStart = new WUNA_Pia.START_SYNC_ARG();
		pia.GetPiaSyncStartParam(ref syncStart);
		Assert.True(Await<bool>(cb => { syncStart.callback = (r, net, rc) => cb(r); pia.PiaSyncStartAsync(syncStart); }));
		pia.SetPiaSyncData(new WUNA_Pia.SETDATA_SYNC_ARG { dataId = 0, pBuffer = new byte[] { 7, 8, 9 } });
		// The receive buffer has 16 bytes, more than the 3 set, so only the first 3 are compared.
		WUNA_Pia.GETDATA_SYNC_ARG syncGet = new WUNA_Pia.GETDATA_SYNC_ARG { sIndex = 0, dataId = 0, pBuffer = new byte[16] };
		Assert.True(pia.GetPiaSyncData(syncGet));
		Assert.Equal(new byte[] { 7, 8, 9 }, syncGet.pBuffer.Take(3));
		Assert.True(WUNA_Pia.IsPiaSyncArrived());
		Assert.Equal(WiiUNexPlugin.SyncState.SYNCHRONIZED, WUNA_Pia.GetPiaSyncState());
		WUNA_Pia.END_SYNC_ARG syncEnd = new WUNA_Pia.END_SYNC_ARG();
		Assert.True(Await<bool>(cb => { syncEnd.callback = (r, net, rc) => cb(r); pia.PiaSyncEndAsync(syncEnd); }));

		WUNA_Pia.START_CLONE_ARG cloneStart = new WUNA_Pia.START_CLONE_ARG();
		Assert.True(Await<bool>(cb => { cloneStart.callback = (r, net, rc) => cb(r); pia.PiaCloneStartAsync(cloneStart); }));
		// A send clone with id 1 is registered before its element with id 2, and the element
		// refers to that clone.
		WUNA_Pia.REGISTER_CLONE_ARG register = new WUNA_Pia.REGISTER_CLONE_ARG { registerCloneBuf = new[] { new WUNA_Pia.REGISTER_CLONE { cloneType = WiiUNexPlugin.WUPP_CLONE_CLONETYPE_SEND, cId = 1 } } };
		Assert.True(Await<bool>(cb => { register.callback = (r, net, rc) => cb(r); pia.PiaCloneRegisterAsync(register); }));
		WUNA_Pia.REGISTER_ELEMENT element = new WUNA_Pia.REGISTER_ELEMENT { cloneType = WiiUNexPlugin.WUPP_CLONE_CLONETYPE_SEND, elementType = WiiUNexPlugin.WUPP_CLONE_ELEMENTTYPE_RELIABLE, elementTypeNum = WiiUNexPluginUser.WUPP_USERCLONE_TYPENUM_04, cId = 1, elementId = 2 };
		WUNA_Pia.REGISTER_ELEMENT_ARG registerElement = new WUNA_Pia.REGISTER_ELEMENT_ARG { registerElementBuf = new[] { element } };
		Assert.True(Await<bool>(cb => { registerElement.callback = (r, net, rc) => cb(r); pia.PiaCloneRegisterElementAsync(registerElement); }));
		int value = 0;
		// The clone receive callback reads element 2 of clone 1 into value, so value changes only
		// when a clone update is delivered.
		WUNA_Pia.ReceiveCloneCallback = list => pia.PiaCloneGetElementValue(ref value, WiiUNexPlugin.WUPP_CLONE_CLONETYPE_SEND, 1, 2, 0);
		Assert.True(pia.PiaCloneSetElementValue(42, WiiUNexPlugin.WUPP_CLONE_CLONETYPE_SEND, 1, 2));
		// The value set above, 42, reaches the callback on the next frame.
		EngineLoop.Frame();
		Assert.Equal(42, value);
		WUNA_Pia.TRYLOCK_ARG tryLock = new WUNA_Pia.TRYLOCK_ARG { cId = 1 };
		// Locking clone 1 reports LOCKED, and unlocking it reports UNLOCKED, before the clone is
		// deleted.
		Assert.Equal((int)WiiUNexPlugin.LockStatus.LOCKED, Await<int>(cb => { tryLock.callback = (r, net, rc, cId, state) => cb(state); pia.PiaCloneTryLockAsync(tryLock); }));
		WUNA_Pia.UNLOCK_ARG unlock = new WUNA_Pia.UNLOCK_ARG { cId = 1 };
		Assert.Equal((int)WiiUNexPlugin.LockStatus.UNLOCKED, Await<int>(cb => { unlock.callback = (r, net, rc, cId, state) => cb(state); pia.PiaCloneUnlockAsync(unlock); }));
		WUNA_Pia.DELETE_CLONE_ARG deleteClone = new WUNA_Pia.DELETE_CLONE_ARG { deleteCloneBuf = new[] { new WUNA_Pia.DELETE_CLONE { cloneType = WiiUNexPlugin.WUPP_CLONE_CLONETYPE_SEND, cId = 1 } } };
		Assert.True(Await<bool>(cb => { deleteClone.callback = (r, net, rc) => cb(r); pia.PiaCloneDeleteAsync(deleteClone); }));

		WUNA_Pia.CLOSE_SESSION_ARG close = new WUNA_Pia.CLOSE_SESSION_ARG();
		// Close, then open again, then leave; after leaving, the session id reads 0.
		Assert.True(Await<bool>(cb => { close.callback = (r, net, rc) => cb(r); pia.PiaSessionCloseAsync(close); }));
		WUNA_Pia.OPEN_SESSION_ARG open = new WUNA_Pia.OPEN_SESSION_ARG();
		Assert.True(Await<bool>(cb => { open.callback = (r, net, rc) => cb(r); pia.PiaSessionOpenAsync(open); }));
		WUNA_Pia.LEAVE_SESSION_ARG leave = new WUNA_Pia.LEAVE_SESSION_ARG();
		Assert.True(Await<bool>(cb => { leave.callback = (r, net, rc, id) => cb(r); pia.PiaSessionLeaveAsync(ref leave); }));
		Assert.Equal(0u, pia.GetSessionID());

		WUNA_Pia.JOIN_SESSION_ARG join = new WUNA_Pia.JOIN_SESSION_ARG();
		// The session id was saved at creation, since GetSessionID returns 0 once the station has
		// left.
		join.joinSetting.sessionId = sessionId;
		Assert.True(Await<bool>(cb => { join.callback = (r, net, rc) => cb(r); pia.PiaSessionJoinAsync(join); }));
		Assert.Equal(sessionId, pia.GetSessionID());
		// The same leave argument is reused for each leave, with a fresh callback each time.
		Assert.True(Await<bool>(cb => { leave.callback = (r, net, rc, id) => cb(r); pia.PiaSessionLeaveAsync(ref leave); }));
		WUNA_Pia.RANDOM_SESSION_ARG random = new WUNA_Pia.RANDOM_SESSION_ARG();
		// GetRandomSessionParam fills in the random-join settings; a successful join gives a
		// non-zero session id.
		pia.GetRandomSessionParam(ref random);
		Assert.True(Await<bool>(cb => { random.callback = (r, net, rc) => cb(r); pia.PiaSessionRandomJoinAsync(random); }));
		Assert.NotEqual(0u, pia.GetSessionID());
		Assert.True(Await<bool>(cb => { leave.callback = (r, net, rc, id) => cb(r); pia.PiaSessionLeaveAsync(ref leave); }));
	}

	[Fact]
	public void PeerToPeerRefusesToJoinAClosedSession()
	{
		WUNA_Pia pia = new GameObject("Pia").AddComponent<WUNA_Pia>();
		WUNA_Pia.CREATE_SESSION_ARG create = new WUNA_Pia.CREATE_SESSION_ARG();
		pia.GetCreateParam(ref create.createSetting);
		// With participation closed, nobody else may join the session being created.
		create.createSetting.openParticipation = false;
		Assert.True(Await<bool>(cb => { create.callback = (r, net, rc) => cb(r); pia.PiaSessionCreateAsync(create); }));
		WUNA_Pia.JOIN_SESSION_ARG join = new WUNA_Pia.JOIN_SESSION_ARG();
		// The id is taken while still in the session, because it reads 0 after the leave.
		join.joinSetting.sessionId = pia.GetSessionID();
		WUNA_Pia.LEAVE_SESSION_ARG leave = new WUNA_Pia.LEAVE_SESSION_ARG();
		// After leaving its own closed session, the station tries to rejoin it and must be refused
		// with a negative code.
		Assert.True(Await<bool>(cb => { leave.callback = (r, net, rc, id) => cb(r); pia.PiaSessionLeaveAsync(ref leave); }));
		(bool ok, int code) = Await<(bool, int)>(cb => { join.callback = (r, net, rc) => cb((r, rc)); pia.PiaSessionJoinAsync(join); });
		Assert.False(ok);
		Assert.True(code < 0);
	}
}
