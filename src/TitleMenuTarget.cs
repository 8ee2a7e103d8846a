/*
 * Holds a menu type, its menu controller and a float flag.
 */
using UnityEngine;

public class TitleMenuTarget : MonoBehaviour {
    public MenuType menu;
    public UIMenuController menuController;

    public bool allowFloat = true;


    void Start() {

    }

    void Update() {

    }
}
