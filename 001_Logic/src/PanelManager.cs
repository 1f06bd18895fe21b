/*
 * Keeps a stack of NGUI panels, created from Resources prefabs under the UIRoot, and animates each
 * change through a small state machine. Push, Pop and Switch change the stack and set State. The
 * State setter toggles input, then updatePanels picks the incoming and outgoing panels and starts
 * FadeOut and/or FadeIn, which end by setting State back to Idle. EndFade jumps straight to the
 * end of a running transition. Dialogs and text input are ordinary pushed panels whose callback
 * pops them before calling the caller's callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Lorrevia;
using Lorrevia.Input;
using UnityEngine;
using Coroutines = Lorrevia.Utils.Coroutines;

[RequireComponent(typeof(UIRoot))]
[AddComponentMenu("Lorrevia/PanelManager")]
public class PanelManager : MonoBehaviour
{
    public enum PanelManagerState
    {
        Created,
        FadeIn,
        FadeOut,
        Idle
    }

    public event Action OnPanelChange;

    private const float DefaultFadeTime = 1.0f;

    private static PanelManager sInstance = null;

    /// <summary>
    /// Stays Created until Start pushes StartPanel or goes Idle. Input is enabled only while Idle.
    /// </summary>
    private PanelManagerState state = PanelManagerState.Created;
    private List<UIPanel> panelStack;
    public string StartPanel;

    private int eventMask;

    public static PanelManager Instance
    {
        get { return sInstance; }
    }

    public PanelManagerState State
    {
        get { return state; }
        protected set
        {
            state = value;

            // Every assignment, Idle included, updates input and mouse handling and reruns
            // updatePanels. Setting State is therefore what starts a transition.
            InputManager.Instance.Enabled = state == PanelManagerState.Idle;

            var cam = UICamera.mainCamera.GetComponent<UICamera>();
            cam.useMouse = InputManager.Instance.Enabled;

            updatePanels();
        }
    }

    public int PanelCount
    {
        get { return panelStack.Count; }
    }

    public UIPanel CurrentPanel
    {
        get
        {
            if (panelStack.Count == 0)
            {
                return null;
            }

            return panelStack[panelStack.Count - 1];
        }
    }

    private void Start()
    {
        if (StartPanel != null && StartPanel.Length > 0)
        {
            Push(StartPanel);
        }
        else
        {
            State = PanelManagerState.Idle;
        }


        eventMask = UICamera.mainCamera.eventMask;
    }

    private void Awake()
    {
        sInstance = this;
        panelStack = new List<UIPanel>(5);
    }

    private void OnDestroy()
    {
        if (sInstance == this) sInstance = null;
    }

    public GameObject Switch(string panelPrefabName, bool clearStack)
    {
        // Switch returns null while a transition runs and before the first Idle.
        if (State != PanelManagerState.Idle)
        {
            return null;
        }
        if (clearStack)
        {
            // Walking from the top down lets RemoveAt always take the last element. Destroy itself
            // takes effect later in the frame.
            for (int i = panelStack.Count - 1; i >= 0; i--)
            {
                Destroy(panelStack[i].gameObject);
                panelStack.RemoveAt(i);
            }
        }
        else if (panelStack.Count > 0)
        {
            // Without clearStack, only the top panel is replaced.
            Destroy(panelStack[panelStack.Count - 1].gameObject);
            panelStack.RemoveAt(panelStack.Count - 1);
        }
        return Push(panelPrefabName);
    }

    public GameObject Push(string panelPrefabName)
    {
        if (State == PanelManagerState.FadeOut || State == PanelManagerState.FadeIn)
        {
            // A fade with no outgoing panel is finished at once. A fade that is still removing or
            // hiding a panel makes the push fail.
            if (panelOut == null)
            {
                EndFade();
            }
            else
            {
                return null;
            }
        }

        // Pushing the prefab already on top returns null. This works because pushed objects are
        // renamed to their prefab path.
        if (panelStack.Count > 0 && panelStack[panelStack.Count - 1].gameObject.name == panelPrefabName)
        {
            return null;
        }

        var prefab = Resources.Load(panelPrefabName) as GameObject;
        if (prefab == null)
        {
            return null;
        }

        var go = NGUITools.AddChild(gameObject, prefab);
        go.name = panelPrefabName;

        Push(go);
        return go;
    }

    private void Push(GameObject panelGO)
    {
        UIPanel panel = panelGO.GetComponent<UIPanel>();
        if (panel == null)
        {
            return;
        }

        // Offsetting depth by the stack size makes later panels draw above earlier ones.
        NGUITools.AdjustDepth(panelGO, panelStack.Count);
        panelStack.Add(panel);

        State = PanelManagerState.FadeIn;

        // Listeners run after State is FadeIn and the panel is already on the stack.
        if (OnPanelChange != null) OnPanelChange();
    }

    public void Pop()
    {
        if (State == PanelManagerState.FadeOut || State == PanelManagerState.FadeIn)
        {
            if (panelOut == null)
            {
                EndFade();
            }
            else
            {
                return;
            }
        }

        // Popping an empty stack does nothing. The top panel is removed later by FadeOut or
        // EndFade, not here.
        if (panelStack.Count <= 0)
        {
            return;
        }

        State = PanelManagerState.FadeOut;
    }

    public void ShowMessageBox(string title, string text)
    {
        string okText = "{Interact} " + Localization.Get("Ok");

        ShowDialog("UI/Menu/Dialog", title, text, okText, null);
    }

    public void ShowMessageBox(string title, string text, Action<bool> callback)
    {
        string okText = "{Interact} " + Localization.Get("Ok");

        ShowDialog("UI/Menu/Dialog", title, text, okText, callback);
    }

    public void ShowDialog(string title, string text, Action<bool> dialogCallback)
    {
        // The Interact-prefixed "Yes" label fills the yesText parameter, and the Cancel-prefixed
        // "No" label fills noText.
        string no = "{Interact} " + Localization.Get("Yes");
        string yes = "{Cancel} " + Localization.Get("No");

        ShowDialog("UI/Menu/Dialog", title, text, no, yes, dialogCallback);
    }

    public void ShowDialog(string dialogPrefabName, string titleText, string bodyText, string yesText, string noText, Action<bool> dialogCallback)
    {
        var dialog = ShowDialog(dialogPrefabName);
        if (dialog != null)
        {
            dialog.callback = (callback) =>
            {
                // Pop runs before the caller's callback, so during the callback State is FadeOut
                // with the dialog outgoing. A Push from there returns null, but ShowDialog ends
                // that fade first and can open a new dialog.
                Pop();

                if (dialogCallback != null)
                {
                    dialogCallback(callback);
                }
            };

            dialog.Show(titleText, bodyText, yesText, noText);
        }
    }

    public void ShowDialog(string dialogPrefabName, string titleText, string bodyText, string okText, Action<bool> dialogCallback)
    {
        var dialog = ShowDialog(dialogPrefabName);
        if (dialog != null)
        {
            dialog.callback = (callback) =>
            {
                Pop();

                if (dialogCallback != null)
                {
                    dialogCallback(callback);
                }
            };

            dialog.Show(titleText, bodyText, okText);
        }
    }

    private UIMessageBoxContainer ShowDialog(string dialogPrefabName)
    {
        // Unlike Push and ShowTextInput, a dialog first completes any running transition, so it
        // can open in the middle of a fade.
        EndFade();

        if (State != PanelManagerState.Idle)
        {
            return null;
        }

        var prefab = Resources.Load(dialogPrefabName) as GameObject;
        if (prefab == null)
        {
            return null;
        }

        var go = NGUITools.AddChild(gameObject, prefab);
        go.name = dialogPrefabName;

        Push(go);

        // A prefab without UIMessageBoxContainer is still pushed; the caller then gets null and
        // sets no callback.
        var dialog = go.GetComponent<UIMessageBoxContainer>();

        return dialog;
    }

    // Input Dialog functions-------------------------------------------------
    public void ShowTextInput(string title, string text, string defaultText, Action<bool, PlayerIndex, string> dialogCallback)
    {
        var no = "{Interact} " + Localization.Get("Ok");
        var yes = "{Cancel} " + Localization.Get("Cancel");

        var dialog = ShowTextInput("UI/Menu/TextInput");
        if (dialog != null)
        {
            dialog.callback = (callback, callbackText) =>
            {
                Pop();

                if (dialogCallback != null)
                {
                    // The player index passed on is always default(PlayerIndex).
                    dialogCallback(callback, default(PlayerIndex), callbackText);
                }
            };

            dialog.Show(title, text, no, yes, defaultText);
        }
    }

    private UITextInputContainer ShowTextInput(string dialogPrefabName)
    {
        // Unlike ShowDialog, text input is refused while a transition is running.
        if (State != PanelManagerState.Idle)
        {
            return null;
        }

        var prefab = Resources.Load(dialogPrefabName) as GameObject;
        if (prefab == null)
        {
            return null;
        }

        var go = NGUITools.AddChild(gameObject, prefab);
        go.name = dialogPrefabName;

        Push(go);

        var dialog = go.GetComponent<UITextInputContainer>();

        return dialog;
    }

    /// <summary>
    /// Shared by updatePanels, the fade coroutines and EndFade. Push and Pop treat a non-null
    /// panelOut as a transition they cannot cut short.
    /// </summary>
    private UIPanel panelIn;
    private UIPanel panelOut;

    private void updatePanels()
    {
        panelIn = null;
        panelOut = null;

        switch (state)
        {
            case PanelManagerState.FadeIn:
                // On a push, the new top fades in and the panel beneath becomes the outgoing one,
                // which is hidden but kept on the stack.
                panelIn = panelStack[panelStack.Count - 1];
                if (panelStack.Count > 1) panelOut = panelStack[panelStack.Count - 2];
                break;
            case PanelManagerState.FadeOut:

                if (panelStack.Count > 1)
                {
                    // On a pop, the top is outgoing and gets destroyed, and the panel beneath, if
                    // any, comes back in.
                    panelIn = panelStack[panelStack.Count - 2];
                    panelOut = panelStack[panelStack.Count - 1];
                }
                else
                {
                    panelOut = panelStack[panelStack.Count - 1];
                }

                break;
        }

        if (state != PanelManagerState.Idle)
        {
            // With more than one panel, or when popping, the fade-out path runs first and chains into FadeIn itself.
            if (panelStack.Count > 1 || state == PanelManagerState.FadeOut)
            {
                StartCoroutine(FadeOut());
            }
            else
            {
                StartCoroutine(FadeIn());
            }
        }
    }

    private MilkUIPlayTween findTweenEventByGroup(GameObject go, int tweenEventGroup)
    {
        // Returns the first MilkUIPlayTween on the object itself whose EventId matches. Group 1 is
        // used for showing and group 2 for hiding.
        MilkUIPlayTween[] tweenEvents = go.GetComponents<MilkUIPlayTween>();
        if (tweenEvents == null || tweenEvents.Length <= 0)
        {
            return null;
        }

        foreach(MilkUIPlayTween tEvent in tweenEvents)
        {
            if (tEvent.EventId == tweenEventGroup)
            {
                return tEvent;
            }
        }

        return null;
    }

    private IEnumerator FadeIn()
    {
        MilkUIPlayTween tEvent = null;

        if (panelIn != null)
        {
            yield return new WaitForEndOfFrame(); // make sure we have the next frame

            panelIn.gameObject.SetActive(true);

            // Only the wait length comes from the group-1 tween; this coroutine does not play it.
            tEvent = findTweenEventByGroup(panelIn.gameObject, 1);

            if (tEvent != null)
            {
                yield return StartCoroutine(Coroutines.WaitForRealSeconds(tEvent.Duration));
            }
        }

        // Reached even with no incoming panel, so every transition ends in Idle.
        State = PanelManagerState.Idle;
    }

    public bool IsFading
    {
        // Also true in Created, before the first transition has finished.
        get { return state != PanelManagerState.Idle; }
    }

    private IEnumerator FadeOut()
    {
        if (panelOut != null && panelIn != null)
        {
            // On a push both are set, so the new top stays hidden until the previous panel has
            // faded out.
            panelIn.gameObject.SetActive(false);
        }

        if (panelOut != null)
        {
            yield return new WaitForEndOfFrame(); // make sure we have the next frame

            panelOut.gameObject.SetActive(true);

            MilkUIPlayTween tEvent = findTweenEventByGroup(panelOut.gameObject, 2);

            if (tEvent != null)
            {
                // Plays the hide tween and waits its Duration before deactivating the panel.
                tEvent.PlayTween(2);

                yield return StartCoroutine(Coroutines.WaitForRealSeconds(tEvent.Duration));
            }

            // panelOut is a shared field, so it is checked again after the waits.
            if (panelOut != null)
            {
                panelOut.gameObject.SetActive(false);

                if (panelOut == panelStack[panelStack.Count - 1]) // only destroy the top panel
                {
                    NGUITools.Destroy(panelOut.gameObject);
                    panelStack.RemoveAt(panelStack.Count - 1);
                }
            }

            panelOut = null;
        }

        // FadeIn then shows panelIn, which is either the new top or the panel revealed beneath.
        yield return StartCoroutine(FadeIn());
    }

    public void EndFade()
    {
        // Mirrors the end of FadeOut: the outgoing panel is hidden, and it is destroyed and
        // removed only if it is the top.
        if (panelOut != null)
        {
            panelOut.gameObject.SetActive(false);
            if (panelOut == panelStack[panelStack.Count - 1]) // only destroy the top panel
            {
                NGUITools.Destroy(panelOut.gameObject);
                panelStack.RemoveAt(panelStack.Count - 1);
            }
            panelOut = null;
        }

        if (panelIn != null)
        {
            panelIn.gameObject.SetActive(true);

            MilkUIPlayTween tEvent = findTweenEventByGroup(panelIn.gameObject, 1);

            if (tEvent != null)
            {
                // The show tween is snapped to its end instead of being waited for.
                tEvent.ResetToEnd();
            }

        }

        // Stopping the coroutines before setting Idle keeps a running FadeOut or FadeIn from later
        // destroying a panel or setting State again.
        StopAllCoroutines();

        State = PanelManagerState.Idle;
    }
}
