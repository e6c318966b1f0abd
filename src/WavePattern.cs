/*
 * Moves the object left at horizontalSpeed and sets its y from a curve, sampled by x position,
 * elapsed time or x-curve time.
 */
using UnityEngine;

public class WavePattern : MonoBehaviour {

	public AnimationCurve curve;
	public float horizontalSpeed;
	public float waveLength;
	public float amplitude;

	public bool active;

	private float yOrigin;

	public bool useXCurve;
	public AnimationCurve xCurve;
	private float xCurveTime;
	public float xAmplitude;

	// Use this for initialization
	private void Awake () {
		yOrigin = transform.position.y;
	}
	
	// Update is called once per frame
	private void Update () {
		// Because && binds tighter than ||, alwaysActive alone activates the object. Once active
		// is set, nothing here clears it.
		if (transform.position.x <= CameraScript.mainCamera.bounds.xMax + 2 && transform.position.y <= CameraScript.mainCamera.bounds.yMax + 2 && transform.position.y >= CameraScript.mainCamera.bounds.yMin - 2 || alwaysActive) active = true;

		if (active && !EnemyScript.glitching) {
			Vector3 pos = transform.position;
			if (useXCurve) {
				// In this mode the curve scales the horizontal speed over time, and xAmplitude
				// stretches the time axis.
				pos.x -= (xCurve.Evaluate (xCurveTime * xAmplitude)) * horizontalSpeed * Time.deltaTime;
				xCurveTime += Time.deltaTime;
			} else {
				pos.x -= horizontalSpeed * Time.deltaTime;
			}
			// useXTimeForY takes precedence over useTimeNotX. The sampled value is scaled by
			// amplitude before evaluation, and the curve output is scaled by waveLength.
			pos.y = yOrigin + curve.Evaluate ((useXTimeForY ? xCurveTime : useTimeNotX ? timer : pos.x) * amplitude) * waveLength;
			transform.position = pos;

			timer += Time.deltaTime;
		}
	}

	public bool useXTimeForY;
	public bool useTimeNotX;

	private float timer;

	public bool alwaysActive;
}
