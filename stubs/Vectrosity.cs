// Stand-in for Vectrosity (VectorLine, Vector, LineType): a line keeps its points and its "Vector line"
// object (with its MeshRenderer), and MakeCurveInLine computes the curve into the points; drawing is the renderer's part and is not done.
using UnityEngine;

public enum LineType { Continuous, Discrete }

public class VectorLine
{
	/// <summary>The caller's own array: changes the caller makes show in the line.</summary>
	public Vector2[] points2;
	public GameObject vectorObject;
	public bool active = true;

	public VectorLine(string lineName, Vector2[] linePoints, Material lineMaterial, float width, LineType lineType)
	{
		points2 = linePoints;
		vectorObject = new GameObject("Vector line");
		vectorObject.AddComponent<MeshRenderer>();
	}
}

public static class Vector
{
	public static void DrawLine(VectorLine vectorLine) { }

	public static void SetColor(VectorLine vectorLine, Color color) { }

	public static void SetVectorCamDepth(int depth) { }

	/// <summary>
	/// Fills the line's first segments + 1 points with the cubic Bezier curve of curvePoints, given as
	/// anchor 1, control 1, anchor 2, control 2.
	/// </summary>
	public static void MakeCurveInLine(VectorLine vectorLine, Vector2[] curvePoints, int segments)
	{
		Vector2 a1 = curvePoints[0], c1 = curvePoints[1], a2 = curvePoints[2], c2 = curvePoints[3];
		for (int i = 0; i <= segments && i < vectorLine.points2.Length; i++)
		{
			float t = (float)i / segments, u = 1f - t;
			vectorLine.points2[i] = a1 * (u * u * u) + c1 * (3f * u * u * t) + c2 * (3f * u * t * t) + a2 * (t * t * t);
		}
	}
}
