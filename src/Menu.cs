/*
 * Drives the main menu. A login window slides up from the bottom of the screen, and the Logo
 * object stays hidden until logo_time has elapsed, then appears with a sound. The first button
 * toggles login_show, which slides the window back down, and once it leaves the screen
 * Loading_Lorencia loads. The second button loads Loading_All_items directly.
 */
using System;
using UnityEngine;
[Serializable]
public class Menu : MonoBehaviour
{
    public GUIStyle muButton;

    public GUISkin mySkin;

    public float logo_time;

    private float logo_stay;

    public Texture menuTexture;

    public AudioClip Logo_audio;

    public AudioClip Login_audio;

    private GameObject Logo;

    private Vector2 loginPos;

    private bool Server_ok;

    private Rect login_win;

    private bool login_show;

    public Menu()
    {
        logo_time = 2f;
        logo_stay = 0f;
        Server_ok = false;
        login_win = new Rect(20, 20, 250, 216);
        login_show = false;
    }

    public void Start()
    {
        loginPos = new Vector2(Screen.width / 2 - menuTexture.width / 2, Screen.height);
        Logo = GameObject.FindWithTag("Logo");
        Logo.renderer.enabled = false;
        // Server_ok is set to true here, so login_show always becomes true on start.
        Server_ok = true;
        if (Server_ok)
        {
            login_show = true;
        }
        audio.PlayOneShot(Login_audio);
    }

    public void Update()
    {
        logo_stay += Time.deltaTime;
        // The enabled check makes the logo reveal and its sound happen only once.
        if (logo_stay > logo_time && !Logo.renderer.enabled)
        {
            Logo.renderer.enabled = true;
            audio.PlayOneShot(Logo_audio);
        }
        login_wins();
    }

    public void login_wins()
    {
        // Slides up at 400 pixels per second until the window's top is within menuTexture.height -
        // 10 of the bottom edge.
        if (login_show && loginPos.y > Screen.height - menuTexture.height + 10)
        {
            loginPos.y = loginPos.y - 400 * Time.deltaTime;
        }
        if (!login_show)
        {
            loginPos.y = loginPos.y + 400 * Time.deltaTime;
            if (loginPos.y > Screen.height)
            {
                Application.LoadLevel("Loading_Lorencia");
            }
        }
        // Rebuilt every frame so the window follows loginPos.
        login_win = new Rect(loginPos.x, loginPos.y, 250, 216);
    }

    public void OnGUI()
    {
        GUI.skin = mySkin;
        GUI.Window(0, login_win, loginWinFunc, string.Empty);
        GUI.BringWindowToBack(0);
    }

    public void loginWinFunc(int windowID)
    {
        if (GUI.Button(new Rect(25, 50, 200, 20), Lng.GetText(0)))
        {
            login_show = !login_show;
            audio.PlayOneShot(Login_audio);
        }
        if (GUI.Button(new Rect(25, 90, 200, 20), Lng.GetText(16)))
        {
            Application.LoadLevel("Loading_All_items");
        }
    }
}
