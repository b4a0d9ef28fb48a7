/*
 * Sets the main camera's field of view to 60 and, after the camera renders, draws red lines at the
 * top and bottom of a 750 by 1366 area centred on the origin.
 */
using UnityEngine;

public class ShowWidge : MonoBehaviour {
    private float height = 1366f;
    private float width = 750f;

    void Start ()
    {
        Camera.main.fieldOfView = 60;        
    }
	
	void Update () {
	
	}
    void OnPostRender()
    {
        GL.LoadOrtho();

        GL.PushMatrix();
        // GL.LINES draws one segment per pair of vertices, so these four vertices give two
        // horizontal segments and no side edges.
        GL.Begin(GL.LINES);
        GL.Color(Color.red);
        GL.Vertex(new Vector2(-width / 2, height / 2));
        GL.Vertex(new Vector2(width / 2,height / 2));
        GL.Vertex(new Vector2(width / 2, -height / 2));
        GL.Vertex(new Vector2(- width / 2, -height /2));
        GL.End();
        GL.PopMatrix();
    }
}
