/*
 * Unity component that averages the frame rate over windows of about one second and draws the
 * result with IMGUI at a fixed screen rectangle.
 */
using UnityEngine;

/// <summary>
/// FPS显示组件 
/// </summary>
public class FPSShower: MonoBehaviour
{
	private const float updateTime = 1.0f;

	public Color textColor = Color.white;
	public int guiFontSize = 50;

	private float frames = 0f;
	private float time = 0f;
	private string label = string.Empty;
	private string fps;
	private GUIStyle style = new GUIStyle();

	private void Awake()
	{
		// The style is set once in Awake, so later changes to these fields do not reach the label.
		style.fontSize = guiFontSize;
		style.normal.textColor = textColor;
	}

	private void Update()
	{
		// For example, 58 frames over 1.02 s shows "FPS: 56.86". Until the first window closes,
		// fps is null.
		if (time >= updateTime)
		{
			fps = "FPS: " + (frames / time).ToString("f2");
			time = 0f;
			frames = 0f;
		}
		frames++;
		time += Time.deltaTime;
	}

	private void OnGUI()
	{
		GUI.Label(new Rect(10, 600, 500, 300), fps, style);
	}
}
