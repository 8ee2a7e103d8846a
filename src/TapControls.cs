/*
 * Turns two steering buttons into inputSteer: left alone gives -1, right alone gives 1, and both
 * or neither give 0.
 */
using UnityEngine;

public class TapControls : PlayerControls {
    bool leftPressed = false;
    bool rightPressed = false;

    void OnSteerLeft(bool pressed) {
        // Presses are ignored when there is no player or this object is inactive, leaving the last
        // stored state in place.
        if (!player || !gameObject.activeInHierarchy) {
            return;
        }

        if (pressed) {
            leftPressed = true;
        } else {
            leftPressed = false;
        }
    }

    void OnSteerRight(bool pressed) {
        if (!player || !gameObject.activeInHierarchy) {
            return;
        }

        if (pressed) {
            rightPressed = true;
        } else {
            rightPressed = false;
        }
    }

    void OnTurbo() {
    }

    protected override void UpdateInput() {
        if (leftPressed && rightPressed) {
            inputSteer = 0;
        } else if (leftPressed) {
            inputSteer = -1;
        } else if (rightPressed) {
            inputSteer = 1;
        } else {
            inputSteer = 0;
        }
    }
}
