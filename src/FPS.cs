/*
 * Shows a green frame-rate label on screen that is refreshed every two seconds.
 */
using UnityEngine;

public class FPS : MonoBehaviour {

    int fps;
    float lastTime;


    void Start ()
    {
        lastTime = Time.time;
    }
	
	void Update ()
    {
        if (Time.time - lastTime > 2f)
        {
            // This is one frame's delta, not an average: a 0.016 s frame reads as 62.
            fps = (int)(1f / Time.deltaTime);
            lastTime = Time.time;
        }
    }

    void OnGUI()
    {
        GUI.color = Color.green;
        GUI.skin.label.fontSize = 40;
        GUI.Label(new Rect(10, 200, 200, 100), "FPS : "+fps);
    }
}
