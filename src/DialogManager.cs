/*
 * Shows modal dialogs with zero, one or two action buttons through one scene instance. The static
 * Open overloads push a DialogData record onto a stack and ask the parent menu root to open this
 * menu as a modal. OnMenuOpen then draws the top record and tweens the window in. Dismiss closes
 * the modal, and OnMenuClose pops the record. The tween hide-complete handlers then either redraw
 * the next record still on the stack or release the menu once the stack is empty. Button clicks
 * and the back press run the top record's actions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(ControlGroup))]
[RequireComponent(typeof(UIMenuController))]
public class DialogManager : MonoBehaviour {
    

    // Public input components
    public ControlButton actionSingle;
    public ControlButton actionDouble1;
    public ControlButton actionDouble2;
    public ControlLabel actionSingleText;
    public ControlLabel actionDouble1Text;
    public ControlLabel actionDouble2Text;

    public ControlLabel titleLabel;
    public ControlLabel textLabel;
    public TweenToggle windowTween;
    public TweenToggle backpanelTween;

    public UIMenuRoot.UIMenuRootType parentUI;

    /// <summary>
    /// Holds everything one dialog needs. actionText and actions are matched by index, and SetData
    /// never leaves either of them null.
    /// </summary>
    private class DialogData {
        public bool allowBack;
        public string[] actionText;
        public Action[] actions;
        public string title;
        public string text;
    }

    /// <summary>
    /// Set by the first Awake. Open and Dismiss dereference it, so an instance must have woken
    /// before they are called.
    /// </summary>
    static public DialogManager Instance { get; private set; }
    /// <summary>
    /// The top of the stack is the dialog being shown. An Open while another dialog is up pushes
    /// over it, and closing pops back to it.
    /// </summary>
    private Stack<DialogData> dataStack = new Stack<DialogData>();

    /// <summary>
    /// Stack.Peek throws on an empty stack, so isWaitDialog and OnPressBack check isOpen first.
    /// </summary>
    private DialogData current { get { return dataStack.Peek(); } }

    /// <summary>
    /// Opens a dialog with no buttons. SetData turns the null arrays into empty ones, which makes
    /// it a wait dialog by isWaitDialog.
    /// </summary>
    public static void Open(string title, string text) {
        Instance.SetData(title, text, null, null, false);
        UIMenuRoot.Get(Instance.parentUI).OpenModal(Instance.GetComponent<UIMenuController>().type);
    }

    public static void Open(string title, string text, string actionText, Action action, bool allowBack = false) {
        Instance.SetData(title, text, new string[] { actionText }, new Action[] { action }, allowBack);
        UIMenuRoot.Get(Instance.parentUI).OpenModal(Instance.GetComponent<UIMenuController>().type);
    }

    public static void Open(string title, string text, string action1Text, Action action1, string action2Text, Action action2, bool allowBack = false) {
        Instance.SetData(title, text, new string[] { action1Text, action2Text }, new Action[] { action1, action2 }, allowBack);
        UIMenuRoot.Get(Instance.parentUI).OpenModal(Instance.GetComponent<UIMenuController>().type);
    }

    /// <summary>
    /// Shows a platform message box instead of the in-game window, with the back panel as a
    /// backdrop. Nothing is pushed on the stack, so isOpen is unchanged.
    /// </summary>
    public static void OpenNative(string title, string text, string action1Text, Action action1, string action2Text, Action action2) {

        // If this is opened from a pause menu, the pause menu is already tweening so we can't do this.
        // As a temporary hack, I'm checking if the window is already shown and just leaving it open if so.
        var wasOpen = Instance.backpanelTween.isShown;

        if(!wasOpen) {
            Instance.backpanelTween.Show();
        }
        // Any response other than action1Text runs action2. If both labels are equal, action1
        // always runs.
        NativeDialogs.Instance.ShowMessageBox(title, text, new string[] { action1Text, action2Text }, false, (response) => {
            if(response == action1Text) {
                if(!wasOpen) {
                    Instance.backpanelTween.Hide();
                }
                action1();
            } else {
                if(!wasOpen) {
                    Instance.backpanelTween.Hide();
                }
                action2();
            }
        });
    }

    /// <summary>
    /// Closes the dialog after delay seconds of real time, then runs callback.
    /// </summary>
    public static void Dismiss(float delay, Action callback) {
        Instance.StartCoroutine(doDismissDelay(delay, callback));
    }

    /// <summary>
    /// The callback runs after the dialog close is requested, not after the close tween ends. The
    /// delay is in real time, so it also ends while Time.timeScale is zero.
    /// </summary>
    private static IEnumerator doDismissDelay(float delay, Action callback) {
        float end = Time.realtimeSinceStartup + delay;
        while (Time.realtimeSinceStartup < end) yield return null;
        Dismiss();
        callback();
    }

    /// <summary>
    /// The record is popped only in OnMenuClose, not here.
    /// </summary>
    public static void Dismiss() {
        UIMenuRoot.Get(Instance.parentUI).CloseModal();
    }

    /// <summary>
    /// False when no instance exists, and while the stack is empty.
    /// </summary>
    public static bool isOpen {
        get {
            return Instance != null && Instance.dataStack.Count > 0;
        }
    }

    /// <summary>
    /// A dialog with no actions counts as a wait dialog; with no dialog open there is none.
    /// </summary>
    public static bool isWaitDialog {
        get {
            return isOpen && Instance.current.actions.Length == 0;
        }
    }

    /// <summary>
    /// When the window is hidden and not tweening, the top record is drawn and the window is shown.
    /// When the window is already shown, it is hidden instead, and windowTween_OnHideComplete then
    /// draws the new top record and shows it again. A hidden window that is still tweening is left
    /// alone.
    /// </summary>
    void OnMenuOpen() {
        PlayPopIn();
        if(!windowTween.isShown) {
            if(!windowTween.isTweening) {
                DisplayData(current);
                windowTween.Show();
            }
        } else {
            if(windowTween.isShown) {
                windowTween.Hide();
            }
        }

        if(!backpanelTween.isShown) {
            backpanelTween.Show();
        }
    }

    /// <summary>
    /// Pops before hiding, so the hide callback and windowTween_OnHideComplete see the remaining
    /// count. With records left, the next one is redrawn; with none left, the back panel is hidden
    /// too.
    /// </summary>
    void OnMenuClose() {
        PlayPopOut();
        if(dataStack.Count > 0) {
            dataStack.Pop();
            windowTween.Hide(() => {
                if(dataStack.Count == 0) {
                    backpanelTween.Hide();
                }
            });
        } else {
            Debug.LogError("Trying to close a dialog while there are none open.");
        }        
    }

    /// <summary>
    /// Clicks are ignored while the window tweens. During a swap the labels on screen and the top
    /// record can differ.
    /// </summary>
    public void OnClick_SingleAction() {
        if(windowTween.isTweening) {
            Debug.LogWarning("Window is tweening - ignoring Action");
            return;
        }
        current.actions[0]();
    }

    public void OnClick_DoubleAction1() {
        if(windowTween.isTweening) {
            Debug.LogWarning("Window is tweening - ignoring Action 1");
            return;
        }
        current.actions[0]();
    }

    public void OnClick_DoubleAction2() {
        if(windowTween.isTweening) {
            Debug.LogWarning("Window is tweening - ignoring Action 2");
            return;
        }
        current.actions[1]();
    }

    private void SetData(string title, string text, string[] actionText, Action[] actions, bool allowBack) {
        var data = new DialogData() {
            actions = actions ?? new Action[] {},
            actionText = actionText ?? new string[] {},
            text = text,
            title = title,
            allowBack = allowBack,
        };

        dataStack.Push(data);
    }

    private void DisplayData(DialogData data) {
        titleLabel.text = data.title;
        textLabel.text = data.text;

        // The buttons follow the action count. A count of 1 shows the single button, 2 shows the
        // pair, and any other count, such as 0 for a wait dialog, hides all three.
        actionSingle.gameObject.SetActive(data.actions.Length == 1);
        actionDouble1.gameObject.SetActive(data.actions.Length == 2);
        actionDouble2.gameObject.SetActive(data.actions.Length == 2);

        if(data.actions.Length == 1) {
            actionSingleText.text = data.actionText[0];
            actionSingle.GetComponent<ControlElement>().Select();
        } else if(data.actions.Length == 2) {
            actionDouble1Text.text = data.actionText[0];
            actionDouble2Text.text = data.actionText[1];
            // With two actions, the second button gets the first selection. That is also the
            // action OnPressBack runs.
            actionDouble2.GetComponent<ControlElement>().Select();
        }
    }

    /// <summary>
    /// A second instance destroys its own game object, so the first one stays the singleton.
    /// </summary>
    void Awake() {
        if(Instance != null) {
            UnityEngine.Object.Destroy(base.gameObject);
            return;
        }

        Instance = this;

        windowTween.OnHideComplete += windowTween_OnHideComplete;
        backpanelTween.OnHideComplete += backpanelTween_OnHideComplete;  
    }

    /// <summary>
    /// Only the live singleton unhooks its handlers and clears Instance, so destroying a duplicate
    /// leaves the first instance intact.
    /// </summary>
    void OnDestroy() {
        if(Instance == this) {
            windowTween.OnHideComplete -= windowTween_OnHideComplete;
            backpanelTween.OnHideComplete -= backpanelTween_OnHideComplete;  

            Instance = null;
        }
    }

    /// <summary>
    /// Back works only when the top dialog allows it. It runs the single action, or the second of
    /// two, and does nothing for a wait dialog.
    /// </summary>
    void OnPressBack() {

        if(isOpen && current.allowBack) {
            if(current.actions.Length == 1) {
                OnClick_SingleAction();
            } else if(current.actions.Length == 2) {
                OnClick_DoubleAction2();
            }
        }
    }

    /// <summary>
    /// Once the back panel has hidden with no dialogs left, the menu is released from its parent
    /// root. If a dialog was opened in the meantime, both panels come back and that dialog is
    /// drawn, unless the window is shown and still tweening.
    /// </summary>
    private void backpanelTween_OnHideComplete(TweenToggle sender) {
        if(dataStack.Count == 0) {
            UIMenuRoot.Get(this.parentUI).Release(this.GetComponent<UIMenuController>());
        } else {
            if(!windowTween.isShown || !windowTween.isTweening) {
                backpanelTween.Show();
                windowTween.Show();
                DisplayData(current);
            }
        }
    }

    /// <summary>
    /// Redraws the new top record after the old one has tweened out, so stacked dialogs swap their
    /// contents only while hidden.
    /// </summary>
    private void windowTween_OnHideComplete(TweenToggle sender) {
        if(dataStack.Count > 0) {
            backpanelTween.Show();
            windowTween.Show();
            DisplayData(current);
        }
    }

    private void PlayPopIn() {
        AudioManager.Instance.PlaySoundGroup(AudioManager.SoundGroup.ui_pop_in);
    }

    private void PlayPopOut() {
        AudioManager.Instance.PlaySoundGroup(AudioManager.SoundGroup.ui_pop_out);
    }
}
