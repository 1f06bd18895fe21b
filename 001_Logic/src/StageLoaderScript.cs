/*
 * Loading-screen panel that switches scenes once started. Callers set one of its flags right after
 * pushing it, before Start runs. Start picks a random backdrop sprite, settles the delay and stops
 * the music. With LoadNextLevel set it waits out the delay and loads the LoadNextLevel scene.
 * Otherwise it loads Attract, Credits, Bestiary or, by default, Stage asynchronously, holding
 * activation back until loading nearly finishes.
 */
using UnityEngine;
using Lorrevia.GameUtils.Mode;
using System;
using System.Collections;
using Lorrevia.Utils;

class StageLoaderScript : MonoBehaviour
{
	private bool loadNextLevel = false;
	private bool loadAttract = false;
	private bool loadCredits = false;
	private bool loadBestiary = false;
	private bool resumeGame = false;

	public UISprite ImageSprite;
	public string[] spriteNames;

	private AsyncOperation async;

    public float Delay = 1.5f;

	public bool LoadNextLevel
	{
		get
		{
			return loadNextLevel;
		}
		set
		{
			loadNextLevel = value;
		}
	}

	public bool LoadAttract
	{
		get
		{
			return loadAttract;
		}
		set
		{
			loadAttract = value;
		}
	}

	public bool LoadCredits
	{
		get
		{
			return loadCredits;
		}
		set
		{
			loadCredits = value;
		}
	}

	public bool LoadBestiary {
		set {
			loadBestiary = value;
		}
		get {
			return loadBestiary;
		}
	}

	public bool ResumeGame
	{
		get
		{
			return resumeGame;
		}
		set
		{
			resumeGame = value;
		}
	}

    // Use this for initialization
    void Start()
    {
        Debug.Log("Starting loader");

		GameInit.Instance.ShowCursor = false;

		if(spriteNames != null && spriteNames.Length > 0) {
            ImageSprite.spriteName = spriteNames[GameMath.Random.Next(0, spriteNames.Length)];
		}

        // Delay is made positive and at least 0.1 seconds, then raised to the jukebox fade time:
        // -0.05 becomes 0.1, and becomes 1 with a one-second fade. Only the next-level path waits
        // on it.
        Delay = Mathf.Max(0.1f, Mathf.Abs(Delay));
        if (JukeboxScript.Instance != null)
        {
            Delay = Mathf.Max(Delay, JukeboxScript.Instance.FadeTime);
            JukeboxScript.Instance.Stop();
        }

		if (loadNextLevel)
		{
            StartCoroutine(_LoadNextLevel());
		}
		else
		{
            StartCoroutine(Load());
		}
    }

    IEnumerator Load()
    {
        Debug.Log("Starting load coroutine");

		string scene = "Stage";
		// The flags are checked in a fixed order: if several are set, Attract wins over Credits
		// and Credits over Bestiary.
		if(loadAttract) {
			scene = "Attract";
		} else if(loadCredits) {
			scene = "Credits";
		} else if (loadBestiary) {
			scene = "Bestiary";
		}

        // The home menu is disabled for the length of the load.
        WiiUCore.homeMenuEnabled = false;
        async = Application.LoadLevelAsync(scene);

	    // With activation held back, Unity stops progress at 0.9 until allowSceneActivation
	    // becomes true; after a fixed two-second wait, the loop waits for that point.
	    async.allowSceneActivation = false;
        yield return new WaitForSeconds(2.0f);

		while (async.progress < 0.9f)
		{
		    yield return new WaitForEndOfFrame();
		}

		if(resumeGame) {
			// When resuming a saved game, activation also waits until StageScript reports
			// ResumeGameReady.
			while(!StageScript.ResumeGameReady) {
			    yield return new WaitForEndOfFrame();
			}
		}

        // The home menu is re-enabled half a second later by a coroutine started on GameInit
        // rather than on this loader.
        GameInit.Instance.StartCoroutine(
            Coroutines.DelayTask(0.5f,
            delegate
            {
                WiiUCore.homeMenuEnabled = true;
            })
        );

        async.allowSceneActivation = true;
    }

    IEnumerator _LoadNextLevel()
    {
        yield return new WaitForSeconds(this.Delay);
        Application.LoadLevel("LoadNextLevel");
        yield return new WaitForEndOfFrame();
    }
}
