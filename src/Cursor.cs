/*
 * Draws a custom mouse cursor every GUI pass as a window forced to the front, picking its texture
 * from the mouse button and two static flags that other code can set. Escape toggles a settings
 * window with buttons for fullscreen, loading the Menu scene and quitting, with a 0.2 s delay
 * between toggles.
 */
using UnityEngine;

[System.Serializable]
public class Cursor : MonoBehaviour {

public GUIStyle muStyle;
public GUISkin settSkin;
public AudioClip iWindow;
public Texture2D icon_normal;
public Texture2D icon_push;
public Texture2D icon_attack;
public Texture2D icon_get;
private Rect cursor_pos = new Rect(20, 20, 250, 216);
public static bool attackGlobal = false;
public static bool getGlobal = false;
private bool showSettings = false;
private float keyRate = 0.2f;
private float nextFire = 0f;

public void Start () {
 	Resources.UnloadUnusedAssets();
	Screen.showCursor = false;
}

public void OnGUI () { 
		Texture2D curr = icon_normal;
		if (Input.GetMouseButton(0))
			curr = icon_push;
		
		// The attack and get flags override the pressed-button icon; if both are set, get wins
		// because it is checked last.
		if (attackGlobal) curr = icon_attack;
		if (getGlobal) curr = icon_get;
		
		Vector3 mouse = Input.mousePosition;
		// GUI y grows downward while Input.mousePosition y grows upward, so y is flipped; e.g.
		// mouse y 100 on a 600-high screen gives 501.
		Rect cur = new Rect(mouse.x+1, ((mouse.y-Screen.height)*-1)+1, 32, 32);
		cur = GUI.Window (1000, cur, DoMyWindow, curr, muStyle);
		
		GUI.skin = settSkin;
		if (Input.GetKey ("escape") && Time.time > nextFire) {
			showSettings = !showSettings;
			nextFire = Time.time + keyRate;
			audio.PlayOneShot(iWindow);
		}
		if (showSettings) {
			Rect window = new Rect(Screen.width / 2 -160, Screen.height / 2 -160, 320, 320);
			window = GUI.Window (999, window, DoMyWindow2, Lng.GetText(1));
			GUI.BringWindowToFront(999);
		}
		
		
		GUI.BringWindowToFront(1000);
		
	
}

public void DoMyWindow(int windowID) {}

public void DoMyWindow2(int windowID) {
	
    if (GUI.Button(new Rect(35,40,250,24), Lng.GetText(14))) {
        Screen.fullScreen = !Screen.fullScreen;
		audio.PlayOneShot(iWindow);
		showSettings = false;
    }
	if (GUI.Button(new Rect(35,70,250,24), Lng.GetText(15))) {
		audio.PlayOneShot(iWindow);
		showSettings = false;
		Application.LoadLevel("Menu");
    }
    if (GUI.Button(new Rect(35,100,250,24), Lng.GetText(13))) {
        Application.Quit();
		print ("quit");
		audio.PlayOneShot(iWindow);
		showSettings = false;
    }
}}
