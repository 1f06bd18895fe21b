/*
 * Sends six requests through the network plugin's components in a fixed order: a score upload, a
 * rank fetch, a data post, a tag search, a session create and a reliable message. Each request
 * goes through Step, which clears the shared flag, starts the call and runs engine frames. The
 * frames stop when a callback reaches Print and sets the flag, or after 600 frames. So a request
 * starts only after the previous result is printed or its wait has run out. All four components
 * sit on one temporary object, which is destroyed at the end.
 */
using System;
using System.Linq;
using System.Text;
using UnityEngine;

// The "network" command: a score, an object and a message go through the network plugin's
// components, and each result is printed.
public static class NetworkCommand
{
	/// <summary>
	/// Cleared by Step and set by Print, so only one request can be waited on at a time.
	/// </summary>
	private static bool s_Done;

	public static void Run()
	{
		GameObject go = new GameObject("Network");
		WUNA_Ranking ranking = go.AddComponent<WUNA_Ranking>();
		WUNC_DataStore_Upload upload = go.AddComponent<WUNC_DataStore_Upload>();
		WUNC_DataStore_Download download = go.AddComponent<WUNC_DataStore_Download>();
		WUNA_Pia pia = go.AddComponent<WUNA_Pia>();

		WUNA_Ranking.UPLOADRANK_ARG score = new WUNA_Ranking.UPLOADRANK_ARG();
		// The score is set after this call, so nothing the call writes into param can replace
		// 4200.
		ranking.GetScoreParam(ref score.param);
		score.param.score = 4200;
		score.uniqueIdUseCurrentLogin = true;
		score.callback = (ok, net, rc) => Print("ranking: uploaded score 4200: " + ok);
		Step(() => ranking.UploadAsync(score));

		WUNA_Ranking.GETRANK_ARG rank = new WUNA_Ranking.GETRANK_ARG();
		ranking.GetOrderParam(ref rank.param);
		rank.uniqueIdUseCurrentLogin = true;
		rank.principalIdUseCurrentLogin = true;
		// rankData may be null; an empty array then prints an empty list after the count.
		rank.callback = (ok, result, net, rc) => Print("ranking: " + result.totalCount + " entries, " + string.Join(", ", (result.rankData ?? new WiiUNexPlugin.WUNP_RANKINGRANKDATA[0]).Select(d => "#" + d.order + " " + d.score + " by " + d.principalId)));
		Step(() => ranking.GetRankAsync(rank));

		WUNC_DataStore_Upload.POSTDATA_ARG post = new WUNC_DataStore_Upload.POSTDATA_ARG();
		post.param.name = "replay";
		post.param.period = WiiUNexPlugin.DEFAULT_PERIOD;
		post.param.tags = new[] { "stage3", "hard" };
		post.param.tagsCount = 2;
		post.param.persistence.slotId = WiiUNexPlugin.INVALID_PERSISTENCE_SLOT_ID;
		post.callback = (ok, dataId, net, rc) => Print("datastore: posted \"replay\" as object " + dataId + ": " + ok);
		Step(() => upload.PostMetaAsync(post));

		WUNC_DataStore_Download.SEARCHDATA_ARG search = new WUNC_DataStore_Download.SEARCHDATA_ARG();
		download.m_TagTextList.Add("stage3");
		download.GetSearchParam(ref search.param);
		search.callback = (ok, result, net, rc) => Print("datastore: search for \"stage3\" found " + string.Join(", ", result.result.Select(m => "object " + m.dataId + " \"" + m.name.TrimEnd('\0') + "\" [" + string.Join(" ", m.tags.Select(t => t.TrimEnd('\0'))) + "]")));
		Step(() => download.SearchDataAsync(search));

		WUNA_Pia.CREATE_SESSION_ARG create = new WUNA_Pia.CREATE_SESSION_ARG();
		pia.GetCreateParam(ref create.createSetting);
		create.callback = (ok, net, rc) => Print("session: created session " + pia.GetSessionID() + ": " + ok);
		Step(() => pia.PiaSessionCreateAsync(create));

		WUNA_Pia.RELIABLE_ARG message = new WUNA_Pia.RELIABLE_ARG();
		message.handle = -1;
		message.stationId = pia.GetStationID();
		message.message = Encoding.UTF8.GetBytes("hello");
		// The receive hook is static, so it is set only around this send and cleared after it.
		WUNA_Pia.ReceiveCallback = (reliable, sid, buffer) => Print("session: station " + sid + " received \"" + Encoding.UTF8.GetString(buffer) + "\" (reliable: " + reliable + ")");
		Step(() => pia.PiaReliableSendMsg(message));
		WUNA_Pia.ReceiveCallback = null;

		UnityEngine.Object.Destroy(go);
		// Destroy takes effect at the end of a frame, so one frame runs before the command
		// returns.
		EngineLoop.Frame();
	}

	// Starts a request and runs frames until its result is printed.
	private static void Step(Action start)
	{
		s_Done = false;
		start();
		// With no callback, the wait ends after 600 frames and the next request still starts.
		for (int i = 0; i < 600 && !s_Done; i++)
		{
			EngineLoop.Frame();
		}
	}

	private static void Print(string line)
	{
		Console.WriteLine(line);
		// Any printed line ends the current wait, including the message-received print.
		s_Done = true;
	}
}
