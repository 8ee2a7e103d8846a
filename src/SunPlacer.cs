using UnityEngine;

[ExecuteInEditMode]
public class SunPlacer : MonoBehaviour {
    #if UNITY_EDITOR
    void OnDrawGizmosSelected() {
        if (transform.root.gameObject.tag == "Scene") {
            RenderSettings.sun = light;
        }
    }
    #endif
}
