/*
 * Width is 100 times progress, so 0.25 gives 25; ToString shows it to one decimal.
 */
using UnityEngine;

public class ProgressBarNoMask : MonoBehaviour
{
	public float width = 100f;

	public void SetProgress(float progress) { width = 100f * progress; }

	public override string ToString() { return "width " + width.ToString("0.#"); }
}
