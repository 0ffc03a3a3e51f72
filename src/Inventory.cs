/*
 * Runs the player HUD: keys i and c toggle the inventory and character panels, f toggles
 * fullscreen, and the three share one delay. Opening panels narrows the main camera and moves an
 * inventory camera, while a bottom bar always shows health, mana and level. Every half second,
 * changed health or mana re-masks their bar textures through sset_dip, reading the static
 * RPG_player values. Cell and Cloth hold a free/busy flag and tint their material by colour name;
 * Cell also swaps its texture.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class Cell : MonoBehaviour {

 public Texture2D busyTxt, freeTxt;
 public bool free = true;
 
 public void Update () {}
 public void Start () {}
 
 public void busy(bool typ) {
 	if (typ) {
		renderer.material.mainTexture = busyTxt;
		free = false;
	} else {
		free = true;
		renderer.material.mainTexture = freeTxt;
	}
 }
 /// <summary>
 /// Names other than red, green and gray leave the colour unchanged; red and green are
 /// half-intensity tints.
 /// </summary>
 public void bg(string typ) {
 	if (typ == "red") {
		renderer.material.color = new Color(0.5f, 0f, 0f);
	}
 	if (typ == "green") {
 		renderer.material.color = new Color(0f, 0.5f, 0f);
	}
 	if (typ == "gray") renderer.material.color = new Color(0.3f, 0.3f, 0.3f, 1f);
 }

}

[System.Serializable]
public class Cloth : MonoBehaviour {

 public bool free = true;
 
 public void Update () {}
 public void Start () {}
 
 public void busy(bool typ) {
 	if (typ) {
		free = false;
	} else {
		free = true;
	}
 }
 public void bg(string typ) {
 	if (typ == "red") {
		renderer.material.color = new Color(0.5f, 0f, 0f);
	}
 	if (typ == "green") {
 		renderer.material.color = new Color(0f, 0.5f, 0f);
	}
 	if (typ == "gray") renderer.material.color = new Color(0.3f, 0.3f, 0.3f, 1f);
 }

}

[System.Serializable]
public class Inventory : MonoBehaviour {
	
	public GUISkin invSkin;
	public GUISkin barSkin;
	public Texture2D healthTx, manaTx;
	public Texture2D invTx1, invTx2;
	public Camera invCam;
	public AudioClip iWindow;
	public GUIStyle muButton;
	
	private Texture2D invTxTmp;
	/// <summary>
	/// Shared by i, c and f: any of them sets nextFire, so all three keys are blocked together for
	/// 0.2 s.
	/// </summary>
	private float keyRate = 0.2f;
	private float nextFire = 0f;
	private float updateDipRate = 0.5f;
	private float nextDip = 0f;
	private float nextFPS = 0f;
	private bool showInvent = false;
	private bool showChr = false;
	private Rect invRect = new Rect( 0, 0, 190, 433 );
	private Rect chrRect = new Rect( 0, 0, 190, 433 );
	private Rect bottRect = new Rect( 0, 0, 640, 93 );
	private float tmpHealth = 0;
	private float tmpMana = 0;
	private float fps = 0;
	private float fps_val = 0;
	private Vector2 tmpResolution;
	private GUIStyle tmpStyle;

	public void Start () {
		tmpResolution = new Vector2(Screen.width, Screen.height);
		OnResize();
		tmpStyle = new GUIStyle();
		tmpStyle.normal.textColor = new Color(0.98f, 0.83f, 0f);
	}
	
	public void Update () {
		
		if (tmpResolution != new Vector2(Screen.width, Screen.height)) OnResize();
		
		// Counts frames and once a second publishes the total as fps_val, so fps_val is the frame
		// count of roughly the last second.
		fps += 1;
		if (Time.time > nextFPS) {
			nextFPS = Time.time + 1;
			fps_val = fps;
			fps=0;
		}
		
	if (Input.GetKey ("i") && Time.time > nextFire) shI();
	if (Input.GetKey ("c") && Time.time > nextFire) chI();
	if (Input.GetKey ("f") && Time.time > nextFire) {
			Screen.fullScreen = !Screen.fullScreen;
			nextFire = Time.time + keyRate;
		}
	// e.g. health 30 of maxHealth 120 gives 100 - 25 = 75, so the top 75% of the health texture is
	// hidden.
	if (Time.time > nextDip) {
		if (!(tmpHealth == RPG_player.health)) sset_dip(100 - ((RPG_player.health * 100) / RPG_player.maxHealth), healthTx);
		if (!(tmpMana == RPG_player.mana)) sset_dip(100 - ((RPG_player.mana * 100) / RPG_player.maxMana), manaTx);
		tmpHealth = RPG_player.health;
		tmpMana = RPG_player.mana;
		nextDip = Time.time + updateDipRate;
	}}
	
	/// <summary>
	/// The world view sits left of open panels: full width with none, 70% with one and 42% with
	/// both. Its viewport starts at y 0.1, keeping the bottom tenth for the bar.
	/// </summary>
	public void check_cam_rect () {
		if ( !showChr && !showInvent) Camera.main.rect = new Rect( 0, 0.1f, 1, 1 );
		if ( showChr && showInvent) Camera.main.rect = new Rect( 0, 0.1f, 0.42f, 1 );
		if ( !showChr && showInvent ) Camera.main.rect = new Rect( 0, 0.1f, 0.7f, 1 );
		if ( showChr && !showInvent ) Camera.main.rect = new Rect( 0, 0.1f, 0.7f, 1 );
	}
	
	/// <summary>
	/// shI and chI each flip a panel, restart the shared key delay, resize the main camera and play
	/// the window sound; the panels' small buttons call them too.
	/// </summary>
	public void shI () {
		nextFire = Time.time + keyRate;
		showInvent = !showInvent;
		check_cam_rect();
		audio.PlayOneShot(iWindow);
	}
	
	public void chI () {
		nextFire = Time.time + keyRate;
		showChr = !showChr;
		check_cam_rect();
		audio.PlayOneShot(iWindow);
	}
	
public void OnGUI () {
		// Lays the GUI out in 960×540 units and scales to the real screen; e.g. 1920×1080 gives
		// scale 2 on both axes.
		Vector3 scale = new Vector3 (1f * Screen.width/960, 1f * Screen.height/540, 1f);
		Matrix4x4 scaleMatrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, scale);
		GUI.matrix = scaleMatrix;
		
		// Reset every pass, so these windows stay at fixed positions whatever rect GUI.Window
		// returns.
		chrRect = new Rect( 675, 0, 285, 470 );
		bottRect = new Rect ( 0, 402, 960, 140);
		
		if ( showInvent ) {
			GUI.skin = invSkin;
			// When open, the inventory camera fills the screen and is slid along x to sit beside
			// the character panel (x -4) or alone (x -23.5); when closed its viewport has zero
			// size.
			invCam.rect = new Rect( 0, 0, 1, 1 );
			
			if (showChr) {
				Vector3 trans = invCam.transform.localPosition;
				trans.x = -4;
				invCam.transform.localPosition = trans;
				GUI.Label(new Rect(500,6,100,25), Lng.GetText(3));
				if (GUI.Button (new Rect(413,443,24,24), string.Empty, muButton)) shI();
				
				GUI.Label(new Rect(480,425,300,20), RPG_player.money.ToString(), tmpStyle);
				
			} else {
				Vector3 trans = invCam.transform.localPosition;
				trans.x = -23.5f;
				invCam.transform.localPosition = trans;
				GUI.Label(new Rect(800,6,100,25), Lng.GetText(3));
				if (GUI.Button (new Rect(690,443,24,24), string.Empty, muButton)) shI();
				
				GUI.Label(new Rect(765,425,300,20), RPG_player.money.ToString(), tmpStyle);
			}
			
		} else invCam.rect = new Rect( 0, 0, 0, 0 );
		
		GUI.skin = barSkin;
		bottRect = GUI.Window (1, bottRect, DoBottWindow2, string.Empty);
		
		if ( showChr ) {
			GUI.skin = invSkin;
			chrRect = GUI.Window (3, chrRect, DoChrWindow, Lng.GetText(4));
		}
}
	
	
	/// <summary>
	/// Shows level, experience, health, mana and each stat as base plus bonus, rounded, followed by
	/// the FPS count; its button closes the panel through chI.
	/// </summary>
	public void DoChrWindow ( int windowID ) {
		GUI.Label(new Rect(30,45,100,25),Lng.GetText(5)+" "+RPG_player.level);
		GUI.Label(new Rect(30,65,100,25),Lng.GetText(8)+" "+RPG_player.exp);
		GUI.Label(new Rect(30,85,100,25),Lng.GetText(6)+" "+Mathf.Round(RPG_player.health));
		GUI.Label(new Rect(30,105,100,25),Lng.GetText(7)+" "+Mathf.Round(RPG_player.mana));
		GUI.Label(new Rect(30,125,100,25),Lng.GetText(9)+" "+Mathf.Round(RPG_player.strength)+" + "+Mathf.Round(RPG_player.addStr));
		GUI.Label(new Rect(30,145,100,25),Lng.GetText(10)+" "+Mathf.Round(RPG_player.defense)+" + "+Mathf.Round(RPG_player.addDef));
		GUI.Label(new Rect(30,165,100,25),Lng.GetText(11)+" "+Mathf.Round(RPG_player.kickRate)+" + "+Mathf.Round(RPG_player.addKr));
		
		GUI.Label(new Rect(50, 440,100,20), "FPS "+fps_val);
		
		if (GUI.Button (new Rect(20,440,24,24), string.Empty, muButton)) chI();
}
	
	public void DoBottWindow2 ( int windowID ) {
		// Health and mana textures are drawn at 1.5 times their pixel size, with their values
		// printed below.
		GUI.DrawTexture(new Rect(146, 68, healthTx.width*1.5f, healthTx.height*1.5f), healthTx);
		GUI.DrawTexture(new Rect(735, 68, manaTx.width*1.5f, manaTx.height*1.5f), manaTx);
		GUI.Label(new Rect(195,120,100,25),RPG_player.health.ToString());
		GUI.Label(new Rect(785,120,100,25),RPG_player.mana.ToString());
		GUI.Label(new Rect(633,68,100,25),RPG_player.level.ToString());
	}
	
	/// <summary>
	/// Hides the top percent of a texture: first every pixel gets full alpha again, then alpha is
	/// zeroed from the top row down to limit. GetPixel and SetPixel need a readable texture, and
	/// Apply uploads the result. E.g. height 40 and percent 25 gives limit 30, so rows 39 to 30
	/// (the top ten) become transparent; row 0 is the bottom in Unity.
	/// </summary>
	static public void sset_dip (object val, object img) {
		Texture2D tex = (Texture2D)img;
		float percent = System.Convert.ToSingle(val);
		
		for (int row = 0; row < tex.height; row++) {
			for (int col = 0; col < tex.width; col++) {
				Color color = tex.GetPixel(col, row);
				color.a = 1;
				tex.SetPixel(col, row, color);
			}
		}
		
		float limit = tex.height - (tex.height * percent) / 100;
		for (int row = tex.height - 1; row >= limit; row--) {
			for (int col = 0; col < tex.width; col++) {
				Color color = tex.GetPixel(col, row);
				color.a = 0;
				tex.SetPixel(col, row, color);
			}
		}
		tex.Apply();
	}
	
	/// <summary>
	/// Called from Start and whenever Update sees a new resolution; the body is empty.
	/// </summary>
	public void OnResize () {
	}
}
