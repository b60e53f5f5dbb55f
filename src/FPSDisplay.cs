/*
 * Toggles a white top-left readout of frame time and frames per second with the slash key; Update
 * keeps a smoothed frame time that OnGUI turns into text.
 */
using UnityEngine;

//Used in debug to check FPS
public class FPSDisplay : MonoBehaviour
{
	private bool showFPS;
	private float deltaTime = 0.0f;
	void Update()
	{
		// Moving average giving each new frame 10% weight, e.g. 0.02 s averaged with a 0.03 s
		// frame gives 0.021 s.
		deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;

		if(Input.GetKeyDown(KeyCode.Slash))
		{
			showFPS = !showFPS;
		}

	}
	void OnGUI()
	{
		if(showFPS)
		{
			int w = Screen.width, h = Screen.height;
			GUIStyle style = new GUIStyle();
			
			Rect rect = new Rect(0, 0, w, h * 2 / 100);
			style.alignment = TextAnchor.UpperLeft;
			style.fontSize = h * 2 / 100;
			style.normal.textColor = new Color (1.0f, 1.0f, 1.0f, 1.0f);
			float msec = deltaTime * 1000.0f;
			float fps = 1.0f / deltaTime;
			string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
			GUI.Label(rect, text, style);
		}
	}
}
