/*
 * Tags a camera target for a menu type. menuTarget searches this object's parents for a
 * TitleMenuTarget on every read.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TitleCameraTarget : MonoBehaviour {

    public MenuType menu;

    public TitleMenuTarget menuTarget { get { return transform.FindComponentInParents<TitleMenuTarget>(); } }

    void Start() {

    }

}
