/*
 * Animates a GUITexture through four frames, moving to the next one each time a countdown of
 * timeForNextFrame seconds runs out. On desktop builds, Awake loads the four textures from
 * Resources by name, resizes the pixel inset and halves the frame time.
 */
using UnityEngine;

[System.Serializable]
public class DazedUI : MonoBehaviour {
	
	private GUITexture gui;
	public Texture2D Texture1;
	public Texture2D Texture2;
	public Texture2D Texture3;
	public Texture2D Texture4;

	public float timeForNextFrame = 0.5f;

	private int currentFrame = 1;
	private float timeLeft;
	
	public int IPhoneXInset = -64;
	public int IPhoneYInset = 75;
	public int IPadXInset = -64;
	public int IPadYInset = 280;
	
	public string desktopTexture1;
	public string desktopTexture2;
	public string desktopTexture3;
	public string desktopTexture4;
	public int desktopSizeX;
	public int desktopSizeY;

	void Awake() {
		gui = (GUITexture)GetComponent(typeof(GUITexture));
		timeLeft = timeForNextFrame;
		if (ImmunityEngine.buildForDesktops) {
			Texture1 = (Texture2D)Resources.Load(desktopTexture1);
			Texture2 = (Texture2D)Resources.Load(desktopTexture2);
			Texture3 = (Texture2D)Resources.Load(desktopTexture3);
			Texture4 = (Texture2D)Resources.Load(desktopTexture4);
			Rect inset = gui.pixelInset;
			inset.width = desktopSizeX;
			inset.height = desktopSizeY;
			gui.pixelInset = inset;
			// For example, 0.5 becomes 0.25, so the animation plays twice as fast on desktops.
			timeForNextFrame = timeForNextFrame / 2;
			timeLeft = timeForNextFrame;
		}
	}

	void Update () {

		// When the countdown reaches zero, the leftover time is dropped and the full delay
		// restarts.
		if (timeLeft > 0) timeLeft -= Time.deltaTime;
		else {
			timeLeft = timeForNextFrame;
			currentFrame ++;
		}

		if (currentFrame == 1) gui.texture = Texture1;
		else if (currentFrame == 2) gui.texture = Texture2;
		else if (currentFrame == 3) gui.texture = Texture3;
		else if (currentFrame == 4) gui.texture = Texture4;
		else {
			currentFrame = 1;
			gui.texture = Texture1;
		}
	}
}
