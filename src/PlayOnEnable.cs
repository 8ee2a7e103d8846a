/*
 * Plays the attached AudioSource every time this component is enabled.
 */
using UnityEngine;


[RequireComponent(typeof(AudioSource))]
public class PlayOnEnable : MonoBehaviour
{
	private void Start()
	{
	}

	private void OnEnable()
	{
		GetComponent<AudioSource>().Play();
	}
}
