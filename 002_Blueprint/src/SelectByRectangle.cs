/*
 * Lets the user drag a box while the pick dialog is open. During the drag, each GUI event draws
 * the box with GL and highlights every shown part whose bounds lie wholly inside it, restoring
 * parts that drop out. On release, every part still highlighted in ChooseGroup is committed with
 * pick_in. It relies on the ChooseGroup on the same object and on that component's my_show_G list.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class SelectByRectangle : MonoBehaviour {
    Material rectMat;
    public Color rectColor = Color.green;
	Vector3 p1=Vector3.zero;
	Vector3 p2=Vector3.zero;
	Vector3 start;
	ChooseGroup chooseGroup;
	Camera main_camera;

	void Awake()
    {
        // Resources.Load looks the path up inside a Resources folder, and the cast expects a
        // Material to be found there.
        rectMat = (Material)Resources.Load("_Sketch/Materials/GLLineMat");
        rectMat.hideFlags = HideFlags.None;
        rectMat.shader.hideFlags = HideFlags.None;
		chooseGroup=this.gameObject.GetComponent<ChooseGroup> ();
		main_camera = GameObject.Find ("_Sketch/Main Camera").GetComponent<Camera> ();
	}
	void drawRectangle(Vector3 start,Vector3 end)
    {
        if (!rectMat)
        {
            return;
        }
        GL.PushMatrix();

        // Reset modelview and projection matrices
        rectMat.SetPass(0);
        // LoadPixelMatrix maps one unit to one pixel with the origin at the bottom left, the same
        // space as Input.mousePosition, so mouse positions are drawn without conversion.
        GL.LoadPixelMatrix();
        // Draw a quad

        GL.Begin(GL.QUADS);
        // The fill uses the chosen colour at alpha 0.1, while the outline below uses rectColor
        // unchanged.
        GL.Color(new Color(rectColor.r, rectColor.g, rectColor.b, 0.1f));

        GL.Vertex3(start.x, start.y, 0);
        GL.Vertex3(end.x, start.y , 0);
        GL.Vertex3(end.x, end.y , 0);
        GL.Vertex3(start.x, end.y , 0);
        GL.End();
        // Now draw the lines around it
        GL.Begin(GL.LINES);

        GL.Color(rectColor);
        GL.Vertex3(start.x, start.y , 0); GL.Vertex3(end.x, start.y , 0);
        GL.Vertex3(end.x, start.y , 0); GL.Vertex3(end.x, end.y , 0);

        GL.Vertex3(end.x, end.y, 0); GL.Vertex3(start.x, end.y , 0);
        GL.Vertex3(start.x, end.y , 0); GL.Vertex3(start.x, start.y, 0);
        GL.End();

        // Reset Projection and Pop Matrix
        GL.PopMatrix();
	}
	void checkSelection(Vector3 start,Vector3 end)
    {
		// Orders the corners so that p1 is the minimum and p2 the maximum; for example, start
		// (300,100) and end (100,250) give p1 (100,100) and p2 (300,250), a 200 by 150 rectangle.
		p1.x = start.x < end.x ? start.x : end.x;
		p1.y = start.y < end.y ? start.y : end.y;
		p2.x = start.x > end.x ? start.x : end.x;
		p2.y = start.y > end.y ? start.y : end.y;



        // Only parts in my_show_G are tested, and each must have a Collider, whose world bounds
        // supply the box.
        for (int i = 0; i < chooseGroup.my_show_G.Count; i++)
        {
            GameObject gb = (GameObject)chooseGroup.my_show_G[i];
            // The eight corners of the axis-aligned bounds are projected to screen pixels, which
            // share the mouse's bottom-left origin.
            Vector3[] bound_points = new Vector3[8];

            bound_points[0] = main_camera.WorldToScreenPoint(
                gb.GetComponent<Collider>().bounds.min +
                new Vector3(0f, gb.GetComponent<Collider>().bounds.size.y, 0f));
            bound_points[1] = main_camera.WorldToScreenPoint(
                gb.GetComponent<Collider>().bounds.min +
                new Vector3(gb.GetComponent<Collider>().bounds.size.x, gb.GetComponent<Collider>().bounds.size.y, 0f));
            bound_points[2] = main_camera.WorldToScreenPoint(
                gb.GetComponent<Collider>().bounds.min +
                new Vector3(0f, gb.GetComponent<Collider>().bounds.size.y, gb.GetComponent<Collider>().bounds.size.z));
            //一下五个点为最小点在外面，以实现都在屏幕内才行
            bound_points[3] = main_camera.WorldToScreenPoint(
                gb.GetComponent<Collider>().bounds.min +
                new Vector3(gb.GetComponent<Collider>().bounds.size.x, 0f, 0f));
            bound_points[4] = main_camera.WorldToScreenPoint(
                gb.GetComponent<Collider>().bounds.min +
                new Vector3(gb.GetComponent<Collider>().bounds.size.x, 0f, gb.GetComponent<Collider>().bounds.size.z));
            bound_points[5] = main_camera.WorldToScreenPoint(
                gb.GetComponent<Collider>().bounds.min +
                new Vector3(0f, 0f, gb.GetComponent<Collider>().bounds.size.z));
            bound_points[6] = main_camera.WorldToScreenPoint(
                gb.GetComponent<Collider>().bounds.min);
            bound_points[7] = main_camera.WorldToScreenPoint(
                gb.GetComponent<Collider>().bounds.max);

            bool[] bound_points_in = new bool[8];
            // A part counts only if all eight corners fall inside; a single corner outside makes
            // inRect false.
            bool inRect = true;
            for (int j = 0; j < 8; j++)
            {
                if (new Rect(p1.x, p1.y, p2.x - p1.x, p2.y - p1.y).
                    Contains(new Vector2(bound_points[j].x, bound_points[j].y)))
                {
                    bound_points_in[j] = true;

                }
                else
                {
                    bound_points_in[j] = false;
                }
                inRect = inRect && bound_points_in[j];
            }
            if (inRect)
            {
                chooseGroup.set_red2(gb);
            }
            else
            {
                // Parts already picked keep their highlight when the box no longer covers them.
                if (!chooseGroup.my_choose.Contains(gb))
                {
                    chooseGroup.restore2(gb);
                }
            }
        }
    }
	void OnGUI()
    {
		if (ChooseGroup.show) {
			// OnGUI can run several times a frame and the mouse button states hold for the whole
			// frame, so the start point and the check may repeat within one frame with the same
			// values.
			if (Input.GetMouseButtonDown (0)) {
				start = Input.mousePosition;
			}
			if (Input.GetMouseButton (0)) {
				drawRectangle (start, Input.mousePosition);
				checkSelection (start, Input.mousePosition);
			}
			if (Input.GetMouseButtonUp (0)) {
				// Commits every highlighted part, including one that is only highlighted by hover.
				for (int i=0;i<chooseGroup.my_choose_G.Count;i++){
					if (!(chooseGroup.my_choose.Contains((GameObject)chooseGroup.my_choose_G[i]))) {
						chooseGroup.pick_in((GameObject)chooseGroup.my_choose_G[i]);
					}
				}
			}
		}
	}

	void Update()
    {

    }
}
