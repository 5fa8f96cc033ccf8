/*
 * Displays frames per second, counted only at game speed 1 and refreshed four times a second.
 */
using UnityEngine;

public class FPSCounter : MonoBehaviour
{
	public UnityEngine.UI.Text fpsTextMesh;

	private int _frameCount = 0;
	private float _dt = 0.0f;
	private float _fps = 0.0f;
	private float _updateRate = 4.0f;

	// Update is called once per frame
	void Update()
	{
		MeasureFps();
	}
	// -------------------------------------------------------------------
	private void MeasureFps()
	{
		if(GameplayData.instance.GetGameSpeed() == 1f)
		{
			_frameCount++;
			_dt += Time.deltaTime;
			// With _updateRate 4 the window is 0.25 s. Example: 15 frames over 0.26 s give 57.7,
			// shown as 57, and the 0.01 s excess carries into the next window.
			if (_dt > 1.0f/_updateRate)
			{
				_fps = _frameCount / _dt ;
				_frameCount = 0;
				_dt -= 1.0f/_updateRate;

				DisplayFPS(_fps);
			}
		}
	}
	// -------------------------------------------------------------------
	private void DisplayFPS(float value)
	{
		int fpsAsInteger = (int)value;
		fpsTextMesh.text = fpsAsInteger.ToString();
	}
}
