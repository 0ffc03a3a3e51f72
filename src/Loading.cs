/*
 * Counts elapsed frame time and loads the scene named by Level once it exceeds load_time (2 s by
 * default), while showing Lng text 12 below screen centre.
 */
using System;
using UnityEngine;
[Serializable]
public class Loading : MonoBehaviour
{
    public float load_time;

    public GUISkin Skin;

    public string Level;

    private float stay_time;

    public Loading()
    {
        load_time = 2f;
        stay_time = 0f;
    }

    public void Update()
    {
        stay_time += Time.deltaTime;
        if (stay_time > load_time)
        {
            Application.LoadLevel(Level);
        }
    }

    public void OnGUI()
    {
        GUI.skin = Skin;
        GUI.Label(new Rect(Screen.width / 2 - 20, Screen.height / 2 + 120, 100, 50), Lng.GetText(12));
    }
}
