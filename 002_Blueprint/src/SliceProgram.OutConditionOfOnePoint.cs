/*
 * Processes one contour point of the cut face per call. It keeps a set of open groups that
 * successive calls share and writes out cap polygons as parts of those groups close. A group is a
 * run of Operate entries in OperateList plus a start Range (seFlag 1) and an end Range (seFlag 2)
 * in RangeList, all tagged with one number drawn from OperateIndex. The start Range carries the r
 * of the first Operate, and the end Range carries the r of the last Operate, except in tFlag
 * groups, where it carries the r of the second-to-last. The method counts how many Range entries
 * share the point's r, branches on none, one, or two or more, and replaces each group it touches
 * with a new one; the old entries are removed only after the new ones are in place. Closed parts
 * go into the parallel newVertices, newNormals and newUV lists and are indexed as triangles in
 * TargetTriangles2, while OrientationFlag picks which world axes serve as r and u and which axis
 * is fixed at LocationOfAxis.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class SliceProgram : MonoBehaviour
{
    /// <summary>
    /// Takes one ContourData point and rewrites RangeList and OperateList in place, so each call
    /// works on the groups that earlier calls left and the results depend on call order. It indexes
    /// MiddleSectioningValue directly by ContourData.index, so every entry's index must equal its
    /// list position. The points of one loop, those sharing an in_outFlag, must carry consecutive
    /// indices. Each vertex is added together with ContourNormal and a UV, which keeps the three
    /// vertex lists the same length. Triangle indices are taken as offsets from the current end of
    /// newVertices, so nothing may add vertices between a block's vertex additions and its index
    /// additions.
    /// </summary>
    private void OutConditionOfOnePoint(ContourData CurrentData) {
        // RangeMiddle collects the boundaries found at the point's r. OperateMiddle later holds a
        // snapshot of one group's Operate entries, made with ToList so that adding to and removing
        // from OperateList while the branch runs does not change what is being read.
        List<Range> RangeMiddle = new List<Range>();
        List<Operate> OperateMiddle = new List<Operate>();
        // The point's coordinate on the r axis, the only key used to match the point against
        // existing group boundaries.
        float MiddleValueRight = 0;
        // ContourPreIndex and ContourLatterIndex hold MiddleSectioningValue indices of a point's
        // previous and next neighbours in a loop, and every path assigns them before reading them.
        // ContourAfterPre starts at 0 and is overwritten before each read.
        int ContourLatterIndex, ContourPreIndex,ContourAfterPre=0;

     
        // Axis mapping used by every branch below. OrientationFlag 1 gives r = z and u = y with x
        // fixed; 2 gives r = x and u = z with y fixed; any other value gives r = y and u = x with
        // z fixed. For example, with flag 2 a point at (3, 8, 5) has r 3 and u 5, and new points
        // get y = LocationOfAxis.
        if (OrientationFlag == 1) { MiddleValueRight = CurrentData.zValue; }
        else if (OrientationFlag == 2) { MiddleValueRight = CurrentData.xValue; }
        else { MiddleValueRight = CurrentData.yValue; }

        RangeMiddle = new List<Range>();
        // Boundaries are matched by exact float equality. A Range is found only when its rValue
        // was copied from the same coordinate as this point's r; a value differing in the last bit
        // would not match, and the point would go down the no-match path. All Range r values in
        // this method are copied from Operate or contour coordinates, never recomputed.
        RangeMiddle =(from Range c in RangeList where c.rValue == MiddleValueRight select c).ToList();

        // No open boundary sits at this r. The point either opens a new group or is treated as
        // lying inside an existing group, which it splits in two.
        if (RangeMiddle.Count == 0)
        {
            // Reserves a fresh group number before any entry is added. Old groups are later
            // removed by their own numbers, so the new entries must never share a number with
            // them; OperateIndex only grows here.
            OperateIndex++;
            float ContourPreR = 0f; float ContourLatterR = 0f; float MiddleRValue1 = 0f; float ContourPreU = 0f; float ContourLatterU = 0f; float MiddleRValue1U = 0f;
            List<ContourData> TempContourData = new List<ContourData>();
            // Collects the points of the current point's loop, identified by a shared in_outFlag,
            // in list order. The first and last entries of this list are the loop's wrap-around
            // ends.
            TempContourData = (from ContourData c in MiddleSectioningValue where c.in_outFlag == CurrentData.in_outFlag select c).ToList();
            // Previous neighbour with wrap-around. In a loop with indices 10 to 17, point 10 gets
            // previous 17 and point 13 gets previous 12; the plain index - 1 relies on the loop's
            // indices being consecutive.
            if (CurrentData.index == TempContourData[0].index) ContourPreIndex = TempContourData[TempContourData.Count - 1].index; else ContourPreIndex = CurrentData.index - 1;
            // Next neighbour with wrap-around. With the same loop 10 to 17, point 17 gets next 10
            // and point 13 gets next 14.
            if (CurrentData.index == TempContourData[TempContourData.Count - 1].index) ContourLatterIndex = TempContourData[0].index; else ContourLatterIndex = CurrentData.index + 1;
            // Reads r and u of the previous, current and next points under the axis mapping. The
            // three branches differ only in which coordinates they read; for flag 1, r is z and u
            // is y.
            if (OrientationFlag == 1)
            {
                ContourPreR = MiddleSectioningValue[ContourPreIndex].zValue; ContourPreU = MiddleSectioningValue[ContourPreIndex].yValue; MiddleRValue1 = CurrentData.zValue;
                MiddleRValue1U = CurrentData.yValue; ContourLatterR = MiddleSectioningValue[ContourLatterIndex].zValue; ContourLatterU = MiddleSectioningValue[ContourLatterIndex].yValue;
            }
            else if (OrientationFlag == 2)
            {
                
                ContourPreR = MiddleSectioningValue[ContourPreIndex].xValue; ContourPreU = MiddleSectioningValue[ContourPreIndex].zValue; MiddleRValue1 = CurrentData.xValue;
                MiddleRValue1U = CurrentData.zValue; ContourLatterR = MiddleSectioningValue[ContourLatterIndex].xValue; ContourLatterU = MiddleSectioningValue[ContourLatterIndex].zValue;
            }
            else
            {
                ContourPreR = MiddleSectioningValue[ContourPreIndex].yValue; ContourPreU = MiddleSectioningValue[ContourPreIndex].xValue; MiddleRValue1 = CurrentData.yValue;
                MiddleRValue1U = CurrentData.xValue; ContourLatterR = MiddleSectioningValue[ContourLatterIndex].yValue; ContourLatterU = MiddleSectioningValue[ContourLatterIndex].xValue;
            }

            // If the next neighbour lies at a larger r than the previous one, the point opens a
            // fresh group spanning from the previous neighbour's r to the next's. For example,
            // previous r 4 and next r 7 open a group with start 4 and end 7. Otherwise the point
            // is treated as lying inside an existing group. Equal neighbour r values also go to
            // the else path.
            if (ContourLatterR > ContourPreR)
            {
                // New group layout: a start Range at the previous neighbour's r, then the Operate
                // chain previous, current, next, then an end Range at the next neighbour's r. With
                // three entries, the first edge (entry 0 to 1) and the last edge (entry 2 to 1)
                // both meet at the current point. The false tFlag means the end Range matches the
                // last Operate.
                RangeList.Add(new Range(OperateIndex, ContourPreR, 1, false));
                OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[ContourPreIndex].position, ContourPreR, ContourPreU));
                OperateList.Add(new Operate(OperateIndex, CurrentData.position, MiddleRValue1, MiddleRValue1U));
                OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[ContourLatterIndex].position, ContourLatterR, ContourLatterU));
                RangeList.Add(new Range(OperateIndex, ContourLatterR, 2, false));
            }
            else
            {
               
                // Sorts RangeList by r and stores the sorted copy back, so RangeList keeps this
                // order for later calls too. First then returns the lowest boundary above the
                // point, and that boundary's group is taken as the enclosing one. For example,
                // with boundaries at 2, 5 and 9 and a point at r 6, the boundary at 9 is chosen.
                // First throws InvalidOperationException when no boundary lies above the point.
                IEnumerable<Range> SortedRange = from Range c in RangeList orderby c.rValue select c;
                RangeList = SortedRange.ToList();
                Range TempRange = RangeList.First(c => c.rValue > MiddleRValue1);
                OperateMiddle = new List<Operate>();
                // Snapshot of the enclosing group's chain in insertion order. Later steps
                // interpolate along its first edge, from entry 0 to entry 1, and along its last
                // edge, from the last entry to the one before it.
                OperateMiddle = (from Operate c in OperateList where c.index == TempRange.index select c).ToList();
                // Exact comparison of the point's u with the u of the enclosing group's entry 1.
                // When they are equal, the group is split at that entry without writing any
                // geometry. This path reads entries 0 to 3, so the group must hold four entries
                // here.
                if (MiddleRValue1U == OperateMiddle[1].uValue)
                {
                    // The first half keeps the enclosing group's start and entry 1, then runs
                    // through the current point to its next neighbour, whose r becomes the new
                    // end. Old entries are copied into new Operate objects under the new number,
                    // so removing the old objects afterwards leaves these copies in place.
                    RangeList.Add(new Range(OperateIndex, OperateMiddle[0].rValue, 1, false));
                    OperateList.Add(new Operate(OperateIndex, OperateMiddle[0].position, OperateMiddle[0].rValue, OperateMiddle[0].uValue));
                    OperateList.Add(new Operate(OperateIndex, OperateMiddle[1].position, OperateMiddle[1].rValue, OperateMiddle[1].uValue));
                    OperateList.Add(new Operate(OperateIndex, CurrentData.position, MiddleRValue1, MiddleRValue1U));
                    OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[ContourLatterIndex].position, ContourLatterR, ContourLatterU));
                    RangeList.Add(new Range(OperateIndex, ContourLatterR, 2, false));

                    // The second half gets its own number. It starts at the previous neighbour,
                    // passes through the current point, and keeps the old group's entries 2 and 3,
                    // ending at entry 3's r. The current point therefore appears in both halves,
                    // as the corner of each.
                    OperateIndex++;
                    RangeList.Add(new Range(OperateIndex, ContourPreR, 1, false));
                    OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[ContourPreIndex].position, ContourPreR, ContourPreU));
                    OperateList.Add(new Operate(OperateIndex, CurrentData.position, MiddleRValue1, MiddleRValue1U));
                    OperateList.Add(new Operate(OperateIndex, OperateMiddle[2].position, OperateMiddle[2].rValue, OperateMiddle[2].uValue));
                    OperateList.Add(new Operate(OperateIndex, OperateMiddle[3].position, OperateMiddle[3].rValue, OperateMiddle[3].uValue));
                    RangeList.Add(new Range(OperateIndex, OperateMiddle[3].rValue, 2, false));

                    // Old Operates are removed only after both halves exist. List.Remove deletes
                    // the first entry equal to each snapshot item, which removes exactly the old
                    // group's entries.
                    for (int i = 0; i < OperateMiddle.Count; i++)
                        OperateList.Remove(OperateMiddle[i]);
                    List<Range> TempRangeLast = new List<Range>();
                    // Drops both Range entries of the enclosing group by its number. The two
                    // halves carry other numbers and are not touched.
                    TempRangeLast = (from Range tmp in RangeList where tmp.index == TempRange.index select tmp).ToList();
                    for (int i = 0; i < TempRangeLast.Count; i++)
                        RangeList.Remove(TempRangeLast[i]);
                }
                else
                {
                    // The point is not level with entry 1. The first new group keeps the old
                    // start, and the old first edge is cut at the current u; the cut point becomes
                    // the group's second entry, shortening that edge to the current u.
                    RangeList.Add(new Range(OperateIndex, OperateMiddle[0].rValue, 1, false));
                    OperateList.Add(new Operate(OperateIndex, OperateMiddle[0].position, OperateMiddle[0].rValue, OperateMiddle[0].uValue));

                    // The cut point lies on the edge from entry 0 to entry 1: r = r0 + (r1 - r0) *
                    // (u - u0) / (u1 - u0), where u is the current point's u and the fixed axis is
                    // set to LocationOfAxis. For example, r0 2, u0 0, r1 6, u1 4 and u 1 give 2 +
                    // 4 * 0.25 = 3. The two u values must differ, or the divisor is zero.
                    if (OrientationFlag == 1)
                    {
                        Vector3 TempV = new Vector3(0, 0, 0);
                        TempV.x = LocationOfAxis;
                        TempV.y = CurrentData.yValue;
                        TempV.z = OperateMiddle[0].rValue + (OperateMiddle[1].rValue - OperateMiddle[0].rValue) * ((CurrentData.yValue - OperateMiddle[0].uValue) / (OperateMiddle[1].uValue - OperateMiddle[0].uValue));
                        // Stores the cut point with its r (z for this orientation) and u (y), the
                        // same pair order used by every Operate.
                        OperateList.Add(new Operate(OperateIndex, TempV, TempV.z, TempV.y));

                        // Vertex for the cut point. Every vertex gets ContourNormal and a UV that
                        // maps BorderRightMin..BorderRightMax and BorderUpMin..BorderUpMax to
                        // 0..1; for example, r 3 with a right range of 2 to 6 gives 0.25. No
                        // triangle is added yet: this vertex and the one added after the
                        // orientation branches are indexed by the triangle code further down.
                        newVertices.Add(TempV);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((TempV.z - BorderRightMin) / (BorderRightMax - BorderRightMin), (TempV.y - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                    }
                    else if (OrientationFlag == 2)
                    {
                        // The same cut for OrientationFlag 2, with r on x, u on z and y fixed at
                        // LocationOfAxis. For example, r0 1, u0 2, r1 5, u1 6 and z 4 give x = 1 +
                        // 4 * 0.5 = 3.
                        Vector3 TempV = new Vector3(0, 0, 0);
                        TempV.y = LocationOfAxis;
                        TempV.z = CurrentData.zValue;
                        TempV.x = OperateMiddle[0].rValue + (OperateMiddle[1].rValue - OperateMiddle[0].rValue) * ((CurrentData.zValue - OperateMiddle[0].uValue) / (OperateMiddle[1].uValue - OperateMiddle[0].uValue));
                        OperateList.Add(new Operate(OperateIndex, TempV, TempV.x, TempV.z));

                        newVertices.Add(TempV);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((TempV.x - BorderRightMin) / (BorderRightMax - BorderRightMin), (TempV.z - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                    }
                    else
                    {
                        // The same cut for the remaining orientation, with r on y, u on x and z
                        // fixed. The UV uses y for its first coordinate and x for its second,
                        // matching the r and u order.
                        Vector3 TempV = new Vector3(0, 0, 0);
                        TempV.z = LocationOfAxis;
                        TempV.x = CurrentData.xValue;
                        TempV.y = OperateMiddle[0].rValue + (OperateMiddle[1].rValue - OperateMiddle[0].rValue) * ((CurrentData.xValue - OperateMiddle[0].uValue) / (OperateMiddle[1].uValue - OperateMiddle[0].uValue));
                        OperateList.Add(new Operate(OperateIndex, TempV, TempV.y, TempV.x));

                        newVertices.Add(TempV);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((TempV.y - BorderRightMin) / (BorderRightMax - BorderRightMin), (TempV.x - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                    }

                    // Second pending vertex: the old entry 1, the far end of the edge just cut.
                    // Together with the cut point it opens the polygon of the old group's closed
                    // part. The following branches add one or two more vertices and then index all
                    // of them as offsets from the end of newVertices.
                    newVertices.Add(OperateMiddle[1].position);
                    newNormals.Add(ContourNormal);
                    newUV.Add(new Vector2((OperateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));

                    // The first new group continues with the current point and its next neighbour,
                    // ending at the neighbour's r. It now holds the old start, the cut point, the
                    // current point and the next neighbour.
                    OperateList.Add(new Operate(OperateIndex, CurrentData.position, MiddleRValue1, MiddleRValue1U));
                    OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[ContourLatterIndex].position, ContourLatterR, ContourLatterU));
                    RangeList.Add(new Range(OperateIndex, ContourLatterR, 2, false));

             
                    // Number for the second new group, which is built from the previous neighbour
                    // and the remaining side of the old group.
                    OperateIndex++;
                    // Checks whether the current point is exactly level with the old group's last
                    // entry. This decides whether the last edge can be closed as it stands or must
                    // be cut at the current u.
                    if (MiddleRValue1U == OperateMiddle[OperateMiddle.Count - 1].uValue)
                    {
                        // Looks up the contour point stored at the old group's last position.
                        // Unity's Vector3 == treats nearly equal vectors as equal, and First
                        // throws if no point matches.
                        ContourData IndexContourTemp = MiddleSectioningValue.First(c => c.position == OperateMiddle[OperateMiddle.Count - 1].position);
                        List<ContourData> TemporaryContourData = new List<ContourData>();
                        // Finds that point's next neighbour in its own loop, which may differ from
                        // the current point's loop. The last index wraps to the first; otherwise
                        // the index is advanced by one.
                        TemporaryContourData = (from ContourData c in MiddleSectioningValue where c.in_outFlag == IndexContourTemp.in_outFlag select c).ToList();
                        if (IndexContourTemp.index == TemporaryContourData[TemporaryContourData.Count - 1].index)
                            ContourAfterPre = TemporaryContourData[0].index;
                        else
                            ContourAfterPre = IndexContourTemp.index + 1;
                        // r and u of that next neighbour under the axis mapping. ContourPreRV is
                        // its r and ContourPreUV is its u.
                        float ContourPreRV = 0f, ContourPreUV = 0f;
                        if (OrientationFlag == 1)
                        {
                            ContourPreRV = MiddleSectioningValue[ContourAfterPre].zValue;
                            ContourPreUV = MiddleSectioningValue[ContourAfterPre].yValue;
                        }
                        else if (OrientationFlag == 2)
                        {
                            ContourPreRV = MiddleSectioningValue[ContourAfterPre].xValue;
                            ContourPreUV = MiddleSectioningValue[ContourAfterPre].zValue;
                        }
                        else
                        {
                            ContourPreRV = MiddleSectioningValue[ContourAfterPre].yValue;
                            ContourPreUV = MiddleSectioningValue[ContourAfterPre].xValue;
                        }
                        // If the current u is greater than that neighbour's u, the second group
                        // ends at the neighbour's r and the old last entry is marked used.
                        // Otherwise both new Range entries get tFlag true and the end stays at the
                        // old last entry's r. For example, current u 5 and neighbour u 3 take the
                        // first path; equal values take the second.
                        if (MiddleRValue1U > ContourPreUV)
                        {
                            // The second group chains previous neighbour, current point, old last
                            // entry and its next neighbour. Its start r comes from the first of
                            // these and its end r from the last.
                            RangeList.Add(new Range(OperateIndex, ContourPreR, 1, false));
                            OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[ContourPreIndex].position, ContourPreR, ContourPreU));

                            OperateList.Add(new Operate(OperateIndex, CurrentData.position, MiddleRValue1, MiddleRValue1U));
                            OperateList.Add(new Operate(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].position, OperateMiddle[OperateMiddle.Count - 1].rValue, OperateMiddle[OperateMiddle.Count - 1].uValue));
                            OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[ContourAfterPre].position, ContourPreRV, ContourPreUV));
                            RangeList.Add(new Range(OperateIndex, ContourPreRV, 2, false));
                            // Closes off the rest of the old group. With four entries the polygon
                            // is cut point, entry 1, entry 2 and entry 3; with three entries it is
                            // cut point, entry 1 and entry 2.
                            if (OperateMiddle.Count == 4)
                            {
                                newVertices.Add(OperateMiddle[2].position);
                                newNormals.Add(ContourNormal);
                                newUV.Add(new Vector2((OperateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                                newVertices.Add(OperateMiddle[3].position);
                                newNormals.Add(ContourNormal);
                                newUV.Add(new Vector2((OperateMiddle[3].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[3].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                                // A quad as two triangles over the last four vertices a, b, c, d:
                                // (a, b, c) and (d, a, c). For example, if newVertices now holds
                                // 10 entries, the indices are 6, 7, 8 and 9, 6, 8. Here a and b
                                // are the cut point and entry 1 added before this branch.
                                TargetTriangles2.Add(newVertices.Count - 4);
                                TargetTriangles2.Add(newVertices.Count - 3);
                                TargetTriangles2.Add(newVertices.Count - 2);
                                TargetTriangles2.Add(newVertices.Count - 1);
                                TargetTriangles2.Add(newVertices.Count - 4);
                                TargetTriangles2.Add(newVertices.Count - 2);
                            }
                            else
                            {
                                newVertices.Add(OperateMiddle[2].position);
                                newNormals.Add(ContourNormal);
                                newUV.Add(new Vector2((OperateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                                // A single triangle over the last three vertices: the cut point,
                                // entry 1 and entry 2.
                                TargetTriangles2.Add(newVertices.Count - 3);
                                TargetTriangles2.Add(newVertices.Count - 2);
                                TargetTriangles2.Add(newVertices.Count - 1);
                            }

                            // Marks the SectioningValue entry at the old last position as used. It
                            // takes the first approximately equal position, and First throws if
                            // none matches.
                            ContourData ss = SectioningValue.First(c => c.position == OperateMiddle[OperateMiddle.Count - 1].position);
                            SectioningValue[SectioningValue.IndexOf(ss)].isUsedFlag = true;
                        }
                        else
                        {
                            // tFlag variant with the same four Operates. The end Range takes the
                            // old last entry's r instead of the neighbour's, so in this group the
                            // end r belongs to the second-to-last Operate. The merge path below
                            // reads an end Range's tFlag and then uses entry 1 directly instead of
                            // cutting.
                            RangeList.Add(new Range(OperateIndex, ContourPreR, 1, true));
                            OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[ContourPreIndex].position, ContourPreR, ContourPreU));
                            OperateList.Add(new Operate(OperateIndex, CurrentData.position, MiddleRValue1, MiddleRValue1U));
                            OperateList.Add(new Operate(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].position, OperateMiddle[OperateMiddle.Count - 1].rValue, OperateMiddle[OperateMiddle.Count - 1].uValue));
                            OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[ContourAfterPre].position, ContourPreRV, ContourPreUV));
                            RangeList.Add(new Range(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].rValue, 2, true));

                            // The same closing polygon as in the other path; no SectioningValue
                            // entry is marked used here.
                            if (OperateMiddle.Count == 4)
                            {
                                newVertices.Add(OperateMiddle[2].position);
                                newNormals.Add(ContourNormal);
                                newUV.Add(new Vector2((OperateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                                newVertices.Add(OperateMiddle[3].position);
                                newNormals.Add(ContourNormal);
                                newUV.Add(new Vector2((OperateMiddle[3].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[3].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                                TargetTriangles2.Add(newVertices.Count - 4);
                                TargetTriangles2.Add(newVertices.Count - 3);
                                TargetTriangles2.Add(newVertices.Count - 2);
                                TargetTriangles2.Add(newVertices.Count - 1);
                                TargetTriangles2.Add(newVertices.Count - 4);
                                TargetTriangles2.Add(newVertices.Count - 2);
                            }
                            else
                            {
                                newVertices.Add(OperateMiddle[2].position);
                                newNormals.Add(ContourNormal);
                                newUV.Add(new Vector2((OperateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                                TargetTriangles2.Add(newVertices.Count - 3);
                                TargetTriangles2.Add(newVertices.Count - 2);
                                TargetTriangles2.Add(newVertices.Count - 1);
                            }
                         
                        }
                        // Removes the old group's Operate and Range entries after both
                        // replacements exist. Only TempRange's index is used, so the earlier sort
                        // has no effect on which entries go.
                        for (int i = 0; i < OperateMiddle.Count; i++)
                            OperateList.Remove(OperateMiddle[i]);
                        List<Range> TempRangeLast = new List<Range>();
                        TempRangeLast = (from Range c in RangeList where c.index == TempRange.index select c).ToList();
                        for (int i = 0; i < TempRangeLast.Count; i++)
                            RangeList.Remove(TempRangeLast[i]);
                    }
                    else
                    {
                        // The current point is not level with the old last entry. The second group
                        // starts at the previous neighbour and passes through the current point,
                        // and the old group's last edge is cut at the current u.
                        RangeList.Add(new Range(OperateIndex, ContourPreR, 1, false));
                        OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[ContourPreIndex].position, ContourPreR, ContourPreU));
                        OperateList.Add(new Operate(OperateIndex, CurrentData.position, MiddleRValue1, MiddleRValue1U));
                        if (OrientationFlag == 1)
                        {
                            // With four entries the old last edge runs from entry 3 to entry 2.
                            // Entry 2 is pushed first, so the pending polygon reads cut point A,
                            // entry 1, entry 2, cut point B.
                            if (OperateMiddle.Count == 4)
                            {
                                newVertices.Add(OperateMiddle[2].position);
                                newNormals.Add(ContourNormal);
                                newUV.Add(new Vector2((OperateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                                Vector3 TempV = new Vector3(0, 0, 0);
                                TempV.x = LocationOfAxis;
                                TempV.y = CurrentData.yValue;
                                // The cut lies on the edge from entry 3 to entry 2: r = r3 + (r2 -
                                // r3) * (u - u3) / (u2 - u3). For example, r3 8, u3 0, r2 6, u2 4
                                // and u 1 give 8 - 2 * 0.25 = 7.5.
                                TempV.z = OperateMiddle[3].rValue + (OperateMiddle[2].rValue - OperateMiddle[3].rValue) * ((CurrentData.yValue - OperateMiddle[3].uValue) / (OperateMiddle[2].uValue - OperateMiddle[3].uValue));
                                // The second group continues with cut point B and entry 3, and its
                                // end Range takes entry 3's r. The old group's far corner stays
                                // open in the new group.
                                OperateList.Add(new Operate(OperateIndex, TempV, TempV.z, TempV.y));
                                OperateList.Add(new Operate(OperateIndex, OperateMiddle[3].position, OperateMiddle[3].rValue, OperateMiddle[3].uValue));
                                RangeList.Add(new Range(OperateIndex, OperateMiddle[3].rValue, 2, false));
                                newVertices.Add(TempV);
                                newNormals.Add(ContourNormal);
                                newUV.Add(new Vector2((TempV.z - BorderRightMin) / (BorderRightMax - BorderRightMin), (TempV.y - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                                // A quad over cut point A, entry 1, entry 2 and cut point B,
                                // written as triangles (A, entry 1, entry 2) and (B, A, entry 2).
                                TargetTriangles2.Add(newVertices.Count - 4);
                                TargetTriangles2.Add(newVertices.Count - 3);
                                TargetTriangles2.Add(newVertices.Count - 2);
                                TargetTriangles2.Add(newVertices.Count - 1);
                                TargetTriangles2.Add(newVertices.Count - 4);
                                TargetTriangles2.Add(newVertices.Count - 2);
                            }
                            else
                            {
                                // With three entries both old edges meet at entry 1, so the last
                                // edge runs from entry 2 to entry 1. The closed part is the
                                // triangle cut point A, entry 1, cut point B.
                                Vector3 TempV = new Vector3(0, 0, 0);
                                TempV.x = LocationOfAxis;
                                TempV.y = CurrentData.yValue;
                                // For example, r2 9, u2 0, r1 5, u1 4 and current u 2 give 9 + (5
                                // - 9) * 0.5 = 7.
                                TempV.z = OperateMiddle[2].rValue + (OperateMiddle[1].rValue - OperateMiddle[2].rValue) * ((CurrentData.yValue - OperateMiddle[2].uValue) / (OperateMiddle[1].uValue - OperateMiddle[2].uValue));
                                OperateList.Add(new Operate(OperateIndex, TempV, TempV.z, TempV.y));
                                // The second group ends at entry 2, whose r becomes the end
                                // Range's r.
                                OperateList.Add(new Operate(OperateIndex, OperateMiddle[2].position, OperateMiddle[2].rValue, OperateMiddle[2].uValue));
                                RangeList.Add(new Range(OperateIndex, OperateMiddle[2].rValue, 2, false));
                                newVertices.Add(TempV);
                                newNormals.Add(ContourNormal);
                                newUV.Add(new Vector2((TempV.z - BorderRightMin) / (BorderRightMax - BorderRightMin), (TempV.y - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                                // Triangle over cut point A, entry 1 and cut point B, the last
                                // three vertices added.
                                TargetTriangles2.Add(newVertices.Count - 3);
                                TargetTriangles2.Add(newVertices.Count - 2);
                                TargetTriangles2.Add(newVertices.Count - 1);
                            }
                        }
                        else if (OrientationFlag == 2)
                        {
                            // OrientationFlag 2 version of the same two shapes, with r on x, u on
                            // z and y fixed. The four-entry path cuts the edge from entry 3 to
                            // entry 2, and the three-entry path cuts the edge from entry 2 to
                            // entry 1.
                            if (OperateMiddle.Count == 4)
                            {
                                newVertices.Add(OperateMiddle[2].position);
                                newNormals.Add(ContourNormal);
                                newUV.Add(new Vector2((OperateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                                Vector3 TempV = new Vector3(0, 0, 0);
                                TempV.y = LocationOfAxis;
                                TempV.z = CurrentData.zValue;
                                TempV.x = OperateMiddle[3].rValue + (OperateMiddle[2].rValue - OperateMiddle[3].rValue) * ((CurrentData.zValue - OperateMiddle[3].uValue) / (OperateMiddle[2].uValue - OperateMiddle[3].uValue));
                                OperateList.Add(new Operate(OperateIndex, TempV, TempV.x, TempV.z));
                                OperateList.Add(new Operate(OperateIndex, OperateMiddle[3].position, OperateMiddle[3].rValue, OperateMiddle[3].uValue));
                                RangeList.Add(new Range(OperateIndex, OperateMiddle[3].rValue, 2, false));
                                newVertices.Add(TempV);
                                newNormals.Add(ContourNormal);
                                newUV.Add(new Vector2((TempV.x - BorderRightMin) / (BorderRightMax - BorderRightMin), (TempV.z - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                                TargetTriangles2.Add(newVertices.Count - 4);
                                TargetTriangles2.Add(newVertices.Count - 3);
                                TargetTriangles2.Add(newVertices.Count - 2);
                                TargetTriangles2.Add(newVertices.Count - 1);
                                TargetTriangles2.Add(newVertices.Count - 4);
                                TargetTriangles2.Add(newVertices.Count - 2);
                            }
                            else
                            {
                                Vector3 TempV = new Vector3(0, 0, 0);
                                TempV.y = LocationOfAxis;
                                TempV.z = CurrentData.zValue;
                                TempV.x = OperateMiddle[2].rValue + (OperateMiddle[1].rValue - OperateMiddle[2].rValue) * ((CurrentData.zValue - OperateMiddle[2].uValue) / (OperateMiddle[1].uValue - OperateMiddle[2].uValue));
                                OperateList.Add(new Operate(OperateIndex, TempV, TempV.x, TempV.z));
                                OperateList.Add(new Operate(OperateIndex, OperateMiddle[2].position, OperateMiddle[2].rValue, OperateMiddle[2].uValue));
                                RangeList.Add(new Range(OperateIndex, OperateMiddle[2].rValue, 2, false));
                                newVertices.Add(TempV);
                                newNormals.Add(ContourNormal);
                                newUV.Add(new Vector2((TempV.x - BorderRightMin) / (BorderRightMax - BorderRightMin), (TempV.z - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                                TargetTriangles2.Add(newVertices.Count - 3);
                                TargetTriangles2.Add(newVertices.Count - 2);
                                TargetTriangles2.Add(newVertices.Count - 1);
                            }
                        }
                        else
                        {
                            // The remaining orientation, with r on y, u on x and z fixed. The
                            // shapes and index order match the two branches above.
                            if (OperateMiddle.Count == 4)
                            {
                                newVertices.Add(OperateMiddle[2].position);
                                newNormals.Add(ContourNormal);
                                newUV.Add(new Vector2((OperateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                                Vector3 TempV = new Vector3(0, 0, 0);
                                TempV.z = LocationOfAxis;
                                TempV.x = CurrentData.xValue;
                                TempV.y = OperateMiddle[3].rValue + (OperateMiddle[2].rValue - OperateMiddle[3].rValue) * ((CurrentData.xValue - OperateMiddle[3].uValue) / (OperateMiddle[2].uValue - OperateMiddle[3].uValue));
                                OperateList.Add(new Operate(OperateIndex, TempV, TempV.y, TempV.x));
                                OperateList.Add(new Operate(OperateIndex, OperateMiddle[3].position, OperateMiddle[3].rValue, OperateMiddle[3].uValue));
                                RangeList.Add(new Range(OperateIndex, OperateMiddle[3].rValue, 2, false));
                                newVertices.Add(TempV);
                                newNormals.Add(ContourNormal);
                                newUV.Add(new Vector2((TempV.y - BorderRightMin) / (BorderRightMax - BorderRightMin), (TempV.x - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                                TargetTriangles2.Add(newVertices.Count - 4);
                                TargetTriangles2.Add(newVertices.Count - 3);
                                TargetTriangles2.Add(newVertices.Count - 2);
                                TargetTriangles2.Add(newVertices.Count - 1);
                                TargetTriangles2.Add(newVertices.Count - 4);
                                TargetTriangles2.Add(newVertices.Count - 2);
                            }
                            else
                            {
                                Vector3 TempV = new Vector3(0, 0, 0);
                                TempV.z = LocationOfAxis;
                                TempV.x = CurrentData.xValue;
                                TempV.y = OperateMiddle[2].rValue + (OperateMiddle[1].rValue - OperateMiddle[2].rValue) * ((CurrentData.xValue - OperateMiddle[2].uValue) / (OperateMiddle[1].uValue - OperateMiddle[2].uValue));
                                OperateList.Add(new Operate(OperateIndex, TempV, TempV.y, TempV.x));
                                OperateList.Add(new Operate(OperateIndex, OperateMiddle[2].position, OperateMiddle[2].rValue, OperateMiddle[2].uValue));
                                RangeList.Add(new Range(OperateIndex, OperateMiddle[2].rValue, 2, false));
                                newVertices.Add(TempV);
                                newNormals.Add(ContourNormal);
                                newUV.Add(new Vector2((TempV.y - BorderRightMin) / (BorderRightMax - BorderRightMin), (TempV.x - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                                TargetTriangles2.Add(newVertices.Count - 3);
                                TargetTriangles2.Add(newVertices.Count - 2);
                                TargetTriangles2.Add(newVertices.Count - 1);
                            }
                        }
                        // Removes the old group by its number once the second group is complete.
                        for (int i = 0; i < OperateMiddle.Count; i++)
                            OperateList.Remove(OperateMiddle[i]);
                        List<Range> TempRangeLast = new List<Range>();
                        TempRangeLast = (from Range c in RangeList where c.index == TempRange.index select c).ToList();
                        for (int i = 0; i < TempRangeLast.Count; i++)
                            RangeList.Remove(TempRangeLast[i]);
                    }
                }

            }
        }

        else if (RangeMiddle.Count == 1)
        {
            // Exactly one boundary sits at this r, so the point ends that boundary's edge. A start
            // Range (seFlag 1) means the group's first edge ends here; an end Range means its last
            // edge does.
            OperateIndex++;
            OperateMiddle = new List<Operate>();
            // Snapshot of the group that owns the matched boundary. Its entry 0 has the matched r
            // when the start matched, and its last entry has it when the end matched.
            OperateMiddle = (from Operate c in OperateList where c.index == RangeMiddle[0].index select c).ToList();
            // The start boundary matched, so the point closes the group's first edge.
            if (RangeMiddle[0].seFlag == 1)
            {
                List<ContourData> TempContourData = new List<ContourData>();
                TempContourData = (from ContourData c in MiddleSectioningValue where c.in_outFlag == CurrentData.in_outFlag select c).ToList();
                // Previous neighbour of the current point, with wrap-around; it becomes the new
                // group's start.
                if (CurrentData.index == TempContourData[0].index) ContourPreIndex = TempContourData[TempContourData.Count - 1].index; else ContourPreIndex = CurrentData.index - 1;
                // The contour point at the group's last position, and its next neighbour in its
                // own loop. That loop may differ from the current point's loop. First throws if no
                // position matches.
                ContourData ContourLatter = MiddleSectioningValue.First(c => c.position == OperateMiddle[OperateMiddle.Count - 1].position);
                TempContourData = (from ContourData c in MiddleSectioningValue where c.in_outFlag == ContourLatter.in_outFlag select c).ToList();
                if (ContourLatter.index == TempContourData[TempContourData.Count - 1].index) ContourLatterIndex = TempContourData[0].index;
                else ContourLatterIndex = ContourLatter.index + 1;

                // Exact comparison of the u values of the group's two end entries. When both ends
                // sit at the same u, the whole group is written out now, and a new group continues
                // from its two ends.
                if (OperateMiddle[0].uValue == OperateMiddle[OperateMiddle.Count - 1].uValue)
                {
                    // Three entries: one triangle over entries 0, 1 and 2, the last three vertices
                    // added.
                    if (OperateMiddle.Count == 3)
                    {
                        newVertices.Add(OperateMiddle[0].position);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((OperateMiddle[0].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[0].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                        newVertices.Add(OperateMiddle[1].position);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((OperateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                        newVertices.Add(OperateMiddle[2].position);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((OperateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                        TargetTriangles2.Add(newVertices.Count - 3);
                        TargetTriangles2.Add(newVertices.Count - 2);
                        TargetTriangles2.Add(newVertices.Count - 1);
                    }
                    else
                    {
                        // Four entries: triangles (0, 1, 2) and (3, 0, 2). For example, with 20
                        // vertices after the adds, the indices are 16, 17, 18 and 19, 16, 18.
                        newVertices.Add(OperateMiddle[0].position);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((OperateMiddle[0].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[0].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                        newVertices.Add(OperateMiddle[1].position);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((OperateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                        newVertices.Add(OperateMiddle[2].position);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((OperateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                        newVertices.Add(OperateMiddle[3].position);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((OperateMiddle[3].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[3].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                        TargetTriangles2.Add(newVertices.Count - 4);
                        TargetTriangles2.Add(newVertices.Count - 3);
                        TargetTriangles2.Add(newVertices.Count - 2);
                        TargetTriangles2.Add(newVertices.Count - 1);
                        TargetTriangles2.Add(newVertices.Count - 4);
                        TargetTriangles2.Add(newVertices.Count - 2);
                    }
                    if (OrientationFlag == 1)
                    {
                        // If the group's last u is greater than the u of its end point's next
                        // neighbour, the new group ends at that neighbour's r and the end point is
                        // marked used. Otherwise both Range entries get tFlag and the end keeps
                        // the old last r. For example, last u 6 and neighbour u 4 take the first
                        // path.
                        if (OperateMiddle[OperateMiddle.Count - 1].uValue > MiddleSectioningValue[ContourLatterIndex].yValue)
                        {
                            // The new group chains previous neighbour, old entry 0, old last entry
                            // and that neighbour, with start and end r taken from the first and
                            // last.
                            RangeList.Add(new Range(OperateIndex, MiddleSectioningValue[ContourPreIndex].zValue, 1, false));
                            RangeList.Add(new Range(OperateIndex, MiddleSectioningValue[ContourLatterIndex].zValue, 2, false));

                            OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[ContourPreIndex].position, MiddleSectioningValue[ContourPreIndex].zValue, MiddleSectioningValue[ContourPreIndex].yValue));
                            OperateList.Add(new Operate(OperateIndex, OperateMiddle[0].position, OperateMiddle[0].rValue, OperateMiddle[0].uValue));
                            OperateList.Add(new Operate(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].position, OperateMiddle[OperateMiddle.Count - 1].rValue, OperateMiddle[OperateMiddle.Count - 1].uValue));
                            OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[ContourLatterIndex].position, MiddleSectioningValue[ContourLatterIndex].zValue, MiddleSectioningValue[ContourLatterIndex].yValue));

                            // Marks the SectioningValue entry at the old last position as used,
                            // taking the first approximately equal position.
                            ContourData ss = SectioningValue.First(c => c.position == OperateMiddle[OperateMiddle.Count - 1].position);
                            SectioningValue[SectioningValue.IndexOf(ss)].isUsedFlag = true;

                            // The old group's entries go after the new ones are added; copies
                            // under the new number stay.
                            for (int i = 0; i < OperateMiddle.Count; i++)
                                OperateList.Remove(OperateMiddle[i]);
                            List<Range> TempRange = new List<Range>();
                            TempRange = (from Range c in RangeList where c.index == RangeMiddle[0].index select c).ToList();
                            for (int i = 0; i < TempRange.Count; i++)
                                RangeList.Remove(TempRange[i]);
                        }
                        else
                        {
                            // tFlag variant with the same four Operates. The end Range is set to
                            // the old last entry's r rather than to the last Operate's r.
                            RangeList.Add(new Range(OperateIndex, MiddleSectioningValue[ContourPreIndex].zValue, 1, true));
                            RangeList.Add(new Range(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].rValue, 2, true));
                            OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[ContourPreIndex].position, MiddleSectioningValue[ContourPreIndex].zValue, MiddleSectioningValue[ContourPreIndex].yValue));
                            OperateList.Add(new Operate(OperateIndex, OperateMiddle[0].position, OperateMiddle[0].rValue, OperateMiddle[0].uValue));
                            OperateList.Add(new Operate(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].position, OperateMiddle[OperateMiddle.Count - 1].rValue, OperateMiddle[OperateMiddle.Count - 1].uValue));
                            OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[ContourLatterIndex].position, MiddleSectioningValue[ContourLatterIndex].zValue, MiddleSectioningValue[ContourLatterIndex].yValue));
                            for (int i2 = 0; i2 < OperateMiddle.Count; i2++)
                                OperateList.Remove(OperateMiddle[i2]);
                            List<Range> TempRange = new List<Range>();
                            TempRange = (from Range c in RangeList where c.index == RangeMiddle[0].index select c).ToList();
                            for (int i2 = 0; i2 < TempRange.Count; i2++)
                                RangeList.Remove(TempRange[i2]);
                        }
                    }
                    else if (OrientationFlag == 2)
                    {
                        // OrientationFlag 2 version, comparing against the neighbour's z and
                        // reading x as r.
                        if (OperateMiddle[OperateMiddle.Count - 1].uValue > MiddleSectioningValue[ContourLatterIndex].zValue)
                        {
                            RangeList.Add(new Range(OperateIndex, MiddleSectioningValue[ContourPreIndex].xValue, 1, false));
                            RangeList.Add(new Range(OperateIndex, MiddleSectioningValue[ContourLatterIndex].xValue, 2, false));

                            OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[ContourPreIndex].position, MiddleSectioningValue[ContourPreIndex].xValue, MiddleSectioningValue[ContourPreIndex].zValue));
                            OperateList.Add(new Operate(OperateIndex, OperateMiddle[0].position, OperateMiddle[0].rValue, OperateMiddle[0].uValue));
                            OperateList.Add(new Operate(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].position, OperateMiddle[OperateMiddle.Count - 1].rValue, OperateMiddle[OperateMiddle.Count - 1].uValue));
                            OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[ContourLatterIndex].position, MiddleSectioningValue[ContourLatterIndex].xValue, MiddleSectioningValue[ContourLatterIndex].zValue));
                            ContourData ss = SectioningValue.First(c => c.position == OperateMiddle[OperateMiddle.Count - 1].position);
                            SectioningValue[SectioningValue.IndexOf(ss)].isUsedFlag = true;
                            for (int i = 0; i < OperateMiddle.Count; i++)
                                OperateList.Remove(OperateMiddle[i]);
                            List<Range> TempRange = new List<Range>();
                            TempRange = (from Range c in RangeList where c.index == RangeMiddle[0].index select c).ToList();
                            for (int i = 0; i < TempRange.Count; i++)
                                RangeList.Remove(TempRange[i]);
                        }
                        else
                        {
                            // tFlag variant for OrientationFlag 2: the end r is the old last
                            // entry's r, and the neighbour is still appended as the last Operate.
                            RangeList.Add(new Range(OperateIndex, MiddleSectioningValue[ContourPreIndex].xValue, 1, true));
                            RangeList.Add(new Range(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].rValue, 2, true));
                            OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[ContourPreIndex].position, MiddleSectioningValue[ContourPreIndex].xValue, MiddleSectioningValue[ContourPreIndex].zValue));
                            OperateList.Add(new Operate(OperateIndex, OperateMiddle[0].position, OperateMiddle[0].rValue, OperateMiddle[0].uValue));
                            OperateList.Add(new Operate(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].position, OperateMiddle[OperateMiddle.Count - 1].rValue, OperateMiddle[OperateMiddle.Count - 1].uValue));
                            OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[ContourLatterIndex].position, MiddleSectioningValue[ContourLatterIndex].xValue, MiddleSectioningValue[ContourLatterIndex].zValue));
                            for (int i2 = 0; i2 < OperateMiddle.Count; i2++)
                                OperateList.Remove(OperateMiddle[i2]);
                            List<Range> TempRange = new List<Range>();
                            TempRange = (from Range c in RangeList where c.index == RangeMiddle[0].index select c).ToList();
                            for (int i2 = 0; i2 < TempRange.Count; i2++)
                                RangeList.Remove(TempRange[i2]);
                        }
                    }
                    else
                    {
                        // Remaining orientation, comparing against the neighbour's x and reading y
                        // as r.
                        if (OperateMiddle[OperateMiddle.Count - 1].uValue > MiddleSectioningValue[ContourLatterIndex].xValue)
                        {
                            RangeList.Add(new Range(OperateIndex, MiddleSectioningValue[ContourPreIndex].yValue, 1, false));
                            RangeList.Add(new Range(OperateIndex, MiddleSectioningValue[ContourLatterIndex].yValue, 2, false));

                            OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[ContourPreIndex].position, MiddleSectioningValue[ContourPreIndex].yValue, MiddleSectioningValue[ContourPreIndex].xValue));
                            OperateList.Add(new Operate(OperateIndex, OperateMiddle[0].position, OperateMiddle[0].rValue, OperateMiddle[0].uValue));
                            OperateList.Add(new Operate(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].position, OperateMiddle[OperateMiddle.Count - 1].rValue, OperateMiddle[OperateMiddle.Count - 1].uValue));
                            OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[ContourLatterIndex].position, MiddleSectioningValue[ContourLatterIndex].yValue, MiddleSectioningValue[ContourLatterIndex].xValue));
                            ContourData ss = SectioningValue.First(c => c.position == OperateMiddle[OperateMiddle.Count - 1].position);
                            SectioningValue[SectioningValue.IndexOf(ss)].isUsedFlag = true;
                            for (int i = 0; i < OperateMiddle.Count; i++)
                                OperateList.Remove(OperateMiddle[i]);
                            List<Range> TempRange = new List<Range>();
                            TempRange = (from Range c in RangeList where c.index == RangeMiddle[0].index select c).ToList();
                            for (int i = 0; i < TempRange.Count; i++)
                                RangeList.Remove(TempRange[i]);
                        }
                        else
                        {
                            // tFlag variant for the remaining orientation, with the same end rule
                            // as the other two.
                            RangeList.Add(new Range(OperateIndex, MiddleSectioningValue[ContourPreIndex].yValue, 1, true));
                            RangeList.Add(new Range(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].rValue, 2, true));
                            OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[ContourPreIndex].position, MiddleSectioningValue[ContourPreIndex].yValue, MiddleSectioningValue[ContourPreIndex].xValue));
                            OperateList.Add(new Operate(OperateIndex, OperateMiddle[0].position, OperateMiddle[0].rValue, OperateMiddle[0].uValue));
                            OperateList.Add(new Operate(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].position, OperateMiddle[OperateMiddle.Count - 1].rValue, OperateMiddle[OperateMiddle.Count - 1].uValue));
                            OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[ContourLatterIndex].position, MiddleSectioningValue[ContourLatterIndex].yValue, MiddleSectioningValue[ContourLatterIndex].xValue));
                            for (int i2 = 0; i2 < OperateMiddle.Count; i2++)
                                OperateList.Remove(OperateMiddle[i2]);
                            List<Range> TempRange = new List<Range>();
                            TempRange = (from Range c in RangeList where c.index == RangeMiddle[0].index select c).ToList();
                            for (int i2 = 0; i2 < TempRange.Count; i2++)
                                RangeList.Remove(TempRange[i2]);
                        }
                    }
                }
                else
                {
                    // The ends are not level. The group's last edge is cut at the current u, the
                    // new group keeps previous neighbour, entry 0, the cut point and the old last
                    // entry, and the part of the old group from entry 0 to the cut is written out.
                    if (OrientationFlag == 1)
                    {
                        RangeList.Add(new Range(OperateIndex, MiddleSectioningValue[ContourPreIndex].zValue, 1, false));
                        RangeList.Add(new Range(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].rValue, 2, false));

                        OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[ContourPreIndex].position, MiddleSectioningValue[ContourPreIndex].zValue, MiddleSectioningValue[ContourPreIndex].yValue));
                        OperateList.Add(new Operate(OperateIndex, OperateMiddle[0].position, OperateMiddle[0].rValue, OperateMiddle[0].uValue));
                        Vector3 TempV = new Vector3(0, 0, 0);
                        TempV.x = LocationOfAxis;
                        TempV.y = CurrentData.yValue;
                        // The cut runs from the last entry toward the one before it. For example,
                        // last r 9, u 2, previous r 5, u 6 and current u 4 give 9 + (5 - 9) * (4 -
                        // 2) / (6 - 2) = 7.
                        TempV.z = OperateMiddle[OperateMiddle.Count - 1].rValue + (OperateMiddle[OperateMiddle.Count - 2].rValue - OperateMiddle[OperateMiddle.Count - 1].rValue) * ((CurrentData.yValue - OperateMiddle[OperateMiddle.Count - 1].uValue) / (OperateMiddle[OperateMiddle.Count - 2].uValue - OperateMiddle[OperateMiddle.Count - 1].uValue));
                        // The cut point and the old last entry close the new chain. The end Range
                        // added above already holds the old last r, keeping the end-matches-last
                        // rule.
                        OperateList.Add(new Operate(OperateIndex, TempV, TempV.z, TempV.y));
                        OperateList.Add(new Operate(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].position, OperateMiddle[OperateMiddle.Count - 1].rValue, OperateMiddle[OperateMiddle.Count - 1].uValue));

                        // Three entries: triangle entry 0, entry 1, cut point.
                        if (OperateMiddle.Count == 3)
                        {
                            newVertices.Add(OperateMiddle[0].position);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((OperateMiddle[0].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[0].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                            newVertices.Add(OperateMiddle[1].position);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((OperateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                            newVertices.Add(TempV);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((TempV.z - BorderRightMin) / (BorderRightMax - BorderRightMin), (TempV.y - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                            TargetTriangles2.Add(newVertices.Count - 3);
                            TargetTriangles2.Add(newVertices.Count - 2);
                            TargetTriangles2.Add(newVertices.Count - 1);
                        }
                        else
                        {
                            // Four entries: entries 0, 1, 2 and the cut point as the quad (0, 1,
                            // 2) and (cut, 0, 2).
                            newVertices.Add(OperateMiddle[0].position);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((OperateMiddle[0].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[0].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                            newVertices.Add(OperateMiddle[1].position);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((OperateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                            newVertices.Add(OperateMiddle[2].position);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((OperateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                            newVertices.Add(TempV);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((TempV.z - BorderRightMin) / (BorderRightMax - BorderRightMin), (TempV.y - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                            TargetTriangles2.Add(newVertices.Count - 4);
                            TargetTriangles2.Add(newVertices.Count - 3);
                            TargetTriangles2.Add(newVertices.Count - 2);
                            TargetTriangles2.Add(newVertices.Count - 1);
                            TargetTriangles2.Add(newVertices.Count - 4);
                            TargetTriangles2.Add(newVertices.Count - 2);
                        }
                        // Removes the old group by the matched Range's index.
                        for (int i = 0; i < OperateMiddle.Count; i++)
                            OperateList.Remove(OperateMiddle[i]);
                        List<Range> TempRange1 = new List<Range>();
                        TempRange1 = (from Range c in RangeList where c.index == RangeMiddle[0].index select c).ToList();
                        for (int i = 0; i < TempRange1.Count; i++)
                            RangeList.Remove(TempRange1[i]);
                    }
                    else if (OrientationFlag == 2)
                    {
                        // OrientationFlag 2 version: r is x, u is z, and the cut point's y is
                        // LocationOfAxis.
                        RangeList.Add(new Range(OperateIndex, MiddleSectioningValue[ContourPreIndex].xValue, 1, false));
                        RangeList.Add(new Range(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].rValue, 2, false));

                        OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[ContourPreIndex].position, MiddleSectioningValue[ContourPreIndex].xValue, MiddleSectioningValue[ContourPreIndex].zValue));
                        OperateList.Add(new Operate(OperateIndex, OperateMiddle[0].position, OperateMiddle[0].rValue, OperateMiddle[0].uValue));
                        Vector3 TempV = new Vector3(0, 0, 0);
                        TempV.y = LocationOfAxis;
                        TempV.z = CurrentData.zValue;
                        // For example, last r 4, u 0, previous r 8, u 8 and z 2 give x = 4 + 4 *
                        // 0.25 = 5.
                        TempV.x = OperateMiddle[OperateMiddle.Count - 1].rValue + (OperateMiddle[OperateMiddle.Count - 2].rValue - OperateMiddle[OperateMiddle.Count - 1].rValue) * ((CurrentData.zValue - OperateMiddle[OperateMiddle.Count - 1].uValue) / (OperateMiddle[OperateMiddle.Count - 2].uValue - OperateMiddle[OperateMiddle.Count - 1].uValue));
                        OperateList.Add(new Operate(OperateIndex, TempV, TempV.x, TempV.z));
                        OperateList.Add(new Operate(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].position, OperateMiddle[OperateMiddle.Count - 1].rValue, OperateMiddle[OperateMiddle.Count - 1].uValue));
                        if (OperateMiddle.Count == 3)
                        {
                            newVertices.Add(OperateMiddle[0].position);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((OperateMiddle[0].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[0].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                            newVertices.Add(OperateMiddle[1].position);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((OperateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                            newVertices.Add(TempV);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((TempV.x - BorderRightMin) / (BorderRightMax - BorderRightMin), (TempV.z - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                            TargetTriangles2.Add(newVertices.Count - 3);
                            TargetTriangles2.Add(newVertices.Count - 2);
                            TargetTriangles2.Add(newVertices.Count - 1);
                        }
                        else
                        {
                            newVertices.Add(OperateMiddle[0].position);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((OperateMiddle[0].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[0].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                            newVertices.Add(OperateMiddle[1].position);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((OperateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                            newVertices.Add(OperateMiddle[2].position);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((OperateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                            newVertices.Add(TempV);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((TempV.x - BorderRightMin) / (BorderRightMax - BorderRightMin), (TempV.z - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                            TargetTriangles2.Add(newVertices.Count - 4);
                            TargetTriangles2.Add(newVertices.Count - 3);
                            TargetTriangles2.Add(newVertices.Count - 2);
                            TargetTriangles2.Add(newVertices.Count - 1);
                            TargetTriangles2.Add(newVertices.Count - 4);
                            TargetTriangles2.Add(newVertices.Count - 2);
                        }
                        for (int i = 0; i < OperateMiddle.Count; i++)
                            OperateList.Remove(OperateMiddle[i]);
                        List<Range> TempRange1 = new List<Range>();
                        TempRange1 = (from Range c in RangeList where c.index == RangeMiddle[0].index select c).ToList();
                        for (int i = 0; i < TempRange1.Count; i++)
                            RangeList.Remove(TempRange1[i]);
                    }
                    else
                    {
                        // Remaining orientation: r is y, u is x, and the cut point's z is
                        // LocationOfAxis.
                        RangeList.Add(new Range(OperateIndex, MiddleSectioningValue[ContourPreIndex].yValue, 1, false));
                        RangeList.Add(new Range(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].rValue, 2, false));

                        OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[ContourPreIndex].position, MiddleSectioningValue[ContourPreIndex].yValue, MiddleSectioningValue[ContourPreIndex].xValue));
                        OperateList.Add(new Operate(OperateIndex, OperateMiddle[0].position, OperateMiddle[0].rValue, OperateMiddle[0].uValue));
                        Vector3 TempV = new Vector3(0, 0, 0);
                        TempV.z = LocationOfAxis;
                        TempV.x = CurrentData.xValue;
                        TempV.y = OperateMiddle[OperateMiddle.Count - 1].rValue + (OperateMiddle[OperateMiddle.Count - 2].rValue - OperateMiddle[OperateMiddle.Count - 1].rValue) * ((CurrentData.xValue - OperateMiddle[OperateMiddle.Count - 1].uValue) / (OperateMiddle[OperateMiddle.Count - 2].uValue - OperateMiddle[OperateMiddle.Count - 1].uValue));
                        OperateList.Add(new Operate(OperateIndex, TempV, TempV.y, TempV.x));
                        OperateList.Add(new Operate(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].position, OperateMiddle[OperateMiddle.Count - 1].rValue, OperateMiddle[OperateMiddle.Count - 1].uValue));

                        if (OperateMiddle.Count == 3)
                        {
                            newVertices.Add(OperateMiddle[0].position);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((OperateMiddle[0].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[0].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                            newVertices.Add(OperateMiddle[1].position);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((OperateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                            newVertices.Add(TempV);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((TempV.y - BorderRightMin) / (BorderRightMax - BorderRightMin), (TempV.x - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                            TargetTriangles2.Add(newVertices.Count - 3);
                            TargetTriangles2.Add(newVertices.Count - 2);
                            TargetTriangles2.Add(newVertices.Count - 1);
                        }
                        else
                        {
                            newVertices.Add(OperateMiddle[0].position);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((OperateMiddle[0].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[0].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                            newVertices.Add(OperateMiddle[1].position);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((OperateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                            newVertices.Add(OperateMiddle[2].position);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((OperateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                            newVertices.Add(TempV);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((TempV.y - BorderRightMin) / (BorderRightMax - BorderRightMin), (TempV.x - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                            TargetTriangles2.Add(newVertices.Count - 4);
                            TargetTriangles2.Add(newVertices.Count - 3);
                            TargetTriangles2.Add(newVertices.Count - 2);
                            TargetTriangles2.Add(newVertices.Count - 1);
                            TargetTriangles2.Add(newVertices.Count - 4);
                            TargetTriangles2.Add(newVertices.Count - 2);
                        }
                        for (int i = 0; i < OperateMiddle.Count; i++)
                            OperateList.Remove(OperateMiddle[i]);
                        List<Range> TempRange1 = new List<Range>();
                        TempRange1 = (from Range c in RangeList where c.index == RangeMiddle[0].index select c).ToList();
                        for (int i = 0; i < TempRange1.Count; i++)
                            RangeList.Remove(TempRange1[i]);
                    }
                }
            }
            else
            {
                // The end boundary matched, so the group's last edge ends here. The new group
                // keeps the group's start, cuts its first edge at the current u, and runs on to
                // the current point's next neighbour.
                List<ContourData> TempContourData = new List<ContourData>();
                TempContourData = (from ContourData c in MiddleSectioningValue where c.in_outFlag == CurrentData.in_outFlag select c).ToList();

                // Next neighbour of the current point with wrap-around; its r becomes the new end.
                if (CurrentData.index == TempContourData[TempContourData.Count - 1].index)
                    ContourLatterIndex = TempContourData[0].index;
                else
                    ContourLatterIndex = CurrentData.index + 1;

                ContourData ContourLatter = MiddleSectioningValue.First(c => c.position == OperateMiddle[0].position);
                TempContourData = (from ContourData c in MiddleSectioningValue where c.in_outFlag == ContourLatter.in_outFlag select c).ToList();
                if (ContourLatter.index == TempContourData[0].index)
                    ContourPreIndex = TempContourData[TempContourData.Count - 1].index;
                else
                    ContourPreIndex = ContourLatter.index - 1;

                if (OrientationFlag == 1)
                {
                    // The new group chains old entry 0, the cut point on the first edge, the old
                    // last entry and the next neighbour. The start keeps entry 0's r and the end
                    // takes the neighbour's r.
                    RangeList.Add(new Range(OperateIndex, OperateMiddle[0].rValue, 1, false));
                    RangeList.Add(new Range(OperateIndex, MiddleSectioningValue[ContourLatterIndex].zValue, 2, false));
                    OperateList.Add(new Operate(OperateIndex, OperateMiddle[0].position, OperateMiddle[0].rValue, OperateMiddle[0].uValue));
                    Vector3 TempV = new Vector3(0, 0, 0);
                    TempV.x = LocationOfAxis;
                    TempV.y = CurrentData.yValue;
                    // The cut on the first edge, from entry 0 to entry 1, uses the same formula as
                    // the split case. For example, r0 2, u0 0, r1 6, u1 8 and u 2 give 3.
                    TempV.z = OperateMiddle[0].rValue + (OperateMiddle[1].rValue - OperateMiddle[0].rValue) * ((CurrentData.yValue - OperateMiddle[0].uValue) / (OperateMiddle[1].uValue - OperateMiddle[0].uValue));
                    OperateList.Add(new Operate(OperateIndex, TempV, TempV.z, TempV.y));
                    OperateList.Add(new Operate(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].position, OperateMiddle[OperateMiddle.Count - 1].rValue, OperateMiddle[OperateMiddle.Count - 1].uValue));
                    OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[ContourLatterIndex].position, MiddleSectioningValue[ContourLatterIndex].zValue, MiddleSectioningValue[ContourLatterIndex].yValue));
                    // Closed part: with three entries, triangle cut point, entry 1, entry 2; with
                    // four entries, quad cut point, entry 1, entry 2, entry 3.
                    if (OperateMiddle.Count == 3)
                    {
                        newVertices.Add(TempV);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((TempV.z - BorderRightMin) / (BorderRightMax - BorderRightMin), (TempV.y - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                        newVertices.Add(OperateMiddle[1].position);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((OperateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                        newVertices.Add(OperateMiddle[2].position);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((OperateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                        TargetTriangles2.Add(newVertices.Count - 3);
                        TargetTriangles2.Add(newVertices.Count - 2);
                        TargetTriangles2.Add(newVertices.Count - 1);
                    }
                    else
                    {
                        newVertices.Add(TempV);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((TempV.z - BorderRightMin) / (BorderRightMax - BorderRightMin), (TempV.y - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                        newVertices.Add(OperateMiddle[1].position);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((OperateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                        newVertices.Add(OperateMiddle[2].position);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((OperateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                        newVertices.Add(OperateMiddle[3].position);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((OperateMiddle[3].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[3].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                        TargetTriangles2.Add(newVertices.Count - 4);
                        TargetTriangles2.Add(newVertices.Count - 3);
                        TargetTriangles2.Add(newVertices.Count - 2);
                        TargetTriangles2.Add(newVertices.Count - 1);
                        TargetTriangles2.Add(newVertices.Count - 4);
                        TargetTriangles2.Add(newVertices.Count - 2);
                    }
                    // Removes the old group once its replacement is in place.
                    for (int i = 0; i < OperateMiddle.Count; i++)
                        OperateList.Remove(OperateMiddle[i]);
                    List<Range> TempRange = new List<Range>();
                    TempRange = (from Range c in RangeList where c.index == RangeMiddle[0].index select c).ToList();
                    for (int i = 0; i < TempRange.Count; i++)
                        RangeList.Remove(TempRange[i]);
                }
                else if (OrientationFlag == 2)
                {
                    // OrientationFlag 2 version with r on x, u on z and y fixed; the chain and
                    // polygons match the branch above.
                    RangeList.Add(new Range(OperateIndex, OperateMiddle[0].rValue, 1, false));
                    RangeList.Add(new Range(OperateIndex, MiddleSectioningValue[ContourLatterIndex].xValue, 2, false));
                    OperateList.Add(new Operate(OperateIndex, OperateMiddle[0].position, OperateMiddle[0].rValue, OperateMiddle[0].uValue));
                    Vector3 TempV = new Vector3(0, 0, 0);
                    TempV.y = LocationOfAxis;
                    TempV.z = CurrentData.zValue;
                    TempV.x = OperateMiddle[0].rValue + (OperateMiddle[1].rValue - OperateMiddle[0].rValue) * ((CurrentData.zValue - OperateMiddle[0].uValue) / (OperateMiddle[1].uValue - OperateMiddle[0].uValue));
                    OperateList.Add(new Operate(OperateIndex, TempV, TempV.x, TempV.z));
                    OperateList.Add(new Operate(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].position, OperateMiddle[OperateMiddle.Count - 1].rValue, OperateMiddle[OperateMiddle.Count - 1].uValue));
                    OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[ContourLatterIndex].position, MiddleSectioningValue[ContourLatterIndex].xValue, MiddleSectioningValue[ContourLatterIndex].zValue));
                    if (OperateMiddle.Count == 3)
                    {
                        newVertices.Add(TempV);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((TempV.x - BorderRightMin) / (BorderRightMax - BorderRightMin), (TempV.z - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                        newVertices.Add(OperateMiddle[1].position);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((OperateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                        newVertices.Add(OperateMiddle[2].position);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((OperateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                        TargetTriangles2.Add(newVertices.Count - 3);
                        TargetTriangles2.Add(newVertices.Count - 2);
                        TargetTriangles2.Add(newVertices.Count - 1);
                    }
                    else
                    {
                        newVertices.Add(TempV);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((TempV.x - BorderRightMin) / (BorderRightMax - BorderRightMin), (TempV.z - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                        newVertices.Add(OperateMiddle[1].position);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((OperateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                        newVertices.Add(OperateMiddle[2].position);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((OperateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                        newVertices.Add(OperateMiddle[3].position);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((OperateMiddle[3].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[3].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                        TargetTriangles2.Add(newVertices.Count - 4);
                        TargetTriangles2.Add(newVertices.Count - 3);
                        TargetTriangles2.Add(newVertices.Count - 2);
                        TargetTriangles2.Add(newVertices.Count - 1);
                        TargetTriangles2.Add(newVertices.Count - 4);
                        TargetTriangles2.Add(newVertices.Count - 2);
                    }
                    for (int i = 0; i < OperateMiddle.Count; i++)
                        OperateList.Remove(OperateMiddle[i]);
                    List<Range> TempRange = new List<Range>();
                    TempRange = (from Range c in RangeList where c.index == RangeMiddle[0].index select c).ToList();
                    for (int i = 0; i < TempRange.Count; i++)
                        RangeList.Remove(TempRange[i]);
                }
                else
                {
                    // Remaining orientation with r on y, u on x and z fixed.
                    RangeList.Add(new Range(OperateIndex, OperateMiddle[0].rValue, 1, false));
                    RangeList.Add(new Range(OperateIndex, MiddleSectioningValue[ContourLatterIndex].yValue, 2, false));
                    OperateList.Add(new Operate(OperateIndex, OperateMiddle[0].position, OperateMiddle[0].rValue, OperateMiddle[0].uValue));
                    Vector3 TempV = new Vector3(0, 0, 0);
                    TempV.z = LocationOfAxis;
                    TempV.x = CurrentData.xValue;
                    TempV.y = OperateMiddle[0].rValue + (OperateMiddle[1].rValue - OperateMiddle[0].rValue) * ((CurrentData.xValue - OperateMiddle[0].uValue) / (OperateMiddle[1].uValue - OperateMiddle[0].uValue));
                    OperateList.Add(new Operate(OperateIndex, TempV, TempV.y, TempV.x));
                    OperateList.Add(new Operate(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].position, OperateMiddle[OperateMiddle.Count - 1].rValue, OperateMiddle[OperateMiddle.Count - 1].uValue));
                    OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[ContourLatterIndex].position, MiddleSectioningValue[ContourLatterIndex].yValue, MiddleSectioningValue[ContourLatterIndex].xValue));
                    if (OperateMiddle.Count == 3)
                    {
                        newVertices.Add(TempV);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((TempV.y - BorderRightMin) / (BorderRightMax - BorderRightMin), (TempV.x - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                        newVertices.Add(OperateMiddle[1].position);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((OperateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                        newVertices.Add(OperateMiddle[2].position);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((OperateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                        TargetTriangles2.Add(newVertices.Count - 3);
                        TargetTriangles2.Add(newVertices.Count - 2);
                        TargetTriangles2.Add(newVertices.Count - 1);
                    }
                    else
                    {
                        newVertices.Add(TempV);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((TempV.y - BorderRightMin) / (BorderRightMax - BorderRightMin), (TempV.x - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                        newVertices.Add(OperateMiddle[1].position);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((OperateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                        newVertices.Add(OperateMiddle[2].position);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((OperateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                        newVertices.Add(OperateMiddle[3].position);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((OperateMiddle[3].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[3].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                        TargetTriangles2.Add(newVertices.Count - 4);
                        TargetTriangles2.Add(newVertices.Count - 3);
                        TargetTriangles2.Add(newVertices.Count - 2);
                        TargetTriangles2.Add(newVertices.Count - 1);
                        TargetTriangles2.Add(newVertices.Count - 4);
                        TargetTriangles2.Add(newVertices.Count - 2);
                    }
                    for (int i = 0; i < OperateMiddle.Count; i++)
                        OperateList.Remove(OperateMiddle[i]);
                    List<Range> TempRange = new List<Range>();
                    TempRange = (from Range c in RangeList where c.index == RangeMiddle[0].index select c).ToList();
                    for (int i = 0; i < TempRange.Count; i++)
                        RangeList.Remove(TempRange[i]);
                }
            }
        }

      






        else
        {
            // Two or more boundaries share this r, and only the first two are read. OperateMiddle
            // and RangeMiddle1 are set to the group whose matched Range is an end; OperateMiddle2
            // and RangeMiddle2 are set to the other.
            OperateIndex++;
            OperateMiddle = new List<Operate>();
            List<Operate> OperateMiddle2 = new List<Operate>();
            float MiddleRValue = 0f, MiddleUValue = 0f; Range RangeMiddle1,RangeMiddle2;
            float ContourPreU = 0f, ContourLatterU = 0f;
            // If RangeMiddle[0] is an end, it is taken as the first group; otherwise
            // RangeMiddle[1] is taken as the first.
            if (RangeMiddle[0].seFlag == 2)
            {
                OperateMiddle = (from Operate c in OperateList where c.index == RangeMiddle[0].index select c).ToList();
                OperateMiddle2 = (from Operate c in OperateList where c.index == RangeMiddle[1].index select c).ToList();
                RangeMiddle1 = RangeMiddle[0];
                RangeMiddle2 = RangeMiddle[1];
            }
            else
            {
                OperateMiddle = (from Operate c in OperateList where c.index == RangeMiddle[1].index select c).ToList();
                OperateMiddle2 = (from Operate c in OperateList where c.index == RangeMiddle[0].index select c).ToList();
                RangeMiddle1 = RangeMiddle[1];
                RangeMiddle2 = RangeMiddle[0];
            }



            // r and u of the current point under the axis mapping, used by every path of this
            // case.
            if (OrientationFlag == 1) { MiddleRValue = CurrentData.zValue; MiddleUValue = CurrentData.yValue; }
            else if (OrientationFlag == 2) { MiddleRValue = CurrentData.xValue; MiddleUValue = CurrentData.zValue; }
            else { MiddleRValue = CurrentData.yValue; MiddleUValue = CurrentData.xValue; }

            List<ContourData> TempContourData = new List<ContourData>();
            // Counts SectioningValue entries at the current position using Unity's approximate
            // Vector3 equality. Exactly two means the position is stored twice. That path takes
            // precedence over the same-group and merge paths below.
            TempContourData = (from ContourData c in SectioningValue where c.position == CurrentData.position select c).ToList();
            if (TempContourData.Count == 2)
            {
                int ContourAfterIndex = 0;
                List<ContourData> TemporaryContourData = new List<ContourData>();
                // Finds the point two places ahead in the current loop. The loop's second-to-last
                // point goes to the loop's first entry and its last point to its second; otherwise
                // the index advances by two.
                TemporaryContourData = (from ContourData c in MiddleSectioningValue where c.in_outFlag == CurrentData.in_outFlag select c).ToList();
                if (CurrentData.index == TemporaryContourData[TemporaryContourData.Count - 2].index)
                    ContourAfterIndex = TemporaryContourData[0].index;
                else if (CurrentData.index == TemporaryContourData[TemporaryContourData.Count - 1].index)
                    ContourAfterIndex = TemporaryContourData[1].index;
                else
                    ContourAfterIndex = CurrentData.index + 2;    

                // r of that point under the axis mapping.
                float ContourAfterRV = 0f;
                if (OrientationFlag == 1)
                    ContourAfterRV = MiddleSectioningValue[ContourAfterIndex].zValue;
                else if (OrientationFlag == 2)
                    ContourAfterRV = MiddleSectioningValue[ContourAfterIndex].xValue;
                else
                    ContourAfterRV = MiddleSectioningValue[ContourAfterIndex].yValue;

                // If that point's r is below the current r, the group whose end matched is carried
                // on; otherwise the group whose start matched is. Only the chosen group is
                // replaced and removed, and the other stays open for a later call.
                if (ContourAfterRV < MiddleRValue)
                {
                    // Reselects the group whose matched Range is an end (seFlag 2), along with its
                    // Range.
                    if (RangeMiddle[0].seFlag == 2)
                    {
                        OperateMiddle = (from Operate c in OperateList where c.index == RangeMiddle[0].index select c).ToList();
                        RangeMiddle1 = RangeMiddle[0];
                    }
                    else
                    {
                        OperateMiddle = (from Operate c in OperateList where c.index == RangeMiddle[1].index select c).ToList();
                        RangeMiddle1 = RangeMiddle[1];
                    }

                    // Next neighbour of the current point with wrap-around.
                    TemporaryContourData = (from ContourData c in MiddleSectioningValue where c.in_outFlag == CurrentData.in_outFlag select c).ToList();
                    if (CurrentData.index == TemporaryContourData[TemporaryContourData.Count - 1].index)
                        ContourLatterIndex = TemporaryContourData[0].index;
                    else
                        ContourLatterIndex = CurrentData.index + 1;                      

                    if (OrientationFlag == 1)
                    {
                        // The new group chains old entry 0, the cut point on the first edge, the
                        // old last entry and the next neighbour, ending at the neighbour's r.
                        RangeList.Add(new Range(OperateIndex, OperateMiddle[0].rValue, 1, false));
                        RangeList.Add(new Range(OperateIndex, MiddleSectioningValue[ContourLatterIndex].zValue, 2, false));

                        OperateList.Add(new Operate(OperateIndex, OperateMiddle[0].position, OperateMiddle[0].rValue, OperateMiddle[0].uValue));
                        Vector3 TempV = new Vector3(0, 0, 0);
                        TempV.x = LocationOfAxis;
                        TempV.y = CurrentData.yValue;
                        // The cut on the edge from entry 0 to entry 1 at the current u, with x
                        // fixed at LocationOfAxis.
                        TempV.z = OperateMiddle[0].rValue + (OperateMiddle[1].rValue - OperateMiddle[0].rValue) * ((CurrentData.yValue - OperateMiddle[0].uValue) / (OperateMiddle[1].uValue - OperateMiddle[0].uValue));
                        OperateList.Add(new Operate(OperateIndex, TempV, TempV.z, TempV.y));
                        OperateList.Add(new Operate(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].position, OperateMiddle[OperateMiddle.Count - 1].rValue, OperateMiddle[OperateMiddle.Count - 1].uValue));
                        OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[ContourLatterIndex].position, MiddleSectioningValue[ContourLatterIndex].zValue, MiddleSectioningValue[ContourLatterIndex].yValue));
                        // Closed part: cut point, entry 1, entry 2, plus entry 3 as a quad when
                        // four entries exist.
                        if (OperateMiddle.Count == 3)
                        {
                            newVertices.Add(TempV);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((TempV.z- BorderRightMin) / (BorderRightMax-BorderRightMin), (TempV.y- BorderUpMin) / (BorderUpMax - BorderUpMin)));                        
                            newVertices.Add(OperateMiddle[1].position);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((OperateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                            newVertices.Add(OperateMiddle[2].position);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((OperateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));

                            TargetTriangles2.Add(newVertices.Count - 3);
                            TargetTriangles2.Add(newVertices.Count - 2);
                            TargetTriangles2.Add(newVertices.Count - 1);
                        }
                        else
                        {
                            newVertices.Add(TempV);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((TempV.z - BorderRightMin) / (BorderRightMax - BorderRightMin), (TempV.y - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                            newVertices.Add(OperateMiddle[1].position);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((OperateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                            newVertices.Add(OperateMiddle[2].position);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((OperateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                            newVertices.Add(OperateMiddle[3].position);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((OperateMiddle[3].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[3].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                            TargetTriangles2.Add(newVertices.Count - 4);
                            TargetTriangles2.Add(newVertices.Count - 3);
                            TargetTriangles2.Add(newVertices.Count - 2);
                            TargetTriangles2.Add(newVertices.Count - 1);
                            TargetTriangles2.Add(newVertices.Count - 4);
                            TargetTriangles2.Add(newVertices.Count - 2);
                        } 

                    }
                    else if (OrientationFlag == 2)
                    {
                        // OrientationFlag 2 version. The three vertices are added before the count
                        // test and the fourth only for four entries, giving the same index sets as
                        // the branch above.
                        RangeList.Add(new Range(OperateIndex, OperateMiddle[0].rValue, 1, false));
                        RangeList.Add(new Range(OperateIndex, MiddleSectioningValue[ContourLatterIndex].xValue, 2, false));
                        OperateList.Add(new Operate(OperateIndex, OperateMiddle[0].position, OperateMiddle[0].rValue, OperateMiddle[0].uValue));
                        Vector3 TempV = new Vector3(0, 0, 0);
                        TempV.y = LocationOfAxis;
                        TempV.z = CurrentData.zValue;
                        TempV.x = OperateMiddle[0].rValue + (OperateMiddle[1].rValue - OperateMiddle[0].rValue) * ((CurrentData.zValue - OperateMiddle[0].uValue) / (OperateMiddle[1].uValue - OperateMiddle[0].uValue));
                        OperateList.Add(new Operate(OperateIndex, TempV, TempV.x, TempV.z));
                        OperateList.Add(new Operate(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].position, OperateMiddle[OperateMiddle.Count - 1].rValue, OperateMiddle[OperateMiddle.Count - 1].uValue));
                        OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[ContourLatterIndex].position, MiddleSectioningValue[ContourLatterIndex].xValue, MiddleSectioningValue[ContourLatterIndex].zValue));
                        newVertices.Add(TempV);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((TempV.x - BorderRightMin) / (BorderRightMax - BorderRightMin), (TempV.z - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                        newVertices.Add(OperateMiddle[1].position);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((OperateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                        newVertices.Add(OperateMiddle[2].position);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((OperateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                        if (OperateMiddle.Count == 3)
                        {
                            TargetTriangles2.Add(newVertices.Count - 3);
                            TargetTriangles2.Add(newVertices.Count - 2);
                            TargetTriangles2.Add(newVertices.Count - 1);
                        }
                        else
                        {
                            newVertices.Add(OperateMiddle[3].position);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((OperateMiddle[3].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[3].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                            TargetTriangles2.Add(newVertices.Count - 4);
                            TargetTriangles2.Add(newVertices.Count - 3);
                            TargetTriangles2.Add(newVertices.Count - 2);
                            TargetTriangles2.Add(newVertices.Count - 1);
                            TargetTriangles2.Add(newVertices.Count - 4);
                            TargetTriangles2.Add(newVertices.Count - 2);
                        }
                    }
                    else
                    {
                        // Remaining orientation, written the same way as the OrientationFlag 2
                        // branch.
                        RangeList.Add(new Range(OperateIndex, OperateMiddle[0].rValue, 1, false));
                        RangeList.Add(new Range(OperateIndex, MiddleSectioningValue[ContourLatterIndex].yValue, 2, false));
                        OperateList.Add(new Operate(OperateIndex, OperateMiddle[0].position, OperateMiddle[0].rValue, OperateMiddle[0].uValue));
                        Vector3 TempV = new Vector3(0, 0, 0);
                        TempV.z = LocationOfAxis;
                        TempV.x = CurrentData.xValue;
                        TempV.y = OperateMiddle[0].rValue + (OperateMiddle[1].rValue - OperateMiddle[0].rValue) * ((CurrentData.xValue - OperateMiddle[0].uValue) / (OperateMiddle[1].uValue - OperateMiddle[0].uValue));
                        OperateList.Add(new Operate(OperateIndex, TempV, TempV.y, TempV.x));
                        OperateList.Add(new Operate(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].position, OperateMiddle[OperateMiddle.Count - 1].rValue, OperateMiddle[OperateMiddle.Count - 1].uValue));
                        OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[ContourLatterIndex].position, MiddleSectioningValue[ContourLatterIndex].yValue, MiddleSectioningValue[ContourLatterIndex].xValue));
                        newVertices.Add(TempV);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((TempV.y - BorderRightMin) / (BorderRightMax - BorderRightMin), (TempV.x - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                        newVertices.Add(OperateMiddle[1].position);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((OperateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                        newVertices.Add(OperateMiddle[2].position);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((OperateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                        if (OperateMiddle.Count == 3)
                        {
                            TargetTriangles2.Add(newVertices.Count - 3);
                            TargetTriangles2.Add(newVertices.Count - 2);
                            TargetTriangles2.Add(newVertices.Count - 1);
                        }
                        else
                        {
                            newVertices.Add(OperateMiddle[3].position);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((OperateMiddle[3].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[3].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                            TargetTriangles2.Add(newVertices.Count - 4);
                            TargetTriangles2.Add(newVertices.Count - 3);
                            TargetTriangles2.Add(newVertices.Count - 2);
                            TargetTriangles2.Add(newVertices.Count - 1);
                            TargetTriangles2.Add(newVertices.Count - 4);
                            TargetTriangles2.Add(newVertices.Count - 2);
                        }
                    }
                    // Removes only the first group. RangeMiddle2's group stays in RangeList and
                    // OperateList.
                    for (int i = 0; i < OperateMiddle.Count; i++)
                        OperateList.Remove(OperateMiddle[i]);
                    List<Range> TempRange = new List<Range>();
                    TempRange = (from Range c in RangeList where c.index == RangeMiddle1.index select c).ToList();
                    for (int i = 0; i < TempRange.Count; i++)
                        RangeList.Remove(TempRange[i]);
                }
                else
                {
                    // Selects the group whose matched Range is a start (seFlag 1).
                    if (RangeMiddle[0].seFlag == 1)
                    {
                        OperateMiddle = (from Operate c in OperateList where c.index == RangeMiddle[0].index select c).ToList();
                        RangeMiddle1 = RangeMiddle[0];
                    }
                    else
                    {
                        OperateMiddle = (from Operate c in OperateList where c.index == RangeMiddle[1].index select c).ToList();
                        RangeMiddle1 = RangeMiddle[1];
                    }
                    // Previous neighbour of the current point with wrap-around; it becomes the new
                    // start.
                    TemporaryContourData = (from ContourData c in MiddleSectioningValue where c.in_outFlag == CurrentData.in_outFlag select c).ToList();
                    if (CurrentData.index == TemporaryContourData[0].index)
                        ContourPreIndex = TemporaryContourData[TemporaryContourData.Count - 1].index;
                    else
                        ContourPreIndex = CurrentData.index - 1;
                    // The contour point at the group's last position and its next neighbour in its
                    // own loop; First throws if the position is not found.
                    ContourData ContourLatter = MiddleSectioningValue.First(c => c.position == OperateMiddle[OperateMiddle.Count - 1].position);
                    TemporaryContourData = (from ContourData c in MiddleSectioningValue where c.in_outFlag == ContourLatter.in_outFlag select c).ToList();
                    if (ContourLatter.index == TemporaryContourData[TemporaryContourData.Count - 1].index)
                        ContourLatterIndex = TemporaryContourData[0].index;
                    else
                        ContourLatterIndex = ContourLatter.index + 1;
                    // r and u of both neighbours under the axis mapping.
                    float ContourPreRV = 0f, ContourPreUV = 0f, ContourLatterRV = 0f, ContourLatterUV = 0f;
                    if (OrientationFlag == 1)
                    {
                        ContourPreRV = MiddleSectioningValue[ContourPreIndex].zValue; ContourPreUV = MiddleSectioningValue[ContourPreIndex].yValue;
                        ContourLatterRV = MiddleSectioningValue[ContourLatterIndex].zValue; ContourLatterUV = MiddleSectioningValue[ContourLatterIndex].yValue;
                    }
                    else if (OrientationFlag == 2)
                    {
                        ContourPreRV = MiddleSectioningValue[ContourPreIndex].xValue; ContourPreUV = MiddleSectioningValue[ContourPreIndex].zValue;
                        ContourLatterRV = MiddleSectioningValue[ContourLatterIndex].xValue; ContourLatterUV = MiddleSectioningValue[ContourLatterIndex].zValue;
                    }
                    else
                    {
                        ContourPreRV = MiddleSectioningValue[ContourPreIndex].yValue; ContourPreUV = MiddleSectioningValue[ContourPreIndex].xValue;
                        ContourLatterRV = MiddleSectioningValue[ContourLatterIndex].yValue; ContourLatterUV = MiddleSectioningValue[ContourLatterIndex].xValue;
                    }

                    // Exact comparison of the current u with the group's last u. When equal, the
                    // whole group is written out and a new chain runs through the current point.
                    if (MiddleUValue == OperateMiddle[OperateMiddle.Count - 1].uValue)
                    {
                        // If the current u is greater than the end neighbour's u, the end moves to
                        // that neighbour's r and the old last entry is marked used; otherwise both
                        // Ranges get tFlag. For example, u 7 against 5 takes the first path.
                        if (MiddleUValue > ContourLatterUV)
                        {
                            // The new group chains previous neighbour, current point, old last
                            // entry and end neighbour.
                            RangeList.Add(new Range(OperateIndex, ContourPreRV, 1, false));
                            OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[ContourPreIndex].position, ContourPreRV, ContourPreUV));
                            OperateList.Add(new Operate(OperateIndex, CurrentData.position, MiddleRValue, MiddleUValue));
                            OperateList.Add(new Operate(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].position, OperateMiddle[OperateMiddle.Count - 1].rValue, OperateMiddle[OperateMiddle.Count - 1].uValue));
                            OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[ContourLatterIndex].position, ContourLatterRV, ContourLatterUV));
                            RangeList.Add(new Range(OperateIndex, ContourLatterRV, 2, false));
                            // Four entries give the quad (0, 1, 2) and (3, 0, 2); three give one
                            // triangle.
                            if (OperateMiddle.Count == 4)
                            {
                                newVertices.Add(OperateMiddle[0].position);
                                newNormals.Add(ContourNormal);
                                newUV.Add(new Vector2((OperateMiddle[0].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[0].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                                newVertices.Add(OperateMiddle[1].position);
                                newNormals.Add(ContourNormal);
                                newUV.Add(new Vector2((OperateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                                newVertices.Add(OperateMiddle[2].position);
                                newNormals.Add(ContourNormal);
                                newUV.Add(new Vector2((OperateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                                newVertices.Add(OperateMiddle[3].position);
                                newNormals.Add(ContourNormal);
                                newUV.Add(new Vector2((OperateMiddle[3].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[3].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                                TargetTriangles2.Add(newVertices.Count - 4);
                                TargetTriangles2.Add(newVertices.Count - 3);
                                TargetTriangles2.Add(newVertices.Count - 2);
                                TargetTriangles2.Add(newVertices.Count - 1);
                                TargetTriangles2.Add(newVertices.Count - 4);
                                TargetTriangles2.Add(newVertices.Count - 2);

                            }
                            else
                            {
                                newVertices.Add(OperateMiddle[0].position);
                                newNormals.Add(ContourNormal);
                                newUV.Add(new Vector2((OperateMiddle[0].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[0].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                                newVertices.Add(OperateMiddle[1].position);
                                newNormals.Add(ContourNormal);
                                newUV.Add(new Vector2((OperateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                                newVertices.Add(OperateMiddle[2].position);
                                newNormals.Add(ContourNormal);
                                newUV.Add(new Vector2((OperateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                                TargetTriangles2.Add(newVertices.Count - 3);
                                TargetTriangles2.Add(newVertices.Count - 2);
                                TargetTriangles2.Add(newVertices.Count - 1);
                            }

                            // Marks the old last position's SectioningValue entry as used.
                            ContourData ss = SectioningValue.First(c => c.position == OperateMiddle[OperateMiddle.Count - 1].position);
                            SectioningValue[SectioningValue.IndexOf(ss)].isUsedFlag = true;

                         
                        }
                        else
                        {
                            // tFlag variant: same four Operates, with the end Range at the old
                            // last entry's r.
                            RangeList.Add(new Range(OperateIndex, ContourPreRV, 1, true));
                            OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[ContourPreIndex].position, ContourPreRV, ContourPreUV));
                            OperateList.Add(new Operate(OperateIndex, CurrentData.position, MiddleRValue, MiddleUValue));
                            OperateList.Add(new Operate(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].position, OperateMiddle[OperateMiddle.Count - 1].rValue, OperateMiddle[OperateMiddle.Count - 1].uValue));
                            OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[ContourLatterIndex].position, ContourLatterRV, ContourLatterUV));
                            RangeList.Add(new Range(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].rValue, 2, true));

                            if (OperateMiddle.Count == 4)
                            {
                                newVertices.Add(OperateMiddle[0].position);
                                newNormals.Add(ContourNormal);
                                newUV.Add(new Vector2((OperateMiddle[0].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[0].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                                newVertices.Add(OperateMiddle[1].position);
                                newNormals.Add(ContourNormal);
                                newUV.Add(new Vector2((OperateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                                newVertices.Add(OperateMiddle[2].position);
                                newNormals.Add(ContourNormal);
                                newUV.Add(new Vector2((OperateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                                newVertices.Add(OperateMiddle[3].position);
                                newNormals.Add(ContourNormal);
                                newUV.Add(new Vector2((OperateMiddle[3].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[3].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                                TargetTriangles2.Add(newVertices.Count - 4);
                                TargetTriangles2.Add(newVertices.Count - 3);
                                TargetTriangles2.Add(newVertices.Count - 2);
                                TargetTriangles2.Add(newVertices.Count - 1);
                                TargetTriangles2.Add(newVertices.Count - 4);
                                TargetTriangles2.Add(newVertices.Count - 2);
                            }
                            else
                            {
                                newVertices.Add(OperateMiddle[0].position);
                                newNormals.Add(ContourNormal);
                                newUV.Add(new Vector2((OperateMiddle[0].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[0].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                                newVertices.Add(OperateMiddle[1].position);
                                newNormals.Add(ContourNormal);
                                newUV.Add(new Vector2((OperateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                                newVertices.Add(OperateMiddle[2].position);
                                newNormals.Add(ContourNormal);
                                newUV.Add(new Vector2((OperateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                                TargetTriangles2.Add(newVertices.Count - 3);
                                TargetTriangles2.Add(newVertices.Count - 2);
                                TargetTriangles2.Add(newVertices.Count - 1);
                            }                          
                        }
                        // Removes the chosen group; the other matched group stays open.
                        for (int i = 0; i < OperateMiddle.Count; i++)
                            OperateList.Remove(OperateMiddle[i]);
                        List<Range> TempRangeLast = new List<Range>();
                        TempRangeLast = (from Range c in RangeList where c.index == RangeMiddle1.index select c).ToList();
                        for (int i = 0; i < TempRangeLast.Count; i++)
                            RangeList.Remove(TempRangeLast[i]);
                    }
                    else
                    {
                        // Not level: the new group starts with previous neighbour and current
                        // point, then the old last edge is cut at the current u.
                        RangeList.Add(new Range(OperateIndex, ContourPreRV, 1, false));
                        OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[ContourPreIndex].position, ContourPreRV, ContourPreUV));
                        OperateList.Add(new Operate(OperateIndex, CurrentData.position, MiddleRValue, MiddleUValue));
                        if (OrientationFlag == 1)
                        {
                            // With four entries the edge from entry 3 to entry 2 is cut; the
                            // polygon is entries 0, 1, 2 and the cut point.
                            if (OperateMiddle.Count == 4)
                            {
                                newVertices.Add(OperateMiddle[0].position);
                                newNormals.Add(ContourNormal);
                                newUV.Add(new Vector2((OperateMiddle[0].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[0].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                                newVertices.Add(OperateMiddle[1].position);
                                newNormals.Add(ContourNormal);
                                newUV.Add(new Vector2((OperateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                                newVertices.Add(OperateMiddle[2].position);
                                newNormals.Add(ContourNormal);
                                newUV.Add(new Vector2((OperateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                                Vector3 TempV = new Vector3(0, 0, 0);
                                TempV.x = LocationOfAxis;
                                TempV.y = CurrentData.yValue;
                                // For example, r3 10, u3 0, r2 6, u2 4 and u 3 give 10 - 4 * 0.75
                                // = 7.
                                TempV.z = OperateMiddle[3].rValue + (OperateMiddle[2].rValue - OperateMiddle[3].rValue) * ((CurrentData.yValue - OperateMiddle[3].uValue) / (OperateMiddle[2].uValue - OperateMiddle[3].uValue));
                                OperateList.Add(new Operate(OperateIndex, TempV, TempV.z, TempV.y));
                                OperateList.Add(new Operate(OperateIndex, OperateMiddle[3].position, OperateMiddle[3].rValue, OperateMiddle[3].uValue));
                                RangeList.Add(new Range(OperateIndex, OperateMiddle[3].rValue, 2, false));
                                newVertices.Add(TempV);
                                newNormals.Add(ContourNormal);
                                newUV.Add(new Vector2((TempV.z - BorderRightMin) / (BorderRightMax - BorderRightMin), (TempV.y - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                                TargetTriangles2.Add(newVertices.Count - 4);
                                TargetTriangles2.Add(newVertices.Count - 3);
                                TargetTriangles2.Add(newVertices.Count - 2);
                                TargetTriangles2.Add(newVertices.Count - 1);
                                TargetTriangles2.Add(newVertices.Count - 4);
                                TargetTriangles2.Add(newVertices.Count - 2);
                            }
                            else
                            {
                                // With three entries the edge from entry 2 to entry 1 is cut, and
                                // the triangle is entry 0, entry 1, cut point.
                                newVertices.Add(OperateMiddle[0].position);
                                newNormals.Add(ContourNormal);
                                newUV.Add(new Vector2((OperateMiddle[0].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[0].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                                newVertices.Add(OperateMiddle[1].position);
                                newNormals.Add(ContourNormal);
                                newUV.Add(new Vector2((OperateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                                Vector3 TempV = new Vector3(0, 0, 0);
                                TempV.x = LocationOfAxis;
                                TempV.y = CurrentData.yValue;
                                TempV.z = OperateMiddle[2].rValue + (OperateMiddle[1].rValue - OperateMiddle[2].rValue) * ((CurrentData.yValue - OperateMiddle[2].uValue) / (OperateMiddle[1].uValue - OperateMiddle[2].uValue));
                                OperateList.Add(new Operate(OperateIndex, TempV, TempV.z, TempV.y));
                                OperateList.Add(new Operate(OperateIndex, OperateMiddle[2].position, OperateMiddle[2].rValue, OperateMiddle[2].uValue));
                                RangeList.Add(new Range(OperateIndex, OperateMiddle[2].rValue, 2, false));
                                newVertices.Add(TempV);
                                newNormals.Add(ContourNormal);
                                newUV.Add(new Vector2((TempV.z - BorderRightMin) / (BorderRightMax - BorderRightMin), (TempV.y - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                                TargetTriangles2.Add(newVertices.Count - 3);
                                TargetTriangles2.Add(newVertices.Count - 2);
                                TargetTriangles2.Add(newVertices.Count - 1);
                            }
                        }
                        else if (OrientationFlag == 2)
                        {
                            // OrientationFlag 2 version with x as r and z as u; same shapes and
                            // index order.
                            if (OperateMiddle.Count == 4)
                            {
                                newVertices.Add(OperateMiddle[0].position);
                                newNormals.Add(ContourNormal);
                                newUV.Add(new Vector2((OperateMiddle[0].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[0].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                                newVertices.Add(OperateMiddle[1].position);
                                newNormals.Add(ContourNormal);
                                newUV.Add(new Vector2((OperateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                                newVertices.Add(OperateMiddle[2].position);
                                newNormals.Add(ContourNormal);
                                newUV.Add(new Vector2((OperateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                                Vector3 TempV = new Vector3(0, 0, 0);
                                TempV.y = LocationOfAxis;
                                TempV.z = CurrentData.zValue;
                                TempV.x = OperateMiddle[3].rValue + (OperateMiddle[2].rValue - OperateMiddle[3].rValue) * ((CurrentData.zValue - OperateMiddle[3].uValue) / (OperateMiddle[2].uValue - OperateMiddle[3].uValue));
                                OperateList.Add(new Operate(OperateIndex, TempV, TempV.x, TempV.z));
                                OperateList.Add(new Operate(OperateIndex, OperateMiddle[3].position, OperateMiddle[3].rValue, OperateMiddle[3].uValue));
                                RangeList.Add(new Range(OperateIndex, OperateMiddle[3].rValue, 2, false));
                                newVertices.Add(TempV);
                                newNormals.Add(ContourNormal);
                                newUV.Add(new Vector2((TempV.x - BorderRightMin) / (BorderRightMax - BorderRightMin), (TempV.z - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                                TargetTriangles2.Add(newVertices.Count - 4);
                                TargetTriangles2.Add(newVertices.Count - 3);
                                TargetTriangles2.Add(newVertices.Count - 2);
                                TargetTriangles2.Add(newVertices.Count - 1);
                                TargetTriangles2.Add(newVertices.Count - 4);
                                TargetTriangles2.Add(newVertices.Count - 2);
                            }
                            else
                            {
                                newVertices.Add(OperateMiddle[0].position);
                                newNormals.Add(ContourNormal);
                                newUV.Add(new Vector2((OperateMiddle[0].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[0].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                                newVertices.Add(OperateMiddle[1].position);
                                newNormals.Add(ContourNormal);
                                newUV.Add(new Vector2((OperateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                                Vector3 TempV = new Vector3(0, 0, 0);
                                TempV.y = LocationOfAxis;
                                TempV.z = CurrentData.zValue;
                                TempV.x = OperateMiddle[2].rValue + (OperateMiddle[1].rValue - OperateMiddle[2].rValue) * ((CurrentData.zValue - OperateMiddle[2].uValue) / (OperateMiddle[1].uValue - OperateMiddle[2].uValue));
                                OperateList.Add(new Operate(OperateIndex, TempV, TempV.x, TempV.z));
                                OperateList.Add(new Operate(OperateIndex, OperateMiddle[2].position, OperateMiddle[2].rValue, OperateMiddle[2].uValue));
                                RangeList.Add(new Range(OperateIndex, OperateMiddle[2].rValue, 2, false));
                                newVertices.Add(TempV);
                                newNormals.Add(ContourNormal);
                                newUV.Add(new Vector2((TempV.x - BorderRightMin) / (BorderRightMax - BorderRightMin), (TempV.z - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                                TargetTriangles2.Add(newVertices.Count - 3);
                                TargetTriangles2.Add(newVertices.Count - 2);
                                TargetTriangles2.Add(newVertices.Count - 1);
                            }
                        }
                        else
                        {
                            // Remaining orientation with y as r and x as u; same shapes and index
                            // order.
                            if (OperateMiddle.Count == 4)
                            {
                                newVertices.Add(OperateMiddle[0].position);
                                newNormals.Add(ContourNormal);
                                newUV.Add(new Vector2((OperateMiddle[0].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[0].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                                newVertices.Add(OperateMiddle[1].position);
                                newNormals.Add(ContourNormal);
                                newUV.Add(new Vector2((OperateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                                newVertices.Add(OperateMiddle[2].position);
                                newNormals.Add(ContourNormal);
                                newUV.Add(new Vector2((OperateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                                Vector3 TempV = new Vector3(0, 0, 0);
                                TempV.z = LocationOfAxis;
                                TempV.x = CurrentData.xValue;
                                TempV.y = OperateMiddle[3].rValue + (OperateMiddle[2].rValue - OperateMiddle[3].rValue) * ((CurrentData.xValue - OperateMiddle[3].uValue) / (OperateMiddle[2].uValue - OperateMiddle[3].uValue));
                                OperateList.Add(new Operate(OperateIndex, TempV, TempV.y, TempV.x));
                                OperateList.Add(new Operate(OperateIndex, OperateMiddle[3].position, OperateMiddle[3].rValue, OperateMiddle[3].uValue));
                                RangeList.Add(new Range(OperateIndex, OperateMiddle[3].rValue, 2, false));
                                newVertices.Add(TempV);
                                newNormals.Add(ContourNormal);
                                newUV.Add(new Vector2((TempV.y - BorderRightMin) / (BorderRightMax - BorderRightMin), (TempV.x - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                                TargetTriangles2.Add(newVertices.Count - 4);
                                TargetTriangles2.Add(newVertices.Count - 3);
                                TargetTriangles2.Add(newVertices.Count - 2);
                                TargetTriangles2.Add(newVertices.Count - 1);
                                TargetTriangles2.Add(newVertices.Count - 4);
                                TargetTriangles2.Add(newVertices.Count - 2);
                            }
                            else
                            {
                                newVertices.Add(OperateMiddle[0].position);
                                newNormals.Add(ContourNormal);
                                newUV.Add(new Vector2((OperateMiddle[0].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[0].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                                newVertices.Add(OperateMiddle[1].position);
                                newNormals.Add(ContourNormal);
                                newUV.Add(new Vector2((OperateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                                Vector3 TempV = new Vector3(0, 0, 0);
                                TempV.z = LocationOfAxis;
                                TempV.x = CurrentData.xValue;
                                TempV.y = OperateMiddle[2].rValue + (OperateMiddle[1].rValue - OperateMiddle[2].rValue) * ((CurrentData.xValue - OperateMiddle[2].uValue) / (OperateMiddle[1].uValue - OperateMiddle[2].uValue));
                                OperateList.Add(new Operate(OperateIndex, TempV, TempV.y, TempV.x));
                                OperateList.Add(new Operate(OperateIndex, OperateMiddle[2].position, OperateMiddle[2].rValue, OperateMiddle[2].uValue));
                                RangeList.Add(new Range(OperateIndex, OperateMiddle[2].rValue, 2, false));
                                newVertices.Add(TempV);
                                newNormals.Add(ContourNormal);
                                newUV.Add(new Vector2((TempV.y - BorderRightMin) / (BorderRightMax - BorderRightMin), (TempV.x - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                                TargetTriangles2.Add(newVertices.Count - 3);
                                TargetTriangles2.Add(newVertices.Count - 2);
                                TargetTriangles2.Add(newVertices.Count - 1);
                            }
                        }
                        // Removes the chosen group by RangeMiddle1's index after the replacement
                        // exists.
                        for (int i = 0; i < OperateMiddle.Count; i++)
                            OperateList.Remove(OperateMiddle[i]);
                        List<Range> TempRange = new List<Range>();
                        TempRange = (from Range c in RangeList where c.index == RangeMiddle1.index select c).ToList();
                        for (int i = 0; i < TempRange.Count; i++)
                            RangeList.Remove(TempRange[i]);
                    }
                }
            }
            else if (RangeMiddle[0].index == RangeMiddle[1].index)
            {
                // Both matched boundaries belong to one group, so its two edges meet here. Entries
                // 0, 1 and 2 are written as a single triangle, and the group is removed with no
                // replacement.
                newVertices.Add(OperateMiddle[0].position);
                newNormals.Add(ContourNormal);
                newUV.Add(new Vector2((OperateMiddle[0].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[0].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                newVertices.Add(OperateMiddle[1].position);
                newNormals.Add(ContourNormal);
                newUV.Add(new Vector2((OperateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                newVertices.Add(OperateMiddle[2].position);
                newNormals.Add(ContourNormal);
                newUV.Add(new Vector2((OperateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                TargetTriangles2.Add(newVertices.Count - 3);
                TargetTriangles2.Add(newVertices.Count - 2);
                TargetTriangles2.Add(newVertices.Count - 1);
                // Removes every Operate and Range of that group; nothing continues from it.
                for (int i = 0; i < OperateMiddle.Count; i++)
                    OperateList.Remove(OperateMiddle[i]);
                List<Range> TempRange = new List<Range>();
                TempRange = (from Range c in RangeList where c.index == RangeMiddle[0].index select c).ToList();
                for (int i = 0; i < TempRange.Count; i++)
                    RangeList.Remove(TempRange[i]);
            }
            else
            {
               
                // Two different groups meet. The first (whose end matched) and the second (whose
                // start matched) are joined into one new group, which begins at the first group's
                // start.
                OperateList.Add(new Operate(OperateIndex, OperateMiddle[0].position, OperateMiddle[0].rValue, OperateMiddle[0].uValue));             
                // When the first group's end Range has tFlag, its entry 1 joins the chain directly
                // and no geometry is written for that group here.
                if (RangeMiddle1.tFlag)
                {
                    OperateList.Add(new Operate(OperateIndex, OperateMiddle[1].position, OperateMiddle[1].rValue, OperateMiddle[1].uValue));
                }
                else
                {
                    // Otherwise the first group's first edge is cut at the current u, and the part
                    // from the cut to its end is written out.
                    if (OrientationFlag == 1)
                    {
                        Vector3 TempV = new Vector3(0, 0, 0);
                        TempV.x = LocationOfAxis;
                        TempV.y = CurrentData.yValue;
                        // For example, r0 1, u0 0, r1 5, u1 8 and y 2 give z = 1 + 4 * 0.25 = 2.
                        TempV.z = OperateMiddle[0].rValue + (OperateMiddle[1].rValue - OperateMiddle[0].rValue) * ((CurrentData.yValue - OperateMiddle[0].uValue) / (OperateMiddle[1].uValue - OperateMiddle[0].uValue));
                        OperateList.Add(new Operate(OperateIndex, TempV, TempV.z, TempV.y));

                        newVertices.Add(TempV);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((TempV.z - BorderRightMin) / (BorderRightMax - BorderRightMin), (TempV.y - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                    }
                    else if (OrientationFlag == 2)
                    {
                        Vector3 TempV = new Vector3(0, 0, 0);
                        TempV.y = LocationOfAxis;
                        TempV.z = CurrentData.zValue;
                        TempV.x = OperateMiddle[0].rValue + (OperateMiddle[1].rValue - OperateMiddle[0].rValue) * ((CurrentData.zValue - OperateMiddle[0].uValue) / (OperateMiddle[1].uValue - OperateMiddle[0].uValue));
                        OperateList.Add(new Operate(OperateIndex, TempV, TempV.x, TempV.z));

                        newVertices.Add(TempV);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((TempV.x - BorderRightMin) / (BorderRightMax - BorderRightMin), (TempV.z - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                    }
                    else
                    {
                        Vector3 TempV = new Vector3(0, 0, 0);
                        TempV.z = LocationOfAxis;
                        TempV.x = CurrentData.xValue;
                        TempV.y = OperateMiddle[0].rValue + (OperateMiddle[1].rValue - OperateMiddle[0].rValue) * ((CurrentData.xValue - OperateMiddle[0].uValue) / (OperateMiddle[1].uValue - OperateMiddle[0].uValue));
                        OperateList.Add(new Operate(OperateIndex, TempV, TempV.y, TempV.x));

                        newVertices.Add(TempV);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((TempV.y - BorderRightMin) / (BorderRightMax - BorderRightMin), (TempV.x - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                    }
                    // Closed part of the first group: cut point, entries 1 to 3 as a quad, or cut
                    // point, entries 1 and 2 as a triangle.
                    if (OperateMiddle.Count == 4)
                    {
                        newVertices.Add(OperateMiddle[1].position);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((OperateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                        newVertices.Add(OperateMiddle[2].position);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((OperateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                        newVertices.Add(OperateMiddle[3].position);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((OperateMiddle[3].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[3].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                        TargetTriangles2.Add(newVertices.Count - 4);
                        TargetTriangles2.Add(newVertices.Count - 3);
                        TargetTriangles2.Add(newVertices.Count - 2);
                        TargetTriangles2.Add(newVertices.Count - 1);
                        TargetTriangles2.Add(newVertices.Count - 4);
                        TargetTriangles2.Add(newVertices.Count - 2);
                    }
                    else
                    {
                        newVertices.Add(OperateMiddle[1].position);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((OperateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                        newVertices.Add(OperateMiddle[2].position);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((OperateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                        TargetTriangles2.Add(newVertices.Count - 3);
                        TargetTriangles2.Add(newVertices.Count - 2);
                        TargetTriangles2.Add(newVertices.Count - 1);
                    }
                }
                // Exact comparison of the current u with the second group's last u; it decides
                // whether the second group closes whole or is cut.
                if (MiddleUValue == OperateMiddle2[OperateMiddle2.Count - 1].uValue)
                {
                    // The contour point at the second group's last position, and its next
                    // neighbour in that point's loop.
                    ContourData IndexContourTemp = MiddleSectioningValue.First(c => c.position == OperateMiddle2[OperateMiddle2.Count - 1].position);
                    List<ContourData> TemporaryContourData = new List<ContourData>();
                    TemporaryContourData = (from ContourData c in MiddleSectioningValue where c.in_outFlag == IndexContourTemp.in_outFlag select c).ToList();
                    if (IndexContourTemp.index == TemporaryContourData[TemporaryContourData.Count - 1].index)
                        ContourAfterPre = TemporaryContourData[0].index;
                    else
                        ContourAfterPre = IndexContourTemp.index + 1;
                    // ContourPreU receives the neighbour's r and ContourLatterU its u, whatever
                    // their names suggest.
                    if (OrientationFlag == 1)
                    {
                        ContourPreU = MiddleSectioningValue[ContourAfterPre].zValue;
                        ContourLatterU = MiddleSectioningValue[ContourAfterPre].yValue;
                    }
                    else if (OrientationFlag == 2)
                    {
                        ContourPreU = MiddleSectioningValue[ContourAfterPre].xValue;
                        ContourLatterU = MiddleSectioningValue[ContourAfterPre].zValue;
                    }
                    else
                    {
                        ContourPreU = MiddleSectioningValue[ContourAfterPre].yValue;
                        ContourLatterU = MiddleSectioningValue[ContourAfterPre].xValue;
                    }
                    // If the current u is greater than the neighbour's u, the joined group ends at
                    // the neighbour's r and the second group's last point is marked used;
                    // otherwise both Ranges get tFlag. For example, u 4 against 1 takes the first
                    // path.
                    if (MiddleUValue > ContourLatterU)
                    {
                      

                        // The start Range keeps the first group's start r, and the second group's
                        // chain is written out whole.
                        RangeList.Add(new Range(OperateIndex, OperateMiddle[0].rValue, 1, false));
                        if (OperateMiddle2.Count == 4)
                        {
                            newVertices.Add(OperateMiddle2[0].position);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((OperateMiddle2[0].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle2[0].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                            newVertices.Add(OperateMiddle2[1].position);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((OperateMiddle2[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle2[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                            newVertices.Add(OperateMiddle2[2].position);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((OperateMiddle2[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle2[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                            newVertices.Add(OperateMiddle2[3].position);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((OperateMiddle2[3].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle2[3].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                            TargetTriangles2.Add(newVertices.Count - 4);
                            TargetTriangles2.Add(newVertices.Count - 3);
                            TargetTriangles2.Add(newVertices.Count - 2);
                            TargetTriangles2.Add(newVertices.Count - 1);
                            TargetTriangles2.Add(newVertices.Count - 4);
                            TargetTriangles2.Add(newVertices.Count - 2);
                            // The second group's last entry joins the chain after the first
                            // group's entries.
                            OperateList.Add(new Operate(OperateIndex, OperateMiddle2[3].position, OperateMiddle2[3].rValue, OperateMiddle2[3].uValue));
                        }
                        else
                        {
                            newVertices.Add(OperateMiddle2[0].position);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((OperateMiddle2[0].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle2[0].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                            newVertices.Add(OperateMiddle2[1].position);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((OperateMiddle2[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle2[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                            newVertices.Add(OperateMiddle2[2].position);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((OperateMiddle2[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle2[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                            TargetTriangles2.Add(newVertices.Count - 3);
                            TargetTriangles2.Add(newVertices.Count - 2);
                            TargetTriangles2.Add(newVertices.Count - 1);
                            OperateList.Add(new Operate(OperateIndex, OperateMiddle2[2].position, OperateMiddle2[2].rValue, OperateMiddle2[2].uValue));
                        }                       

                        // The neighbour ends the joined chain, and its r becomes the end Range's
                        // r.
                        OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[ContourAfterPre].position, ContourPreU, ContourLatterU));
                        RangeList.Add(new Range(OperateIndex, ContourPreU, 2, false));

                        // Marks the second group's last position as used in SectioningValue.
                        ContourData ss = SectioningValue.First(c => c.position == OperateMiddle2[OperateMiddle2.Count - 1].position);
                        SectioningValue[SectioningValue.IndexOf(ss)].isUsedFlag = true;
                    }
                    else
                    {
                        // tFlag variant: the end Range takes the second group's last r while the
                        // neighbour is still appended as the last Operate.
                        RangeList.Add(new Range(OperateIndex, OperateMiddle[0].rValue, 1, true));
                        if (OperateMiddle2.Count == 4)
                        {
                            newVertices.Add(OperateMiddle2[0].position);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((OperateMiddle2[0].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle2[0].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                            newVertices.Add(OperateMiddle2[1].position);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((OperateMiddle2[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle2[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                            newVertices.Add(OperateMiddle2[2].position);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((OperateMiddle2[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle2[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                            newVertices.Add(OperateMiddle2[3].position);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((OperateMiddle2[3].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle2[3].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                            TargetTriangles2.Add(newVertices.Count - 4);
                            TargetTriangles2.Add(newVertices.Count - 3);
                            TargetTriangles2.Add(newVertices.Count - 2);
                            TargetTriangles2.Add(newVertices.Count - 1);
                            TargetTriangles2.Add(newVertices.Count - 4);
                            TargetTriangles2.Add(newVertices.Count - 2);

                            OperateList.Add(new Operate(OperateIndex, OperateMiddle2[3].position, OperateMiddle2[3].rValue, OperateMiddle2[3].uValue));
                            RangeList.Add(new Range(OperateIndex, OperateMiddle2[3].rValue, 2, true));
                        }
                        else
                        {
                            newVertices.Add(OperateMiddle2[0].position);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((OperateMiddle2[0].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle2[0].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                            newVertices.Add(OperateMiddle2[1].position);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((OperateMiddle2[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle2[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                            newVertices.Add(OperateMiddle2[2].position);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((OperateMiddle2[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle2[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                            TargetTriangles2.Add(newVertices.Count - 3);
                            TargetTriangles2.Add(newVertices.Count - 2);
                            TargetTriangles2.Add(newVertices.Count - 1);

                            OperateList.Add(new Operate(OperateIndex, OperateMiddle2[2].position, OperateMiddle2[2].rValue, OperateMiddle2[2].uValue));
                            RangeList.Add(new Range(OperateIndex, OperateMiddle2[2].rValue, 2, true));
                        }
                       
                        OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[ContourAfterPre].position, ContourPreU, ContourLatterU));
                     
                    }
                    // Both old groups' Operates and Ranges are removed once the joined group is
                    // complete.
                    for (int i = 0; i < OperateMiddle.Count; i++)
                        OperateList.Remove(OperateMiddle[i]);
                    for (int i = 0; i < OperateMiddle2.Count; i++)
                        OperateList.Remove(OperateMiddle2[i]);
                    List<Range> TempRange = new List<Range>();
                    TempRange = (from Range c in RangeList where c.index == RangeMiddle1.index select c).ToList();
                    for (int i = 0; i < TempRange.Count; i++)
                        RangeList.Remove(TempRange[i]);

                    TempRange = (from Range c in RangeList where c.index == RangeMiddle2.index select c).ToList();
                    for (int i = 0; i < TempRange.Count; i++)
                        RangeList.Remove(TempRange[i]);
                }
                else
                {
                    // Not level: the second group's last edge is cut at the current u, and its
                    // part up to the cut is written out.
                    RangeList.Add(new Range(OperateIndex, OperateMiddle[0].rValue, 1, false));
                    if (OperateMiddle2.Count == 4)
                    {
                        newVertices.Add(OperateMiddle2[0].position);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((OperateMiddle2[0].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle2[0].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                        newVertices.Add(OperateMiddle2[1].position);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((OperateMiddle2[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle2[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                        newVertices.Add(OperateMiddle2[2].position);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((OperateMiddle2[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle2[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                        if (OrientationFlag == 1)
                        {
                            Vector3 TempV = new Vector3(0,0,0);
                            TempV.x = LocationOfAxis;
                            TempV.y = CurrentData.yValue;
                            // The cut on the edge from entry 3 to entry 2 of the second group. For
                            // example, r3 8, u3 0, r2 4, u2 4 and y 1 give 7.
                            TempV.z = OperateMiddle2[3].rValue + (OperateMiddle2[2].rValue - OperateMiddle2[3].rValue) * ((CurrentData.yValue - OperateMiddle2[3].uValue) / (OperateMiddle2[2].uValue - OperateMiddle2[3].uValue));
                            newVertices.Add(TempV);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((TempV.z - BorderRightMin) / (BorderRightMax - BorderRightMin), (TempV.y - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                            OperateList.Add(new Operate(OperateIndex, TempV, TempV.z, TempV.y));
                        }
                        else if (OrientationFlag == 2)
                        {
                            Vector3 TempV = new Vector3(0, 0, 0);
                            TempV.y = LocationOfAxis;
                            TempV.z = CurrentData.zValue;
                            TempV.x = OperateMiddle2[3].rValue + (OperateMiddle2[2].rValue - OperateMiddle2[3].rValue) * ((CurrentData.zValue - OperateMiddle2[3].uValue) / (OperateMiddle2[2].uValue - OperateMiddle2[3].uValue));
                            newVertices.Add(TempV);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((TempV.x - BorderRightMin) / (BorderRightMax - BorderRightMin), (TempV.z - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                            OperateList.Add(new Operate(OperateIndex, TempV, TempV.x, TempV.z));
                        }
                        else
                        {
                            Vector3 TempV = new Vector3(0, 0, 0);
                            TempV.z = LocationOfAxis;
                            TempV.x = CurrentData.xValue;
                            TempV.y = OperateMiddle2[3].rValue + (OperateMiddle2[2].rValue - OperateMiddle2[3].rValue) * ((CurrentData.xValue - OperateMiddle2[3].uValue) / (OperateMiddle2[2].uValue - OperateMiddle2[3].uValue));
                            newVertices.Add(TempV);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((TempV.y - BorderRightMin) / (BorderRightMax - BorderRightMin), (TempV.x - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                            OperateList.Add(new Operate(OperateIndex, TempV, TempV.y, TempV.x));
                        }
                        // The second group's entry 3 ends the joined chain, and its r becomes the
                        // end Range's r.
                        OperateList.Add(new Operate(OperateIndex, OperateMiddle2[3].position, OperateMiddle2[3].rValue, OperateMiddle2[3].uValue));
                        RangeList.Add(new Range(OperateIndex, OperateMiddle2[3].rValue, 2, false));
                        // Quad over the second group's entries 0, 1, 2 and the cut point.
                        TargetTriangles2.Add(newVertices.Count - 4);
                        TargetTriangles2.Add(newVertices.Count - 3);
                        TargetTriangles2.Add(newVertices.Count - 2);
                        TargetTriangles2.Add(newVertices.Count - 1);
                        TargetTriangles2.Add(newVertices.Count - 4);
                        TargetTriangles2.Add(newVertices.Count - 2);
                    }
                    else
                    {
                        // Three entries: entries 0 and 1, then the cut on the edge from entry 2 to
                        // entry 1.
                        newVertices.Add(OperateMiddle2[0].position);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((OperateMiddle2[0].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle2[0].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                        newVertices.Add(OperateMiddle2[1].position);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((OperateMiddle2[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle2[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                        if (OrientationFlag == 1)
                        {
                            Vector3 TempV = new Vector3(0, 0, 0);
                            TempV.x = LocationOfAxis;
                            TempV.y = CurrentData.yValue;
                            TempV.z = OperateMiddle2[2].rValue + (OperateMiddle2[1].rValue - OperateMiddle2[2].rValue) * ((CurrentData.yValue - OperateMiddle2[2].uValue) / (OperateMiddle2[1].uValue - OperateMiddle2[2].uValue));
                            newVertices.Add(TempV);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((TempV.z - BorderRightMin) / (BorderRightMax - BorderRightMin), (TempV.y - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                            OperateList.Add(new Operate(OperateIndex, TempV, TempV.z, TempV.y));
                        }
                        else if (OrientationFlag == 2)
                        {
                            Vector3 TempV = new Vector3(0, 0, 0);
                            TempV.y = LocationOfAxis;
                            TempV.z = CurrentData.zValue;
                            TempV.x = OperateMiddle2[2].rValue + (OperateMiddle2[1].rValue - OperateMiddle2[2].rValue) * ((CurrentData.zValue - OperateMiddle2[2].uValue) / (OperateMiddle2[1].uValue - OperateMiddle2[2].uValue));
                            newVertices.Add(TempV);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((TempV.x - BorderRightMin) / (BorderRightMax - BorderRightMin), (TempV.z - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                            OperateList.Add(new Operate(OperateIndex, TempV, TempV.x, TempV.z));
                        }
                        else
                        {
                            Vector3 TempV = new Vector3(0, 0, 0);
                            TempV.z = LocationOfAxis;
                            TempV.x = CurrentData.xValue;
                            TempV.y = OperateMiddle2[2].rValue + (OperateMiddle2[1].rValue - OperateMiddle2[2].rValue) * ((CurrentData.xValue - OperateMiddle2[2].uValue) / (OperateMiddle2[1].uValue - OperateMiddle2[2].uValue));
                            newVertices.Add(TempV);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((TempV.y - BorderRightMin) / (BorderRightMax - BorderRightMin), (TempV.x - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                            OperateList.Add(new Operate(OperateIndex, TempV, TempV.y, TempV.x));
                        }
                        // The second group's entry 2 ends the joined chain, and its r becomes the
                        // end.
                        OperateList.Add(new Operate(OperateIndex, OperateMiddle2[2].position, OperateMiddle2[2].rValue, OperateMiddle2[2].uValue));
                        RangeList.Add(new Range(OperateIndex, OperateMiddle2[2].rValue, 2, false));
                        TargetTriangles2.Add(newVertices.Count - 3);
                        TargetTriangles2.Add(newVertices.Count - 2);
                        TargetTriangles2.Add(newVertices.Count - 1);
                    }
                    // Removes both old groups by their Range numbers after the joined group is in
                    // place.
                    for (int i = 0; i < OperateMiddle.Count; i++)
                        OperateList.Remove(OperateMiddle[i]);
                    for (int i = 0; i < OperateMiddle2.Count; i++)
                        OperateList.Remove(OperateMiddle2[i]);
                    List<Range> TempRange = new List<Range>();
                    TempRange = (from Range c in RangeList where c.index == RangeMiddle1.index select c).ToList();
                    for (int i = 0; i < TempRange.Count; i++)
                        RangeList.Remove(TempRange[i]);

                    TempRange = (from Range c in RangeList where c.index == RangeMiddle2.index select c).ToList();
                    for (int i = 0; i < TempRange.Count; i++)
                        RangeList.Remove(TempRange[i]);
                }
            }
        }
    }
}
