using UnityEngine;

/// <summary>
/// The wildlife sounds of one spot; CanvasScript mutes them in the cab views.
/// </summary>
public class WolfSound : MonoBehaviour {
	public AudioSource Wolf;
	public AudioSource Eagle;
}
