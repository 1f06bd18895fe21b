/*
 * Plays a list of child MilkUIPlayTween components one after another. Awake finds each child by
 * the name suffix given in widgets, gives every found tween the same length and a staggered delay,
 * and sets its widget to the TweenAlpha start value. Start then triggers them all and disables
 * this component.
 */
using System.Collections.Generic;
using UnityEngine;

using Lorrevia.Utils;

[AddComponentMenu("NGUI/Interaction/Milk Cascade Tween")]
public class MilkUICascadeTween : MonoBehaviour {
    public float TweenLength = 0.5f;
    public float TimeBetweenTweens = 0.5f;
    public float InitialDelay = 0;
    public string[] widgets;
    private List<MilkUIPlayTween> milkTweens;

	// Use this for initialization
    void Awake()
    {
        milkTweens = new List<MilkUIPlayTween>(widgets.Length);
        foreach (var tween in widgets)
        {
            var tweenObject = this.gameObject.GetChildWithSuffix(tween);
            if (tweenObject == null)
            {
                continue;
            }

            var milkTween = tweenObject.GetComponent<MilkUIPlayTween>();
            if (milkTween != null)
            {
                milkTweens.Add(milkTween);
            }
        }

        var i = 0;
        foreach (var tween in milkTweens)
        {
            tween.Duration = TweenLength;
            // The delay grows by length plus gap for each found tween: with 0, 0.5 and 0.5 the
            // delays are 0, 1 and 2 seconds, and missing names leave no gap.
            tween.Delay = InitialDelay + (TweenLength + TimeBetweenTweens) * i;
            
            var alpha = tween.GetComponent<TweenAlpha>();
            var widget = tween.GetComponent<UIWidget>();

            if (alpha != null && widget != null) 
            {
                widget.alpha = alpha.from;
            }
            i++;
        }
    }

    void Start()
    {
        foreach (var tween in milkTweens)
        {
            tween.PlayTween();
        }

        enabled = false;
    }
}
