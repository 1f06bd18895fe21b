/*
 * Runs a modal rebinding dialog that records which keys, mouse buttons or wheel, or gamepad
 * controls the player presses for one binding, then passes them to a callback. Init stores the
 * target device and binding, shows the panel and sets mIsVisible. OnGUI stores the latest
 * keyboard, mouse and scroll events in fields. Update reads those fields and polls the gamepad,
 * adds entries to per-device lists and updates the prompt text until enough entries exist. A skip
 * request, from Escape, the cancel button or holding gamepad B, adds a sentinel entry in place of
 * a real input. EndDialog then calls the handler that matches the device and pops the panel.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Attached to the dialog panel; expects the body label set in the inspector and a child object
/// whose name ends with CancelButtonTag.
/// </summary>
public class InputMapDialogScript : MonoBehaviour {

	public UILabel body;

    /// <summary>
    /// Used in Awake as a name suffix to find the cancel button among the children, so changing it
    /// in the inspector has to happen before Awake runs.
    /// </summary>
    public string CancelButtonTag = "Cancel";
    private GameObject cancelButton;
    /// <summary>
    /// A value of -1 means no pending mouse button; OnGUI or the polling in Update sets it, and the
    /// mouse branch of Update consumes it and resets it to -1.
    /// </summary>
    private int lastInputButton = -1;

	// Call all functions when you update human interaction
	public System.Action<InputMapDialogScript, bool, List<KeyCode>> OnKeyboardInteraction;
    /// <summary>
    /// The four lists are filled in parallel only where a stick is captured: the stick and
    /// direction lists each get one entry together, while buttons and triggers fill their own lists
    /// independently.
    /// </summary>
    public delegate void GamepadInteractionHandler(InputMapDialogScript ims, bool valid, List<Lorrevia.Input.Buttons> buttons, List<Lorrevia.Input.Trigger> triggers, List<Lorrevia.Input.Stick> sticks, List<Lorrevia.Input.StickDirection> directions);
    public GamepadInteractionHandler OnGamepadInteraction;
	/// <summary>
	/// The int list holds mouse button indices, with -1 for a skipped slot; the last argument is
	/// the wheel direction.
	/// </summary>
	public System.Action<InputMapDialogScript, bool, List<int>, int> OnMouseInteraction;
	public System.Action<InputMapDialogScript> OnCancel;

	/// <summary>
	/// Each list only grows while the dialog runs; its Count decides which prompt is shown and when
	/// the dialog ends.
	/// </summary>
	private List<KeyCode> inputKeys = new List<KeyCode>(4);
	private List<Lorrevia.Input.Buttons> inputButtons = new List<Lorrevia.Input.Buttons>(4);
	private List<int> inputMouseButtons = new List<int>(4);
	/// <summary>
	/// Stays -1 unless a wheel movement ends a button-type mouse binding, in which case it holds
	/// the sign stored by OnGUI.
	/// </summary>
	private int inputMouseWheel = -1;
	private List<Lorrevia.Input.Trigger> inputTrigger = new List<Lorrevia.Input.Trigger>(1);
	private List<Lorrevia.Input.Stick> inputStick = new List<Lorrevia.Input.Stick>(1);
	private List<Lorrevia.Input.StickDirection> inputDirection = new List<Lorrevia.Input.StickDirection>(1);
	
	/// <summary>
	/// Update does nothing while this is false; Init sets it and EndDialog clears it.
	/// </summary>
	private bool mIsVisible = false;
	public bool isVisible {
		get {
			return mIsVisible;
		}
	}
	
	// Current input mapping properties
	private Lorrevia.Input.Controller.Controller controller;
	public Lorrevia.Input.Controller.Controller Controller {
		get {
			return controller;
		}
	}
	private Lorrevia.Input.Controller.GameControllerBinds gameControllerInputBinds;
	public Lorrevia.Input.Controller.GameControllerBinds Binds {
		get {
			return gameControllerInputBinds;
		}
	}

	// Keyboard properties
	private KeyCode lastInputKey;
	/// <summary>
	/// Holds +1 or -1 after the first scroll and is 0 before any scroll.
	/// </summary>
	private int lastInputMouseWheel;

    // Button B properties
    private float buttonBPress = 0;
    /// <summary>
    /// Set when a B hold produced a skip; it keeps the following B release from being recorded as a
    /// binding.
    /// </summary>
    private bool buttonBSkipped = false;

    // Flags for key inputs
    private bool valid = false;
	/// <summary>
	/// Set by Escape, the cancel button or a long B hold, and cleared by the branch in Update that
	/// adds the sentinel entry for it.
	/// </summary>
	private bool skip = false;
	
	/// <summary>
	/// Finds the cancel button once and routes its clicks to OnButtonSkip; Init later reads that
	/// button's label, so Awake has to run first.
	/// </summary>
	void Awake() {

        cancelButton = Lorrevia.Utils.SceneUtils.GetChildWithSuffix(this.gameObject, CancelButtonTag);
        UIEventListener.Get(cancelButton).onClick += OnButtonSkip;
    }
	
	// Initialize parameters
	public void Init(Lorrevia.Input.Controller.Controller controller, Lorrevia.Input.Controller.GameControllerBinds binds) {
		
		// These two values choose which branch of Update runs and which handler EndDialog calls.
		this.controller = controller;
		this.gameControllerInputBinds = binds;
		NGUITools.SetActive(this.gameObject, true);

        UILabel cancelLabel = cancelButton.GetComponentInChildren<UILabel>();

		// The cancel label tells gamepad users to hold B, which matches the 0.6 second hold check
		// in Update; all other devices are told to press Escape.
		switch(controller) {
            case Lorrevia.Input.Controller.Controller.GAMEPAD:
                cancelLabel.text = Localization.Get("Hold {Gamepad_ButtonB} to skip");
                break;
            default:
                cancelLabel.text = Localization.Get("{Escape} Skip");
                break;
		}

		// Cleared here; Update writes the prompt on its next visible frame.
		body.text = string.Empty;

		if (!mIsVisible)
			mIsVisible = true;
	}
	
	/// <summary>
	/// Only raises the flag; the entry is added on the next Update for the current device.
	/// </summary>
	private void OnButtonSkip(GameObject go) {
		skip = true;
	}

    // First-approach to keyboard input
	void OnGUI() {
		// Keyboard, mouse and wheel events reach this class through IMGUI events; each one is only
		// stored here, and Update turns it into an entry.
		Event currentEvent = Event.current;
		if (currentEvent.type == EventType.KeyDown && currentEvent.keyCode != KeyCode.None) {
			Debug.Log(currentEvent.keyCode);
            lastInputKey = currentEvent.keyCode;
            // The event reports Return for both Enter keys, so if the keypad Enter is also down
            // this frame, the keypad key is stored instead.
            if (currentEvent.keyCode == KeyCode.Return && Input.GetKeyDown(KeyCode.KeypadEnter))
                lastInputKey = KeyCode.KeypadEnter;
        }
		else if (currentEvent.isMouse && currentEvent.type == EventType.MouseDown) {
			Debug.Log(currentEvent.button);
			// A click on the cancel button is left to skip the slot rather than being bound.
			if (UICamera.hoveredObject != cancelButton)
				lastInputButton = currentEvent.button;
		}
		else if (currentEvent.type == EventType.ScrollWheel) {
			Debug.Log(currentEvent.delta.y);
			if (currentEvent.delta.y != 0) {
				// Stores the negated sign, so a delta.y of -3 gives +1 and a delta.y of 2.5 gives
				// -1; a zero delta keeps the previous value.
				lastInputMouseWheel = -System.Math.Sign(currentEvent.delta.y);
			}
		}
	}

    // Update is called once per frame
    public void Update() {

		// Before Init, and after EndDialog, no input is read or recorded.
		if (!mIsVisible)
			return;

		// Escape requests a skip for every device, not only the keyboard.
		if (Input.GetKeyDown(KeyCode.Escape))
			skip = true;
		
		// Passed to the gamepad branch below so that a B release tied to a hold skip is not taken
		// as the chosen button.
		bool releasedAButtons = false;

        switch(controller) {
            case Lorrevia.Input.Controller.Controller.KEYBOARD:
                // The Shift keys are polled here as well; either one becomes the pending key, and
                // a later OnGUI event in the same frame can replace it.
                if (Input.GetKeyDown(KeyCode.LeftShift))
                    lastInputKey = KeyCode.LeftShift;
                else if (Input.GetKeyDown(KeyCode.RightShift))
                    lastInputKey = KeyCode.RightShift;
                break;
            case Lorrevia.Input.Controller.Controller.MOUSE:
                // Polls mouse buttons 3 to 9 and keeps the lowest one pressed this frame.
                for (int i = 3; i < 10; i++) {
                    if (Input.GetMouseButtonDown(i)) {
                        lastInputButton = i;
                        break;
                    }
                }
                break;
            case Lorrevia.Input.Controller.Controller.GAMEPAD:

                // Starts timing on the frame B goes down.
                if (Lorrevia.Input.Gamepad.ButtonPressed(Lorrevia.Input.InputManager.PlayerIndices, Lorrevia.Input.Buttons.B)) {
                    buttonBPress = Time.realtimeSinceStartup;
                }

                if (Lorrevia.Input.Gamepad.ButtonStatus(Lorrevia.Input.InputManager.PlayerIndices, Lorrevia.Input.Buttons.B)) {
                    // Example: B pressed at 10.0 triggers a skip at 10.6 or later; the time is
                    // then reset, so if B stays held another skip can follow from 11.2.
                    if (buttonBPress != 0 && (Time.realtimeSinceStartup - buttonBPress) >= 0.6f) {
                        buttonBPress = Time.realtimeSinceStartup;
                        skip = true;
                        buttonBSkipped = true;
                    }
                    if (buttonBSkipped) {
                        releasedAButtons = true;
                    }
                } else {
                    // On the frame after B goes up, the release is still flagged once and the skip
                    // marker is cleared; then timing stops.
                    if (buttonBSkipped) {
                        releasedAButtons = true;
                        buttonBSkipped = false;
                    }
                    buttonBPress = 0;
                }

                break;
            default:
                break;
        }

		switch (controller) {
            case Lorrevia.Input.Controller.Controller.KEYBOARD:
                if (skip) {
                    // A skipped keyboard slot is stored as KeyCode -1 without setting valid.
                    inputKeys.Add((KeyCode)(-1));
                    skip = false;
                }
                else if (lastInputKey != KeyCode.None) {
                    // Escape is not a valid input
                    if (lastInputKey == KeyCode.Escape)
                        break;

                    // The key is consumed so that one press adds exactly one entry.
                    inputKeys.Add(lastInputKey);
                    lastInputKey = KeyCode.None;
                    valid = true;
                }

                // The prompt and the end check both use the list Count, so a skip and a real key
                // both move on to the next direction.
                switch (gameControllerInputBinds.Type) {
                    case Lorrevia.Input.InputType.BUTTON:
                    case Lorrevia.Input.InputType.ANALOG_BUTTON:
                        body.text = Localization.Get("PRESS_KEY");
                        if (inputKeys.Count > 0) {
                            EndDialog();
                        }
                        break;

                    case Lorrevia.Input.InputType.DIRECTIONAL:
                        // Horizontal bindings ask for left then right; any other category asks for
                        // up then down.
                        if (gameControllerInputBinds.Category == "Horizontal") {
                            if (inputKeys.Count < 1) {
                                body.text = Localization.Get("PRESS_LEFT_KEY");
                            }
                            else {
                                body.text = Localization.Get("PRESS_RIGHT_KEY");
                            }
                        }
                        else {
                            if (inputKeys.Count < 1) {
                                body.text = Localization.Get("PRESS_UP_KEY");
                            }
                            else {
                                body.text = Localization.Get("PRESS_DOWN_KEY");
                            }
                        }
                        // Ends only when exactly two entries exist.
                        if (inputKeys.Count == 2) {
                            EndDialog();
                        }
                        break;

                    case Lorrevia.Input.InputType.DIRECTIONAL_4:
                        // Four-way bindings fill slots in the order up, down, left, right, so list
                        // index 0 is up and index 3 is right.
                        if (inputKeys.Count < 1) {
                            body.text = Localization.Get("PRESS_UP_KEY");
                        }
                        else if (inputKeys.Count < 2) {
                            body.text = Localization.Get("PRESS_DOWN_KEY");
                        }
                        else if (inputKeys.Count < 3) {
                            body.text = Localization.Get("PRESS_LEFT_KEY");
                        }
                        else {
                            body.text = Localization.Get("PRESS_RIGHT_KEY");
                        }

                        if (inputKeys.Count == 4) {
                            EndDialog();
                        }
                        break;
                }
                break;
            case Lorrevia.Input.Controller.Controller.GAMEPAD:

                Lorrevia.Input.Stick stick;
                Lorrevia.Input.StickDirection direction;
                Lorrevia.Input.Buttons button;
                Lorrevia.Input.Trigger trigger;
                // Passed by ref to each gamepad query; the query calls below can write to it.
                Lorrevia.GamepadIndex gpIndex = Lorrevia.GamepadIndex.NONE;

                switch (gameControllerInputBinds.Type) {
                    case Lorrevia.Input.InputType.BUTTON:
                        body.text = Localization.Get("PRESS_BUTTON");
                        // For a button binding, a skip adds ERROR and ends the dialog at once.
                        if (skip) {
                            inputButtons.Add(Lorrevia.Input.Buttons.ERROR);
                            skip = false;
                            EndDialog();
                        }
                        else {
                            // Taken on release rather than on press. Clicks of the stick buttons
                            // are not accepted, nor is a release in a frame where releasedAButtons
                            // is set.
                            if (Lorrevia.Input.Gamepad.ButtonReleased(
                                            Lorrevia.Input.InputManager.PlayerIndices,
                                            out button,
                                            ref gpIndex)) {
                                if (button != Lorrevia.Input.Buttons.LEFT_STICK
                                    && button != Lorrevia.Input.Buttons.RIGHT_STICK
                                    && !releasedAButtons) {
                                    valid = true;
                                    inputButtons.Add(button);
                                    EndDialog();
                                }
                            }
                            else if (Lorrevia.Input.Gamepad.StickPressed(
                                            Lorrevia.Input.InputManager.PlayerIndices,
                                            out stick,
                                            out direction,
                                            ref gpIndex)) {
                                // A stick movement also completes a button binding, using the
                                // stick and direction lists instead of the button list.
                                valid = true;
                                inputStick.Add(stick);
                                inputDirection.Add(direction);
                                EndDialog();
                            }
                            else if (Lorrevia.Input.Gamepad.TriggerPressed(
                                            Lorrevia.Input.InputManager.PlayerIndices,
                                            out trigger,
                                            ref gpIndex)) {
                                valid = true;
                                inputTrigger.Add(trigger);
                                EndDialog();
                            }
                        }
                        break;
                    case Lorrevia.Input.InputType.DIRECTIONAL:
                        // Unlike the keyboard and mouse prompts, a vertical gamepad binding asks
                        // for down first and then up.
                        if (gameControllerInputBinds.Category == "Horizontal") {
                            if (inputButtons.Count < 1) {
                                body.text = Localization.Get("PRESS_LEFT_BUTTON");
                            }
                            else {
                                body.text = Localization.Get("PRESS_RIGHT_BUTTON");
                            }
                        }
                        else {
                            if (inputButtons.Count < 1) {
                                body.text = Localization.Get("PRESS_DOWN_BUTTON");
                            }
                            else {
                                body.text = Localization.Get("PRESS_UP_BUTTON");
                            }
                        }
                        // Each skip fills one slot with ERROR; the dialog ends when the second
                        // slot is filled.
                        if (skip) {
                            inputButtons.Add(Lorrevia.Input.Buttons.ERROR);
                            skip = false;
                            if (inputButtons.Count == 2) {
                                EndDialog();
                            }
                        }
                        else {
                            // A stick movement ends the dialog after a single stick and direction
                            // pair, without filling a second slot.
                            if (Lorrevia.Input.Gamepad.StickPressed(
                                        Lorrevia.Input.InputManager.PlayerIndices,
                                        out stick,
                                        out direction,
                                        ref gpIndex)) {
                                valid = true;
                                inputStick.Add(stick);
                                inputDirection.Add(direction);
                                EndDialog();
                            }
                            else if (Lorrevia.Input.Gamepad.ButtonReleased(
                                               Lorrevia.Input.InputManager.PlayerIndices,
                                               out button,
                                               ref gpIndex)) {
                                // Each released button fills one slot; the second one ends the
                                // dialog.
                                if (!releasedAButtons) {
                                    valid = true;
                                    inputButtons.Add(button);
                                    if (inputButtons.Count == 2) {
                                        EndDialog();
                                    }
                                }
                            }
                        }
                        break;
                    // For an analog binding, triggers are checked first, then sticks, then
                    // buttons, so when several are active in the same frame the trigger wins.
                    case Lorrevia.Input.InputType.ANALOG_BUTTON:
                        body.text = Localization.Get("PRESS_BUTTON");
                        if (skip) {
                            inputButtons.Add(Lorrevia.Input.Buttons.ERROR);
                            skip = false;
                            EndDialog();
                        }
                        else {
                            if (Lorrevia.Input.Gamepad.TriggerPressed(
                                            Lorrevia.Input.InputManager.PlayerIndices,
                                            out trigger,
                                            ref gpIndex)) {
                                valid = true;
                                inputTrigger.Add(trigger);
                                EndDialog();
                            }
                            else if (Lorrevia.Input.Gamepad.StickPressed(
                                                Lorrevia.Input.InputManager.PlayerIndices,
                                                out stick,
                                                out direction,
                                                ref gpIndex)) {
                                valid = true;
                                inputStick.Add(stick);
                                inputDirection.Add(direction);
                                EndDialog();
                            }
                            else if (Lorrevia.Input.Gamepad.ButtonReleased(
                                           Lorrevia.Input.InputManager.PlayerIndices,
                                           out button,
                                           ref gpIndex)) {
                                if (button != Lorrevia.Input.Buttons.LEFT_STICK
                                    && button != Lorrevia.Input.Buttons.RIGHT_STICK
                                    && !releasedAButtons) {
                                    inputButtons.Add(button);
                                    valid = true;
                                    EndDialog();
                                }
                            }
                        }
                        break;
                    case Lorrevia.Input.InputType.DIRECTIONAL_4:
                        // Uses the same up, down, left, right slot order as the keyboard four-way
                        // binding.
                        if (inputButtons.Count < 1) {
                            body.text = Localization.Get("PRESS_UP_BUTTON");
                        }
                        else if (inputButtons.Count < 2) {
                            body.text = Localization.Get("PRESS_DOWN_BUTTON");
                        }
                        else if (inputButtons.Count < 3) {
                            body.text = Localization.Get("PRESS_LEFT_BUTTON");
                        }
                        else {
                            body.text = Localization.Get("PRESS_RIGHT_BUTTON");
                        }
                        if (skip) {
                            inputButtons.Add(Lorrevia.Input.Buttons.ERROR);
                            skip = false;
                            // A skip fills one slot; the dialog ends once four entries exist.
                            if (inputButtons.Count >= 4) {
                                EndDialog();
                            }
                        }
                        else {
                            // A stick ends the four-way binding at once with one stick entry; no
                            // direction entry is added on this path.
                            if (Lorrevia.Input.Gamepad.StickPressed(
                                        Lorrevia.Input.InputManager.PlayerIndices,
                                        out stick,
                                        out direction,
                                        ref gpIndex)) {
                                valid = true;
                                inputStick.Add(stick);
                                EndDialog();
                            }
                            else if (Lorrevia.Input.Gamepad.ButtonReleased(
                                                Lorrevia.Input.InputManager.PlayerIndices,
                                                out button,
                                                ref gpIndex)) {
                                if (!releasedAButtons) {
                                    inputButtons.Add(button);
                                    valid = true;
                                    if (inputButtons.Count >= 4) {
                                        EndDialog();
                                    }
                                }
                            }
                        }
                        break;
                }

                break;

            case Lorrevia.Input.Controller.Controller.MOUSE:
                // Moves any pending click into the list before the binding rules are checked, so a
                // click and the end check happen in the same frame.
                if (lastInputButton != -1) {
                    inputMouseButtons.Add(lastInputButton);
                    lastInputButton = -1;
                    valid = true;
                }
			
                switch (gameControllerInputBinds.Type) {

                    case Lorrevia.Input.InputType.BUTTON:
                    case Lorrevia.Input.InputType.ANALOG_BUTTON:
                        body.text = Localization.Get("PRESS_BUTTON");
                        // Checked in this order: skip, then a recorded click, then a wheel
                        // movement. A wheel movement only counts when no button was clicked.
                        if (skip) {
                            inputMouseButtons.Add(-1);
                            skip = false;
                            EndDialog();
                        } else if (inputMouseButtons.Count > 0) {
                            EndDialog();
                        } else if (lastInputMouseWheel != 0) {
                            // The wheel result stays in its own field and is passed as the
                            // handler's last argument.
                            inputMouseWheel = lastInputMouseWheel;
                            valid = true;
                            EndDialog();
                        }
                        break;
                    case Lorrevia.Input.InputType.DIRECTIONAL:
                        if (gameControllerInputBinds.Category == "Horizontal") {
                            if (inputMouseButtons.Count < 1) {
                                body.text = Localization.Get("PRESS_LEFT_BUTTON");
                            } else {
                                body.text = Localization.Get("PRESS_RIGHT_BUTTON");
                            }
                        } else {
                            if (inputMouseButtons.Count < 1) {
                                body.text = Localization.Get("PRESS_UP_BUTTON");
                            } else {
                                body.text = Localization.Get("PRESS_DOWN_BUTTON");
                            }
                        }
                        // Each skip fills one slot with -1; like a click, it counts toward the two
                        // slots needed.
                        if (skip) {
                            inputMouseButtons.Add(-1);
                            skip = false;
                            if (inputMouseButtons.Count >= 2) {
                                EndDialog();
                            }
                        } else if (inputMouseButtons.Count >= 2) {
                            EndDialog();
                        }
                        break;
                    case Lorrevia.Input.InputType.DIRECTIONAL_4:
                        if (inputMouseButtons.Count < 1) {
                            body.text = Localization.Get("PRESS_UP_BUTTON");
                        } else if (inputMouseButtons.Count < 2) {
                            body.text = Localization.Get("PRESS_DOWN_BUTTON");
                        } else if (inputMouseButtons.Count < 3) {
                            body.text = Localization.Get("PRESS_LEFT_BUTTON");
                        } else {
                            body.text = Localization.Get("PRESS_RIGHT_BUTTON");
                        }
                        // Ends at four entries, whether they come from clicks or skips.
                        if (skip) {
                            inputMouseButtons.Add(-1);
                            skip = false;
                            if (inputMouseButtons.Count >= 4) {
                                EndDialog();
                            }
                        } else if (inputMouseButtons.Count == 4) {
                            EndDialog();
                        }
                        break;
                }

                break;
            default:
                break;
		}
    }

	/// <summary>
	/// Called once the current device's binding has enough entries, or right after a skip on
	/// single-entry bindings; it is the only place that hides the dialog.
	/// </summary>
	private void EndDialog() {
		
		// Only the handler for the current device is called, and it receives this dialog's own
		// list objects, not copies.
		switch(controller) {
            case Lorrevia.Input.Controller.Controller.KEYBOARD:
                if (OnKeyboardInteraction != null)
                    OnKeyboardInteraction(this, valid, inputKeys);
                break;
            case Lorrevia.Input.Controller.Controller.GAMEPAD:
                if (OnGamepadInteraction != null)
                    OnGamepadInteraction(this, valid, inputButtons, inputTrigger, inputStick, inputDirection);
                break;
            case Lorrevia.Input.Controller.Controller.MOUSE:
                if (OnMouseInteraction != null)
                    OnMouseInteraction(this, valid, inputMouseButtons, inputMouseWheel);
                break;
		}
		
		// Clearing the flag first stops Update from reading more input after the panel closes.
		mIsVisible = false;
        // The fade is ended before the panel is popped.
        PanelManager.Instance.EndFade();
        PanelManager.Instance.Pop();
	}
}
