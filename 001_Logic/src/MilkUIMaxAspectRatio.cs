/*
 * Limits a UI panel's width to MaxWidth on wide screens. The check runs once at the end of the
 * first frame and again whenever OnSettingsChanged is called.
 */
using System;
using UnityEngine;
using System.Collections;
using Lorrevia.Utils;
using System.Collections.Generic;

[RequireComponent(typeof(UIPanel))]
public class MilkUIMaxAspectRatio : MonoBehaviour {

    public int MaxWidth = 1920;
    
    void Start()
    {
        StartCoroutine(CheckClipCoroutine());
    }

    public void OnSettingsChanged()
    {
        CheckClip();
    }

    private IEnumerator CheckClipCoroutine()
    {
        yield return new WaitForEndOfFrame();
        CheckClip();
    }

    private void CheckClip()
    {
        var panel = this.GetComponent<UIPanel>();

        UIRoot root = panel.root;

        if (root == null)
        {
            root = gameObject.GetComponentInParent<UIRoot>();
        }

        // Clipping is reset first. A panel 2560 wide then gets a rect 1920 wide and root
        // activeHeight tall that constrains without clipping.
        panel.clipping = UIDrawCall.Clipping.None;
        
        var w = panel.width;
        if (w > MaxWidth)
        {
            panel.clipping = UIDrawCall.Clipping.ConstrainButDontClip;
            panel.SetRect(0, 0, System.Math.Min(MaxWidth, w), root.activeHeight);
        }
    }

}
