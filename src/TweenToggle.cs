/*
 * Shows and hides a UI element by playing all its tweeners, including those on remoteTweenObjects,
 * forward or in reverse. The tweens list is built lazily and hooks each tweener's finish callback
 * to onTweenFinished. Once no tweener is still enabled, onTweenFinished clears isTweening and runs
 * the one-shot callback and the completion event. On hide it may also deactivate the object and
 * show queued toggles. Show and Hide called before Start only record the intent through
 * showOnStart, which Start then applies directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TweenToggle : MonoBehaviour {
    public delegate void OnToggleCompleteHandler(TweenToggle sender);
    public event OnToggleCompleteHandler OnShowComplete;
    public event OnToggleCompleteHandler OnHideComplete;

    public bool showOnStart = false;

    /// <summary>
    /// Callbacks for the next hide or show completion only. Each is cleared before it runs, and a
    /// second call before completion replaces the first.
    /// </summary>
    Action onHideOneshot;
    Action onShowOneshot;

    public bool disableOnHide = true;
    public bool bindToMenu = false;

    /// <summary>
    /// Target state, set when a transition begins, not when it finishes.
    /// </summary>
    bool show = false;
    
    /// <summary>
    /// Raised while the immediate helpers reset tweeners, so any finish callback fired during the
    /// reset is ignored.
    /// </summary>
    bool blockTweenCompleteEvent = false;

    bool _isTweening = false;

    public bool isShown { get { return show; } }

    public bool isTweening { get { return _isTweening; } private set { _isTweening = value; } }

    // Toggles to show once this one has finished hiding
    TweenToggle[] queuedToShow;

    public List<GameObject> remoteTweenObjects;

    List<UITweener> _tweens;
    /// <summary>
    /// Built on first read. The hook loop reads this property again but finds _tweens already set,
    /// so it walks the list just built.
    /// </summary>
    List<UITweener> tweens {
        get {
            if(_tweens == null) {
                _tweens = new List<UITweener>(base.GetComponents<UITweener>());

                if(remoteTweenObjects != null && remoteTweenObjects.Count > 0) {
                    foreach(var r in remoteTweenObjects) {
                        var _rt = r.GetComponents<UITweener>();
                        if(_rt != null && _rt.Length > 0) {
                            _tweens.AddRange(_rt);
                        }
                    }
                }

                foreach(var t in tweens) {
                    t.AddOnFinished(new EventDelegate(onTweenFinished));
                }
            }

            return _tweens;
        }
    }

    bool hasStarted = false;

    void Start() {
        hasStarted = true;

        // A menu-bound toggle starts shown. A hidden toggle resets its tweeners to the start and,
        // with disableOnHide, deactivates them and itself.
        show = showOnStart || bindToMenu;
        isTweening = show;

        foreach(var t in tweens) {
            t.enabled = show;

            if(!show && disableOnHide) {
                t.gameObject.SetActive(false);
            }


            if(!show) {
                t.ResetToBeginning();
            }
        }

        if(!show && disableOnHide) {
            this.gameObject.SetActive(false);
        }
    }

    void OnMenuOpen() {
        if(bindToMenu) {
            Show();
        }
    }
    void OnMenuClose() {
        if(bindToMenu) {
            Hide();
        }
    }

    /// <summary>
    /// Remembers toggles to show once this one has fully hidden. A later call replaces an earlier
    /// queue and logs a warning listing it.
    /// </summary>
    public void HideThenShow(params TweenToggle[] other) {
        if(queuedToShow != null && queuedToShow.Length > 0) {
            Debug.LogWarning("Next tween is already queued with toggle " + this.gameObject.name);
            foreach(var t in queuedToShow) {
                Debug.Log("already queued: " + t.name);
            }
        }
        queuedToShow = other;
        Hide();
    }

    public void Hide(Action callback) {
        onHideOneshot = callback;
        Hide();
    }

    /// <summary>
    /// Hiding an already hidden toggle completes at once, so the callback and OnHideComplete still
    /// fire.
    /// </summary>
    public void Hide(bool immediate = false) {
        if(show || (!hasStarted && this.showOnStart)) {
            show = false;
            showOnStart = false;

            if(!hasStarted) {
                //Never hidden so we can't tween. This should never happen since showOnStart will change after Start is called
                CompleteHide();
            } else {
                if(immediate) {
                    HideImmediate();
                } else {
                    ToggleAll();
                }
            }
        } else {
            CompleteHide();
        }
    }

    public void Show(Action callback) {
        onShowOneshot = callback;
        Show();
    }

    /// <summary>
    /// Showing an already shown toggle completes at once. Before Start, it only marks the toggle to
    /// start shown and activates the object.
    /// </summary>
    public void Show(bool immediate = false) {
        if(show == false) {
            if(!hasStarted) {
                //Start hasn't completed so we can't determine animation. Schedule it for next update
                showOnStart = true;
                isTweening = true;
                this.gameObject.SetActive(true);
            } else {
                this.gameObject.SetActive(true);
                show = true;

                if(immediate) {
                    ShowImmediate();
                } else {
                    ToggleAll();
                }
            }
        } else {
            CompleteShow();
        }
    }

    public void SetVisible(bool visible, bool immediate = false) {
        if(visible) {
            Show(immediate);
        } else {
            Hide(immediate);
        }
    }

    /// <summary>
    /// Counts the tweeners still enabled, relying on each tweener disabling itself when it ends.
    /// The count reaches zero only when the last one finishes, so earlier callbacks do nothing.
    /// </summary>
    private void onTweenFinished() {
        if(blockTweenCompleteEvent) {
            return;
        }

        int enabled = 0;

        foreach(var t in tweens) {
            if(t.enabled) enabled++;
        }

        if(enabled == 0) {
            isTweening = false;
        }

        if(enabled == 0) {
            if(show) {
                CompleteShow();
            } else {
                // Menu-bound toggles stay active when hidden. Otherwise the object and each remote
                // object are deactivated before the completion callbacks run.
                if(disableOnHide) {
                    if(bindToMenu) {
                        Debug.LogWarning("Cannot disable a tween toggle when bound to a menu");
                    } else {
                        this.gameObject.SetActive(false);
                        foreach(var r in remoteTweenObjects) {
                            r.SetActive(false);
                        }
                    }
                }

                CompleteHide();

                if(queuedToShow != null) {
                    foreach(var q in queuedToShow) {
                        q.Show();
                    }

                    queuedToShow = null;
                }
            }
        }
    }

    private void CompleteHide() {
        if(onHideOneshot != null) {
            var callback = onHideOneshot;
            onHideOneshot = null;
            callback();
        }

        if(OnHideComplete != null) {
            OnHideComplete(this);
        }
    }
    private void CompleteShow() {
        if(onShowOneshot != null) {
            var callback = onShowOneshot;
            onShowOneshot = null;
            callback();
        }
        if(OnShowComplete != null) {
            OnShowComplete(this);
        }
    }

    /// <summary>
    /// Restarts each tweener from its start and plays it in reverse, with finish callbacks blocked
    /// while it is reset. With no tweeners, the hide finishes within the call.
    /// </summary>
    private void HideImmediate() {
        if(tweens.Count == 0) {
            isTweening = false;
            onTweenFinished();
        } else {
            isTweening = true;

            foreach(var t in tweens) {
                blockTweenCompleteEvent = true;
                t.gameObject.SetActive(true);
                t.PlayForward();
                t.ResetToBeginning();
                blockTweenCompleteEvent = false;
                t.PlayReverse();
            }
        }
    }

    /// <summary>
    /// Mirror of HideImmediate: each tweener is reset from the reverse side and played forward.
    /// </summary>
    private void ShowImmediate() {
        if(tweens.Count == 0) {
            isTweening = false;
            onTweenFinished();
        } else {
            isTweening = true;
            foreach(var t in tweens) {
                blockTweenCompleteEvent = true;
                t.gameObject.SetActive(true);
                t.PlayReverse();
                t.ResetToBeginning();
                blockTweenCompleteEvent = false;
                t.PlayForward();
            }
        }
    }

    /// <summary>
    /// With no tweeners, the transition completes within the call through onTweenFinished with a
    /// zero count.
    /// </summary>
    private void ToggleAll() {
        isTweening = true;

        if(tweens.Count == 0) {
            isTweening = false;
            onTweenFinished();
        } else {
            foreach(var t in tweens) {
                if(show) {
                    t.gameObject.SetActive(true);
                    t.PlayForward();
                } else {
                    t.PlayReverse();
                }
            }

        }
    }

}
