/*
 * Turns the cut outlines into one flat, indexed point list and then walks that list, handing each
 * point to outer or inner handlers either alone or together with a neighbour at the same height.
 * PreparedForSectioning gives every point a running index and an in_outFlag, stores the section
 * extents in the Border fields, and returns a copy sorted by height. Sectioning reads
 * SectioningValue and MiddleSectioningValue and sets OperateIndex and ContourNormal before it
 * calls the handlers. OrientationFlag picks the axes in both methods: 1 treats y as up, 2 treats z
 * as up, and any other value treats x as up. Sectioning's neighbour lookups assume
 * MiddleSectioningValue holds each contour's points in index order, which is how the out list is
 * built.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Blueprint.Data;
using DG.Tweening;
using Motion.MotionPlatform;
using Newtonsoft.Json;
using System.Linq;

/// <summary>模型Slice算法的执行类Slice程序.</summary>
public partial class SliceProgram : MonoBehaviour
{
	/// <summary>
	/// Only contours with three or more points are kept. Their indices run on across contours, so
	/// each contour's indices are consecutive. The out list keeps this contour order, and the
	/// returned list is a separate sorted copy, or empty when fewer than three points survive.
	/// </summary>
	List<ContourData> PreparedForSectioning(List<List<ContourData>> SectionList, out List<ContourData> MiddleSectionValue)
	{
		// Starts at -1 so the first point gets index 0; a six-point contour that follows four
		// earlier points gets indices 4 to 9.
		int TmpIndex = -1;
		int MaxIndex = 0;
		int PreIndex = 0;
		int NextIndex = 0;
		bool Clockwise = false;
		int FirstIndex = 0;
		float MaxValue = 0;
		ContourData MaxPoint;
		Vector3 vPre;
		Vector3 vNext;
		Vector3 vCross;
		List<ContourData> tempSectionValue = new List<ContourData>();
		var pointx = 0f;
		var pointy = 0f;
		var pointz = 0f;
		// A skipped contour still uses up its i, so a flag reflects the contour's position in
		// SectionList and not how many contours were kept.
		for(int i = 0;i<SectionList.Count;i++){
			if(SectionList[i].Count<3)
				continue;
			// Reverses the caller's list in place, so the lists are changed for the caller too.
			SectionList[i].Reverse();
			if (OrientationFlag == 1)
			{
				MaxValue = SectionList[i].Select(c => c.yValue).Max();
				MaxPoint = SectionList[i].First(c => c.yValue == MaxValue);
				MaxIndex = SectionList[i].IndexOf(MaxPoint);
			}
			else if (OrientationFlag == 2)
			{
				MaxValue = SectionList[i].Select(c => c.zValue).Max();
				MaxPoint = SectionList[i].First(c => c.zValue == MaxValue);
				MaxIndex = SectionList[i].IndexOf(MaxPoint);
			}
			else
			{
				MaxValue = SectionList[i].Select(c => c.xValue).Max();
				MaxPoint = SectionList[i].First(c => c.xValue == MaxValue);
				MaxIndex = SectionList[i].IndexOf(MaxPoint);
			}
			// The extreme vertex is always a convex corner, so the turn at it gives the contour's
			// winding. Its neighbours wrap around: for index 0 of five points, the previous point
			// is 4.
			if (MaxIndex == 0)
			{
				PreIndex = SectionList[i].Count - 1;
			}
			else
			{
				PreIndex = MaxIndex - 1;
			}
			if (MaxIndex == SectionList[i].Count - 1)
			{
				NextIndex = 0;
			}
			else
			{
				NextIndex = MaxIndex + 1;
			}
			vPre = SectionList[i][MaxIndex].position - SectionList[i][PreIndex].position;
			vNext = SectionList[i][NextIndex].position - SectionList[i][MaxIndex].position;
			vCross = Vector3.Cross(vPre, vNext);
			// A positive dot with the axis normal is a counter-clockwise turn seen from the
			// positive axis; zero, from collinear edges, falls to clockwise.
			if (OrientationFlag == 1)
			{
				if (Vector3.Dot(vCross, new Vector3(1, 0, 0)) > 0)
					Clockwise = false;
				else
					Clockwise = true;
			}
			else if (OrientationFlag == 2)
			{
				if (Vector3.Dot(vCross, new Vector3(0, 1, 0)) > 0)
					Clockwise = false;
				else
					Clockwise = true;
			}
			else
			{
				if (Vector3.Dot(vCross, new Vector3(0, 0, 1)) > 0)
					Clockwise = false;
				else
					Clockwise = true;
			}
			// Contour 2 when clockwise gets 31: flag/10 = 3 names the contour and flag%2 = 1
			// selects the inside handlers in Sectioning; counter-clockwise gives 30, which is even
			// and so outer.
			if (Clockwise)
			{
				FirstIndex = (i + 1) * 10 + 1;
			}
			else
			{
				FirstIndex = (i + 1) * 10;
			}
			for (int j = 0; j < SectionList[i].Count; j++)
			{
				TmpIndex++;
				pointx = SectionList[i][j].position.x;
				pointy = SectionList[i][j].position.y;
				pointz = SectionList[i][j].position.z;
				// Only the scalar copies are snapped, while position keeps its raw value; noise
				// such as 1e-6 becomes exactly 0 so that it matches in the exact float comparisons
				// used for grouping.
				if (Mathf.Abs(pointx) < 0.00001)
					pointx = 0;
				if (Mathf.Abs(pointy) < 0.00001)
					pointy = 0;
				if (Mathf.Abs(pointz) < 0.00001)
					pointz = 0;
				tempSectionValue.Add(new ContourData(TmpIndex, SectionList[i][j].position, FirstIndex,pointx, pointy, pointz, false));
			}
		}
		// Assigned before tempSectionValue is replaced by the sorted list, so the out list keeps
		// contour order.
		MiddleSectionValue = tempSectionValue;
		// On this early return the Border fields keep their previous values.
		if (tempSectionValue.Count < 3)
			return new List<ContourData>();
		//==获取边框==
		if (OrientationFlag == 1)
		{
			BorderUpMax = tempSectionValue.Select(c => c.yValue).Max();
			BorderUpMin = tempSectionValue.Select(c => c.yValue).Min();
			BorderRightMax = tempSectionValue.Select(c => c.zValue).Max();
			BorderRightMin = tempSectionValue.Select(c => c.zValue).Min();
			//==对门框的所有列表进行排序，使得从左上角顺时针读取两门框上的点==
			IEnumerable<ContourData> MiddleToSortList = tempSectionValue.OrderByDescending(c => c.yValue).ThenBy(c => c.zValue).Select(c => c);
			tempSectionValue = MiddleToSortList.ToList();
		}
		else if (OrientationFlag == 2)
		{
			BorderUpMax = tempSectionValue.Select(c => c.zValue).Max();
			BorderUpMin = tempSectionValue.Select(c => c.zValue).Min();
			BorderRightMax = tempSectionValue.Select(c => c.xValue).Max();
			BorderRightMin = tempSectionValue.Select(c => c.xValue).Min();
			//==对门框的所有列表进行排序，使得从左上角顺时针读取两门框上的点==
			IEnumerable<ContourData> MiddleToSortList = tempSectionValue.OrderByDescending(c => c.zValue).ThenBy(c => c.xValue).Select(c => c);
			tempSectionValue = MiddleToSortList.ToList();
		}
		else
		{
			BorderUpMax = tempSectionValue.Select(c => c.xValue).Max();
			BorderUpMin = tempSectionValue.Select(c => c.xValue).Min();
			BorderRightMax = tempSectionValue.Select(c => c.yValue).Max();
			BorderRightMin = tempSectionValue.Select(c => c.yValue).Min();
			//==对门框的所有列表进行排序，使得从左上角顺时针读取两门框上的点==
			IEnumerable<ContourData> MiddleToSortList = tempSectionValue.OrderByDescending(c => c.xValue).ThenBy(c => c.yValue).Select(c => c);
			tempSectionValue = MiddleToSortList.ToList();
		}
		return tempSectionValue;
	}
	/// <summary>
	/// A point is paired with the next entry when both lie on the same contour, have exactly the
	/// same up coordinate and are neighbours along the contour. A pair goes to a two-point handler
	/// and every other point to a one-point handler; even flags use the outer handlers and odd
	/// flags the inner ones.
	/// </summary>
	void Sectioning(){
		List<ContourData> Secindex = new List<ContourData>();
		float MiddleValue = 0;
		float SectionValue = 0;
		int SameValue = 0;
		bool add = false;
		// TmePoint, add and plus carry a pending pair from the iteration that finds it to the next
		// one.
		ContourData LastPoint = SectioningValue[0];
		ContourData TmePoint = SectioningValue[0];
		bool plus = false;
		int MinIndex = 0;
		int MaxIndex = 0;
		OperateIndex = 0;
		//==法向量单位向量==
		if (OrientationFlag == 1)
			ContourNormal = new Vector3(1, 0, 0);
		else if (OrientationFlag == 2)
			ContourNormal = new Vector3(0, 1, 0);
		else
			ContourNormal = new Vector3(0, 0, 1);
		for (int i = 0; i < SectioningValue.Count; i++)//对标记点数轮询
		{
			if (OrientationFlag == 1)
			{
				MiddleValue = SectioningValue[i].yValue;
				// Counts every point at exactly this height, used ones included; a count of one
				// means the point has no partner.
				Secindex = SectioningValue.Where(c => c.yValue == MiddleValue).Select(c => c).ToList();
				SameValue = Secindex.Count;
			}
			else if (OrientationFlag == 2)
			{
				MiddleValue = SectioningValue[i].zValue;
				Secindex = SectioningValue.Where(c => c.zValue == MiddleValue).Select(c => c).ToList();
				SameValue = Secindex.Count;
			}
			else
			{
				MiddleValue = SectioningValue[i].xValue;
				Secindex = SectioningValue.Where(c => c.xValue == MiddleValue).Select(c => c).ToList();
				SameValue = Secindex.Count;
			}
			if (SectioningValue[i].isUsedFlag)
				continue;
			if (SameValue == 1)
			{
				if (SectioningValue[i].in_outFlag % 2 == 0)
					OutConditionOfOnePoint(SectioningValue[i]);
				else
					InsideConditionOfOnePoint(SectioningValue[i]);
			}
			else if (add)
			{
				if (SectioningValue[i].in_outFlag % 2 == 0)
				{ 
					// plus means the pair runs forward from TmePoint to the current point.
					// MinIndex and MaxIndex are the contour neighbours just outside the pair: for
					// contour 4..9 and the pair 6,7 they are 5 and 8, and for the pair 4,5 they
					// are 9 and 6.
					if (plus)
					{
						List<ContourData> tmpdata = new List<ContourData>();
						// tmpdata is this contour in index order, so its first and last entries
						// are where the indices wrap around.
						tmpdata = MiddleSectioningValue.Where(c => c.in_outFlag == SectioningValue[i].in_outFlag).Select(c => c).ToList();
						if (TmePoint.index == tmpdata[0].index)
							MinIndex = tmpdata[tmpdata.Count - 1].index;
						else
							MinIndex = TmePoint.index - 1;
						if (SectioningValue[i].index == tmpdata[tmpdata.Count - 1].index)

							MaxIndex = tmpdata[0].index;
						else
							MaxIndex = SectioningValue[i].index + 1;
					}
					else
					{
						// Without plus, the pair runs forward from the current point to TmePoint.
						// For the wrap pair where TmePoint is 4 and the current point is 9, this
						// gives MinIndex 8 and MaxIndex 5.
						List<ContourData> tmpdata = new List<ContourData>();
						tmpdata = MiddleSectioningValue.Where(c => c.in_outFlag == SectioningValue[i].in_outFlag).Select(c => c).ToList();

						if (SectioningValue[i].index == tmpdata[0].index)
							MinIndex = tmpdata[tmpdata.Count - 1].index;
						else
							MinIndex = SectioningValue[i].index - 1;
						if (TmePoint.index == tmpdata[tmpdata.Count - 1].index)
							MaxIndex = tmpdata[0].index;
						else
							MaxIndex = TmePoint.index + 1;
					}
					OutConditionOfTwoPoints(MinIndex, MaxIndex, TmePoint, SectioningValue[i], plus);
				}
				else
				{
					if (plus)
					{
						// Uses the same neighbour lookup as the outer branch, but the result goes
						// to the inner two-point handler.
						List<ContourData> tmpdata = new List<ContourData>();
						tmpdata = MiddleSectioningValue.Where(c => c.in_outFlag == SectioningValue[i].in_outFlag).Select(c => c).ToList();
						if (TmePoint.index == tmpdata[0].index)
							MinIndex = tmpdata[tmpdata.Count - 1].index;
						else
							MinIndex = TmePoint.index - 1;
						if (SectioningValue[i].index == tmpdata[tmpdata.Count - 1].index)
							MaxIndex = tmpdata[0].index;
						else
							MaxIndex = SectioningValue[i].index + 1;
					}
					else
					{
						List<ContourData> tmpdata = new List<ContourData>();
						tmpdata = MiddleSectioningValue.Where(c => c.in_outFlag == SectioningValue[i].in_outFlag).Select(c => c).ToList();
						if (SectioningValue[i].index == tmpdata[0].index)
							MinIndex = tmpdata[tmpdata.Count - 1].index;
						else
							MinIndex = SectioningValue[i].index - 1;
						if (TmePoint.index == tmpdata[tmpdata.Count - 1].index)
							MaxIndex = tmpdata[0].index;
						else
							MaxIndex = TmePoint.index + 1;
					}
					InsideConditionOfTwoPoints(MinIndex, MaxIndex, TmePoint, SectioningValue[i], plus);
				}
				// Clears the pending pair so that the next point is tested from scratch.
				add = false;
			}
			else if (i == SectioningValue.Count - 1)
			{
				// The last entry has no successor to pair with, so it is handled alone.
				if (SectioningValue[i].in_outFlag % 2 == 0)
					OutConditionOfOnePoint(SectioningValue[i]);
				else
					InsideConditionOfOnePoint(SectioningValue[i]);
			}
			else//添加一点的情况！
			{
				LastPoint = SectioningValue[i + 1];
				if (OrientationFlag == 1)
				{
					SectionValue = LastPoint.yValue;
				}
				else if (OrientationFlag == 2)
				{
					SectionValue = LastPoint.zValue;
				}
				else
				{
					SectionValue = LastPoint.xValue;
				}
				int in_outFlagI = 0;
				int in_outFlagS = 0;
				// Dividing by ten drops the winding digit and leaves the contour number, so points
				// from different contours are never paired.
				in_outFlagI = SectioningValue[i].in_outFlag / 10;
				in_outFlagS = LastPoint.in_outFlag / 10;
				if (in_outFlagI == in_outFlagS)
				{
					if (MiddleValue == SectionValue)
					{
						List<ContourData> tmpdata = new List<ContourData>();
						tmpdata = MiddleSectioningValue.Where(c => c.in_outFlag == SectioningValue[i].in_outFlag).Select(c => c).ToList();
						// An index difference of ±1 means the two points are neighbours along the
						// contour; plus is set when the current point has the lower index.
						if (SectioningValue[i].index - LastPoint.index == 1 || SectioningValue[i].index - LastPoint.index == -1)
						{
							TmePoint = SectioningValue[i];
							// No handler runs for this point now; the pair is handled on the next
							// iteration.
							add = true;
							if (SectioningValue[i].index - LastPoint.index < 0)
								plus = true;
							else
								plus = false;
						}
						else if (SectioningValue[i].index - LastPoint.index == tmpdata.Count - 1 || SectioningValue[i].index - LastPoint.index == -(tmpdata.Count - 1))
						{
							// A difference of Count-1 means the contour's first and last points,
							// which are neighbours across the wrap. Here going forward runs from
							// the higher index to the lower, so plus is set the other way round.
							TmePoint = SectioningValue[i];
							add = true;
							if (SectioningValue[i].index - LastPoint.index < 0)
								plus = false;
							else
								plus = true;
						}
						else
						{
							if (SectioningValue[i].in_outFlag % 2 == 0)
							{
								OutConditionOfOnePoint(SectioningValue[i]);
							}
							else
							{
								InsideConditionOfOnePoint(SectioningValue[i]);
							}
						}
					}
					else
					{
						if (SectioningValue[i].in_outFlag % 2 == 0)
						{
							OutConditionOfOnePoint(SectioningValue[i]);
						}
						else
						{
							InsideConditionOfOnePoint(SectioningValue[i]);
						}

					}
				}
				else
				{
					if (SectioningValue[i].in_outFlag % 2 == 0)
					{
						OutConditionOfOnePoint(SectioningValue[i]);
					}
					else
					{
						InsideConditionOfOnePoint(SectioningValue[i]);
					}
				}
			}
		}   //对切面数据进行切割遍历完成
	}
}
