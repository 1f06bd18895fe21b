/*
 * Plays the UITweener components on a target object as one group, with a shared duration, delay
 * and direction. init gathers the matching tweeners once and samples them at their start.
 * PlayTween restarts them, starts any particle system, plays an optional sound and can then
 * destroy or disable the object. PlayTween(int) filters by EventId, and with OnEnableEvent the
 * group replays shortly after each enable and resets on disable.
 */
using System;
using Lorrevia.Utils;
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("NGUI/Interaction/Milk Play Tween")]
public class MilkUIPlayTween : MonoBehaviour
{
    public GameObject TweenTarget = null;

    public float Duration = 1f;

    public int EventId = 0;
    public int TweenGroup = 0;

    public bool Reverse = false;

    public float Delay = 0f;

    /// <summary>
    /// The audio clip to play when tween starts
    /// </summary>
    public AudioClip TweenAudio;

    /// <summary>
    /// Whether to start tween on enable
    /// </summary>
    public bool OnEnableEvent = false;

    /// <summary>
    /// Whether destroy game object after tween ends (i.e. panel notifications)
    /// </summary>
    public bool DestroyOnFinish = false;

    /// <summary>
    /// Disables the GameObject after tween ends.
    /// </summary>
    public bool DisableOnFinish = false;

    List<UITweener> tweenList;
      
    //使用事件触发Tween
    public void PlayTween(int tweenEventGroup)
    {
        if (EventId != tweenEventGroup)
        {
            return;
        }
        PlayTween();
    }

    System.Collections.IEnumerator PlayTweenCoroutine()
    {
        yield return StartCoroutine(Coroutines.WaitForRealSeconds(0.033f));
        PlayTween();
    }

    public void ResetToEnd()
    {
        init();
        if (tweenList == null || tweenList.Count <= 0)
        {
            return;
        }
        foreach (UITweener tweener in tweenList)
        {
            // Running the opposite direction and resetting to its beginning leaves each tweener at
            // the pose PlayTween ends on, and disabling it keeps it there.
            tweener.Play(Reverse);
            tweener.ResetToBeginning();
            tweener.enabled = false;
        }
    }

    [ContextMenu("PlayTween")]
    public void PlayTween()
    {
        init();

        if(particleSystem != null)
        {
            particleSystem.Play();
        }

        if (tweenList == null || tweenList.Count <= 0)
        {
            return;
        }
        foreach (UITweener tweener in tweenList)
        {
            tweener.duration = Duration;
            tweener.delay = Delay;                        
            // Calling ResetToBeginning after Play makes every call restart from the start of the
            // chosen direction instead of resuming mid-tween.
            tweener.Play(!Reverse);
            tweener.ResetToBeginning();
            tweener.enabled = true;
        }

        if (TweenAudio != null)
        {
            // With a delay, the sound and the destroy or disable timer move into PlayDelayedSound;
            // otherwise that timer uses Duration alone.
            if (Delay > 0)
            {
                StartCoroutine(PlayDelayedSound());
            }
            else
            {
                if (TweenAudio != null)
                {
                    NGUITools.PlaySound(TweenAudio);
                }

                if (DestroyOnFinish)
                {
                    StartCoroutine(DestroyDelayed(Duration));
                }
                else if(DisableOnFinish)
                {
                    StartCoroutine(DisableDelayed(Duration));
                }
            }
        }
        else
        {
            // Without audio the timer is Duration + Delay, so Duration 1 and Delay 0.5 destroy or
            // disable after 1.5 seconds. Destroy wins when both flags are set.
            if (DestroyOnFinish)
            {
                StartCoroutine(DestroyDelayed(Duration + Delay));
            }
            else if(DisableOnFinish)
            {
                StartCoroutine(DisableDelayed(Duration + Delay));
            }
        }
    }

    System.Collections.IEnumerator DisableDelayed(float seconds)
    {
        yield return StartCoroutine(Coroutines.WaitForRealSeconds(seconds));
        gameObject.SetActive(false);
    }

    System.Collections.IEnumerator DestroyDelayed(float seconds)
    {
        yield return StartCoroutine(Coroutines.WaitForRealSeconds(seconds));
        Destroy(gameObject);
    }

    System.Collections.IEnumerator PlayDelayedSound()
    {
        yield return StartCoroutine(Coroutines.WaitForRealSeconds(Delay));
        var audioLength = 0f;
        if (TweenAudio != null)
        {
            audioLength = TweenAudio.length;
            NGUITools.PlaySound(TweenAudio);
        }

        if (DestroyOnFinish)
        {
            // The timer starts after the delay and adds the clip length: Delay 0.5, Duration 1 and
            // a 2 second clip end at 3.5 seconds.
            StartCoroutine(DestroyDelayed(Duration + audioLength));
        }
        else if (DisableOnFinish)
        {
            StartCoroutine(DisableDelayed(Duration + audioLength));
        }
    }

    void Awake()
    {
        // TweenTarget defaults to this object before init reads it.
        if (TweenTarget == null)
        {
            TweenTarget = this.gameObject;
        }
        init();
    }

    private void init()
    {
        // Runs once per component: the tweener list is fixed at the first call, and later changes
        // to TweenTarget or TweenGroup are ignored.
        if (tweenList != null)
        {
            return;
        }
        tweenList = new List<UITweener>();
        
        // Duration is made positive and at least 0.01, so -2 becomes 2 and 0 becomes 0.01.
        Duration = Mathf.Max(Mathf.Abs(Duration), 0.01f);               
        
        tweenList.Clear();

        var components = TweenTarget.GetComponents<UITweener>();       
        var relatedButton = this.GetComponent<UIButton>() != null;
        foreach (var tw in components)
        {
            // No need to apply the hover tween if we're a button itself, and the tween is applied to us anyway.
            if (relatedButton && tw is TweenColor)
            {
                continue;
            }
            // A tweener with a negative tweenGroup joins every group.
            if (tw.tweenGroup<0 || tw.tweenGroup == TweenGroup)
                tweenList.Add(tw);
        }

        resetTweenValue();
    }

    private void resetTweenValue()
    {
        foreach (var tween in tweenList)
        {
            tween.Sample(0f, true);
        }
    }

    void OnDisable()
    {    
        // Resetting on disable makes the next enable replay from the start.
        if (OnEnableEvent)
            resetTweenValue();
    }

    void OnEnable()
    {
        if (OnEnableEvent)
            StartCoroutine(PlayTweenCoroutine());
    }
}
