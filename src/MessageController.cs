/*
 * Plays one animated text message. DisplayMessage sets the label's text, size and color, then
 * starts a coroutine that moves the object along a position curve and fades it along an alpha
 * curve. The object is deactivated when the animation ends. A new message stops any message still
 * running.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Awake fetches the UIWidget whose alpha the animation drives.
/// </summary>
[RequireComponent(typeof(UIWidget))]
public class MessageController : MonoBehaviour
{
    public ControlLabel label;

    private UIWidget widget;
    private Vector3 positionOffset;
    private Transform cachedTransform;

    [System.Serializable]
    public class MessageAnimationData
    {
        public AnimationCurve position;
        public AnimationCurve alpha;
        public Color color;
    }

    void Awake()
    {
        widget = GetComponent<UIWidget>();
        cachedTransform = transform;
        // This is the rest position captured at Awake. The position curve adds to its y value, so
        // curve values are offsets.
        positionOffset = cachedTransform.localPosition;
    }

    public void DisplayMessage(string text, int fontSize, MessageAnimationData animationData)
    {
        // Unity cannot start a coroutine on an inactive object, so the object is activated first.
        gameObject.SetActive(true);
        StopAllCoroutines();

        label.text = text;
        label.fontSize = fontSize;
        label.color = animationData.color;

        StopAllCoroutines();
        StartCoroutine(Animate(animationData));
    }

    private IEnumerator Animate(MessageAnimationData animationData)
    {
        // The length is whichever curve ends later. A position curve ending at 1.5 s and an alpha
        // curve ending at 2 s give 2 s.
        float duration = Mathf.Max(animationData.position.keys.GetLast().time, animationData.alpha.keys.GetLast().time);

        float endTime = Time.time + duration;

        while(Time.time < endTime)
        {
            // t is the time elapsed since the animation began.
            float t = duration - (endTime - Time.time);

            cachedTransform.localPosition = new Vector3(positionOffset.x, positionOffset.y + animationData.position.Evaluate(t), positionOffset.z);
            widget.alpha = animationData.alpha.Evaluate(t);

            yield return null;
        }

        gameObject.SetActive(false);
    }
}
