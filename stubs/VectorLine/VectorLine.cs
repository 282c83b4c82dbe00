// Stand-in for the third-party VectorLine camera script (the Unity wiki line drawer that sits on the "Camera" object):
// it keeps the line that Controls.cs sets (colour, two screen points, whether to draw it); nothing is drawn.
using UnityEngine;

public class VectorLine : MonoBehaviour
{
	public Color lineColor;
	public Vector2[] linePoints;
	public bool drawLines;
}
