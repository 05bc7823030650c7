/*
 * Declares shared option sets for mesh shaping and deformation, a context struct handed to
 * modifiers and a highlighting callback signature. None of it holds logic: other code picks a
 * value and branches on it.
 */
using UnityEngine;

public enum MeshShapeType
{
	Fill,				// Default fills in the shape with faces
	Tube,				// Creates hollow tubular faces around the shape
	Line,				// Creates a line around the shape
	Lathe,				// Lathes the shape around the gizmo Y axis
}

public enum MegaInterpMethod { None, Linear, Bez };

public enum MegaRubberType
{
	Custom,
	SoftRubber,
	HardRubber,
	Jelly,
	SoftLatex
}

public enum MegaMeltMat
{
	Ice,
	Glass,
	Jelly,
	Plastic,
	Custom,
}

public enum MegaFallOff
{
	Gauss,
	Linear,
	Point
}

public enum MegaPaintMode
{
	Add,
	Subtract,
	Set,
	Multiply
}

public enum MegaEffectAxis
{
	X,
	Y,
	XY
}

public enum MegaIntegrator
{
	Euler,
	Verlet,
	VerletTimeCorrected,
	MidPoint
}

/// <summary>
/// Each channel is a single bit, so channels can be OR-ed into one mask and tested with AND; All
/// sets the low fifteen bits, covering the eight named channels and seven spare ones.
/// </summary>
public enum MegaModChannel
{
	None		= 0,
	Verts		= 1<<0,
	UV			= 1<<1,
	UV1			= 1<<2,
	UV2			= 1<<3,
	Normals		= 1<<4,
	Tris		= 1<<5,
	Col			= 1<<6,
	Selection	= 1<<7,
	All			= 0x7FFF,
}

public struct MegaModContext
{
	// Local bounds of vertices
	public MegaBox3 bbox;
	public Vector3		Offset;
	// The modifier
	public MegaModifiers	mod;
	// gameobject/script or widget gameobject
	public GameObject		go;
}

public enum MegaWeightChannel
{
	Red,
	Green,
	Blue,
	Alpha,
	/// <summary>
	/// None comes last, so the four colour channels keep the values zero to three.
	/// </summary>
	None
}

public enum MegaAxis
{
	X,
	Y,
	Z
}

public enum MegaNormType
{
	Normals,
	Vertices,
	Average
}

public enum MegaBlendAnimMode { Replace, Additive }

public enum MegaChannel
{
	/// <summary>
	/// The values zero to three follow the red, green, blue, alpha order of a Color's components.
	/// </summary>
	Red = 0,
	Green = 1,
	Blue = 2,
	Alpha = 3
}

public enum MegaRepeatMode { Loop, Clamp, PingPong };
public enum MotionState { Teaching, Exercising, Examining, None };
public enum MegaNormalMethod { Unity, Mega }

public enum MegaJobType
{
	Modifier,
	FaceNormalCalc,
	VertexNormalCalc,
	FaceTangentCalc,
	VertexTangentCalc
}

/// <summary>
/// Handlers receive the new highlight state and a flag for depth writing.
/// </summary>
public delegate void HighlightingEventHandler(bool state, bool zWrite);
