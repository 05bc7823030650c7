/*
 * Traces closed cut contours through the triangles held in TempFaceData. Each FaceData carries its
 * own faceIndex, three neighbour face indices in face, and three vertex indices into newVertices
 * in point. Each round of the outer loop seeds a contour at the first remaining face, picks one
 * neighbour to step into and keeps the other as the closing face, then walks face to face,
 * appending the points AcquireIntersectionPoints returns and removing every visited face so the
 * walk cannot turn back. A contour reaches PointCollection only when the walk arrives back at its
 * closing face, and TempFaceData is always empty on return.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class SliceProgram : MonoBehaviour
{
	/// <summary>
	/// Consumes TempFaceData one contour at a time. AcquireIntersectionPoints is always given a
	/// position in TempFaceData, not a face index, so every candidate is looked up with IndexOf
	/// before it is intersected and before it is removed.
	/// </summary>
	private void AcquireIntersectedLoops(float LocationValue)
	{
		int loopCount = 0;
		int relatedFaceCount = 0;
		// Neighbour of the seed face that was not stepped into; when the walk later selects this
		// face, the contour is complete.
		int closingFace = 0;
		// Face index of the neighbour the walk steps into first from the seed.
		int chosenFace = 0;
		int pointCount = 0;
		int candidateACount = 0;
		int candidateBCount = 0;
		int candidateAFace = 0;
		int candidateBFace = 0;
		int candidateAIndex = 0;
		int candidateBIndex = 0;
		int candidateAVertex = 0;
		int candidateBVertex = 0;
		int hitVertex = 0;
		// Vertex reported by AcquireIntersectionPoints for the seed face; the one-point seed case
		// uses it as the reference for the vertex-distance tie break.
		int startVertex = 0;
		bool hasFirst = false;
		bool hasSecond = false;
		bool hasThird = false;
		List<Vector3> loopPoints = new List<Vector3>();
		Vector3 firstPoint = new Vector3(0f, 0f, 0f);
		Vector3 secondPoint = new Vector3(0f, 0f, 0f);
		Vector3 candidateAVector = new Vector3(0f, 0f, 0f);
		Vector3 candidateAPoint = new Vector3(0f, 0f, 0f);
		Vector3 candidateBVector = new Vector3(0f, 0f, 0f);
		Vector3 candidateBPoint = new Vector3(0f, 0f, 0f);
		// Face the walk currently stands on; its face array supplies the next candidates.
		FaceData MiddleFaceData = null;
		FaceData candidateA = null;
		FaceData candidateB = null;
		int iteration = -1;
		while (TempFaceData.Count > 0)
		{
			iteration++;
			// Stops all slicing when fewer than three faces remain, because a seed needs itself
			// plus two neighbours still in the list; the drain at the end removes whatever is
			// left.
			if (TempFaceData.Count < 3)
			{
				Debug.Log("faces number less than 3, return");
				break;
			}
			loopCount++;
			loopPoints = new List<Vector3>();
			relatedFaceCount = 0;
			hasFirst = false;
			hasSecond = false;
			hasThird = false;
			// Counts how many of the seed face's three neighbours are still unvisited; the flags
			// record which slots they sit in, so the missing one can be skipped below.
			if ((from c in TempFaceData
				where c.faceIndex == TempFaceData[0].face[0]
				select c.faceIndex).Any())
			{
				relatedFaceCount++;
				hasFirst = true;
			}
			if ((from c in TempFaceData
				where c.faceIndex == TempFaceData[0].face[1]
				select c.faceIndex).Any())
			{
				relatedFaceCount++;
				hasSecond = true;
			}
			if ((from c in TempFaceData
				where c.faceIndex == TempFaceData[0].face[2]
				select c.faceIndex).Any())
			{
				relatedFaceCount++;
				hasThird = true;
			}
			// With fewer than two live neighbours the seed cannot both leave and be returned to,
			// so the whole method stops (break, not continue) and the remaining faces go to the
			// drain.
			if (relatedFaceCount < 2)
			{
				Debug.Log("Related Face is sth wrong!");
				Debug.Log(TempFaceData[0] + "Top");
				break;
			}
			// Exactly one neighbour is gone, so the two survivors are the way out and the way
			// back.
			if (relatedFaceCount == 2)
			{
				AcquireIntersectionPoints(LocationValue, 0, out pointCount, out firstPoint, out secondPoint, out hitVertex, true);
				startVertex = hitVertex;
				// Both seed points go into the contour, so the candidate whose first point lies
				// nearest the seed's second point continues the line.
				if (pointCount == 2)
				{
					loopPoints.Add(firstPoint);
					loopPoints.Add(secondPoint);
					// Picks the two live neighbours in slot order after the missing one: if
					// face[0] is gone the pair is face[1], face[2]; if face[1] is gone it is
					// face[2], face[0]; otherwise face[2] is the missing one and the pair is
					// face[0], face[1].
					if (!hasFirst)
					{
						candidateA = (from c in TempFaceData
							where c.faceIndex == TempFaceData[0].face[1]
							select c).First();
						candidateAFace = TempFaceData[0].face[1];
						candidateB = (from c in TempFaceData
							where c.faceIndex == TempFaceData[0].face[2]
							select c).First();
						candidateBFace = TempFaceData[0].face[2];
					}
					else if (!hasSecond)
					{
						candidateA = (from c in TempFaceData
							where c.faceIndex == TempFaceData[0].face[2]
							select c).First();
						candidateAFace = TempFaceData[0].face[2];
						candidateB = (from c in TempFaceData
							where c.faceIndex == TempFaceData[0].face[0]
							select c).First();
						candidateBFace = TempFaceData[0].face[0];
					}
					else
					{
						candidateA = (from c in TempFaceData
							where c.faceIndex == TempFaceData[0].face[0]
							select c).First();
						candidateAFace = TempFaceData[0].face[0];
						candidateB = (from c in TempFaceData
							where c.faceIndex == TempFaceData[0].face[1]
							select c).First();
						candidateBFace = TempFaceData[0].face[1];
					}
					candidateAIndex = TempFaceData.IndexOf(candidateA);
					AcquireIntersectionPoints(LocationValue, candidateAIndex, out pointCount, out firstPoint, out secondPoint, out hitVertex, true);
					// Gap between this candidate's first cut point and the current end of the
					// contour; a small gap means the candidate continues the line.
					candidateAVector = firstPoint - loopPoints.Last();
					candidateAPoint = secondPoint;
					candidateACount = pointCount;
					candidateBIndex = TempFaceData.IndexOf(candidateB);
					AcquireIntersectionPoints(LocationValue, candidateBIndex, out pointCount, out firstPoint, out secondPoint, out hitVertex, true);
					candidateBVector = firstPoint - loopPoints.Last();
					candidateBPoint = secondPoint;
					candidateBCount = pointCount;
					// The nearer candidate is taken and the other becomes closingFace. For
					// example, with the contour ending at (1,0,0), a first point of (1,0,0.5) on A
					// and (1,0,0) on B gives gaps of 0.5 and 0, so B is taken and A closes the
					// loop.
					if (candidateAVector.magnitude < candidateBVector.magnitude)
					{
						if (candidateACount == 2)
						{
							loopPoints.Add(candidateAPoint);
						}
						chosenFace = candidateAFace;
						closingFace = candidateBFace;
						MiddleFaceData = candidateA;
						// The candidate is removed by reference before the seed is removed at
						// position 0; the candidate sits at a later position, so the seed is still
						// at 0 when RemoveAt runs.
						TempFaceData.Remove(candidateA);
						TempFaceData.RemoveAt(0);
					}
					else
					{
						if (candidateBCount == 2)
						{
							loopPoints.Add(candidateBPoint);
						}
						chosenFace = candidateBFace;
						closingFace = candidateAFace;
						MiddleFaceData = candidateB;
						TempFaceData.Remove(candidateB);
						TempFaceData.RemoveAt(0);
					}
				}
				else
				{
					// The seed yields only one point, so only it starts the contour; the
					// candidates are chosen by the same slot rule as above.
					loopPoints.Add(firstPoint);
					if (!hasFirst)
					{
						candidateA = (from c in TempFaceData
							where c.faceIndex == TempFaceData[0].face[1]
							select c).First();
						candidateAFace = TempFaceData[0].face[1];
						candidateB = (from c in TempFaceData
							where c.faceIndex == TempFaceData[0].face[2]
							select c).First();
						candidateBFace = TempFaceData[0].face[2];
					}
					else if (!hasSecond)
					{
						candidateA = (from c in TempFaceData
							where c.faceIndex == TempFaceData[0].face[2]
							select c).First();
						candidateAFace = TempFaceData[0].face[2];
						candidateB = (from c in TempFaceData
							where c.faceIndex == TempFaceData[0].face[0]
							select c).First();
						candidateBFace = TempFaceData[0].face[0];
					}
					else
					{
						candidateA = (from c in TempFaceData
							where c.faceIndex == TempFaceData[0].face[0]
							select c).First();
						candidateAFace = TempFaceData[0].face[0];
						candidateB = (from c in TempFaceData
							where c.faceIndex == TempFaceData[0].face[1]
							select c).First();
						candidateBFace = TempFaceData[0].face[1];
					}
					candidateAIndex = TempFaceData.IndexOf(candidateA);
					AcquireIntersectionPoints(LocationValue, candidateAIndex, out pointCount, out firstPoint, out secondPoint, out hitVertex, true);
					candidateAVector = firstPoint - loopPoints.Last();
					candidateAPoint = secondPoint;
					candidateACount = pointCount;
					// Records the vertex that follows hitVertex in the candidate's point order,
					// wrapping from point[2] back to point[0]; for example, hitVertex equal to
					// point[1] gives point[2].
					if (hitVertex == candidateA.point[0])
					{
						candidateAVertex = candidateA.point[1];
					}
					else if (hitVertex == candidateA.point[1])
					{
						candidateAVertex = candidateA.point[2];
					}
					else
					{
						candidateAVertex = candidateA.point[0];
					}
					candidateBIndex = TempFaceData.IndexOf(candidateB);
					AcquireIntersectionPoints(LocationValue, candidateBIndex, out pointCount, out firstPoint, out secondPoint, out hitVertex, true);
					candidateBVector = firstPoint - loopPoints.Last();
					candidateBPoint = secondPoint;
					candidateBCount = pointCount;
					if (hitVertex == candidateB.point[0])
					{
						candidateBVertex = candidateB.point[1];
					}
					else if (hitVertex == candidateB.point[1])
					{
						candidateBVertex = candidateB.point[2];
					}
					else
					{
						candidateBVertex = candidateB.point[0];
					}
					// Both candidates yield two points, so the nearer first point wins and that
					// candidate's second point is appended.
					if (candidateACount + candidateBCount == 4)
					{
						if (candidateAVector.magnitude < candidateBVector.magnitude)
						{
							loopPoints.Add(candidateAPoint);
							chosenFace = candidateAFace;
							closingFace = candidateBFace;
							MiddleFaceData = candidateA;
							TempFaceData.Remove(candidateA);
							TempFaceData.RemoveAt(0);
						}
						else
						{
							loopPoints.Add(candidateBPoint);
							chosenFace = candidateBFace;
							closingFace = candidateAFace;
							MiddleFaceData = candidateB;
							TempFaceData.Remove(candidateB);
							TempFaceData.RemoveAt(0);
						}
					}
					else if (candidateACount + candidateBCount == 3)
					{
						if (candidateACount == 2)
						{
							if (candidateAVector.magnitude < 0.0001)
							{
								loopPoints.Add(candidateAPoint);
								chosenFace = candidateAFace;
								closingFace = candidateBFace;
								MiddleFaceData = candidateA;
								TempFaceData.Remove(candidateA);
								TempFaceData.RemoveAt(0);
							}
							else
							{
								chosenFace = candidateBFace;
								closingFace = candidateAFace;
								MiddleFaceData = candidateB;
								TempFaceData.Remove(candidateB);
								TempFaceData.RemoveAt(0);
							}
						}
						else if (candidateBVector.magnitude < 0.0001)
						{
							loopPoints.Add(candidateBPoint);
							chosenFace = candidateBFace;
							closingFace = candidateAFace;
							MiddleFaceData = candidateB;
							TempFaceData.Remove(candidateB);
							TempFaceData.RemoveAt(0);
						}
						else
						{
							chosenFace = candidateAFace;
							closingFace = candidateBFace;
							MiddleFaceData = candidateA;
							TempFaceData.Remove(candidateA);
							TempFaceData.RemoveAt(0);
						}
					}
					else if ((newVertices[startVertex] - newVertices[candidateAVertex]).magnitude < (newVertices[startVertex] - newVertices[candidateBVertex]).magnitude)
					{
						chosenFace = candidateAFace;
						closingFace = candidateBFace;
						MiddleFaceData = candidateA;
						TempFaceData.Remove(candidateA);
						TempFaceData.RemoveAt(0);
					}
					else
					{
						chosenFace = candidateBFace;
						closingFace = candidateAFace;
						MiddleFaceData = candidateB;
						TempFaceData.Remove(candidateB);
						TempFaceData.RemoveAt(0);
					}
				}
			}
			else
			{
				// All three neighbours are still present, so the neighbour across the edge that
				// the plane does not cross must be dropped before choosing a direction.
				int aboveCount = 0;
				int belowCount = 0;
				List<int> abovePoints = new List<int>();
				List<int> belowPoints = new List<int>();
				MiddleFaceData = TempFaceData[0];
				AcquireIntersectionPoints(LocationValue, 0, out pointCount, out firstPoint, out secondPoint, out hitVertex, true);
				startVertex = hitVertex;
				int startPointCount = pointCount;
				if (pointCount == 1)
				{
					Debug.Log("start with 3 faces and one intersected point condition");
					loopPoints.Add(firstPoint);
				}
				else
				{
					loopPoints.Add(firstPoint);
					loopPoints.Add(secondPoint);
				}
				// Each query runs against the full list, and First assumes every neighbour is
				// present, which the three-neighbour count guarantees.
				candidateA = (from c in TempFaceData
					where c.faceIndex == TempFaceData[0].face[0]
					select c).First();
				candidateB = (from c in TempFaceData
					where c.faceIndex == TempFaceData[0].face[1]
					select c).First();
				FaceData candidateC = (from c in TempFaceData
					where c.faceIndex == TempFaceData[0].face[2]
					select c).First();
				// Splits the seed's vertices by the axis OrientationFlag selects (1 is x, 2 is y,
				// anything else z); a value equal to LocationValue counts as above. For example, y
				// values 0.5, 1.0 and 2.0 against 1.0 give one below and two above.
				if (OrientationFlag == 1)
				{
					if (newVertices[TempFaceData[0].point[0]].x < LocationValue)
					{
						belowCount++;
						belowPoints.Add(TempFaceData[0].point[0]);
					}
					else
					{
						aboveCount++;
						abovePoints.Add(TempFaceData[0].point[0]);
					}
					if (newVertices[TempFaceData[0].point[1]].x < LocationValue)
					{
						belowCount++;
						belowPoints.Add(TempFaceData[0].point[1]);
					}
					else
					{
						aboveCount++;
						abovePoints.Add(TempFaceData[0].point[1]);
					}
					if (newVertices[TempFaceData[0].point[2]].x < LocationValue)
					{
						belowCount++;
						belowPoints.Add(TempFaceData[0].point[2]);
					}
					else
					{
						aboveCount++;
						abovePoints.Add(TempFaceData[0].point[2]);
					}
				}
				else if (OrientationFlag == 2)
				{
					if (newVertices[TempFaceData[0].point[0]].y < LocationValue)
					{
						belowCount++;
						belowPoints.Add(TempFaceData[0].point[0]);
					}
					else
					{
						aboveCount++;
						abovePoints.Add(TempFaceData[0].point[0]);
					}
					if (newVertices[TempFaceData[0].point[1]].y < LocationValue)
					{
						belowCount++;
						belowPoints.Add(TempFaceData[0].point[1]);
					}
					else
					{
						aboveCount++;
						abovePoints.Add(TempFaceData[0].point[1]);
					}
					if (newVertices[TempFaceData[0].point[2]].y < LocationValue)
					{
						belowCount++;
						belowPoints.Add(TempFaceData[0].point[2]);
					}
					else
					{
						aboveCount++;
						abovePoints.Add(TempFaceData[0].point[2]);
					}
				}
				else
				{
					if (newVertices[TempFaceData[0].point[0]].z < LocationValue)
					{
						belowCount++;
						belowPoints.Add(TempFaceData[0].point[0]);
					}
					else
					{
						aboveCount++;
						abovePoints.Add(TempFaceData[0].point[0]);
					}
					if (newVertices[TempFaceData[0].point[1]].z < LocationValue)
					{
						belowCount++;
						belowPoints.Add(TempFaceData[0].point[1]);
					}
					else
					{
						aboveCount++;
						abovePoints.Add(TempFaceData[0].point[1]);
					}
					if (newVertices[TempFaceData[0].point[2]].z < LocationValue)
					{
						belowCount++;
						belowPoints.Add(TempFaceData[0].point[2]);
					}
					else
					{
						aboveCount++;
						abovePoints.Add(TempFaceData[0].point[2]);
					}
				}
				// Number of this neighbour's vertices that coincide with the two same-side seed
				// vertices; a count of 2 means the neighbour shares the uncrossed edge.
				int sharedA = 0;
				int sharedB = 0;
				int sharedC = 0;
				// Same-side pairs are matched by position within 1E-06 rather than by index, so
				// vertices duplicated under different indices at the same spot still count as
				// shared. When only one vertex is above, the two below vertices form the pair.
				if (aboveCount == 2)
				{
					if ((newVertices[candidateA.point[0]] - newVertices[abovePoints[0]]).magnitude < 1E-06f)
					{
						sharedA++;
					}
					if ((newVertices[candidateA.point[1]] - newVertices[abovePoints[0]]).magnitude < 1E-06f)
					{
						sharedA++;
					}
					if ((newVertices[candidateA.point[2]] - newVertices[abovePoints[0]]).magnitude < 1E-06f)
					{
						sharedA++;
					}
					if ((newVertices[candidateA.point[0]] - newVertices[abovePoints[1]]).magnitude < 1E-06f)
					{
						sharedA++;
					}
					if ((newVertices[candidateA.point[1]] - newVertices[abovePoints[1]]).magnitude < 1E-06f)
					{
						sharedA++;
					}
					if ((newVertices[candidateA.point[2]] - newVertices[abovePoints[1]]).magnitude < 1E-06f)
					{
						sharedA++;
					}
					if ((newVertices[candidateB.point[0]] - newVertices[abovePoints[0]]).magnitude < 1E-06f)
					{
						sharedB++;
					}
					if ((newVertices[candidateB.point[1]] - newVertices[abovePoints[0]]).magnitude < 1E-06f)
					{
						sharedB++;
					}
					if ((newVertices[candidateB.point[2]] - newVertices[abovePoints[0]]).magnitude < 1E-06f)
					{
						sharedB++;
					}
					if ((newVertices[candidateB.point[0]] - newVertices[abovePoints[1]]).magnitude < 1E-06f)
					{
						sharedB++;
					}
					if ((newVertices[candidateB.point[1]] - newVertices[abovePoints[1]]).magnitude < 1E-06f)
					{
						sharedB++;
					}
					if ((newVertices[candidateB.point[2]] - newVertices[abovePoints[1]]).magnitude < 1E-06f)
					{
						sharedB++;
					}
					if ((newVertices[candidateC.point[0]] - newVertices[abovePoints[0]]).magnitude < 1E-06f)
					{
						sharedC++;
					}
					if ((newVertices[candidateC.point[1]] - newVertices[abovePoints[0]]).magnitude < 1E-06f)
					{
						sharedC++;
					}
					if ((newVertices[candidateC.point[2]] - newVertices[abovePoints[0]]).magnitude < 1E-06f)
					{
						sharedC++;
					}
					if ((newVertices[candidateC.point[0]] - newVertices[abovePoints[1]]).magnitude < 1E-06f)
					{
						sharedC++;
					}
					if ((newVertices[candidateC.point[1]] - newVertices[abovePoints[1]]).magnitude < 1E-06f)
					{
						sharedC++;
					}
					if ((newVertices[candidateC.point[2]] - newVertices[abovePoints[1]]).magnitude < 1E-06f)
					{
						sharedC++;
					}
				}
				else
				{
					if ((newVertices[candidateA.point[0]] - newVertices[belowPoints[0]]).magnitude < 1E-06f)
					{
						sharedA++;
					}
					if ((newVertices[candidateA.point[1]] - newVertices[belowPoints[0]]).magnitude < 1E-06f)
					{
						sharedA++;
					}
					if ((newVertices[candidateA.point[2]] - newVertices[belowPoints[0]]).magnitude < 1E-06f)
					{
						sharedA++;
					}
					if ((newVertices[candidateA.point[0]] - newVertices[belowPoints[1]]).magnitude < 1E-06f)
					{
						sharedA++;
					}
					if ((newVertices[candidateA.point[1]] - newVertices[belowPoints[1]]).magnitude < 1E-06f)
					{
						sharedA++;
					}
					if ((newVertices[candidateA.point[2]] - newVertices[belowPoints[1]]).magnitude < 1E-06f)
					{
						sharedA++;
					}
					if ((newVertices[candidateB.point[0]] - newVertices[belowPoints[0]]).magnitude < 1E-06f)
					{
						sharedB++;
					}
					if ((newVertices[candidateB.point[1]] - newVertices[belowPoints[0]]).magnitude < 1E-06f)
					{
						sharedB++;
					}
					if ((newVertices[candidateB.point[2]] - newVertices[belowPoints[0]]).magnitude < 1E-06f)
					{
						sharedB++;
					}
					if ((newVertices[candidateB.point[0]] - newVertices[belowPoints[1]]).magnitude < 1E-06f)
					{
						sharedB++;
					}
					if ((newVertices[candidateB.point[1]] - newVertices[belowPoints[1]]).magnitude < 1E-06f)
					{
						sharedB++;
					}
					if ((newVertices[candidateB.point[2]] - newVertices[belowPoints[1]]).magnitude < 1E-06f)
					{
						sharedB++;
					}
					if ((newVertices[candidateC.point[0]] - newVertices[belowPoints[0]]).magnitude < 1E-06f)
					{
						sharedC++;
					}
					if ((newVertices[candidateC.point[1]] - newVertices[belowPoints[0]]).magnitude < 1E-06f)
					{
						sharedC++;
					}
					if ((newVertices[candidateC.point[2]] - newVertices[belowPoints[0]]).magnitude < 1E-06f)
					{
						sharedC++;
					}
					if ((newVertices[candidateC.point[0]] - newVertices[belowPoints[1]]).magnitude < 1E-06f)
					{
						sharedC++;
					}
					if ((newVertices[candidateC.point[1]] - newVertices[belowPoints[1]]).magnitude < 1E-06f)
					{
						sharedC++;
					}
					if ((newVertices[candidateC.point[2]] - newVertices[belowPoints[1]]).magnitude < 1E-06f)
					{
						sharedC++;
					}
				}
				// Whichever of A or B shares the uncrossed edge is swapped for C; if neither does,
				// C is the one on that edge and A and B already hold the two crossed-edge
				// neighbours.
				if (sharedA == 2)
				{
					candidateA = candidateC;
				}
				else if (sharedB == 2)
				{
					candidateB = candidateC;
				}
				// After the swap the candidates' face indices come from the records themselves,
				// because the slot positions no longer match.
				candidateAFace = candidateA.faceIndex;
				candidateBFace = candidateB.faceIndex;
				candidateAIndex = TempFaceData.IndexOf(candidateA);
				candidateBIndex = TempFaceData.IndexOf(candidateB);
				AcquireIntersectionPoints(LocationValue, candidateAIndex, out pointCount, out firstPoint, out secondPoint, out hitVertex, true);
				candidateAVector = firstPoint - loopPoints.Last();
				candidateAPoint = secondPoint;
				candidateACount = pointCount;
				AcquireIntersectionPoints(LocationValue, candidateBIndex, out pointCount, out firstPoint, out secondPoint, out hitVertex, true);
				candidateBVector = firstPoint - loopPoints.Last();
				candidateBPoint = secondPoint;
				candidateBCount = pointCount;
				// The seed gave two points, so the nearer first point decides, as in the
				// two-neighbour seed case.
				if (startPointCount == 2)
				{
					if (candidateAVector.magnitude < candidateBVector.magnitude)
					{
						if (candidateACount == 2)
						{
							loopPoints.Add(candidateAPoint);
						}
						chosenFace = candidateAFace;
						closingFace = candidateBFace;
						MiddleFaceData = candidateA;
						TempFaceData.Remove(candidateA);
						TempFaceData.RemoveAt(0);
					}
					else
					{
						if (candidateBCount == 2)
						{
							loopPoints.Add(candidateBPoint);
						}
						chosenFace = candidateBFace;
						closingFace = candidateAFace;
						MiddleFaceData = candidateB;
						TempFaceData.Remove(candidateB);
						TempFaceData.RemoveAt(0);
					}
				}
				else if (candidateACount == 1 || candidateBCount == 1)
				{
					if (candidateACount == 1)
					{
						if (candidateBVector.magnitude < 1E-06f)
						{
							if (candidateBCount == 2)
							{
								loopPoints.Add(candidateBPoint);
							}
							chosenFace = candidateBFace;
							closingFace = candidateAFace;
							MiddleFaceData = candidateB;
							TempFaceData.Remove(candidateB);
							TempFaceData.RemoveAt(0);
						}
						else
						{
							chosenFace = candidateAFace;
							closingFace = candidateBFace;
							MiddleFaceData = candidateA;
							TempFaceData.Remove(candidateA);
							TempFaceData.RemoveAt(0);
						}
					}
					else if (candidateAVector.magnitude < 1E-06f)
					{
						if (candidateACount == 2)
						{
							loopPoints.Add(candidateAPoint);
						}
						chosenFace = candidateAFace;
						closingFace = candidateBFace;
						MiddleFaceData = candidateA;
						TempFaceData.Remove(candidateA);
						TempFaceData.RemoveAt(0);
					}
					else
					{
						chosenFace = candidateBFace;
						closingFace = candidateAFace;
						MiddleFaceData = candidateB;
						TempFaceData.Remove(candidateB);
						TempFaceData.RemoveAt(0);
					}
				}
				else if (candidateAVector.magnitude < candidateBVector.magnitude)
				{
					if (candidateACount == 2)
					{
						loopPoints.Add(candidateAPoint);
					}
					chosenFace = candidateAFace;
					closingFace = candidateBFace;
					MiddleFaceData = candidateA;
					TempFaceData.Remove(candidateA);
					TempFaceData.RemoveAt(0);
				}
				else
				{
					if (candidateBCount == 2)
					{
						loopPoints.Add(candidateBPoint);
					}
					chosenFace = candidateBFace;
					closingFace = candidateAFace;
					MiddleFaceData = candidateB;
					TempFaceData.Remove(candidateB);
					TempFaceData.RemoveAt(0);
				}
			}
			// Walks from MiddleFaceData until the closing face is reached or the path breaks.
			// Faces already visited are gone from TempFaceData, so only forward neighbours are
			// ever found.
			while (TempFaceData.Count > 0)
			{
				relatedFaceCount = 0;
				hasFirst = false;
				hasSecond = false;
				hasThird = false;
				// Placeholder value only; each neighbour found below overwrites it, so after the
				// three checks candidateA holds the last live neighbour in slot order.
				candidateA = TempFaceData[0];
				candidateB = TempFaceData[0];
				if ((from c in TempFaceData
					where c.faceIndex == MiddleFaceData.face[0]
					select c.faceIndex).Any())
				{
					relatedFaceCount++;
					hasFirst = true;
					candidateA = (from c in TempFaceData
						where c.faceIndex == MiddleFaceData.face[0]
						select c).First();
				}
				if ((from c in TempFaceData
					where c.faceIndex == MiddleFaceData.face[1]
					select c.faceIndex).Any())
				{
					relatedFaceCount++;
					hasSecond = true;
					candidateA = (from c in TempFaceData
						where c.faceIndex == MiddleFaceData.face[1]
						select c).First();
				}
				if ((from c in TempFaceData
					where c.faceIndex == MiddleFaceData.face[2]
					select c.faceIndex).Any())
				{
					relatedFaceCount++;
					hasThird = true;
					candidateA = (from c in TempFaceData
						where c.faceIndex == MiddleFaceData.face[2]
						select c).First();
				}
				// A single live neighbour is the only way on; if it is the closing face, the
				// contour is stored and that face removed.
				if (relatedFaceCount == 1)
				{
					if (candidateA.faceIndex == closingFace)
					{
						PointCollection.Add(loopPoints);
						TempFaceData.Remove(candidateA);
						break;
					}
					candidateAIndex = TempFaceData.IndexOf(candidateA);
					AcquireIntersectionPoints(LocationValue, candidateAIndex, out pointCount, out firstPoint, out secondPoint, out hitVertex, true);
					// A two-point cut adds only its second point; the first is taken to coincide
					// with the point the previous face already appended.
					if (pointCount == 2)
					{
						loopPoints.Add(secondPoint);
					}
					MiddleFaceData = candidateA;
					TempFaceData.Remove(candidateA);
				}
				else if (relatedFaceCount == 2)
				{
					if (!hasFirst)
					{
						candidateA = (from c in TempFaceData
							where c.faceIndex == MiddleFaceData.face[1]
							select c).First();
						candidateB = (from c in TempFaceData
							where c.faceIndex == MiddleFaceData.face[2]
							select c).First();
					}
					if (!hasSecond)
					{
						candidateA = (from c in TempFaceData
							where c.faceIndex == MiddleFaceData.face[0]
							select c).First();
						candidateB = (from c in TempFaceData
							where c.faceIndex == MiddleFaceData.face[2]
							select c).First();
					}
					if (!hasThird)
					{
						candidateA = (from c in TempFaceData
							where c.faceIndex == MiddleFaceData.face[0]
							select c).First();
						candidateB = (from c in TempFaceData
							where c.faceIndex == MiddleFaceData.face[1]
							select c).First();
					}
					candidateAIndex = TempFaceData.IndexOf(candidateA);
					candidateBIndex = TempFaceData.IndexOf(candidateB);
					// These calls pass false and their results are used only to measure distance
					// to the contour end; the point actually appended comes from a repeat call
					// with true on the winner.
					AcquireIntersectionPoints(LocationValue, candidateAIndex, out pointCount, out firstPoint, out secondPoint, out hitVertex, false);
					candidateACount = pointCount;
					candidateAVector = firstPoint;
					candidateAPoint = secondPoint;
					candidateAVertex = hitVertex;
					AcquireIntersectionPoints(LocationValue, candidateBIndex, out pointCount, out firstPoint, out secondPoint, out hitVertex, false);
					candidateBCount = pointCount;
					candidateBVector = firstPoint;
					candidateBPoint = secondPoint;
					candidateBVertex = hitVertex;
					// The candidate whose first point is nearer the contour end is followed, or
					// closes the contour if it is closingFace.
					if ((candidateAVector - loopPoints.Last()).magnitude < (candidateBVector - loopPoints.Last()).magnitude)
					{
						if (candidateA.faceIndex == closingFace)
						{
							PointCollection.Add(loopPoints);
							TempFaceData.Remove(candidateA);
							break;
						}
						AcquireIntersectionPoints(LocationValue, candidateAIndex, out pointCount, out firstPoint, out secondPoint, out hitVertex, true);
						if (pointCount == 2)
						{
							loopPoints.Add(secondPoint);
						}
						MiddleFaceData = candidateA;
						TempFaceData.Remove(candidateA);
					}
					else if ((candidateAVector - loopPoints.Last()).magnitude > (candidateBVector - loopPoints.Last()).magnitude)
					{
						if (candidateB.faceIndex == closingFace)
						{
							PointCollection.Add(loopPoints);
							TempFaceData.Remove(candidateB);
							break;
						}
						AcquireIntersectionPoints(LocationValue, candidateBIndex, out pointCount, out firstPoint, out secondPoint, out hitVertex, true);
						if (pointCount == 2)
						{
							loopPoints.Add(secondPoint);
						}
						MiddleFaceData = candidateB;
						TempFaceData.Remove(candidateB);
					}
					else if (candidateACount == 1)
					{
						if (candidateA.faceIndex == closingFace)
						{
							PointCollection.Add(loopPoints);
							TempFaceData.Remove(candidateA);
							break;
						}
						AcquireIntersectionPoints(LocationValue, candidateAIndex, out pointCount, out firstPoint, out secondPoint, out hitVertex, true);
						if (pointCount == 2)
						{
							loopPoints.Add(secondPoint);
						}
						MiddleFaceData = candidateA;
						TempFaceData.Remove(candidateA);
					}
					else
					{
						if (candidateB.faceIndex == closingFace)
						{
							PointCollection.Add(loopPoints);
							TempFaceData.Remove(candidateB);
							break;
						}
						AcquireIntersectionPoints(LocationValue, candidateBIndex, out pointCount, out firstPoint, out secondPoint, out hitVertex, true);
						if (pointCount == 2)
						{
							loopPoints.Add(secondPoint);
						}
						MiddleFaceData = candidateB;
						TempFaceData.Remove(candidateB);
					}
				}
				else
				{
					break;
				}
			}
		}
		closingFace = chosenFace;
		// Drains the faces that never joined a closed contour. Each one is passed to
		// AcquireIntersectionPoints at position 0 and then removed, and the outputs are ignored
		// here.
		while (TempFaceData.Count > 0)
		{
			AcquireIntersectionPoints(LocationValue, 0, out pointCount, out firstPoint, out secondPoint, out hitVertex, true);
			TempFaceData.RemoveAt(0);
		}
	}
}
