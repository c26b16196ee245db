/*
 * Counts frames and, once at least a second of real time has passed, turns the count into a frame
 * rate. In debug builds that rate is drawn in the bottom-left corner.
 */
using UnityEngine;

public class HUDDebugDisplay : MonoBehaviour {

	private float lastTime;
	private int NumFrames;
	
	private string Text;
	private Color TextColor;
	
	private Rect TextRect;
	
	#region MonoBehaviour functions
	
	void Start() {
		TextRect = new Rect ();
		lastTime = Time.realtimeSinceStartup;
	}
	
	void Update() {
		NumFrames++;
		
		if (Time.realtimeSinceStartup - lastTime >= 1.0f) {
			// 58 frames over 1.02 s gives about 56.9, shown as 57 in green.
			float FrameRate = (float) NumFrames / (Time.realtimeSinceStartup - lastTime);
			
			Text = string.Format("FPS: {0:0}", FrameRate);
			TextColor = GetFrameRateColor(FrameRate);
			
			NumFrames = 0;
			
			lastTime = Time.realtimeSinceStartup;
		}
	}
	
	void OnGUI() {
		if(!Debug.isDebugBuild)
			return;
		
		GUI.color = TextColor;
		
		TextRect.width = 200;
		TextRect.height = 50;
		TextRect.x = 0;
		// The label's top edge sits half its height above the screen's bottom.
		TextRect.y = Screen.height - TextRect.height * 0.5f;
		
		GUI.Label (TextRect, Text);
	}
	
	#endregion
	
	Color GetFrameRateColor(float framesPerSecond) {
		if(framesPerSecond >= 30.0f)
			return Color.green;
		
		if(framesPerSecond >= 25.0f)
			return Color.yellow;
		
		return
			Color.red;
	}
}
