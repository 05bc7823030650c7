/*
 * Advances a sweep that fills the cut outline with triangles by one outline point. The point's r
 * coordinate (z, x or y, chosen by OrientationFlag) is compared exactly with the open spans'
 * values in RangeList, and the number of matches picks a case. No match opens or splits a span,
 * one match moves a span boundary, and two matches close one span or merge two. A span is the set
 * of Operate entries that share one index, bracketed by a start Range and an end Range. When a
 * span is replaced, its passed part goes into newVertices, newNormals, newUV and TargetTriangles2,
 * and its old entries are dropped. These lists and OperateIndex persist between calls.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class SliceProgram : MonoBehaviour
{
	/// <summary>
	/// Handles one outline point per call and changes OperateList, RangeList, OperateIndex and the
	/// mesh buffers, and sometimes an isUsedFlag in SectioningValue. Throughout, r is the
	/// coordinate compared with Range values and u is the coordinate the sweep line holds fixed.
	/// OrientationFlag 1 reads z as r and y as u, with cut points at x = LocationOfAxis. Flag 2
	/// reads x and z with y fixed. Any other value reads y and x with z fixed. In every span,
	/// entries [0] and [1] are the two ends of the start-side outline edge, and the start Range
	/// records the r of [0].
	/// </summary>
	private void InsideConditionOfOnePoint(ContourData CurrentData)
	{
		List<Range> _rangeMiddle = new List<Range>();
		List<Operate> _operateMiddle = new List<Operate>();
		float _middleValueRight = 0;
		// _preI and _nexI hold loop neighbour indices, and their direction differs per case: in
		// condition1 _preI is the following index and _nexI the preceding one, while condition2
		// reverses this. _tempI is used only when an old end vertex's neighbour must be found.
		int _preI = 0, _nexI = 0, _tempI = 0;

		// Reads the point's r for the Range lookup: z for flag 1, x for flag 2 and y otherwise.
		// This is the same mapping every later r value uses.
		if (OrientationFlag == 1)
		{
			_middleValueRight = CurrentData.zValue;
		}
		else if (OrientationFlag == 2)
		{
			_middleValueRight = CurrentData.xValue;
		}
		else
		{
			_middleValueRight = CurrentData.yValue;
		}
		_rangeMiddle = new List<Range>();
		// Range values are compared with exact float equality, so a match means the point's r
		// equals exactly the r that a span recorded for the far end of one of its boundary edges.
		// That normally means this point is where that edge stops. Values that are nearly equal
		// but computed separately would not match.
		_rangeMiddle = RangeList.Where(c => c.rValue == _middleValueRight).Select(c => c).ToList();

		#region condition1
		// No span boundary ends at this point, so the point either starts a fresh span or lies
		// inside an existing span that must be split. OperateIndex is raised first so that
		// everything created below carries a fresh id.
		if (_rangeMiddle.Count == 0)
		{
			//First Step
			OperateIndex++;

			float _targetRValue = 0, _middleValue = 0, _middleRValue1 = 0, _middleUValue1 = 0, _middleFirstValue = 0, _middleFirstUValue = 0;
			List<ContourData> _firstGroup = new List<ContourData>();
			// Collects the points of the current point's loop, meaning those with the same
			// in_outFlag. The neighbour logic below uses the computed indices directly as
			// positions in MiddleSectioningValue. It therefore relies on each loop being one run
			// of consecutive indices that equal list positions.
			_firstGroup = MiddleSectioningValue.Where(c => c.in_outFlag == CurrentData.in_outFlag).Select(c => c).ToList();
			// Wrap-around example: for a group with indices 10 to 15, current index 15 gives _preI
			// 10, and current index 10 gives _nexI 15. Otherwise _preI is index + 1 and _nexI is
			// index - 1. The lookup throws if the group is empty.
			if (CurrentData.index == _firstGroup[_firstGroup.Count - 1].index)
			{
				_preI = _firstGroup[0].index;
			}
			else
			{
				_preI = CurrentData.index + 1;
			}
			if (CurrentData.index == _firstGroup[0].index)
			{
				_nexI = _firstGroup[_firstGroup.Count - 1].index;
			}
			else
			{
				_nexI = CurrentData.index - 1;
			}
			// _middleFirstValue and _middleFirstUValue get the following neighbour's r and u.
			// _middleRValue1 and _middleUValue1 get the current point's r and u. _middleValue and
			// _targetRValue get the preceding neighbour's r and u, so _targetRValue holds a u
			// value.
			if (OrientationFlag == 1)
			{
				_middleFirstValue = MiddleSectioningValue[_preI].zValue;
				_middleFirstUValue = MiddleSectioningValue[_preI].yValue;
				_middleRValue1 = CurrentData.zValue;
				_middleUValue1 = CurrentData.yValue;
				_middleValue = MiddleSectioningValue[_nexI].zValue;
				_targetRValue = MiddleSectioningValue[_nexI].yValue;
			}
			else if (OrientationFlag == 2)
			{
				_middleFirstValue = MiddleSectioningValue[_preI].xValue;
				_middleFirstUValue = MiddleSectioningValue[_preI].zValue;
				_middleRValue1 = CurrentData.xValue;
				_middleUValue1 = CurrentData.zValue;
				_middleValue = MiddleSectioningValue[_nexI].xValue;
				_targetRValue = MiddleSectioningValue[_nexI].zValue;
			}
			else
			{
				_middleFirstValue = MiddleSectioningValue[_preI].yValue;
				_middleFirstUValue = MiddleSectioningValue[_preI].xValue;
				_middleRValue1 = CurrentData.yValue;
				_middleUValue1 = CurrentData.xValue;
				_middleValue = MiddleSectioningValue[_nexI].yValue;
				_targetRValue = MiddleSectioningValue[_nexI].xValue;
			}
			// When the preceding neighbour's r is below the following neighbour's r, the point
			// opens a new three-entry span. Its start edge runs to the preceding neighbour and its
			// end edge to the following one, and the point is the shared origin. Example: r values
			// of 2 (preceding), 5 (current) and 7 (following) give a start Range at 2 and an end
			// Range at 7.
			if (_middleValue < _middleFirstValue)
			{
				// Range arguments are id, r, seFlag (1 start, 2 end) and tFlag. Operate arguments
				// are id, position, r and u. The Operate order matters because later cases index
				// entries by position in the list.
				RangeList.Add(new Range(OperateIndex, _middleValue, 1, false));
				OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[_nexI].position, _middleValue, _targetRValue));
				OperateList.Add(new Operate(OperateIndex, CurrentData.position, _middleRValue1, _middleUValue1));
				OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[_preI].position, _middleFirstValue, _middleFirstUValue));
				RangeList.Add(new Range(OperateIndex, _middleFirstValue, 2, false));
			}
			else
			{
				// Otherwise the point lies inside an existing span. RangeList is re-sorted by r
				// and replaced with the sorted copy, which later calls will also see. The span
				// chosen is the owner of the first Range whose r exceeds the point's r. First
				// throws InvalidOperationException when no Range is larger.
				RangeList = RangeList.OrderBy(c => c.rValue).Select(c => c).ToList();
				Range TempRange = RangeList.First(c => c.rValue > _middleRValue1);
				_operateMiddle = new List<Operate>();
				// Gathers the chosen span's Operate entries in list order. The code below expects
				// three or four of them and reads [1], [2] and [3] accordingly.
				_operateMiddle = OperateList.Where(c => c.index == TempRange.index).Select(c => c).ToList();
				// If op1 (the start edge's origin) lies on the same u as the point, the span is
				// split at that origin without cutting any edge. The split gives a left span
				// ending at the point's following neighbour and a right span starting at its
				// preceding neighbour. Nothing is emitted to the mesh here, and the span must have
				// four entries because [2] and [3] are read.
				if (_middleUValue1 == _operateMiddle[1].uValue)
				{
					// Left half: op0 and op1 keep the old start edge, and the current point with
					// its following neighbour forms the new end edge.
					RangeList.Add(new Range(OperateIndex, _operateMiddle[0].rValue, 1, false));
					OperateList.Add(new Operate(OperateIndex, _operateMiddle[0].position, _operateMiddle[0].rValue, _operateMiddle[0].uValue));
					OperateList.Add(new Operate(OperateIndex, _operateMiddle[1].position, _operateMiddle[1].rValue, _operateMiddle[1].uValue));
					OperateList.Add(new Operate(OperateIndex, CurrentData.position, _middleRValue1, _middleUValue1));
					OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[_preI].position, _middleFirstValue, _middleFirstUValue));
					RangeList.Add(new Range(OperateIndex, _middleFirstValue, 2, false));
					// The second half needs its own id, so OperateIndex is raised again. The first
					// half keeps the value taken at the start of this case.
					OperateIndex++;
					// Right half: the new start edge runs from the point to its preceding
					// neighbour, and op2 and op3 keep the old end edge.
					RangeList.Add(new Range(OperateIndex, _middleValue, 1, false));
					OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[_nexI].position, _middleValue, _targetRValue));
					OperateList.Add(new Operate(OperateIndex, CurrentData.position, _middleRValue1, _middleUValue1));
					OperateList.Add(new Operate(OperateIndex, _operateMiddle[2].position, _operateMiddle[2].rValue, _operateMiddle[2].uValue));
					OperateList.Add(new Operate(OperateIndex, _operateMiddle[3].position, _operateMiddle[3].rValue, _operateMiddle[3].uValue));
					RangeList.Add(new Range(OperateIndex, _operateMiddle[3].rValue, 2, false));

					// The old span is dropped only after both halves have been built from its
					// values. Each of its Operate entries is removed from OperateList, and then
					// every Range with its index is removed. New entries carry OperateIndex, so
					// they are untouched as long as the old index differs from it.
					for (int i = 0; i < _operateMiddle.Count; i++)
					{
						OperateList.Remove(_operateMiddle[i]);
					}
					List<Range> _removeTempRanges = new List<Range>();
					_removeTempRanges = RangeList.Where(c => c.index == TempRange.index).Select(c => c).ToList();
					for (int i = 0; i < _removeTempRanges.Count; i++)
					{
						RangeList.Remove(_removeTempRanges[i]);
					}
				}
				else
				{
					// General split: the start edge op0 to op1 is cut at the point's u, and the
					// passed strip of the old span is triangulated. The left half is built as op0,
					// cut point, current point and following neighbour, with its end Range at that
					// neighbour's r.
					RangeList.Add(new Range(OperateIndex, _operateMiddle[0].rValue, 1, false));
					OperateList.Add(new Operate(OperateIndex, _operateMiddle[0].position, _operateMiddle[0].rValue, _operateMiddle[0].uValue));
					if (OrientationFlag == 1)
					{
						Vector3 _startCutPoint = new Vector3(0, 0, 0);
						_startCutPoint.x = LocationOfAxis;
						_startCutPoint.y = CurrentData.yValue;
						// Linear interpolation along the edge by u: r = r0 + (r1 - r0) * (u - u0)
						// / (u1 - u0). Example: op0 at (r 2, u 0), op1 at (r 6, u 4) and a point
						// at u 1 give r = 2 + 4 * 0.25 = 3. The cut point lies in the cap plane at
						// LocationOfAxis.
						_startCutPoint.z = _operateMiddle[0].rValue + (_operateMiddle[1].rValue - _operateMiddle[0].rValue) * ((CurrentData.yValue - _operateMiddle[0].uValue) / (_operateMiddle[1].uValue - _operateMiddle[0].uValue));
						OperateList.Add(new Operate(OperateIndex, _startCutPoint, _startCutPoint.z, _startCutPoint.y));
						newVertices.Add(_startCutPoint);
						newNormals.Add(ContourNormal);
						// Texture coordinates map r and u linearly onto the Border rectangle. For
						// example, with BorderRightMin 0, BorderRightMax 4 and r 3, the first
						// coordinate is 0.75. Every added vertex also gets ContourNormal, which
						// keeps newVertices, newNormals and newUV the same length.
						newUV.Add(new Vector2(((_startCutPoint.z - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_startCutPoint.y - BorderUpMin) / (BorderUpMax - BorderUpMin))));
					}
					else if (OrientationFlag == 2)
					{
						// Same cut as the flag 1 branch, with x as r, z as u, and y fixed at
						// LocationOfAxis.
						Vector3 _startCutPoint = new Vector3(0, 0, 0);
						_startCutPoint.y = LocationOfAxis;
						_startCutPoint.z = CurrentData.zValue;
						_startCutPoint.x = _operateMiddle[0].rValue + (_operateMiddle[1].rValue - _operateMiddle[0].rValue) * ((CurrentData.zValue - _operateMiddle[0].uValue) / (_operateMiddle[1].uValue - _operateMiddle[0].uValue));
						OperateList.Add(new Operate(OperateIndex, _startCutPoint, _startCutPoint.x, _startCutPoint.z));
						newVertices.Add(_startCutPoint);
						newNormals.Add(ContourNormal);
						newUV.Add(new Vector2(((_startCutPoint.x - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_startCutPoint.z - BorderUpMin) / (BorderUpMax - BorderUpMin))));
					}
					else
					{
						// Same cut again, with y as r, x as u, and z fixed at LocationOfAxis.
						Vector3 _startCutPoint = new Vector3(0, 0, 0);
						_startCutPoint.z = LocationOfAxis;
						_startCutPoint.x = CurrentData.xValue;
						_startCutPoint.y = _operateMiddle[0].rValue + (_operateMiddle[1].rValue - _operateMiddle[0].rValue) * ((CurrentData.xValue - _operateMiddle[0].uValue) / (_operateMiddle[1].uValue - _operateMiddle[0].uValue));
						OperateList.Add(new Operate(OperateIndex, _startCutPoint, _startCutPoint.y, _startCutPoint.x));
						newVertices.Add(_startCutPoint);
						newNormals.Add(ContourNormal);
						newUV.Add(new Vector2(((_startCutPoint.y - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_startCutPoint.x - BorderUpMin) / (BorderUpMax - BorderUpMin))));
					}
					// The cut point and op1 are the first two corners of the strip being emitted.
					// The branches below append the closing corners and then index back from
					// newVertices.Count, so nothing else may be added to newVertices in between.
					newVertices.Add(_operateMiddle[1].position);
					newNormals.Add(ContourNormal);
					newUV.Add(new Vector2(((_operateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));
					OperateList.Add(new Operate(OperateIndex, CurrentData.position, _middleRValue1, _middleUValue1));
					OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[_preI].position, _middleFirstValue, _middleFirstUValue));
					RangeList.Add(new Range(OperateIndex, _middleFirstValue, 2, false));
					// The right half gets a fresh id, and everything added from here on belongs to
					// it.
					OperateIndex++;
					// If the old span's last entry (its end-edge target) lies on the point's u,
					// the strip reaches that vertex exactly, so the end edge needs no cut. The
					// right half's end edge then continues from that vertex to the next point in
					// its own loop.
					if (_middleUValue1 == _operateMiddle[_operateMiddle.Count - 1].uValue)
					{
						ContourData _indexContourTemp = new ContourData();
						// Finds the contour point at that Operate's position. Unity's Vector3 ==
						// compares approximately rather than exactly, and First throws if no point
						// matches.
						_indexContourTemp = MiddleSectioningValue.First(c => c.position == _operateMiddle[_operateMiddle.Count - 1].position);
						List<ContourData> _tempGroup = new List<ContourData>();
						_tempGroup = MiddleSectioningValue.Where(c => c.in_outFlag == _indexContourTemp.in_outFlag).Select(c => c).ToList();
						// _tempI is the next index in that vertex's own loop, wrapping from the
						// group's last index to its first, as for the current point above.
						if (_indexContourTemp.index == _tempGroup[_tempGroup.Count - 1].index)
						{
							_tempI = _tempGroup[0].index;
						}
						else
						{
							_tempI = _indexContourTemp.index + 1;
						}
						// _tempValue gets the neighbour's r and _tempRValue its u.
						float _tempValue = 0, _tempRValue = 0;
						if (OrientationFlag == 1)
						{
							_tempValue = MiddleSectioningValue[_tempI].zValue;
							_tempRValue = MiddleSectioningValue[_tempI].yValue;
						}
						else if (OrientationFlag == 2)
						{
							_tempValue = MiddleSectioningValue[_tempI].xValue;
							_tempRValue = MiddleSectioningValue[_tempI].zValue;
						}
						else
						{
							_tempValue = MiddleSectioningValue[_tempI].yValue;
							_tempRValue = MiddleSectioningValue[_tempI].xValue;
						}
						// If that neighbour's u is below the point's u, the right half's end edge
						// runs from the old end vertex to the neighbour. The end Range then
						// records the neighbour's r, so the edge ends when that neighbour is
						// reached. The right half is preceding neighbour, current point, old end
						// vertex, neighbour.
						if (_middleUValue1 > _tempRValue)
						{
							RangeList.Add(new Range(OperateIndex, _middleValue, 1, false));
							OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[_nexI].position, _middleValue, _targetRValue));
							OperateList.Add(new Operate(OperateIndex, CurrentData.position, _middleRValue1, _middleUValue1));
							OperateList.Add(new Operate(OperateIndex, _operateMiddle[_operateMiddle.Count - 1].position, _operateMiddle[_operateMiddle.Count - 1].rValue, _operateMiddle[_operateMiddle.Count - 1].uValue));
							OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[_tempI].position, _tempValue, _tempRValue));
							RangeList.Add(new Range(OperateIndex, _tempValue, 2, false));
							// With four old entries the strip is the quad cut point, op1, op2,
							// op3. With three entries it is the triangle cut point, op1, op2,
							// where op2 is the end vertex.
							if (_operateMiddle.Count == 4)
							{
								newVertices.Add(_operateMiddle[2].position);
								newNormals.Add(ContourNormal);
								newUV.Add(new Vector2(((_operateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));

								newVertices.Add(_operateMiddle[3].position);
								newNormals.Add(ContourNormal);
								newUV.Add(new Vector2(((_operateMiddle[3].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle[3].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));
								// The four newest vertices A, B, C, D of a quad become the
								// triangles (A, B, C) and (D, A, C). Example: with 10 vertices,
								// the indices 6, 7, 8 and then 9, 6, 8 are appended.
								TargetTriangles2.Add(newVertices.Count - 4);
								TargetTriangles2.Add(newVertices.Count - 3);
								TargetTriangles2.Add(newVertices.Count - 2);
								TargetTriangles2.Add(newVertices.Count - 1);
								
								TargetTriangles2.Add(newVertices.Count - 4);
								TargetTriangles2.Add(newVertices.Count - 2);
							}
							else
							{
								newVertices.Add(_operateMiddle[2].position);
								newNormals.Add(ContourNormal);
								newUV.Add(new Vector2(((_operateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));
								TargetTriangles2.Add(newVertices.Count - 3);
								TargetTriangles2.Add(newVertices.Count - 2);
								TargetTriangles2.Add(newVertices.Count - 1);
							}

							// The old end vertex now sits inside the right half's boundary, so its
							// SectioningValue entry is flagged as used. First throws if no entry
							// has that position.
							ContourData _contourDataSet = new ContourData();
							_contourDataSet = SectioningValue.First(c => c.position == _operateMiddle[_operateMiddle.Count - 1].position);
							SectioningValue[SectioningValue.IndexOf(_contourDataSet)].isUsedFlag = true;
						}
						else
						{
							// Otherwise both Ranges of the right half are created with tFlag set.
							// The end Range records the old end vertex's r rather than the
							// neighbour's, so that vertex will match again when it is reached. No
							// used flag is set on this path.
							RangeList.Add(new Range(OperateIndex, _middleValue, 1, true));
							OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[_nexI].position, _middleValue, _targetRValue));
							OperateList.Add(new Operate(OperateIndex, CurrentData.position, _middleRValue1, _middleUValue1));
							OperateList.Add(new Operate(OperateIndex, _operateMiddle[_operateMiddle.Count - 1].position, _operateMiddle[_operateMiddle.Count - 1].rValue, _operateMiddle[_operateMiddle.Count - 1].uValue));
							OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[_tempI].position, _tempValue, _tempRValue));
							RangeList.Add(new Range(OperateIndex, _operateMiddle[_operateMiddle.Count - 1].rValue, 2, true));
							if (_operateMiddle.Count == 4)
							{
								newVertices.Add(_operateMiddle[2].position);
								newNormals.Add(ContourNormal);
								newUV.Add(new Vector2(((_operateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));

								newVertices.Add(_operateMiddle[3].position);
								newNormals.Add(ContourNormal);
								newUV.Add(new Vector2(((_operateMiddle[3].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle[3].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));
								TargetTriangles2.Add(newVertices.Count - 4);
								TargetTriangles2.Add(newVertices.Count - 3);
								TargetTriangles2.Add(newVertices.Count - 2);
								TargetTriangles2.Add(newVertices.Count - 1);

								TargetTriangles2.Add(newVertices.Count - 4);
								TargetTriangles2.Add(newVertices.Count - 2);
							}
							else
							{
								newVertices.Add(_operateMiddle[2].position);
								newNormals.Add(ContourNormal);
								newUV.Add(new Vector2(((_operateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));
								TargetTriangles2.Add(newVertices.Count - 3);
								TargetTriangles2.Add(newVertices.Count - 2);
								TargetTriangles2.Add(newVertices.Count - 1);
							}
						}
						for (int i = 0; i < _operateMiddle.Count; i++)
						{
							OperateList.Remove(_operateMiddle[i]);
						}
						List<Range> _removeTempRanges = new List<Range>();
						_removeTempRanges = RangeList.Where(c => c.index == TempRange.index).Select(c => c).ToList();
						for (int i = 0; i < _removeTempRanges.Count; i++)
						{
							RangeList.Remove(_removeTempRanges[i]);
						}
					}
					else
					{
						// The old end vertex lies on a different u, so the end edge is cut as
						// well. The right half becomes preceding neighbour, current point, end cut
						// point, old end vertex, and the emitted strip spans from the start cut to
						// the end cut.
						RangeList.Add(new Range(OperateIndex, _middleValue, 1, false));
						OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[_nexI].position, _middleValue, _targetRValue));
						OperateList.Add(new Operate(OperateIndex, CurrentData.position, _middleRValue1, _middleUValue1));

						if (OrientationFlag == 1)
						{
							if (_operateMiddle.Count == 4)
							{
								newVertices.Add(_operateMiddle[2].position);
								newNormals.Add(ContourNormal);
								newUV.Add(new Vector2(((_operateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));

								Vector3 _endCutPoint = new Vector3(0, 0, 0);
								_endCutPoint.x = LocationOfAxis;
								_endCutPoint.y = CurrentData.yValue;
								// In a four-entry span the end edge runs from op2 (origin) to op3
								// (target). The same u interpolation used for the start edge gives
								// the cut point on it.
								_endCutPoint.z = _operateMiddle[3].rValue + (_operateMiddle[2].rValue - _operateMiddle[3].rValue) * ((CurrentData.yValue - _operateMiddle[3].uValue) / (_operateMiddle[2].uValue - _operateMiddle[3].uValue));
								OperateList.Add(new Operate(OperateIndex, _endCutPoint, _endCutPoint.z, _endCutPoint.y));

								// The end Range records op3's r, because op3 is still the end
								// edge's far vertex.
								OperateList.Add(new Operate(OperateIndex, _operateMiddle[3].position, _operateMiddle[3].rValue, _operateMiddle[3].uValue));
								RangeList.Add(new Range(OperateIndex, _operateMiddle[3].rValue, 2, false));
								newVertices.Add(_endCutPoint);
								newNormals.Add(ContourNormal);
								newUV.Add(new Vector2(((_endCutPoint.z - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_endCutPoint.y - BorderUpMin) / (BorderUpMax - BorderUpMin))));
								// The corners here are start cut point, op1, op2 and end cut
								// point, which form a quad across the old span up to the point's
								// u.
								TargetTriangles2.Add(newVertices.Count - 4);
								TargetTriangles2.Add(newVertices.Count - 3);
								TargetTriangles2.Add(newVertices.Count - 2);
								TargetTriangles2.Add(newVertices.Count - 1);

								TargetTriangles2.Add(newVertices.Count - 4);
								TargetTriangles2.Add(newVertices.Count - 2);
							}
							else
							{
								// In a three-entry span op1 is the shared origin, so the end edge
								// is op1 to op2. The strip is then the single triangle start cut,
								// op1, end cut.
								Vector3 _endCutPoint = new Vector3(0, 0, 0);
								_endCutPoint.x = LocationOfAxis;
								_endCutPoint.y = CurrentData.yValue;
								_endCutPoint.z = _operateMiddle[2].rValue + (_operateMiddle[1].rValue - _operateMiddle[2].rValue) * ((CurrentData.yValue - _operateMiddle[2].uValue) / (_operateMiddle[1].uValue - _operateMiddle[2].uValue));
								OperateList.Add(new Operate(OperateIndex, _endCutPoint, _endCutPoint.z, _endCutPoint.y));

								OperateList.Add(new Operate(OperateIndex, _operateMiddle[2].position, _operateMiddle[2].rValue, _operateMiddle[2].uValue));
								RangeList.Add(new Range(OperateIndex, _operateMiddle[2].rValue, 2, false));
								newVertices.Add(_endCutPoint);
								newNormals.Add(ContourNormal);
								newUV.Add(new Vector2(((_endCutPoint.z - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_endCutPoint.y - BorderUpMin) / (BorderUpMax - BorderUpMin))));
								TargetTriangles2.Add(newVertices.Count - 3);
								TargetTriangles2.Add(newVertices.Count - 2);
								TargetTriangles2.Add(newVertices.Count - 1);
							}
						}
						else if (OrientationFlag == 2)
						{
							// Same as the flag 1 branch, with x as r, z as u, and y fixed at
							// LocationOfAxis.
							if (_operateMiddle.Count == 4)
							{
								newVertices.Add(_operateMiddle[2].position);
								newNormals.Add(ContourNormal);
								newUV.Add(new Vector2(((_operateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));

								Vector3 _endCutPoint = new Vector3(0, 0, 0);
								_endCutPoint.y = LocationOfAxis;
								_endCutPoint.z = CurrentData.zValue;
								_endCutPoint.x = _operateMiddle[3].rValue + (_operateMiddle[2].rValue - _operateMiddle[3].rValue) * ((CurrentData.zValue - _operateMiddle[3].uValue) / (_operateMiddle[2].uValue - _operateMiddle[3].uValue));
								OperateList.Add(new Operate(OperateIndex, _endCutPoint, _endCutPoint.x, _endCutPoint.z));

								OperateList.Add(new Operate(OperateIndex, _operateMiddle[3].position, _operateMiddle[3].rValue, _operateMiddle[3].uValue));
								RangeList.Add(new Range(OperateIndex, _operateMiddle[3].rValue, 2, false));
								newVertices.Add(_endCutPoint);
								newNormals.Add(ContourNormal);
								newUV.Add(new Vector2(((_endCutPoint.x - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_endCutPoint.z - BorderUpMin) / (BorderUpMax - BorderUpMin))));
								TargetTriangles2.Add(newVertices.Count - 4);
								TargetTriangles2.Add(newVertices.Count - 3);
								TargetTriangles2.Add(newVertices.Count - 2);
								TargetTriangles2.Add(newVertices.Count - 1);

								TargetTriangles2.Add(newVertices.Count - 4);
								TargetTriangles2.Add(newVertices.Count - 2);
							}
							else
							{
								Vector3 _endCutPoint = new Vector3(0, 0, 0);
								_endCutPoint.y = LocationOfAxis;
								_endCutPoint.z = CurrentData.zValue;
								_endCutPoint.x = _operateMiddle[2].rValue + (_operateMiddle[1].rValue - _operateMiddle[2].rValue) * ((CurrentData.zValue - _operateMiddle[2].uValue) / (_operateMiddle[1].uValue - _operateMiddle[2].uValue));
								OperateList.Add(new Operate(OperateIndex, _endCutPoint, _endCutPoint.x, _endCutPoint.z));

								OperateList.Add(new Operate(OperateIndex, _operateMiddle[2].position, _operateMiddle[2].rValue, _operateMiddle[2].uValue));
								RangeList.Add(new Range(OperateIndex, _operateMiddle[2].rValue, 2, false));
								newVertices.Add(_endCutPoint);
								newNormals.Add(ContourNormal);
								newUV.Add(new Vector2(((_endCutPoint.x - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_endCutPoint.z - BorderUpMin) / (BorderUpMax - BorderUpMin))));
								TargetTriangles2.Add(newVertices.Count - 3);
								TargetTriangles2.Add(newVertices.Count - 2);
								TargetTriangles2.Add(newVertices.Count - 1);
							}
						}
						else
						{
							// Same again, with y as r, x as u, and z fixed at LocationOfAxis.
							if (_operateMiddle.Count == 4)
							{
								newVertices.Add(_operateMiddle[2].position);
								newNormals.Add(ContourNormal);
								newUV.Add(new Vector2(((_operateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));

								Vector3 _endCutPoint = new Vector3(0, 0, 0);
								_endCutPoint.z = LocationOfAxis;
								_endCutPoint.x = CurrentData.xValue;
								_endCutPoint.y = _operateMiddle[3].rValue + (_operateMiddle[2].rValue - _operateMiddle[3].rValue) * ((CurrentData.xValue - _operateMiddle[3].uValue) / (_operateMiddle[2].uValue - _operateMiddle[3].uValue));
								OperateList.Add(new Operate(OperateIndex, _endCutPoint, _endCutPoint.y, _endCutPoint.x));

								OperateList.Add(new Operate(OperateIndex, _operateMiddle[3].position, _operateMiddle[3].rValue, _operateMiddle[3].uValue));
								RangeList.Add(new Range(OperateIndex, _operateMiddle[3].rValue, 2, false));
								newVertices.Add(_endCutPoint);
								newNormals.Add(ContourNormal);
								newUV.Add(new Vector2(((_endCutPoint.y - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_endCutPoint.x - BorderUpMin) / (BorderUpMax - BorderUpMin))));
								TargetTriangles2.Add(newVertices.Count - 4);
								TargetTriangles2.Add(newVertices.Count - 3);
								TargetTriangles2.Add(newVertices.Count - 2);
								TargetTriangles2.Add(newVertices.Count - 1);

								TargetTriangles2.Add(newVertices.Count - 4);
								TargetTriangles2.Add(newVertices.Count - 2);
							}
							else
							{
								Vector3 _endCutPoint = new Vector3(0, 0, 0);
								_endCutPoint.z = LocationOfAxis;
								_endCutPoint.x = CurrentData.xValue;
								_endCutPoint.y = _operateMiddle[2].rValue + (_operateMiddle[1].rValue - _operateMiddle[2].rValue) * ((CurrentData.xValue - _operateMiddle[2].uValue) / (_operateMiddle[1].uValue - _operateMiddle[2].uValue));
								OperateList.Add(new Operate(OperateIndex, _endCutPoint, _endCutPoint.y, _endCutPoint.x));

								OperateList.Add(new Operate(OperateIndex, _operateMiddle[2].position, _operateMiddle[2].rValue, _operateMiddle[2].uValue));
								RangeList.Add(new Range(OperateIndex, _operateMiddle[2].rValue, 2, false));
								newVertices.Add(_endCutPoint);
								newNormals.Add(ContourNormal);
								newUV.Add(new Vector2(((_endCutPoint.y - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_endCutPoint.x - BorderUpMin) / (BorderUpMax - BorderUpMin))));
								TargetTriangles2.Add(newVertices.Count - 3);
								TargetTriangles2.Add(newVertices.Count - 2);
								TargetTriangles2.Add(newVertices.Count - 1);
							}
						}
						for (int i = 0; i < _operateMiddle.Count; i++)
						{
							OperateList.Remove(_operateMiddle[i]);
						}
						List<Range> _removeTempRanges = new List<Range>();
						_removeTempRanges = RangeList.Where(c => c.index == TempRange.index).Select(c => c).ToList();
						for (int i = 0; i < _removeTempRanges.Count; i++)
						{
							RangeList.Remove(_removeTempRanges[i]);
						}
					}
				}
			}
		}
			#endregion


		#region condition2
	else if (_rangeMiddle.Count == 1)
		{
			// Exactly one span boundary ends at this point, so that span is carried past it. A
			// fresh id is taken and the owning span's Operate entries are gathered in order.
			OperateIndex++;
			_operateMiddle = new List<Operate>();
			_operateMiddle = OperateList.Where(c => c.index == _rangeMiddle[0].index).Select(c => c).ToList();
			// seFlag 1 means the match is the span's start Range, which records the r of op0. The
			// start edge stops here and continues along the point's preceding loop neighbour.
			if (_rangeMiddle[0].seFlag == 1)
			{
				float _targetUValue = 0, _middleValue = 0, _middleRValue1 = 0, _middleUValue1 = 0, _middleFirstValue = 0, _middleFirstUValue = 0;
				List<ContourData> _firstGroup = new List<ContourData>();
				_firstGroup = MiddleSectioningValue.Where(c => c.in_outFlag == CurrentData.in_outFlag).Select(c => c).ToList();
				// Here _preI is the point's preceding index, wrapping from the group's first index
				// to its last. _nexI is found from the old span's end vertex instead of from the
				// current point.
				if (CurrentData.index == _firstGroup[0].index)
				{
					_preI = _firstGroup[_firstGroup.Count - 1].index;
				}
				else
				{
					_preI = CurrentData.index - 1;
				}
				ContourData _middleContour = new ContourData();
				// Looks up the contour point at the span's last Operate, using an approximate
				// Vector3 match that throws if nothing is found. It then regroups by that point's
				// loop, because the end vertex may belong to a different loop than the current
				// point.
				_middleContour = MiddleSectioningValue.First(c => c.position == _operateMiddle[_operateMiddle.Count - 1].position);
				_firstGroup = MiddleSectioningValue.Where(c => c.in_outFlag == _middleContour.in_outFlag).Select(c => c).ToList();
				// _nexI is the end vertex's following neighbour, wrapping from its loop's last
				// index to the first.
				if (_middleContour.index == _firstGroup[_firstGroup.Count - 1].index)
				{
					_nexI = _firstGroup[0].index;
				}
				else
				{
					_nexI = _middleContour.index + 1;
				}
				// _middleValue and _middleFirstValue get the preceding neighbour's r and u.
				// _middleFirstUValue and _targetUValue get the r and u of the end vertex's
				// neighbour.
				if (OrientationFlag == 1)
				{
					_middleValue = MiddleSectioningValue[_preI].zValue;
					_middleFirstValue = MiddleSectioningValue[_preI].yValue;
					_middleRValue1 = CurrentData.zValue;
					_middleUValue1 = CurrentData.yValue;
					_middleFirstUValue = MiddleSectioningValue[_nexI].zValue;
					_targetUValue = MiddleSectioningValue[_nexI].yValue;
				}
				else if (OrientationFlag == 2)
				{
					_middleValue = MiddleSectioningValue[_preI].xValue;
					_middleFirstValue = MiddleSectioningValue[_preI].zValue;
					_middleRValue1 = CurrentData.xValue;
					_middleUValue1 = CurrentData.zValue;
					_middleFirstUValue = MiddleSectioningValue[_nexI].xValue;
					_targetUValue = MiddleSectioningValue[_nexI].zValue;
				}
				else
				{
					_middleValue = MiddleSectioningValue[_preI].yValue;
					_middleFirstValue = MiddleSectioningValue[_preI].xValue;
					_middleRValue1 = CurrentData.yValue;
					_middleUValue1 = CurrentData.xValue;
					_middleFirstUValue = MiddleSectioningValue[_nexI].yValue;
					_targetUValue = MiddleSectioningValue[_nexI].xValue;
				}
				// When the old end vertex lies on the point's u, the whole old span has been
				// passed. It is emitted in full, and the new span's end edge continues from that
				// vertex to its following neighbour.
				if (_middleUValue1 == _operateMiddle[_operateMiddle.Count - 1].uValue)
				{
					// As in the split case, a neighbour with lower u gets the end Range at its own
					// r, and the end vertex is flagged as used. Otherwise both Ranges carry tFlag,
					// and the end Range records the end vertex's r.
					if (_middleUValue1 > _targetUValue)
					{
						// The new span is preceding neighbour, current point, old end vertex,
						// neighbour. Its start Range records the preceding neighbour's r.
						RangeList.Add(new Range(OperateIndex, _middleValue, 1, false));
						OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[_preI].position, _middleValue, _middleFirstValue));
						OperateList.Add(new Operate(OperateIndex, CurrentData.position, _middleRValue1, _middleUValue1));
						OperateList.Add(new Operate(OperateIndex, _operateMiddle[_operateMiddle.Count - 1].position, _operateMiddle[_operateMiddle.Count - 1].rValue, _operateMiddle[_operateMiddle.Count - 1].uValue));
						OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[_nexI].position, _middleFirstUValue, _targetUValue));
						RangeList.Add(new Range(OperateIndex, _middleFirstUValue, 2, false));
						// A four-entry span is emitted as the quad op0, op1, op2, op3, and a
						// three-entry span as the triangle op0, op1, op2.
						if (_operateMiddle.Count == 4)
						{
							newVertices.Add(_operateMiddle[0].position);
							newNormals.Add(ContourNormal);
							newUV.Add(new Vector2(((_operateMiddle[0].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle[0].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));
							newVertices.Add(_operateMiddle[1].position);
							newNormals.Add(ContourNormal);
							newUV.Add(new Vector2(((_operateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));
							newVertices.Add(_operateMiddle[2].position);
							newNormals.Add(ContourNormal);
							newUV.Add(new Vector2(((_operateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));
							newVertices.Add(_operateMiddle[3].position);
							newNormals.Add(ContourNormal);
							newUV.Add(new Vector2(((_operateMiddle[3].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle[3].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));
							TargetTriangles2.Add(newVertices.Count - 4);
							TargetTriangles2.Add(newVertices.Count - 3);
							TargetTriangles2.Add(newVertices.Count - 2);
							TargetTriangles2.Add(newVertices.Count - 1);
							
							TargetTriangles2.Add(newVertices.Count - 4);
							TargetTriangles2.Add(newVertices.Count - 2);
						}
						else
						{
							newVertices.Add(_operateMiddle[0].position);
							newNormals.Add(ContourNormal);
							newUV.Add(new Vector2(((_operateMiddle[0].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle[0].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));
							newVertices.Add(_operateMiddle[1].position);
							newNormals.Add(ContourNormal);
							newUV.Add(new Vector2(((_operateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));
							newVertices.Add(_operateMiddle[2].position);
							newNormals.Add(ContourNormal);
							newUV.Add(new Vector2(((_operateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));
							TargetTriangles2.Add(newVertices.Count - 3);
							TargetTriangles2.Add(newVertices.Count - 2);
							TargetTriangles2.Add(newVertices.Count - 1);
						}
						ContourData _contourDataSet = new ContourData();
						_contourDataSet = SectioningValue.First(c => c.position == _operateMiddle[_operateMiddle.Count - 1].position);
						SectioningValue[SectioningValue.IndexOf(_contourDataSet)].isUsedFlag = true;
					}
					else
					{
						// Both Ranges carry tFlag here. Condition3 reads that flag on an end Range
						// to decide whether op0 and op1 are reused without a cut.
						RangeList.Add(new Range(OperateIndex, _middleValue, 1, true));
						OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[_preI].position, _middleValue, _middleFirstValue));
						OperateList.Add(new Operate(OperateIndex, CurrentData.position, _middleRValue1, _middleUValue1));
						OperateList.Add(new Operate(OperateIndex, _operateMiddle[_operateMiddle.Count - 1].position, _operateMiddle[_operateMiddle.Count - 1].rValue, _operateMiddle[_operateMiddle.Count - 1].uValue));
						OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[_nexI].position, _middleFirstUValue, _targetUValue));
						RangeList.Add(new Range(OperateIndex, _operateMiddle[_operateMiddle.Count - 1].rValue, 2, true));
						if (_operateMiddle.Count == 4)
						{
							newVertices.Add(_operateMiddle[0].position);
							newNormals.Add(ContourNormal);
							newUV.Add(new Vector2(((_operateMiddle[0].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle[0].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));
							newVertices.Add(_operateMiddle[1].position);
							newNormals.Add(ContourNormal);
							newUV.Add(new Vector2(((_operateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));
							newVertices.Add(_operateMiddle[2].position);
							newNormals.Add(ContourNormal);
							newUV.Add(new Vector2(((_operateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));
							newVertices.Add(_operateMiddle[3].position);
							newNormals.Add(ContourNormal);
							newUV.Add(new Vector2(((_operateMiddle[3].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle[3].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));
							TargetTriangles2.Add(newVertices.Count - 4);
							TargetTriangles2.Add(newVertices.Count - 3);
							TargetTriangles2.Add(newVertices.Count - 2);
							TargetTriangles2.Add(newVertices.Count - 1);

							TargetTriangles2.Add(newVertices.Count - 4);
							TargetTriangles2.Add(newVertices.Count - 2);
						}
						else
						{
							newVertices.Add(_operateMiddle[0].position);
							newNormals.Add(ContourNormal);
							newUV.Add(new Vector2(((_operateMiddle[0].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle[0].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));
							newVertices.Add(_operateMiddle[1].position);
							newNormals.Add(ContourNormal);
							newUV.Add(new Vector2(((_operateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));
							newVertices.Add(_operateMiddle[2].position);
							newNormals.Add(ContourNormal);
							newUV.Add(new Vector2(((_operateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));
							TargetTriangles2.Add(newVertices.Count - 3);
							TargetTriangles2.Add(newVertices.Count - 2);
							TargetTriangles2.Add(newVertices.Count - 1);
						}
					}
					// Drops the old span after emission. Its id is no longer referenced by any
					// Range.
					for (int i = 0; i < _operateMiddle.Count; i++)
					{
						OperateList.Remove(_operateMiddle[i]);
					}
					List<Range> _removeTempRanges = new List<Range>();
					_removeTempRanges = RangeList.Where(c => c.index == _rangeMiddle[0].index).Select(c => c).ToList();
					for (int i = 0; i < _removeTempRanges.Count; i++)
					{
						RangeList.Remove(_removeTempRanges[i]);
					}
				}
				else
				{
					// The old end vertex lies on another u, so only the end edge is cut. The new
					// span is preceding neighbour, current point, end cut point, old end vertex,
					// and the emitted piece runs from op0 to the end cut.
					RangeList.Add(new Range(OperateIndex, _middleValue, 1, false));
					OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[_preI].position, _middleValue, _middleFirstValue));
					OperateList.Add(new Operate(OperateIndex, CurrentData.position, _middleRValue1, _middleUValue1));

					if (OrientationFlag == 1)
					{
						if (_operateMiddle.Count == 4)
						{
							newVertices.Add(_operateMiddle[0].position);
							newNormals.Add(ContourNormal);
							newUV.Add(new Vector2(((_operateMiddle[0].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle[0].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));
							newVertices.Add(_operateMiddle[1].position);
							newNormals.Add(ContourNormal);
							newUV.Add(new Vector2(((_operateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));
							newVertices.Add(_operateMiddle[2].position);
							newNormals.Add(ContourNormal);
							newUV.Add(new Vector2(((_operateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));
							Vector3 _endCutPoint = new Vector3(0, 0, 0);
							_endCutPoint.x = LocationOfAxis;
							_endCutPoint.y = CurrentData.yValue;
							// End cut on op3 to op2 at the point's u. The quad emitted is op0,
							// op1, op2, cut point, so for this flag three old corners come before
							// the cut.
							_endCutPoint.z = _operateMiddle[3].rValue + (_operateMiddle[2].rValue - _operateMiddle[3].rValue) * ((CurrentData.yValue - _operateMiddle[3].uValue) / (_operateMiddle[2].uValue - _operateMiddle[3].uValue));
							OperateList.Add(new Operate(OperateIndex, _endCutPoint, _endCutPoint.z, _endCutPoint.y));

							OperateList.Add(new Operate(OperateIndex, _operateMiddle[3].position, _operateMiddle[3].rValue, _operateMiddle[3].uValue));
							RangeList.Add(new Range(OperateIndex, _operateMiddle[3].rValue, 2, false));
							newVertices.Add(_endCutPoint);
							newNormals.Add(ContourNormal);
							newUV.Add(new Vector2(((_endCutPoint.z - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_endCutPoint.y - BorderUpMin) / (BorderUpMax - BorderUpMin))));
							TargetTriangles2.Add(newVertices.Count - 4);
							TargetTriangles2.Add(newVertices.Count - 3);
							TargetTriangles2.Add(newVertices.Count - 2);
							TargetTriangles2.Add(newVertices.Count - 1);

							TargetTriangles2.Add(newVertices.Count - 4);
							TargetTriangles2.Add(newVertices.Count - 2);
						}
						else
						{
							newVertices.Add(_operateMiddle[0].position);
							newNormals.Add(ContourNormal);
							newUV.Add(new Vector2(((_operateMiddle[0].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle[0].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));
							newVertices.Add(_operateMiddle[1].position);
							newNormals.Add(ContourNormal);
							newUV.Add(new Vector2(((_operateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));

							Vector3 _endCutPoint = new Vector3(0, 0, 0);
							_endCutPoint.x = LocationOfAxis;
							_endCutPoint.y = CurrentData.yValue;
							// In a three-entry span the end edge is op2 to op1, and the triangle
							// emitted is op0, op1, cut point.
							_endCutPoint.z = _operateMiddle[2].rValue + (_operateMiddle[1].rValue - _operateMiddle[2].rValue) * ((CurrentData.yValue - _operateMiddle[2].uValue) / (_operateMiddle[1].uValue - _operateMiddle[2].uValue));
							OperateList.Add(new Operate(OperateIndex, _endCutPoint, _endCutPoint.z, _endCutPoint.y));

							OperateList.Add(new Operate(OperateIndex, _operateMiddle[2].position, _operateMiddle[2].rValue, _operateMiddle[2].uValue));
							RangeList.Add(new Range(OperateIndex, _operateMiddle[2].rValue, 2, false));
							newVertices.Add(_endCutPoint);
							newNormals.Add(ContourNormal);
							newUV.Add(new Vector2(((_endCutPoint.z - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_endCutPoint.y - BorderUpMin) / (BorderUpMax - BorderUpMin))));
							TargetTriangles2.Add(newVertices.Count - 3);
							TargetTriangles2.Add(newVertices.Count - 2);
							TargetTriangles2.Add(newVertices.Count - 1);
						}
					}
					else if (OrientationFlag == 2)
					{
						// Same as the flag 1 branch, with x as r, z as u, and y fixed at
						// LocationOfAxis.
						if (_operateMiddle.Count == 4)
						{
							newVertices.Add(_operateMiddle[0].position);
							newNormals.Add(ContourNormal);
							newUV.Add(new Vector2(((_operateMiddle[0].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle[0].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));
							newVertices.Add(_operateMiddle[1].position);
							newNormals.Add(ContourNormal);
							newUV.Add(new Vector2(((_operateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));
							newVertices.Add(_operateMiddle[2].position);
							newNormals.Add(ContourNormal);
							newUV.Add(new Vector2(((_operateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));
							Vector3 _endCutPoint = new Vector3(0, 0, 0);
							_endCutPoint.y = LocationOfAxis;
							_endCutPoint.z = CurrentData.zValue;
							_endCutPoint.x = _operateMiddle[3].rValue + (_operateMiddle[2].rValue - _operateMiddle[3].rValue) * ((CurrentData.zValue - _operateMiddle[3].uValue) / (_operateMiddle[2].uValue - _operateMiddle[3].uValue));
							OperateList.Add(new Operate(OperateIndex, _endCutPoint, _endCutPoint.x, _endCutPoint.z));

							OperateList.Add(new Operate(OperateIndex, _operateMiddle[3].position, _operateMiddle[3].rValue, _operateMiddle[3].uValue));
							RangeList.Add(new Range(OperateIndex, _operateMiddle[3].rValue, 2, false));
							newVertices.Add(_endCutPoint);
							newNormals.Add(ContourNormal);
							newUV.Add(new Vector2(((_endCutPoint.x - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_endCutPoint.z - BorderUpMin) / (BorderUpMax - BorderUpMin))));
							TargetTriangles2.Add(newVertices.Count - 4);
							TargetTriangles2.Add(newVertices.Count - 3);
							TargetTriangles2.Add(newVertices.Count - 2);
							TargetTriangles2.Add(newVertices.Count - 1);

							TargetTriangles2.Add(newVertices.Count - 4);
							TargetTriangles2.Add(newVertices.Count - 2);
						}
						else
						{
							newVertices.Add(_operateMiddle[0].position);
							newNormals.Add(ContourNormal);
							newUV.Add(new Vector2(((_operateMiddle[0].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle[0].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));
							newVertices.Add(_operateMiddle[1].position);
							newNormals.Add(ContourNormal);
							newUV.Add(new Vector2(((_operateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));
							Vector3 _endCutPoint = new Vector3(0, 0, 0);
							_endCutPoint.y = LocationOfAxis;
							_endCutPoint.z = CurrentData.zValue;
							_endCutPoint.x = _operateMiddle[2].rValue + (_operateMiddle[1].rValue - _operateMiddle[2].rValue) * ((CurrentData.zValue - _operateMiddle[2].uValue) / (_operateMiddle[1].uValue - _operateMiddle[2].uValue));
							OperateList.Add(new Operate(OperateIndex, _endCutPoint, _endCutPoint.x, _endCutPoint.z));

							OperateList.Add(new Operate(OperateIndex, _operateMiddle[2].position, _operateMiddle[2].rValue, _operateMiddle[2].uValue));
							RangeList.Add(new Range(OperateIndex, _operateMiddle[2].rValue, 2, false));
							newVertices.Add(_endCutPoint);
							newNormals.Add(ContourNormal);
							newUV.Add(new Vector2(((_endCutPoint.x - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_endCutPoint.z - BorderUpMin) / (BorderUpMax - BorderUpMin))));
							TargetTriangles2.Add(newVertices.Count - 3);
							TargetTriangles2.Add(newVertices.Count - 2);
							TargetTriangles2.Add(newVertices.Count - 1);
						}
					}
					else
					{
						// Same again, with y as r, x as u, and z fixed at LocationOfAxis.
						if (_operateMiddle.Count == 4)
						{
							newVertices.Add(_operateMiddle[0].position);
							newNormals.Add(ContourNormal);
							newUV.Add(new Vector2(((_operateMiddle[0].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle[0].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));
							newVertices.Add(_operateMiddle[1].position);
							newNormals.Add(ContourNormal);
							newUV.Add(new Vector2(((_operateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));
							newVertices.Add(_operateMiddle[2].position);
							newNormals.Add(ContourNormal);
							newUV.Add(new Vector2(((_operateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));
							Vector3 _endCutPoint = new Vector3(0, 0, 0);
							_endCutPoint.z = LocationOfAxis;
							_endCutPoint.x = CurrentData.xValue;
							_endCutPoint.y = _operateMiddle[3].rValue + (_operateMiddle[2].rValue - _operateMiddle[3].rValue) * ((CurrentData.xValue - _operateMiddle[3].uValue) / (_operateMiddle[2].uValue - _operateMiddle[3].uValue));
							OperateList.Add(new Operate(OperateIndex, _endCutPoint, _endCutPoint.y, _endCutPoint.x));

							OperateList.Add(new Operate(OperateIndex, _operateMiddle[3].position, _operateMiddle[3].rValue, _operateMiddle[3].uValue));
							RangeList.Add(new Range(OperateIndex, _operateMiddle[3].rValue, 2, false));
							newVertices.Add(_endCutPoint);
							newNormals.Add(ContourNormal);
							newUV.Add(new Vector2(((_endCutPoint.y - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_endCutPoint.x - BorderUpMin) / (BorderUpMax - BorderUpMin))));
							TargetTriangles2.Add(newVertices.Count - 4);
							TargetTriangles2.Add(newVertices.Count - 3);
							TargetTriangles2.Add(newVertices.Count - 2);
							TargetTriangles2.Add(newVertices.Count - 1);

							TargetTriangles2.Add(newVertices.Count - 4);
							TargetTriangles2.Add(newVertices.Count - 2);
						}
						else
						{
							newVertices.Add(_operateMiddle[0].position);
							newNormals.Add(ContourNormal);
							newUV.Add(new Vector2(((_operateMiddle[0].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle[0].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));
							newVertices.Add(_operateMiddle[1].position);
							newNormals.Add(ContourNormal);
							newUV.Add(new Vector2(((_operateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));
							Vector3 _endCutPoint = new Vector3(0, 0, 0);
							_endCutPoint.z = LocationOfAxis;
							_endCutPoint.x = CurrentData.xValue;
							_endCutPoint.y = _operateMiddle[2].rValue + (_operateMiddle[1].rValue - _operateMiddle[2].rValue) * ((CurrentData.xValue - _operateMiddle[2].uValue) / (_operateMiddle[1].uValue - _operateMiddle[2].uValue));
							OperateList.Add(new Operate(OperateIndex, _endCutPoint, _endCutPoint.y, _endCutPoint.x));

							OperateList.Add(new Operate(OperateIndex, _operateMiddle[2].position, _operateMiddle[2].rValue, _operateMiddle[2].uValue));
							RangeList.Add(new Range(OperateIndex, _operateMiddle[2].rValue, 2, false));
							newVertices.Add(_endCutPoint);
							newNormals.Add(ContourNormal);
							newUV.Add(new Vector2(((_endCutPoint.y - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_endCutPoint.x - BorderUpMin) / (BorderUpMax - BorderUpMin))));
							TargetTriangles2.Add(newVertices.Count - 3);
							TargetTriangles2.Add(newVertices.Count - 2);
							TargetTriangles2.Add(newVertices.Count - 1);
						}
					}
					// Removes the old span's entries; the new span has already taken over the
					// vertices it still needs.
					for (int i = 0; i < _operateMiddle.Count; i++)
					{
						OperateList.Remove(_operateMiddle[i]);
					}
					List<Range> _removeTempRanges = new List<Range>();
					_removeTempRanges = RangeList.Where(c => c.index == _rangeMiddle[0].index).Select(c => c).ToList();
					for (int i = 0; i < _removeTempRanges.Count; i++)
					{
						RangeList.Remove(_removeTempRanges[i]);
					}
				}
			}
			else
			{
				// The match is the span's end Range. The end edge stops at this point and
				// continues to the point's following loop neighbour, while the start edge op0 to
				// op1 is cut at the point's u.
				float _targetUValue = 0, _middleValue = 0, _middleRValue1 = 0, _middleUValue1 = 0, _middleFirstValue = 0, _middleFirstUValue = 0;
				List<ContourData> _firstGroup = new List<ContourData>();
				_firstGroup = MiddleSectioningValue.Where(c => c.in_outFlag == CurrentData.in_outFlag).Select(c => c).ToList();
				// _nexI is the following index in the current point's loop, wrapping from the last
				// index to the first.
				if (CurrentData.index == _firstGroup[_firstGroup.Count - 1].index)
				{
					_nexI = _firstGroup[0].index;
				}
				else
				{
					_nexI = CurrentData.index + 1;
				}
				ContourData _middleContour = new ContourData();
				// _middleContour is the contour point at op0. The match is approximate, and First
				// throws when none is found.
				_middleContour = MiddleSectioningValue.First(c => c.position == _operateMiddle[0].position);
				if (_middleContour.index == _firstGroup[0].index)
				{
					_preI = _firstGroup[_firstGroup.Count - 1].index;
				}
				else
				{
					_preI = _middleContour.index - 1;
				}
				if (OrientationFlag == 1)
				{
					// The new span keeps op0 as its start target and ends at the following
					// neighbour. Its start Range records op0's r and its end Range the neighbour's
					// r. Its entries are op0, start cut point, old last Operate, neighbour.
					RangeList.Add(new Range(OperateIndex, _operateMiddle[0].rValue, 1, false));
					RangeList.Add(new Range(OperateIndex, MiddleSectioningValue[_nexI].zValue, 2, false));
					OperateList.Add(new Operate(OperateIndex, _operateMiddle[0].position, _operateMiddle[0].rValue, _operateMiddle[0].uValue));

					Vector3 _startCutPoint = new Vector3(0, 0, 0);
					_startCutPoint.x = LocationOfAxis;
					_startCutPoint.y = CurrentData.yValue;
					// Start-edge cut by u, as in condition1. For example, op0 at (r 1, u 0), op1
					// at (r 3, u 2) and a point at u 1 give r 2.
					_startCutPoint.z = _operateMiddle[0].rValue + (_operateMiddle[1].rValue - _operateMiddle[0].rValue) * ((CurrentData.yValue - _operateMiddle[0].uValue) / (_operateMiddle[1].uValue - _operateMiddle[0].uValue));
					OperateList.Add(new Operate(OperateIndex, _startCutPoint, _startCutPoint.z, _startCutPoint.y));


					OperateList.Add(new Operate(OperateIndex, _operateMiddle[_operateMiddle.Count - 1].position, _operateMiddle[_operateMiddle.Count - 1].rValue, _operateMiddle[_operateMiddle.Count - 1].uValue));
					OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[_nexI].position, MiddleSectioningValue[_nexI].zValue, MiddleSectioningValue[_nexI].yValue));

					// The emitted piece is the start cut point followed by the old span's
					// remaining entries: a triangle for three entries or a quad for four. Its last
					// corner is the old end vertex, whose r matched this point.
					if (_operateMiddle.Count == 3)
					{
						newVertices.Add(_startCutPoint);
						newNormals.Add(ContourNormal);
						newUV.Add(new Vector2(((_startCutPoint.z - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_startCutPoint.y - BorderUpMin) / (BorderUpMax - BorderUpMin))));
						newVertices.Add(_operateMiddle[1].position);
						newNormals.Add(ContourNormal);
						newUV.Add(new Vector2(((_operateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));

						newVertices.Add(_operateMiddle[2].position);
						newNormals.Add(ContourNormal);
						newUV.Add(new Vector2(((_operateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));
						TargetTriangles2.Add(newVertices.Count - 3);
						TargetTriangles2.Add(newVertices.Count - 2);
						TargetTriangles2.Add(newVertices.Count - 1);
					}
					else
					{
						newVertices.Add(_startCutPoint);
						newNormals.Add(ContourNormal);
						newUV.Add(new Vector2(((_startCutPoint.z - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_startCutPoint.y - BorderUpMin) / (BorderUpMax - BorderUpMin))));
						newVertices.Add(_operateMiddle[1].position);
						newNormals.Add(ContourNormal);
						newUV.Add(new Vector2(((_operateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));

						newVertices.Add(_operateMiddle[2].position);
						newNormals.Add(ContourNormal);
						newUV.Add(new Vector2(((_operateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));

						newVertices.Add(_operateMiddle[3].position);
						newNormals.Add(ContourNormal);
						newUV.Add(new Vector2(((_operateMiddle[3].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle[3].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));
						TargetTriangles2.Add(newVertices.Count - 4);
						TargetTriangles2.Add(newVertices.Count - 3);
						TargetTriangles2.Add(newVertices.Count - 2);
						TargetTriangles2.Add(newVertices.Count - 1);

						TargetTriangles2.Add(newVertices.Count - 4);
						TargetTriangles2.Add(newVertices.Count - 2);
					}
					// The old span's entries and Ranges are dropped only after the new span has
					// copied the values it needs from them.
					for (int i = 0; i < _operateMiddle.Count; i++)
					{
						OperateList.Remove(_operateMiddle[i]);
					}
					List<Range> _removeTempRanges = new List<Range>();
					_removeTempRanges = RangeList.Where(c => c.index == _rangeMiddle[0].index).Select(c => c).ToList();
					for (int i = 0; i < _removeTempRanges.Count; i++)
					{
						RangeList.Remove(_removeTempRanges[i]);
					}
				}
				else if (OrientationFlag == 2)
				{
					// Same steps as the flag 1 branch, with x as r, z as u, and y fixed at
					// LocationOfAxis.
					RangeList.Add(new Range(OperateIndex, _operateMiddle[0].rValue, 1, false));
					RangeList.Add(new Range(OperateIndex, MiddleSectioningValue[_nexI].xValue, 2, false));
					OperateList.Add(new Operate(OperateIndex, _operateMiddle[0].position, _operateMiddle[0].rValue, _operateMiddle[0].uValue));
					Vector3 _startCutPoint = new Vector3(0, 0, 0);
					_startCutPoint.y = LocationOfAxis;
					_startCutPoint.z = CurrentData.zValue;
					_startCutPoint.x = _operateMiddle[0].rValue + (_operateMiddle[1].rValue - _operateMiddle[0].rValue) * ((CurrentData.zValue - _operateMiddle[0].uValue) / (_operateMiddle[1].uValue - _operateMiddle[0].uValue));
					OperateList.Add(new Operate(OperateIndex, _startCutPoint, _startCutPoint.x, _startCutPoint.z));

					OperateList.Add(new Operate(OperateIndex, _operateMiddle[_operateMiddle.Count - 1].position, _operateMiddle[_operateMiddle.Count - 1].rValue, _operateMiddle[_operateMiddle.Count - 1].uValue));
					OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[_nexI].position, MiddleSectioningValue[_nexI].xValue, MiddleSectioningValue[_nexI].zValue));
					if (_operateMiddle.Count == 3)
					{
						newVertices.Add(_startCutPoint);
						newNormals.Add(ContourNormal);
						newUV.Add(new Vector2(((_startCutPoint.x - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_startCutPoint.z - BorderUpMin) / (BorderUpMax - BorderUpMin))));
						newVertices.Add(_operateMiddle[1].position);
						newNormals.Add(ContourNormal);
						newUV.Add(new Vector2(((_operateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));
						newVertices.Add(_operateMiddle[2].position);
						newNormals.Add(ContourNormal);
						newUV.Add(new Vector2(((_operateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));
						TargetTriangles2.Add(newVertices.Count - 3);
						TargetTriangles2.Add(newVertices.Count - 2);
						TargetTriangles2.Add(newVertices.Count - 1);
					}
					else
					{
						newVertices.Add(_startCutPoint);
						newNormals.Add(ContourNormal);
						newUV.Add(new Vector2(((_startCutPoint.x - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_startCutPoint.z - BorderUpMin) / (BorderUpMax - BorderUpMin))));
						newVertices.Add(_operateMiddle[1].position);
						newNormals.Add(ContourNormal);
						newUV.Add(new Vector2(((_operateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));
						newVertices.Add(_operateMiddle[2].position);
						newNormals.Add(ContourNormal);
						newUV.Add(new Vector2(((_operateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));

						newVertices.Add(_operateMiddle[3].position);
						newNormals.Add(ContourNormal);
						newUV.Add(new Vector2(((_operateMiddle[3].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle[3].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));
						TargetTriangles2.Add(newVertices.Count - 4);
						TargetTriangles2.Add(newVertices.Count - 3);
						TargetTriangles2.Add(newVertices.Count - 2);
						TargetTriangles2.Add(newVertices.Count - 1);

						TargetTriangles2.Add(newVertices.Count - 4);
						TargetTriangles2.Add(newVertices.Count - 2);
					}
					for (int i = 0; i < _operateMiddle.Count; i++)
					{
						OperateList.Remove(_operateMiddle[i]);
					}
					List<Range> _removeTempRanges = new List<Range>();
					_removeTempRanges = RangeList.Where(c => c.index == _rangeMiddle[0].index).Select(c => c).ToList();
					for (int i = 0; i < _removeTempRanges.Count; i++)
					{
						RangeList.Remove(_removeTempRanges[i]);
					}
				}
				else
				{
					// Same steps, with y as r, x as u, and z fixed at LocationOfAxis.
					RangeList.Add(new Range(OperateIndex, _operateMiddle[0].rValue, 1, false));
					RangeList.Add(new Range(OperateIndex, MiddleSectioningValue[_nexI].yValue, 2, false));
					OperateList.Add(new Operate(OperateIndex, _operateMiddle[0].position, _operateMiddle[0].rValue, _operateMiddle[0].uValue));

					Vector3 _startCutPoint = new Vector3(0, 0, 0);
					_startCutPoint.z = LocationOfAxis;
					_startCutPoint.x = CurrentData.xValue;
					_startCutPoint.y = _operateMiddle[0].rValue + (_operateMiddle[1].rValue - _operateMiddle[0].rValue) * ((CurrentData.xValue - _operateMiddle[0].uValue) / (_operateMiddle[1].uValue - _operateMiddle[0].uValue));
					OperateList.Add(new Operate(OperateIndex, _startCutPoint, _startCutPoint.y, _startCutPoint.x));


					OperateList.Add(new Operate(OperateIndex, _operateMiddle[_operateMiddle.Count - 1].position, _operateMiddle[_operateMiddle.Count - 1].rValue, _operateMiddle[_operateMiddle.Count - 1].uValue));
					OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[_nexI].position, MiddleSectioningValue[_nexI].yValue, MiddleSectioningValue[_nexI].xValue));
					if (_operateMiddle.Count == 3)
					{
						newVertices.Add(_startCutPoint);
						newNormals.Add(ContourNormal);
						newUV.Add(new Vector2(((_startCutPoint.y - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_startCutPoint.x - BorderUpMin) / (BorderUpMax - BorderUpMin))));
						newVertices.Add(_operateMiddle[1].position);
						newNormals.Add(ContourNormal);
						newUV.Add(new Vector2(((_operateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));
						newVertices.Add(_operateMiddle[2].position);
						newNormals.Add(ContourNormal);
						newUV.Add(new Vector2(((_operateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));
						TargetTriangles2.Add(newVertices.Count - 3);
						TargetTriangles2.Add(newVertices.Count - 2);
						TargetTriangles2.Add(newVertices.Count - 1);
					}
					else
					{
						newVertices.Add(_startCutPoint);
						newNormals.Add(ContourNormal);
						newUV.Add(new Vector2(((_startCutPoint.y - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_startCutPoint.x - BorderUpMin) / (BorderUpMax - BorderUpMin))));
						newVertices.Add(_operateMiddle[1].position);
						newNormals.Add(ContourNormal);
						newUV.Add(new Vector2(((_operateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));
						newVertices.Add(_operateMiddle[2].position);
						newNormals.Add(ContourNormal);
						newUV.Add(new Vector2(((_operateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));

						newVertices.Add(_operateMiddle[3].position);
						newNormals.Add(ContourNormal);
						newUV.Add(new Vector2(((_operateMiddle[3].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle[3].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));
						TargetTriangles2.Add(newVertices.Count - 4);
						TargetTriangles2.Add(newVertices.Count - 3);
						TargetTriangles2.Add(newVertices.Count - 2);
						TargetTriangles2.Add(newVertices.Count - 1);

						TargetTriangles2.Add(newVertices.Count - 4);
						TargetTriangles2.Add(newVertices.Count - 2);
					}
					for (int i = 0; i < _operateMiddle.Count; i++)
					{
						OperateList.Remove(_operateMiddle[i]);
					}
					List<Range> _removeTempRanges = new List<Range>();
					_removeTempRanges = RangeList.Where(c => c.index == _rangeMiddle[0].index).Select(c => c).ToList();
					for (int i = 0; i < _removeTempRanges.Count; i++)
					{
						RangeList.Remove(_removeTempRanges[i]);
					}
				}
			}
		}
		#endregion


		#region condition3
	else
		{
			// Two or more Ranges end at this point, and only the first two are used. Normally one
			// is an end Range and the other a start Range. They belong either to one span, which
			// then closes, or to two neighbouring spans, which merge into one.
			OperateIndex++;
			_operateMiddle = new List<Operate>();

			List<Operate> _operateMiddle2 = new List<Operate>();
			float _middleValue = 0, _middleValue2 = 0, _middle3Value = 0;
			Range _indexRange1, _indexRange2;
			// _operateMiddle and _indexRange1 come from the match with seFlag 2, or from the
			// second match when the first is not an end Range. _operateMiddle2 and _indexRange2
			// come from the other match. Below they are called the left span and the right span.
			if (_rangeMiddle[0].seFlag == 2)
			{
				_operateMiddle = OperateList.Where(c => c.index == _rangeMiddle[0].index).Select(c => c).ToList();
				_operateMiddle2 = OperateList.Where(c => c.index == _rangeMiddle[1].index).Select(c => c).ToList();
				_indexRange1 = _rangeMiddle[0];
				_indexRange2 = _rangeMiddle[1];
			}
			else
			{
				_operateMiddle = OperateList.Where(c => c.index == _rangeMiddle[1].index).Select(c => c).ToList();
				_operateMiddle2 = OperateList.Where(c => c.index == _rangeMiddle[0].index).Select(c => c).ToList();
				_indexRange1 = _rangeMiddle[1];
				_indexRange2 = _rangeMiddle[0];
			}
			// Here _middleValue holds the point's u, not its r as in the other cases.
			if (OrientationFlag == 1)
			{
				_middleValue = CurrentData.yValue;
			}
			else if (OrientationFlag == 2)
			{
				_middleValue = CurrentData.zValue;
			}
			else
			{
				_middleValue = CurrentData.xValue;
			}
			// Both matches belong to one span, so its two edges meet at this point. The span is
			// emitted as the triangle of its first three entries and then removed without any
			// replacement.
			if (_rangeMiddle[0].index == _rangeMiddle[1].index)
			{

				newVertices.Add(_operateMiddle[0].position);
				newNormals.Add(ContourNormal);
				newUV.Add(new Vector2(((_operateMiddle[0].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle[0].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));
				newVertices.Add(_operateMiddle[1].position);
				newNormals.Add(ContourNormal);
				newUV.Add(new Vector2(((_operateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));
				newVertices.Add(_operateMiddle[2].position);
				newNormals.Add(ContourNormal);
				newUV.Add(new Vector2(((_operateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));
				TargetTriangles2.Add(newVertices.Count - 3);
				TargetTriangles2.Add(newVertices.Count - 2);
				TargetTriangles2.Add(newVertices.Count - 1);
				for (int i = 0; i < _operateMiddle.Count; i++)
				{
					OperateList.Remove(_operateMiddle[i]);
				}
				List<Range> _removeTempRanges = new List<Range>();
				_removeTempRanges = RangeList.Where(c => c.index == _rangeMiddle[0].index).Select(c => c).ToList();
				for (int i = 0; i < _removeTempRanges.Count; i++)
				{
					RangeList.Remove(_removeTempRanges[i]);
				}
			}
			else
			{

				// Merge: the new span starts with the left span's op0, so the start Range added
				// below at op0's r still points at the same vertex.
				OperateList.Add(new Operate(OperateIndex, _operateMiddle[0].position, _operateMiddle[0].rValue, _operateMiddle[0].uValue));

				// If the left span's end Range has tFlag set, op1 is carried over unchanged and
				// nothing of the left span is emitted. Otherwise its start edge is cut at the
				// point's u and the passed piece is emitted.
				if (_indexRange1.tFlag == true)
				{
					OperateList.Add(new Operate(OperateIndex, _operateMiddle[1].position, _operateMiddle[1].rValue, _operateMiddle[1].uValue));
				}
				else
				{
					if (OrientationFlag == 1)
					{
						Vector3 _startCutPoint = new Vector3(0, 0, 0);
						_startCutPoint.x = LocationOfAxis;
						_startCutPoint.y = CurrentData.yValue;
						// The start cut uses the same u interpolation as in condition1 and becomes
						// the merged span's second entry.
						_startCutPoint.z = _operateMiddle[0].rValue + (_operateMiddle[1].rValue - _operateMiddle[0].rValue) * ((CurrentData.yValue - _operateMiddle[0].uValue) / (_operateMiddle[1].uValue - _operateMiddle[0].uValue));
						OperateList.Add(new Operate(OperateIndex, _startCutPoint, _startCutPoint.z, _startCutPoint.y));
						newVertices.Add(_startCutPoint);
						newNormals.Add(ContourNormal);
						newUV.Add(new Vector2(((_startCutPoint.z - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_startCutPoint.y - BorderUpMin) / (BorderUpMax - BorderUpMin))));
					}
					else if (OrientationFlag == 2)
					{
						Vector3 _startCutPoint = new Vector3(0, 0, 0);
						_startCutPoint.y = LocationOfAxis;
						_startCutPoint.z = CurrentData.zValue;
						_startCutPoint.x = _operateMiddle[0].rValue + (_operateMiddle[1].rValue - _operateMiddle[0].rValue) * ((CurrentData.zValue - _operateMiddle[0].uValue) / (_operateMiddle[1].uValue - _operateMiddle[0].uValue));
						OperateList.Add(new Operate(OperateIndex, _startCutPoint, _startCutPoint.x, _startCutPoint.z));
						newVertices.Add(_startCutPoint);
						newNormals.Add(ContourNormal);
						newUV.Add(new Vector2(((_startCutPoint.x - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_startCutPoint.z - BorderUpMin) / (BorderUpMax - BorderUpMin))));
					}
					else
					{
						Vector3 _startCutPoint = new Vector3(0, 0, 0);
						_startCutPoint.z = LocationOfAxis;
						_startCutPoint.x = CurrentData.xValue;
						_startCutPoint.y = _operateMiddle[0].rValue + (_operateMiddle[1].rValue - _operateMiddle[0].rValue) * ((CurrentData.xValue - _operateMiddle[0].uValue) / (_operateMiddle[1].uValue - _operateMiddle[0].uValue));
						OperateList.Add(new Operate(OperateIndex, _startCutPoint, _startCutPoint.y, _startCutPoint.x));
						newVertices.Add(_startCutPoint);
						newNormals.Add(ContourNormal);
						newUV.Add(new Vector2(((_startCutPoint.y - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_startCutPoint.x - BorderUpMin) / (BorderUpMax - BorderUpMin))));
					}
					// The left span's piece runs from the cut point through op1, op2 and op3 (a
					// quad) or through op1 and op2 (a triangle). It ends at the left span's end
					// vertex.
					if (_operateMiddle.Count == 4)
					{
						newVertices.Add(_operateMiddle[1].position);
						newNormals.Add(ContourNormal);
						newUV.Add(new Vector2(((_operateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));
						newVertices.Add(_operateMiddle[2].position);
						newNormals.Add(ContourNormal);
						newUV.Add(new Vector2(((_operateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));
						newVertices.Add(_operateMiddle[3].position);
						newNormals.Add(ContourNormal);
						newUV.Add(new Vector2(((_operateMiddle[3].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle[3].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));
						TargetTriangles2.Add(newVertices.Count - 4);
						TargetTriangles2.Add(newVertices.Count - 3);
						TargetTriangles2.Add(newVertices.Count - 2);
						TargetTriangles2.Add(newVertices.Count - 1);

						TargetTriangles2.Add(newVertices.Count - 4);
						TargetTriangles2.Add(newVertices.Count - 2);
					}
					else
					{
						newVertices.Add(_operateMiddle[1].position);
						newNormals.Add(ContourNormal);
						newUV.Add(new Vector2(((_operateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));
						newVertices.Add(_operateMiddle[2].position);
						newNormals.Add(ContourNormal);
						newUV.Add(new Vector2(((_operateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));
						TargetTriangles2.Add(newVertices.Count - 3);
						TargetTriangles2.Add(newVertices.Count - 2);
						TargetTriangles2.Add(newVertices.Count - 1);
					}
				}

				// The right span is handled like a start-Range match in condition2. If its end
				// vertex lies on the point's u, the span is emitted whole, and the merged span's
				// end edge continues from that vertex to its following loop neighbour.
				if (_middleValue == _operateMiddle2[_operateMiddle2.Count - 1].uValue)
				{
					ContourData _indexContourTemp = new ContourData();
					// Approximate Vector3 match on the right span's last Operate. First throws if
					// no contour point is found there.
					_indexContourTemp = MiddleSectioningValue.First(c => c.position == _operateMiddle2[_operateMiddle2.Count - 1].position);
					List<ContourData> _tempGroup = new List<ContourData>();
					_tempGroup = MiddleSectioningValue.Where(c => c.in_outFlag == _indexContourTemp.in_outFlag).Select(c => c).ToList();
					if (_indexContourTemp.index == _tempGroup[_tempGroup.Count - 1].index)
					{
						_nexI = _tempGroup[0].index;
					}
					else
					{
						_nexI = _indexContourTemp.index + 1;
					}

					if (OrientationFlag == 1)
					{
						_middleValue2 = MiddleSectioningValue[_nexI].zValue;
						_middle3Value = MiddleSectioningValue[_nexI].yValue;
					}
					else if (OrientationFlag == 2)
					{
						_middleValue2 = MiddleSectioningValue[_nexI].xValue;
						_middle3Value = MiddleSectioningValue[_nexI].zValue;
					}
					else
					{
						_middleValue2 = MiddleSectioningValue[_nexI].yValue;
						_middle3Value = MiddleSectioningValue[_nexI].xValue;
					}
					// A neighbour with lower u makes the end Range record the neighbour's r with
					// tFlag false, and the right span's end vertex is flagged as used. Otherwise
					// both Ranges carry tFlag, and the end Range records the end vertex's r.
					if (_middleValue > _middle3Value)
					{
						RangeList.Add(new Range(OperateIndex, _operateMiddle[0].rValue, 1, false));
						// The whole right span is emitted, and its last entry (the end vertex) is
						// then appended to the merged span's Operate list.
						if (_operateMiddle2.Count == 4)
						{
							newVertices.Add(_operateMiddle2[0].position);
							newNormals.Add(ContourNormal);
							newUV.Add(new Vector2(((_operateMiddle2[0].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle2[0].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));
							newVertices.Add(_operateMiddle2[1].position);
							newNormals.Add(ContourNormal);
							newUV.Add(new Vector2(((_operateMiddle2[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle2[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));
							newVertices.Add(_operateMiddle2[2].position);
							newNormals.Add(ContourNormal);
							newUV.Add(new Vector2(((_operateMiddle2[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle2[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));
							newVertices.Add(_operateMiddle2[3].position);
							newNormals.Add(ContourNormal);
							newUV.Add(new Vector2(((_operateMiddle2[3].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle2[3].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));
							TargetTriangles2.Add(newVertices.Count - 4);
							TargetTriangles2.Add(newVertices.Count - 3);
							TargetTriangles2.Add(newVertices.Count - 2);
							TargetTriangles2.Add(newVertices.Count - 1);

							TargetTriangles2.Add(newVertices.Count - 4);
							TargetTriangles2.Add(newVertices.Count - 2);
							OperateList.Add(new Operate(OperateIndex, _operateMiddle2[3].position, _operateMiddle2[3].rValue, _operateMiddle2[3].uValue));
						}
						else
						{
							newVertices.Add(_operateMiddle2[0].position);
							newNormals.Add(ContourNormal);
							newUV.Add(new Vector2(((_operateMiddle2[0].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle2[0].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));
							newVertices.Add(_operateMiddle2[1].position);
							newNormals.Add(ContourNormal);
							newUV.Add(new Vector2(((_operateMiddle2[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle2[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));
							newVertices.Add(_operateMiddle2[2].position);
							newNormals.Add(ContourNormal);
							newUV.Add(new Vector2(((_operateMiddle2[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle2[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));
							TargetTriangles2.Add(newVertices.Count - 3);
							TargetTriangles2.Add(newVertices.Count - 2);
							TargetTriangles2.Add(newVertices.Count - 1);

							OperateList.Add(new Operate(OperateIndex, _operateMiddle2[2].position, _operateMiddle2[2].rValue, _operateMiddle2[2].uValue));
						}

						// The merged span ends at the neighbour, which matches the end Range's r.
						// Its entries are left op0, left cut (or op1), right end vertex,
						// neighbour.
						OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[_nexI].position, _middleValue2, _middle3Value));
						RangeList.Add(new Range(OperateIndex, _middleValue2, 2, false));
						ContourData _contourDataSet = new ContourData();
						// The right span's end vertex is now inside the merged span's boundary, so
						// its SectioningValue entry is flagged as used. First throws if no entry
						// has that position.
						_contourDataSet = SectioningValue.First(c => c.position == _operateMiddle2[_operateMiddle2.Count - 1].position);
						SectioningValue[SectioningValue.IndexOf(_contourDataSet)].isUsedFlag = true;
					}
					else
					{
						// The start Range gets tFlag, as does the end Range added in each branch
						// below, so a later condition3 reuses this span's first two entries
						// without cutting.
						RangeList.Add(new Range(OperateIndex, _operateMiddle[0].rValue, 1, true));
						if (_operateMiddle2.Count == 4)
						{
							newVertices.Add(_operateMiddle2[0].position);
							newNormals.Add(ContourNormal);
							newUV.Add(new Vector2(((_operateMiddle2[0].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle2[0].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));
							newVertices.Add(_operateMiddle2[1].position);
							newNormals.Add(ContourNormal);
							newUV.Add(new Vector2(((_operateMiddle2[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle2[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));
							newVertices.Add(_operateMiddle2[2].position);
							newNormals.Add(ContourNormal);
							newUV.Add(new Vector2(((_operateMiddle2[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle2[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));
							newVertices.Add(_operateMiddle2[3].position);
							newNormals.Add(ContourNormal);
							newUV.Add(new Vector2(((_operateMiddle2[3].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle2[3].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));
							TargetTriangles2.Add(newVertices.Count - 4);
							TargetTriangles2.Add(newVertices.Count - 3);
							TargetTriangles2.Add(newVertices.Count - 2);
							TargetTriangles2.Add(newVertices.Count - 1);

							TargetTriangles2.Add(newVertices.Count - 4);
							TargetTriangles2.Add(newVertices.Count - 2);
							OperateList.Add(new Operate(OperateIndex, _operateMiddle2[3].position, _operateMiddle2[3].rValue, _operateMiddle2[3].uValue));
							// The end Range records the right span's end vertex rather than its
							// neighbour, so that vertex will match again later.
							RangeList.Add(new Range(OperateIndex, _operateMiddle2[3].rValue, 2, true));
						}
						else
						{
							newVertices.Add(_operateMiddle2[0].position);
							newNormals.Add(ContourNormal);
							newUV.Add(new Vector2(((_operateMiddle2[0].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle2[0].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));

							newVertices.Add(_operateMiddle2[1].position);
							newNormals.Add(ContourNormal);
							newUV.Add(new Vector2(((_operateMiddle2[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle2[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));

							newVertices.Add(_operateMiddle2[2].position);
							newNormals.Add(ContourNormal);
							newUV.Add(new Vector2(((_operateMiddle2[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle2[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));
							TargetTriangles2.Add(newVertices.Count - 3);
							TargetTriangles2.Add(newVertices.Count - 2);
							TargetTriangles2.Add(newVertices.Count - 1);
							OperateList.Add(new Operate(OperateIndex, _operateMiddle2[2].position, _operateMiddle2[2].rValue, _operateMiddle2[2].uValue));
							RangeList.Add(new Range(OperateIndex, _operateMiddle2[2].rValue, 2, true));
						}
						// The neighbour is still appended as the last Operate, even though the end
						// Range records the vertex before it.
						OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[_nexI].position, _middleValue2, _middle3Value));

					}
					// Both old spans are removed: first their Operate entries, then every Range
					// carrying either old index.
					for (int i = 0; i < _operateMiddle.Count; i++)
					{
						OperateList.Remove(_operateMiddle[i]);
					}
					for (int i = 0; i < _operateMiddle2.Count; i++)
					{
						OperateList.Remove(_operateMiddle2[i]);
					}
					List<Range> _removeTempRanges = new List<Range>();
					_removeTempRanges = RangeList.Where(c => c.index == _indexRange1.index).Select(c => c).ToList();
					for (int i = 0; i < _removeTempRanges.Count; i++)
					{
						RangeList.Remove(_removeTempRanges[i]);
					}
					_removeTempRanges = RangeList.Where(c => c.index == _indexRange2.index).Select(c => c).ToList();
					for (int i = 0; i < _removeTempRanges.Count; i++)
					{
						RangeList.Remove(_removeTempRanges[i]);
					}
				}
				else
				{
					// The right span's end vertex lies on another u, so its end edge is cut at the
					// point's u. The merged span ends with that cut point and the right span's end
					// vertex, whose r the end Range records.
					RangeList.Add(new Range(OperateIndex, _operateMiddle[0].rValue, 1, false));
					if (_operateMiddle2.Count == 4)
					{
						newVertices.Add(_operateMiddle2[0].position);
						newNormals.Add(ContourNormal);
						newUV.Add(new Vector2(((_operateMiddle2[0].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle2[0].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));
						newVertices.Add(_operateMiddle2[1].position);
						newNormals.Add(ContourNormal);
						newUV.Add(new Vector2(((_operateMiddle2[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle2[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));
						newVertices.Add(_operateMiddle2[2].position);
						newNormals.Add(ContourNormal);
						newUV.Add(new Vector2(((_operateMiddle2[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle2[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));
						// Four-entry right span: the cut lies on op3 to op2, and the quad emitted
						// is op0, op1, op2, cut point.
						if (OrientationFlag == 1)
						{
							Vector3 _endCutPoint = new Vector3(0, 0, 0);
							_endCutPoint.x = LocationOfAxis;
							_endCutPoint.y = CurrentData.yValue;
							_endCutPoint.z = _operateMiddle2[3].rValue + (_operateMiddle2[2].rValue - _operateMiddle2[3].rValue) * ((CurrentData.yValue - _operateMiddle2[3].uValue) / (_operateMiddle2[2].uValue - _operateMiddle2[3].uValue));
							newVertices.Add(_endCutPoint);
							newNormals.Add(ContourNormal);
							newUV.Add(new Vector2(((_endCutPoint.z - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_endCutPoint.y - BorderUpMin) / (BorderUpMax - BorderUpMin))));
							OperateList.Add(new Operate(OperateIndex, _endCutPoint, _endCutPoint.z, _endCutPoint.y));
						}
						else if (OrientationFlag == 2)
						{
							Vector3 _endCutPoint = new Vector3(0, 0, 0);
							_endCutPoint.y = LocationOfAxis;
							_endCutPoint.z = CurrentData.zValue;
							_endCutPoint.x = _operateMiddle2[3].rValue + (_operateMiddle2[2].rValue - _operateMiddle2[3].rValue) * ((CurrentData.zValue - _operateMiddle2[3].uValue) / (_operateMiddle2[2].uValue - _operateMiddle2[3].uValue));
							newVertices.Add(_endCutPoint);
							newNormals.Add(ContourNormal);
							newUV.Add(new Vector2(((_endCutPoint.x - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_endCutPoint.z - BorderUpMin) / (BorderUpMax - BorderUpMin))));
							OperateList.Add(new Operate(OperateIndex, _endCutPoint, _endCutPoint.x, _endCutPoint.z));
						}
						else
						{
							Vector3 _endCutPoint = new Vector3(0, 0, 0);
							_endCutPoint.z = LocationOfAxis;
							_endCutPoint.x = CurrentData.xValue;
							_endCutPoint.y = _operateMiddle2[3].rValue + (_operateMiddle2[2].rValue - _operateMiddle2[3].rValue) * ((CurrentData.xValue - _operateMiddle2[3].uValue) / (_operateMiddle2[2].uValue - _operateMiddle2[3].uValue));
							newVertices.Add(_endCutPoint);
							newNormals.Add(ContourNormal);
							newUV.Add(new Vector2(((_endCutPoint.y - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_endCutPoint.x - BorderUpMin) / (BorderUpMax - BorderUpMin))));
							OperateList.Add(new Operate(OperateIndex, _endCutPoint, _endCutPoint.y, _endCutPoint.x));
						}
						// The merged span is now left op0, left cut or op1, right cut, right end
						// vertex. The order matches condition2, so later calls can read [0], [1]
						// and the last entry the same way.
						OperateList.Add(new Operate(OperateIndex, _operateMiddle2[3].position, _operateMiddle2[3].rValue, _operateMiddle2[3].uValue));
						RangeList.Add(new Range(OperateIndex, _operateMiddle2[3].rValue, 2, false));
						TargetTriangles2.Add(newVertices.Count - 4);
						TargetTriangles2.Add(newVertices.Count - 3);
						TargetTriangles2.Add(newVertices.Count - 2);
						TargetTriangles2.Add(newVertices.Count - 1);

						TargetTriangles2.Add(newVertices.Count - 4);
						TargetTriangles2.Add(newVertices.Count - 2);
					}
					else
					{
						newVertices.Add(_operateMiddle2[0].position);
						newNormals.Add(ContourNormal);
						newUV.Add(new Vector2(((_operateMiddle2[0].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle2[0].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));
						newVertices.Add(_operateMiddle2[1].position);
						newNormals.Add(ContourNormal);
						newUV.Add(new Vector2(((_operateMiddle2[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_operateMiddle2[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin))));
						// Three-entry right span: the cut lies on op2 to op1, and the triangle
						// emitted is op0, op1, cut point.
						if (OrientationFlag == 1)
						{
							Vector3 _endCutPoint = new Vector3(0, 0, 0);
							_endCutPoint.x = LocationOfAxis;
							_endCutPoint.y = CurrentData.yValue;
							_endCutPoint.z = _operateMiddle2[2].rValue + (_operateMiddle2[1].rValue - _operateMiddle2[2].rValue) * ((CurrentData.yValue - _operateMiddle2[2].uValue) / (_operateMiddle2[1].uValue - _operateMiddle2[2].uValue));
							newVertices.Add(_endCutPoint);
							newNormals.Add(ContourNormal);
							newUV.Add(new Vector2(((_endCutPoint.z - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_endCutPoint.y - BorderUpMin) / (BorderUpMax - BorderUpMin))));
							OperateList.Add(new Operate(OperateIndex, _endCutPoint, _endCutPoint.z, _endCutPoint.y));
						}
						else if (OrientationFlag == 2)
						{
							Vector3 _endCutPoint = new Vector3(0, 0, 0);
							_endCutPoint.y = LocationOfAxis;
							_endCutPoint.z = CurrentData.zValue;
							_endCutPoint.x = _operateMiddle2[2].rValue + (_operateMiddle2[1].rValue - _operateMiddle2[2].rValue) * ((CurrentData.zValue - _operateMiddle2[2].uValue) / (_operateMiddle2[1].uValue - _operateMiddle2[2].uValue));
							newVertices.Add(_endCutPoint);
							newNormals.Add(ContourNormal);
							newUV.Add(new Vector2(((_endCutPoint.x - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_endCutPoint.z - BorderUpMin) / (BorderUpMax - BorderUpMin))));
							OperateList.Add(new Operate(OperateIndex, _endCutPoint, _endCutPoint.x, _endCutPoint.z));
						}
						else
						{
							Vector3 _endCutPoint = new Vector3(0, 0, 0);
							_endCutPoint.z = LocationOfAxis;
							_endCutPoint.x = CurrentData.xValue;
							_endCutPoint.y = _operateMiddle2[2].rValue + (_operateMiddle2[1].rValue - _operateMiddle2[2].rValue) * ((CurrentData.xValue - _operateMiddle2[2].uValue) / (_operateMiddle2[1].uValue - _operateMiddle2[2].uValue));
							newVertices.Add(_endCutPoint);
							newNormals.Add(ContourNormal);
							newUV.Add(new Vector2(((_endCutPoint.y - BorderRightMin) / (BorderRightMax - BorderRightMin)), ((_endCutPoint.x - BorderUpMin) / (BorderUpMax - BorderUpMin))));
							OperateList.Add(new Operate(OperateIndex, _endCutPoint, _endCutPoint.y, _endCutPoint.x));
						}
						// The right span's end vertex becomes the merged span's last entry, and
						// the end Range records its r.
						OperateList.Add(new Operate(OperateIndex, _operateMiddle2[2].position, _operateMiddle2[2].rValue, _operateMiddle2[2].uValue));
						RangeList.Add(new Range(OperateIndex, _operateMiddle2[2].rValue, 2, false));
						TargetTriangles2.Add(newVertices.Count - 3);
						TargetTriangles2.Add(newVertices.Count - 2);
						TargetTriangles2.Add(newVertices.Count - 1);
					}
					// Both old spans go away after the merged span has copied what it needs. New
					// entries carry OperateIndex and survive the index filters.
					for (int i = 0; i < _operateMiddle.Count; i++)
					{
						OperateList.Remove(_operateMiddle[i]);
					}
					for (int i = 0; i < _operateMiddle2.Count; i++)
					{
						OperateList.Remove(_operateMiddle2[i]);
					}
					List<Range> _removeTempRanges = new List<Range>();
					_removeTempRanges = RangeList.Where(c => c.index == _indexRange1.index).Select(c => c).ToList();
					for (int i = 0; i < _removeTempRanges.Count; i++)
					{
						RangeList.Remove(_removeTempRanges[i]);
					}
					_removeTempRanges = RangeList.Where(c => c.index == _indexRange2.index).Select(c => c).ToList();
					for (int i = 0; i < _removeTempRanges.Count; i++)
					{
						RangeList.Remove(_removeTempRanges[i]);
					}
				}
			}
		}
		#endregion
	}
}
