/*
 * Handles one pair of outline points on a single u level, updates the open spans of the cap, and
 * draws the pieces this level finishes. An open span is a group of Operate entries in OperateList
 * that share one OperateIndex, plus two Range entries in RangeList that hold its r bounds. A span
 * is found by matching an r value against a bound and retired by removing every entry with its
 * index. Whether two neighbouring points lie above or below the level decides whether a span is
 * opened, split, continued, merged or closed, and side edges are cut at the level by
 * interpolation. Drawn vertices go to newVertices, newNormals and newUV in lockstep, and
 * TargetTriangles2 indexes back from their end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Motion.MotionPlatform;
using System.Linq;

public partial class SliceProgram : MonoBehaviour
{
    /// <summary>
    /// Former and Latter are list positions in MiddleSectioningValue; their u values, compared with
    /// the pair's level, select the case. FormerData and LatterData are the pair itself. PointFlag
    /// decides which of Former and Latter feeds which temporary, and it also picks one of two
    /// variants in every case. Results come back only through the shared lists and OperateIndex.
    /// Every First call below needs a match to exist, because Enumerable.First throws
    /// InvalidOperationException when no element matches.
    /// </summary>
    private void InsideConditionOfTwoPoints(int Former, int Latter, ContourData FormerData, ContourData LatterData, bool PointFlag)
    {
        // u of the first neighbour: MiddleSectioningValue[Former] when PointFlag is set,
        // MiddleSectioningValue[Latter] when it is not. Despite the name it is not necessarily a
        // maximum. It is compared with TempMinValue to choose the case, and it is reused as that
        // neighbour's u in new Operate entries.
        float TempMaxValue = 0;//最大值
        // u of LatterData, which is the level for this whole call. Neighbours are classed above or
        // below it, side edges are cut at it, and a span's last entry is tested for lying exactly
        // on it.
        float TempMinValue = 0;//最小值
        // u of the second neighbour, the MiddleSectioningValue entry not used for TempMaxValue.
        // When the first neighbour is not below the level, a value strictly above TempMinValue
        // sends the call to the merge-or-close block.
        float TempMaxValue2 = 0;//最大值
        // r of the first neighbour. It serves as a span bound in RangeList and as the r of that
        // neighbour's Operate entry.
        float TempMinValue_2 = 0;//最小值
        // r of FormerData. The split path looks for the nearest bound above it. The merge, close
        // and continue blocks locate their span by an exact float match of this value against a
        // stored bound.
        float middleValueRight1 = 0;
        // r of LatterData. The block for a first neighbour below and a second at or above the
        // level finds its span by an exact match of this value, and the merge block finds its
        // second span the same way.
        float middleValueRight2 = 0;
        // r of the second neighbour, used both as a span bound and as the r of that neighbour's
        // Operate entry.
        float Temp3 = 0;

        // Holds the Operate entries of the span being reworked, in the order they sit in
        // OperateList. Entries [0] to [3] are read by position, so the order in which a span's
        // entries were added gives each index its meaning.
        List<Operate> OperateMiddle = new List<Operate>();
        // List position in MiddleSectioningValue of the outline point after a span's last entry.
        // It is set only on paths where that last entry lies exactly on the level.
        int tempTurning = 0;

        // Both halves fill the same seven values and differ only in swapping Former and Latter for
        // the neighbour lookups. Afterwards, TempMaxValue and TempMinValue_2 always describe one
        // neighbour, and TempMaxValue2 and Temp3 the other. That is why later Operate entries pair
        // MiddleSectioningValue[Former] with TempMinValue_2 under PointFlag but with Temp3 without
        // it.
        if (PointFlag)
        {
            // OrientationFlag 1 puts the cap in the plane x = LocationOfAxis, with y as u and z as
            // r. Flag 2 uses z as u and x as r on y = LocationOfAxis, and any other value uses x
            // as u and y as r on z = LocationOfAxis. The same three-way choice repeats at every
            // cut point and UV below.
            if (OrientationFlag == 1)
            {
                TempMaxValue = MiddleSectioningValue[Former].yValue;
                TempMinValue = LatterData.yValue;
                TempMaxValue2 = MiddleSectioningValue[Latter].yValue;
                TempMinValue_2 = MiddleSectioningValue[Former].zValue;
                // FormerData's u is not read in this setup. The Operate entries created for
                // FormerData mostly take TempMinValue, which is LatterData's u, so the pair is
                // handled as lying on LatterData's level.
                middleValueRight1 = FormerData.zValue;
                middleValueRight2 = LatterData.zValue;
                Temp3 = MiddleSectioningValue[Latter].zValue;

            }
            else if (OrientationFlag == 2)
            {
                TempMaxValue = MiddleSectioningValue[Former].zValue;
                TempMinValue = LatterData.zValue;
                TempMaxValue2 = MiddleSectioningValue[Latter].zValue;
                TempMinValue_2 = MiddleSectioningValue[Former].xValue;
                middleValueRight1 = FormerData.xValue;
                middleValueRight2 = LatterData.xValue;
                Temp3 = MiddleSectioningValue[Latter].xValue;
            }
            else
            {
                // Any OrientationFlag other than 1 or 2 lands here, so every other value means the
                // z plane.
                TempMaxValue = MiddleSectioningValue[Former].xValue;
                TempMinValue = LatterData.xValue;
                TempMaxValue2 = MiddleSectioningValue[Latter].xValue;
                TempMinValue_2 = MiddleSectioningValue[Former].yValue;
                middleValueRight1 = FormerData.yValue;
                middleValueRight2 = LatterData.yValue;
                Temp3 = MiddleSectioningValue[Latter].yValue;
            }


        }
        else
        {
            // Same layout with Former and Latter exchanged for the neighbour values; FormerData
            // and LatterData keep their roles.
            if (OrientationFlag == 1)
            {
                TempMaxValue = MiddleSectioningValue[Latter].yValue;
                TempMinValue = LatterData.yValue;
                TempMaxValue2 = MiddleSectioningValue[Former].yValue;
                TempMinValue_2 = MiddleSectioningValue[Latter].zValue;
                middleValueRight1 = FormerData.zValue;
                middleValueRight2 = LatterData.zValue;
                Temp3 = MiddleSectioningValue[Former].zValue;
            }
            else if (OrientationFlag == 2)
            {
                TempMaxValue = MiddleSectioningValue[Latter].zValue;
                TempMinValue = LatterData.zValue;
                TempMaxValue2 = MiddleSectioningValue[Former].zValue;
                TempMinValue_2 = MiddleSectioningValue[Latter].xValue;
                middleValueRight1 = FormerData.xValue;
                middleValueRight2 = LatterData.xValue;
                Temp3 = MiddleSectioningValue[Former].xValue;
            }
            else
            {
                TempMaxValue = MiddleSectioningValue[Latter].xValue;
                TempMinValue = LatterData.xValue;
                TempMaxValue2 = MiddleSectioningValue[Former].xValue;
                TempMinValue_2 = MiddleSectioningValue[Latter].yValue;
                middleValueRight1 = FormerData.yValue;
                middleValueRight2 = LatterData.yValue;
                Temp3 = MiddleSectioningValue[Former].yValue;
            }
        }


        // There are three cases on the neighbours' u against the level: first neighbour strictly
        // below (this block), else second neighbour strictly above (merge or close), else the
        // continue block. Example at level 5: neighbours 3 and 4 reach the both-below case, 3 and
        // 8 its sibling, 6 and 9 the second block, and 6 and 2 or 5 and 5 the last. A first
        // neighbour exactly on the level never counts as below here.
        if (TempMaxValue < TempMinValue)//前点小
        {
            // Both neighbours lie strictly below the level. With PointFlag set, a fresh span is
            // opened from this pair. Without it, the span enclosing FormerData is split into a
            // left half and a right half.
            if (TempMaxValue2 < TempMinValue)//后点小
            {
                if (PointFlag)
                {
                    // Advancing OperateIndex first gives the new span a fresh index, so a later
                    // removal of an old span by its own index leaves this one alone.
                    OperateIndex++;//上移一行操作行命令

                    // The new span's r bounds are the first neighbour's r tagged 1 and the second
                    // neighbour's r tagged 2. Later steps find this span again by an exact match
                    // on either bound, or as the nearest bound above some r once RangeList is
                    // sorted.
                    RangeList.Add(new Range(OperateIndex, TempMinValue_2, 1));
                    RangeList.Add(new Range(OperateIndex, Temp3, 2));

                    // Four entries in outline order: first neighbour, FormerData, LatterData,
                    // second neighbour. Later code treats [0]-[1] and [3]-[2] as the span's two
                    // side edges when cutting, so this order matters. Nothing is drawn yet.
                    OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[Former].position, TempMinValue_2, TempMaxValue));
                    OperateList.Add(new Operate(OperateIndex, FormerData.position, middleValueRight1, TempMinValue));
                    OperateList.Add(new Operate(OperateIndex, LatterData.position, middleValueRight2, TempMinValue));
                    OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[Latter].position, Temp3, TempMaxValue2));
                }
                else
                {
                    OperateIndex++;//上移一行操作行命令
                    // Sorting by r and keeping the sorted copy lets First below take the smallest
                    // bound above FormerData's r. Example: bounds at 1, 4 and 7 with FormerData at
                    // 5 give the bound at 7. OrderBy is stable, so equal r values keep their
                    // previous order, and the reassignment leaves RangeList itself sorted.
                    IEnumerable<Range> SortedRange = (from c in RangeList orderby c.rValue select c);
                    RangeList = SortedRange.ToList();
                    Range TempRange = RangeList.First(c => c.rValue > middleValueRight1);//返回数值最接近的一个
                    OperateMiddle = new List<Operate>();
                    // Where keeps OperateList order, so OperateMiddle lists the enclosing span's
                    // entries as they were added. The tFlag split and the on-level split read [0]
                    // to [3], so they need a four-entry span.
                    OperateMiddle = (from c in OperateList where c.index == TempRange.index select c).ToList();

                    // A span flagged tFlag is split without cutting, and no vertices are written.
                    // The left half keeps [0] and [1] and closes on FormerData and
                    // MiddleSectioningValue[Latter], bounded by [0]'s r and TempMinValue_2. The
                    // right half opens on MiddleSectioningValue[Former] and LatterData and keeps
                    // [2] and [3], bounded by Temp3 and [3]'s r.
                    if (TempRange.tFlag == true)
                    {
                        RangeList.Add(new Range(OperateIndex, OperateMiddle[0].rValue, 1));
                        RangeList.Add(new Range(OperateIndex, TempMinValue_2, 2));

                        OperateList.Add(new Operate(OperateIndex, OperateMiddle[0].position, OperateMiddle[0].rValue, OperateMiddle[0].uValue));
                        OperateList.Add(new Operate(OperateIndex, OperateMiddle[1].position, OperateMiddle[1].rValue, OperateMiddle[1].uValue));
                        OperateList.Add(new Operate(OperateIndex, FormerData.position, middleValueRight1, TempMinValue));
                        OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[Latter].position, TempMinValue_2, TempMaxValue));

                        // A second increment is needed because the right half requires an index
                        // different from the left half's.
                        OperateIndex++;//上移一行操作行命令

                        RangeList.Add(new Range(OperateIndex, Temp3, 1));
                        RangeList.Add(new Range(OperateIndex, OperateMiddle[3].rValue, 2));

                        OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[Former].position, Temp3, TempMaxValue2));
                        OperateList.Add(new Operate(OperateIndex, LatterData.position, middleValueRight2, TempMinValue));
                        OperateList.Add(new Operate(OperateIndex, OperateMiddle[2].position, OperateMiddle[2].rValue, OperateMiddle[2].uValue));
                        OperateList.Add(new Operate(OperateIndex, OperateMiddle[3].position, OperateMiddle[3].rValue, OperateMiddle[3].uValue));


                        // The old span's entries are dropped only after both halves have copied
                        // what they need from OperateMiddle. OperateMiddle is a separate list, so
                        // removing from OperateList here does not disturb this loop.
                        for (int Index = 0; Index < OperateMiddle.Count; Index++)
                            OperateList.Remove(OperateMiddle[Index]);

                        // The old span's Ranges are collected with ToList before removal, because
                        // changing RangeList while a query over it is still being enumerated would
                        // throw.
                        List<Range> TempList = new List<Range>();
                        TempList = (from c in RangeList where c.index == TempRange.index select c).ToList();

                        for (int Index = 0; Index < TempList.Count; Index++)
                            RangeList.Remove(TempList[Index]);

                    }
                    else
                    {
                        // Without tFlag, a span whose [1] lies exactly on the level is split the
                        // same way. Its left side edge [0]-[1] already ends on this level, so it
                        // needs no cut point.
                        if (OperateMiddle[1].uValue == TempMinValue)
                        {
                            RangeList.Add(new Range(OperateIndex, OperateMiddle[0].rValue, 1));
                            RangeList.Add(new Range(OperateIndex, TempMinValue_2, 2));

                            OperateList.Add(new Operate(OperateIndex, OperateMiddle[0].position, OperateMiddle[0].rValue, OperateMiddle[0].uValue));
                            OperateList.Add(new Operate(OperateIndex, OperateMiddle[1].position, OperateMiddle[1].rValue, OperateMiddle[1].uValue));
                            OperateList.Add(new Operate(OperateIndex, FormerData.position, middleValueRight1, TempMinValue));
                            OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[Latter].position, TempMinValue_2, TempMaxValue));

                            OperateIndex++;//上移一行操作行命令

                            RangeList.Add(new Range(OperateIndex, Temp3, 1));
                            RangeList.Add(new Range(OperateIndex, OperateMiddle[3].rValue, 2));

                            OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[Former].position, Temp3, TempMaxValue2));
                            OperateList.Add(new Operate(OperateIndex, LatterData.position, middleValueRight2, TempMinValue));
                            OperateList.Add(new Operate(OperateIndex, OperateMiddle[2].position, OperateMiddle[2].rValue, OperateMiddle[2].uValue));
                            OperateList.Add(new Operate(OperateIndex, OperateMiddle[3].position, OperateMiddle[3].rValue, OperateMiddle[3].uValue));

                            for (int Index = 0; Index < OperateMiddle.Count; Index++)
                                OperateList.Remove(OperateMiddle[Index]);

                            List<Range> TempList = new List<Range>();
                            TempList = (from c in RangeList where c.index == TempRange.index select c).ToList();

                            for (int Index = 0; Index < TempList.Count; Index++)
                                RangeList.Remove(TempList[Index]);
                        }
                        else 
                        {

                            // Otherwise the left side edge [0]-[1] crosses the level and is cut.
                            // The left half becomes [0], the cut point, FormerData and
                            // MiddleSectioningValue[Latter]. The cut point and [1] are written as
                            // vertices now; the triangles that use them come after the right
                            // half's vertices are added.
                            if (OrientationFlag == 1)
                            {
                                RangeList.Add(new Range(OperateIndex, OperateMiddle[0].rValue, 1));


                                OperateList.Add(new Operate(OperateIndex, OperateMiddle[0].position, OperateMiddle[0].rValue, OperateMiddle[0].uValue));



                                // The cut point sits on the plane x = LocationOfAxis at
                                // FormerData's y, and its z comes from linear interpolation along
                                // [0]-[1]: r = r0 + (r1 - r0) * (u - u0) / (u1 - u0). Example: [0]
                                // at r 2, u 0 and [1] at r 6, u 4, with FormerData at u 1, give r
                                // = 2 + 4 * 0.25 = 3.
                                Vector3 tempVector = new Vector3(0, 0, 0);
                                tempVector.x = LocationOfAxis;
                                tempVector.y = FormerData.yValue;
                                tempVector.z = OperateMiddle[0].rValue + ((OperateMiddle[1].rValue - OperateMiddle[0].rValue) * ((FormerData.yValue - OperateMiddle[0].uValue) / (OperateMiddle[1].uValue - OperateMiddle[0].uValue)));


                                OperateList.Add(new Operate(OperateIndex, tempVector, tempVector.z, tempVector.y));
                                // In this entry FormerData's own y serves as its u, where most
                                // other FormerData entries use TempMinValue.
                                OperateList.Add(new Operate(OperateIndex, FormerData.position, FormerData.zValue, FormerData.yValue));
                                OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[Latter].position, TempMinValue_2, TempMaxValue));
                                RangeList.Add(new Range(OperateIndex, TempMinValue_2, 2));

                                // Each vertex add is paired with a ContourNormal add and a UV add,
                                // so the three lists keep equal length. The UV maps r and u
                                // linearly across the Border bounds into 0..1. Example: r 3 with
                                // BorderRightMin 1 and BorderRightMax 5 gives 0.5.
                                newVertices.Add(tempVector);
                                newNormals.Add(ContourNormal);
                                newUV.Add(new Vector2((tempVector.z - BorderRightMin) / (BorderRightMax - BorderRightMin), (tempVector.y - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                                // [1] follows the cut point directly. The triangle indices below
                                // count back four or three places from the end of newVertices, so
                                // no other vertex may be added between these two and the vertices
                                // that follow for [2] and the right side.
                                newVertices.Add(OperateMiddle[1].position);
                                newNormals.Add(ContourNormal);
                                newUV.Add(new Vector2((OperateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                            }
                            else if (OrientationFlag == 2)
                            {
                                // Orientation 2 runs the same left cut on y = LocationOfAxis with
                                // z as u and x as r, so the interpolated value lands in x.
                                RangeList.Add(new Range(OperateIndex, OperateMiddle[0].rValue, 1));


                                OperateList.Add(new Operate(OperateIndex, OperateMiddle[0].position, OperateMiddle[0].rValue, OperateMiddle[0].uValue));



                                Vector3 tempVector = new Vector3(0, 0, 0);
                                tempVector.y = LocationOfAxis;
                                tempVector.z = FormerData.zValue;
                                tempVector.x = OperateMiddle[0].rValue + ((OperateMiddle[1].rValue - OperateMiddle[0].rValue) * ((FormerData.zValue - OperateMiddle[0].uValue) / (OperateMiddle[1].uValue - OperateMiddle[0].uValue)));


                                OperateList.Add(new Operate(OperateIndex, tempVector, tempVector.x, tempVector.z));
                                OperateList.Add(new Operate(OperateIndex, FormerData.position, FormerData.xValue, FormerData.zValue));
                                OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[Latter].position, TempMinValue_2, TempMaxValue));
                                RangeList.Add(new Range(OperateIndex, TempMinValue_2, 2));

                                newVertices.Add(tempVector);
                                newNormals.Add(ContourNormal);
                                newUV.Add(new Vector2((tempVector.x - BorderRightMin) / (BorderRightMax - BorderRightMin), (tempVector.z - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                                newVertices.Add(OperateMiddle[1].position);
                                newNormals.Add(ContourNormal);
                                newUV.Add(new Vector2((OperateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));

                            }
                            else
                            {
                                // For the remaining orientations, the left cut runs on z =
                                // LocationOfAxis with x as u and y as r, and the interpolated
                                // value lands in y.
                                RangeList.Add(new Range(OperateIndex, OperateMiddle[0].rValue, 1));


                                OperateList.Add(new Operate(OperateIndex, OperateMiddle[0].position, OperateMiddle[0].rValue, OperateMiddle[0].uValue));



                                Vector3 tempVector = new Vector3(0, 0, 0);
                                tempVector.z = LocationOfAxis;
                                tempVector.x = FormerData.xValue;
                                tempVector.y = OperateMiddle[0].rValue + ((OperateMiddle[1].rValue - OperateMiddle[0].rValue) * ((FormerData.xValue - OperateMiddle[0].uValue) / (OperateMiddle[1].uValue - OperateMiddle[0].uValue)));


                                OperateList.Add(new Operate(OperateIndex, tempVector, tempVector.y, tempVector.x));
                                OperateList.Add(new Operate(OperateIndex, FormerData.position, FormerData.yValue, FormerData.xValue));
                                OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[Latter].position, TempMinValue_2, TempMaxValue));
                                RangeList.Add(new Range(OperateIndex, TempMinValue_2, 2));

                                newVertices.Add(tempVector);
                                newNormals.Add(ContourNormal);
                                newUV.Add(new Vector2((tempVector.y - BorderRightMin) / (BorderRightMax - BorderRightMin), (tempVector.x - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                                newVertices.Add(OperateMiddle[1].position);
                                newNormals.Add(ContourNormal);
                                newUV.Add(new Vector2((OperateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));

                            }



                            // The right half gets its own index. What it holds depends on whether
                            // the old span's last entry already lies on the level.
                            OperateIndex++;//上移一行操作行命令
                            // When the old span's last entry sits exactly on the level, its right
                            // side also ends here. The right half then continues along the outline
                            // from that entry to the point after it, instead of starting from a
                            // cut point.
                            if (TempMinValue == OperateMiddle[OperateMiddle.Count - 1].uValue)
                            {
                                // Finds the outline point at the last entry's position. Unity's
                                // Vector3 == treats positions within a very small distance as
                                // equal.
                                ContourData IndexContourTemp = MiddleSectioningValue.First(c => c.position == OperateMiddle[OperateMiddle.Count - 1].position);


                                List<ContourData> Temp = new List<ContourData>();//新建临时位置链表
                                // The point's loop is every MiddleSectioningValue entry with the
                                // same in_outFlag. The next point is index + 1, wrapping to the
                                // loop's first index after its last: for a loop with indices 5 to
                                // 9, 9 goes to 5 and 7 goes to 8. Because tempTurning is then used
                                // as a list position, each index must equal its position in
                                // MiddleSectioningValue, and a loop's indices must be consecutive.
                                Temp = (from c in MiddleSectioningValue where c.in_outFlag == IndexContourTemp.in_outFlag select c).ToList();
                                if (IndexContourTemp.index == Temp[Temp.Count - 1].index)
                                {
                                    tempTurning = Temp[0].index;//下一个点的索引
                                }
                                else
                                {
                                    tempTurning = IndexContourTemp.index + 1;//下一个点的索引
                                }




                                // nextR and nextU are the next point's r and u, picked with the
                                // same axis mapping as the pair's values.
                                float nextR = 0;
                                float nextU = 0;
                                if (OrientationFlag == 1)
                                {
                                    nextR = MiddleSectioningValue[tempTurning].zValue;
                                    nextU = MiddleSectioningValue[tempTurning].yValue;
                                }
                                else if (OrientationFlag == 2)
                                {
                                    nextR = MiddleSectioningValue[tempTurning].xValue;
                                    nextU = MiddleSectioningValue[tempTurning].zValue;
                                }
                                else
                                {
                                    nextR = MiddleSectioningValue[tempTurning].yValue;
                                    nextU = MiddleSectioningValue[tempTurning].xValue;
                                }




                                // When the next point is strictly below the level, the right half
                                // runs second neighbour, LatterData, old last entry, next point.
                                // Its bounds are Temp3 and the next point's r, set with the
                                // three-argument Range.
                                if (TempMinValue > nextU)//表示下一个点是外点
                                {
                                    RangeList.Add(new Range(OperateIndex, Temp3, 1));
                                    OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[Former].position, Temp3, TempMaxValue2));
                                    OperateList.Add(new Operate(OperateIndex, LatterData.position, middleValueRight2, TempMinValue));
                                    OperateList.Add(new Operate(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].position, OperateMiddle[OperateMiddle.Count - 1].rValue, OperateMiddle[OperateMiddle.Count - 1].uValue));
                                    OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[tempTurning].position, nextR, nextU));
                                    RangeList.Add(new Range(OperateIndex, nextR, 2));

                                    // The old span's remaining piece is drawn now. With four
                                    // entries, the last four vertices are the left cut point, [1],
                                    // [2] and [3]. Triangles (n-4, n-3, n-2) and (n-1, n-4, n-2)
                                    // split that quad along the cut-to-[2] diagonal. Example: once
                                    // [3] is added, Count is 10, giving 6, 7, 8 and 9, 6, 8.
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
                                        // With three entries, the left cut point, [1] and [2] form
                                        // one triangle (n-3, n-2, n-1).
                                        newVertices.Add(OperateMiddle[2].position);
                                        newNormals.Add(ContourNormal);
                                        newUV.Add(new Vector2((OperateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                                        TargetTriangles2.Add(newVertices.Count - 3);
                                        TargetTriangles2.Add(newVertices.Count - 2);
                                        TargetTriangles2.Add(newVertices.Count - 1);

                                    }


                                    // The SectioningValue point at the drawn span's last entry
                                    // gets isUsedFlag set. The next-point-below paths set this
                                    // flag; the next-point-above paths do not.
                                    ContourData TempContourData = SectioningValue.First(c => c.position == OperateMiddle[OperateMiddle.Count - 1].position);
                                    SectioningValue[SectioningValue.IndexOf(TempContourData)].isUsedFlag = true;


                                    // Retires the old span by its index now that both halves hold
                                    // copies of its entries.
                                    for (int Index2 = 0; Index2 < OperateMiddle.Count; Index2++)
                                        OperateList.Remove(OperateMiddle[Index2]);


                                    List<Range> TempList = new List<Range>();
                                    TempList = (from c in RangeList where c.index == TempRange.index select c).ToList();

                                    for (int Index2 = 0; Index2 < TempList.Count; Index2++)
                                        RangeList.Remove(TempList[Index2]);
                                }
                                else//表示下一个点是内点
                                {
                                    // When the next point is at or above the level, both Ranges
                                    // get tFlag true, and the tag-2 bound is the old last entry's
                                    // r rather than the next point's. A later step that finds this
                                    // span then keeps its [1] as is instead of cutting [0]-[1].
                                    RangeList.Add(new Range(OperateIndex, Temp3, 1, true));
                                    OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[Former].position, Temp3, TempMaxValue2));
                                    OperateList.Add(new Operate(OperateIndex, LatterData.position, middleValueRight2, TempMinValue));
                                    OperateList.Add(new Operate(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].position, OperateMiddle[OperateMiddle.Count - 1].rValue, OperateMiddle[OperateMiddle.Count - 1].uValue));
                                    OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[tempTurning].position, nextR, nextU));
                                    RangeList.Add(new Range(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].rValue, 2, true));


                                    // Drawing matches the next-point-below branch. Only the new
                                    // span's bounds and flags differ, and no point is marked used.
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


                                    for (int Index2 = 0; Index2 < OperateMiddle.Count; Index2++)
                                        OperateList.Remove(OperateMiddle[Index2]);


                                    List<Range> TempList = new List<Range>();
                                    TempList = (from c in RangeList where c.index == TempRange.index select c).ToList();

                                    for (int Index2 = 0; Index2 < TempList.Count; Index2++)
                                        RangeList.Remove(TempList[Index2]);
                                }
                            }
                            else
                            {
                                // When the old last entry is off the level, the right side edge
                                // (from the last entry back to the one before it) is cut at
                                // LatterData's u. The right half becomes second neighbour,
                                // LatterData, cut point, last entry, bounded by Temp3 and the last
                                // entry's r.
                                if (OrientationFlag == 1)
                                {
                                    RangeList.Add(new Range(OperateIndex, Temp3, 1));
                                    OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[Former].position, Temp3, TempMaxValue2));
                                    OperateList.Add(new Operate(OperateIndex, LatterData.position, middleValueRight2, TempMinValue));


                                    // The cut runs on the right edge from the last entry toward
                                    // the previous one, at LatterData's y. Example: last entry at
                                    // r 8, u 0 and previous at r 6, u 4, with level 2, give r = 8
                                    // + (-2) * 0.5 = 7.
                                    Vector3 tempVector = new Vector3(0, 0, 0);
                                    tempVector.x = LocationOfAxis;
                                    tempVector.y = LatterData.yValue;
                                    tempVector.z = OperateMiddle[OperateMiddle.Count - 1].rValue + ((OperateMiddle[OperateMiddle.Count - 2].rValue - OperateMiddle[OperateMiddle.Count - 1].rValue) * ((LatterData.yValue - OperateMiddle[OperateMiddle.Count - 1].uValue) / (OperateMiddle[OperateMiddle.Count - 2].uValue - OperateMiddle[OperateMiddle.Count - 1].uValue)));

                                    OperateList.Add(new Operate(OperateIndex, tempVector, tempVector.z, tempVector.y));
                                    OperateList.Add(new Operate(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].position, OperateMiddle[OperateMiddle.Count - 1].rValue, OperateMiddle[OperateMiddle.Count - 1].uValue));
                                    RangeList.Add(new Range(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].rValue, 2));

                                    // With four entries, [2] and the right cut point join the left
                                    // cut point and [1] already written, giving the quad left cut,
                                    // [1], [2], right cut. [3] itself stays in the right half and
                                    // is not drawn.
                                    if (OperateMiddle.Count == 4)
                                    {
                                        newVertices.Add(OperateMiddle[2].position);
                                        newNormals.Add(ContourNormal);
                                        newUV.Add(new Vector2((OperateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                                        newVertices.Add(tempVector);
                                        newNormals.Add(ContourNormal);
                                        newUV.Add(new Vector2((tempVector.z - BorderRightMin) / (BorderRightMax - BorderRightMin), (tempVector.y - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                                        TargetTriangles2.Add(newVertices.Count - 4);
                                        TargetTriangles2.Add(newVertices.Count - 3);
                                        TargetTriangles2.Add(newVertices.Count - 2);

                                        TargetTriangles2.Add(newVertices.Count - 1);
                                        TargetTriangles2.Add(newVertices.Count - 4);
                                        TargetTriangles2.Add(newVertices.Count - 2);

                                    }
                                    else
                                    {
                                        // With three entries, the left cut, [1] and the right cut
                                        // form one triangle. [2], the old last entry, stays in the
                                        // right half.
                                        newVertices.Add(tempVector);
                                        newNormals.Add(ContourNormal);
                                        newUV.Add(new Vector2((tempVector.z - BorderRightMin) / (BorderRightMax - BorderRightMin), (tempVector.y - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                                        TargetTriangles2.Add(newVertices.Count - 3);
                                        TargetTriangles2.Add(newVertices.Count - 2);
                                        TargetTriangles2.Add(newVertices.Count - 1);

                                    }
                                }
                                else if (OrientationFlag == 2)
                                {
                                    // Orientation 2 version of the right cut, on y =
                                    // LocationOfAxis with the interpolated value in x.
                                    RangeList.Add(new Range(OperateIndex, Temp3, 1));
                                    OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[Former].position, Temp3, TempMaxValue2));
                                    OperateList.Add(new Operate(OperateIndex, LatterData.position, middleValueRight2, TempMinValue));


                                    Vector3 tempVector = new Vector3(0, 0, 0);
                                    tempVector.y = LocationOfAxis;
                                    tempVector.z = LatterData.zValue;
                                    tempVector.x = OperateMiddle[OperateMiddle.Count - 1].rValue + ((OperateMiddle[OperateMiddle.Count - 2].rValue - OperateMiddle[OperateMiddle.Count - 1].rValue) * ((LatterData.zValue - OperateMiddle[OperateMiddle.Count - 1].uValue) / (OperateMiddle[OperateMiddle.Count - 2].uValue - OperateMiddle[OperateMiddle.Count - 1].uValue)));

                                    OperateList.Add(new Operate(OperateIndex, tempVector, tempVector.x, tempVector.z));
                                    OperateList.Add(new Operate(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].position, OperateMiddle[OperateMiddle.Count - 1].rValue, OperateMiddle[OperateMiddle.Count - 1].uValue));
                                    RangeList.Add(new Range(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].rValue, 2));

                                    if (OperateMiddle.Count == 4)
                                    {
                                        newVertices.Add(OperateMiddle[2].position);
                                        newNormals.Add(ContourNormal);
                                        newUV.Add(new Vector2((OperateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                                        newVertices.Add(tempVector);
                                        newNormals.Add(ContourNormal);
                                        newUV.Add(new Vector2((tempVector.x - BorderRightMin) / (BorderRightMax - BorderRightMin), (tempVector.z - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                                        TargetTriangles2.Add(newVertices.Count - 4);
                                        TargetTriangles2.Add(newVertices.Count - 3);
                                        TargetTriangles2.Add(newVertices.Count - 2);

                                        TargetTriangles2.Add(newVertices.Count - 1);
                                        TargetTriangles2.Add(newVertices.Count - 4);
                                        TargetTriangles2.Add(newVertices.Count - 2);

                                    }
                                    else
                                    {
                                        newVertices.Add(tempVector);
                                        newNormals.Add(ContourNormal);
                                        newUV.Add(new Vector2((tempVector.x - BorderRightMin) / (BorderRightMax - BorderRightMin), (tempVector.z - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                                        TargetTriangles2.Add(newVertices.Count - 3);
                                        TargetTriangles2.Add(newVertices.Count - 2);
                                        TargetTriangles2.Add(newVertices.Count - 1);

                                    }
                                }
                                else
                                {
                                    // Right cut for the remaining orientations, on z =
                                    // LocationOfAxis with the interpolated value in y.
                                    RangeList.Add(new Range(OperateIndex, Temp3, 1));
                                    OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[Former].position, Temp3, TempMaxValue2));
                                    OperateList.Add(new Operate(OperateIndex, LatterData.position, middleValueRight2, TempMinValue));


                                    Vector3 tempVector = new Vector3(0, 0, 0);
                                    tempVector.z = LocationOfAxis;
                                    tempVector.x = LatterData.xValue;
                                    tempVector.y = OperateMiddle[OperateMiddle.Count - 1].rValue + ((OperateMiddle[OperateMiddle.Count - 2].rValue - OperateMiddle[OperateMiddle.Count - 1].rValue) * ((LatterData.xValue - OperateMiddle[OperateMiddle.Count - 1].uValue) / (OperateMiddle[OperateMiddle.Count - 2].uValue - OperateMiddle[OperateMiddle.Count - 1].uValue)));

                                    OperateList.Add(new Operate(OperateIndex, tempVector, tempVector.y, tempVector.x));
                                    OperateList.Add(new Operate(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].position, OperateMiddle[OperateMiddle.Count - 1].rValue, OperateMiddle[OperateMiddle.Count - 1].uValue));
                                    RangeList.Add(new Range(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].rValue, 2));

                                    if (OperateMiddle.Count == 4)
                                    {
                                        newVertices.Add(OperateMiddle[2].position);
                                        newNormals.Add(ContourNormal);
                                        newUV.Add(new Vector2((OperateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                                        newVertices.Add(tempVector);
                                        newNormals.Add(ContourNormal);
                                        newUV.Add(new Vector2((tempVector.y - BorderRightMin) / (BorderRightMax - BorderRightMin), (tempVector.x - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                                        TargetTriangles2.Add(newVertices.Count - 4);
                                        TargetTriangles2.Add(newVertices.Count - 3);
                                        TargetTriangles2.Add(newVertices.Count - 2);

                                        TargetTriangles2.Add(newVertices.Count - 1);
                                        TargetTriangles2.Add(newVertices.Count - 4);
                                        TargetTriangles2.Add(newVertices.Count - 2);

                                    }
                                    else
                                    {
                                        newVertices.Add(tempVector);
                                        newNormals.Add(ContourNormal);
                                        newUV.Add(new Vector2((tempVector.y - BorderRightMin) / (BorderRightMax - BorderRightMin), (tempVector.x - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                                        TargetTriangles2.Add(newVertices.Count - 3);
                                        TargetTriangles2.Add(newVertices.Count - 2);
                                        TargetTriangles2.Add(newVertices.Count - 1);

                                    }
                                }



                                // Both halves now hold what they need, so the old span's Operate
                                // and Range entries are dropped by its index.
                                for (int Index2 = 0; Index2 < OperateMiddle.Count; Index2++)
                                    OperateList.Remove(OperateMiddle[Index2]);


                                List<Range> TempList = new List<Range>();
                                TempList = (from c in RangeList where c.index == TempRange.index select c).ToList();

                                for (int Index2 = 0; Index2 < TempList.Count; Index2++)
                                    RangeList.Remove(TempList[Index2]);
                            }
                        }
                    }
                }

            }
            else
            {

                OperateMiddle = new List<Operate>();

                // The first neighbour is below the level and the second is at or above it. The
                // span is found by an exact float match of LatterData's r, so that r must equal a
                // stored bound exactly.
                Range TempRange = RangeList.First(c => c.rValue == middleValueRight2);
                OperateMiddle = (from c in OperateList where c.index == TempRange.index select c).ToList();


                // One fresh index serves the single span this block builds.
                OperateIndex++;//上移一行操作行命令
                if (PointFlag)
                {

                    // With PointFlag set, the span ending on LatterData continues from the first
                    // neighbour and FormerData. If its last entry lies exactly on the level, the
                    // old span is drawn whole and the new span heads for the outline point after
                    // that entry.
                    if (TempMinValue == OperateMiddle[OperateMiddle.Count - 1].uValue)
                    {
                        ContourData IndexContourTemp = MiddleSectioningValue.First(c => c.position == OperateMiddle[OperateMiddle.Count - 1].position);


                        List<ContourData> Temp = new List<ContourData>();//新建临时位置链表
                        // Same loop lookup as before: entries sharing in_outFlag, with the next
                        // index wrapping from the loop's last to its first.
                        Temp = (from c in MiddleSectioningValue where c.in_outFlag == IndexContourTemp.in_outFlag select c).ToList();
                        if (IndexContourTemp.index == Temp[Temp.Count - 1].index)
                        {
                            tempTurning = Temp[0].index;//下一个点的索引
                        }
                        else
                        {
                            tempTurning = IndexContourTemp.index + 1;//下一个点的索引
                        }




                        // r and u of the next outline point, taken per orientation.
                        float nextR = 0;
                        float nextU = 0;
                        if (OrientationFlag == 1)
                        {
                            nextR = MiddleSectioningValue[tempTurning].zValue;
                            nextU = MiddleSectioningValue[tempTurning].yValue;
                        }
                        else if (OrientationFlag == 2)
                        {
                            nextR = MiddleSectioningValue[tempTurning].xValue;
                            nextU = MiddleSectioningValue[tempTurning].zValue;
                        }
                        else
                        {
                            nextR = MiddleSectioningValue[tempTurning].yValue;
                            nextU = MiddleSectioningValue[tempTurning].xValue;
                        }


                        // When the next point is strictly below, the bounds are the first
                        // neighbour's r and the next point's r. The entries are first neighbour,
                        // FormerData, old last entry, next point.
                        if (TempMinValue > nextU)//表示下一个点是外点
                        {
                            RangeList.Add(new Range(OperateIndex, TempMinValue_2, 1));
                            OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[Former].position, TempMinValue_2, TempMaxValue));
                            OperateList.Add(new Operate(OperateIndex, FormerData.position, middleValueRight1, TempMinValue));
                            OperateList.Add(new Operate(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].position, OperateMiddle[OperateMiddle.Count - 1].rValue, OperateMiddle[OperateMiddle.Count - 1].uValue));
                            OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[tempTurning].position, nextR, nextU));
                            RangeList.Add(new Range(OperateIndex, nextR, 2));

                            // Four entries are drawn whole with no cut point: [0], [1], [2], [3]
                            // as triangles (n-4, n-3, n-2) and (n-1, n-4, n-2), split along
                            // [0]-[2].
                            if (OperateMiddle.Count == 4)//∩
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
                                // Three entries make the single triangle [0], [1], [2].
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


                            // Marks the contour point at the drawn span's last entry as used, as
                            // the other next-point-below paths do.
                            ContourData TempContourData = SectioningValue.First(c => c.position == OperateMiddle[OperateMiddle.Count - 1].position);
                            SectioningValue[SectioningValue.IndexOf(TempContourData)].isUsedFlag = true;



                            for (int Index = 0; Index < OperateMiddle.Count; Index++)
                                OperateList.Remove(OperateMiddle[Index]);


                            List<Range> TempList = new List<Range>();
                            TempList = (from c in RangeList where c.index == TempRange.index select c).ToList();

                            for (int Index = 0; Index < TempList.Count; Index++)
                                RangeList.Remove(TempList[Index]);
                        }
                        else//表示下一个点是内点
                        {
                            // When the next point is at or above, both bounds carry tFlag true and
                            // the tag-2 bound is the old last entry's r. No point is marked used.
                            RangeList.Add(new Range(OperateIndex, TempMinValue_2, 1, true));
                            OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[Former].position, TempMinValue_2, TempMaxValue));
                            OperateList.Add(new Operate(OperateIndex, FormerData.position, middleValueRight1, TempMinValue));
                            OperateList.Add(new Operate(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].position, OperateMiddle[OperateMiddle.Count - 1].rValue, OperateMiddle[OperateMiddle.Count - 1].uValue));
                            OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[tempTurning].position, nextR, nextU));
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




                            for (int Index = 0; Index < OperateMiddle.Count; Index++)
                                OperateList.Remove(OperateMiddle[Index]);

                            List<Range> TempList = new List<Range>();
                            TempList = (from c in RangeList where c.index == TempRange.index select c).ToList();

                            for (int Index = 0; Index < TempList.Count; Index++)
                                RangeList.Remove(TempList[Index]);
                        }
                    }
                    else
                    {

                        // When the last entry is off the level, the span is bounded by the first
                        // neighbour's r and the old last entry's r, with tFlag false. [0] and [1]
                        // are drawn as they are, and the edge ending at the last entry is cut at
                        // LatterData's u.
                        RangeList.Add(new Range(OperateIndex, TempMinValue_2, 1, false));
                        RangeList.Add(new Range(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].rValue, 2, false));

                        OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[Former].position, TempMinValue_2, TempMaxValue));
                        OperateList.Add(new Operate(OperateIndex, FormerData.position, middleValueRight1, TempMinValue));

                        if (OrientationFlag == 1)
                        {
                            newVertices.Add(OperateMiddle[0].position);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((OperateMiddle[0].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[0].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                            newVertices.Add(OperateMiddle[1].position);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((OperateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                            // Four entries are cut along [3]-[2], three along [2]-[1]. Either way,
                            // the cut lies on the edge ending at the old last entry.
                            if (OperateMiddle.Count == 4)
                            {
                                newVertices.Add(OperateMiddle[2].position);
                                newNormals.Add(ContourNormal);
                                newUV.Add(new Vector2((OperateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));

                                Vector3 tempVector = new Vector3(0, 0, 0);
                                tempVector.x = LocationOfAxis;
                                tempVector.y = LatterData.yValue;
                                // Example: [3] at r 9, u 1 and [2] at r 5, u 5, with level 3, give
                                // r = 9 + (-4) * 0.5 = 7.
                                tempVector.z = OperateMiddle[3].rValue + ((OperateMiddle[2].rValue - OperateMiddle[3].rValue) * ((LatterData.yValue - OperateMiddle[3].uValue) / (OperateMiddle[2].uValue - OperateMiddle[3].uValue)));

                                OperateList.Add(new Operate(OperateIndex, tempVector, tempVector.z, tempVector.y));

                                newVertices.Add(tempVector);
                                newNormals.Add(ContourNormal);
                                newUV.Add(new Vector2((tempVector.z - BorderRightMin) / (BorderRightMax - BorderRightMin), (tempVector.y - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                                // The old last entry follows the cut point, so the new span reads
                                // first neighbour, FormerData, cut point, last entry. This keeps
                                // [3]-[2] as its right side edge for the next cut.
                                OperateList.Add(new Operate(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].position, OperateMiddle[OperateMiddle.Count - 1].rValue, OperateMiddle[OperateMiddle.Count - 1].uValue));

                                // Quad [0], [1], [2], cut, drawn as triangles (n-4, n-3, n-2) and
                                // (n-1, n-4, n-2).
                                TargetTriangles2.Add(newVertices.Count - 4);
                                TargetTriangles2.Add(newVertices.Count - 3);
                                TargetTriangles2.Add(newVertices.Count - 2);

                                TargetTriangles2.Add(newVertices.Count - 1);
                                TargetTriangles2.Add(newVertices.Count - 4);
                                TargetTriangles2.Add(newVertices.Count - 2);

                            }
                            else
                            {
                                Vector3 tempVector = new Vector3(0, 0, 0);
                                tempVector.x = LocationOfAxis;
                                tempVector.y = LatterData.yValue;
                                // Three-entry variant: the cut runs along [2]-[1] at LatterData's
                                // y, from the last entry [2] toward [1].
                                tempVector.z = OperateMiddle[2].rValue + ((OperateMiddle[1].rValue - OperateMiddle[2].rValue) * ((LatterData.yValue - OperateMiddle[2].uValue) / (OperateMiddle[1].uValue - OperateMiddle[2].uValue)));


                                OperateList.Add(new Operate(OperateIndex, tempVector, tempVector.z, tempVector.y));

                                newVertices.Add(tempVector);
                                newNormals.Add(ContourNormal);
                                newUV.Add(new Vector2((tempVector.z - BorderRightMin) / (BorderRightMax - BorderRightMin), (tempVector.y - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                                OperateList.Add(new Operate(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].position, OperateMiddle[OperateMiddle.Count - 1].rValue, OperateMiddle[OperateMiddle.Count - 1].uValue));

                                // Single triangle [0], [1], cut.
                                TargetTriangles2.Add(newVertices.Count - 3);
                                TargetTriangles2.Add(newVertices.Count - 2);
                                TargetTriangles2.Add(newVertices.Count - 1);
                            }
                        }
                        else if (OrientationFlag == 2)
                        {
                            // Orientation 2 version: [0] and [1] are drawn, then the cut is made
                            // on y = LocationOfAxis with the value in x.
                            newVertices.Add(OperateMiddle[0].position);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((OperateMiddle[0].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[0].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                            newVertices.Add(OperateMiddle[1].position);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((OperateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                            if (OperateMiddle.Count == 4)
                            {
                                newVertices.Add(OperateMiddle[2].position);
                                newNormals.Add(ContourNormal);
                                newUV.Add(new Vector2((OperateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));

                                Vector3 tempVector = new Vector3(0, 0, 0);
                                tempVector.y = LocationOfAxis;
                                tempVector.z = LatterData.zValue;
                                tempVector.x = OperateMiddle[3].rValue + ((OperateMiddle[2].rValue - OperateMiddle[3].rValue) * ((LatterData.zValue - OperateMiddle[3].uValue) / (OperateMiddle[2].uValue - OperateMiddle[3].uValue)));

                                OperateList.Add(new Operate(OperateIndex, tempVector, tempVector.x, tempVector.z));


                                newVertices.Add(tempVector);
                                newNormals.Add(ContourNormal);
                                newUV.Add(new Vector2((tempVector.x - BorderRightMin) / (BorderRightMax - BorderRightMin), (tempVector.z - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                                OperateList.Add(new Operate(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].position, OperateMiddle[OperateMiddle.Count - 1].rValue, OperateMiddle[OperateMiddle.Count - 1].uValue));

                                TargetTriangles2.Add(newVertices.Count - 4);
                                TargetTriangles2.Add(newVertices.Count - 3);
                                TargetTriangles2.Add(newVertices.Count - 2);

                                TargetTriangles2.Add(newVertices.Count - 1);
                                TargetTriangles2.Add(newVertices.Count - 4);
                                TargetTriangles2.Add(newVertices.Count - 2);

                            }
                            else
                            {
                                Vector3 tempVector = new Vector3(0, 0, 0);
                                tempVector.y = LocationOfAxis;
                                tempVector.z = LatterData.zValue;
                                tempVector.x = OperateMiddle[2].rValue + ((OperateMiddle[1].rValue - OperateMiddle[2].rValue) * ((LatterData.zValue - OperateMiddle[2].uValue) / (OperateMiddle[1].uValue - OperateMiddle[2].uValue)));


                                OperateList.Add(new Operate(OperateIndex, tempVector, tempVector.x, tempVector.z));

                                newVertices.Add(tempVector);
                                newNormals.Add(ContourNormal);
                                newUV.Add(new Vector2((tempVector.x - BorderRightMin) / (BorderRightMax - BorderRightMin), (tempVector.z - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                                OperateList.Add(new Operate(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].position, OperateMiddle[OperateMiddle.Count - 1].rValue, OperateMiddle[OperateMiddle.Count - 1].uValue));

                                TargetTriangles2.Add(newVertices.Count - 3);
                                TargetTriangles2.Add(newVertices.Count - 2);
                                TargetTriangles2.Add(newVertices.Count - 1);
                            }
                        }
                        else
                        {
                            // Same for the remaining orientations, on z = LocationOfAxis with the
                            // value in y.
                            newVertices.Add(OperateMiddle[0].position);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((OperateMiddle[0].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[0].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                            newVertices.Add(OperateMiddle[1].position);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((OperateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                            if (OperateMiddle.Count == 4)
                            {
                                newVertices.Add(OperateMiddle[2].position);
                                newNormals.Add(ContourNormal);
                                newUV.Add(new Vector2((OperateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));

                                Vector3 tempVector = new Vector3(0, 0, 0);
                                tempVector.z = LocationOfAxis;
                                tempVector.x = LatterData.xValue;
                                tempVector.y = OperateMiddle[3].rValue + ((OperateMiddle[2].rValue - OperateMiddle[3].rValue) * ((LatterData.xValue - OperateMiddle[3].uValue) / (OperateMiddle[2].uValue - OperateMiddle[3].uValue)));

                                OperateList.Add(new Operate(OperateIndex, tempVector, tempVector.y, tempVector.x));


                                newVertices.Add(tempVector);
                                newNormals.Add(ContourNormal);
                                newUV.Add(new Vector2((tempVector.y - BorderRightMin) / (BorderRightMax - BorderRightMin), (tempVector.x - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                                OperateList.Add(new Operate(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].position, OperateMiddle[OperateMiddle.Count - 1].rValue, OperateMiddle[OperateMiddle.Count - 1].uValue));

                                TargetTriangles2.Add(newVertices.Count - 4);
                                TargetTriangles2.Add(newVertices.Count - 3);
                                TargetTriangles2.Add(newVertices.Count - 2);

                                TargetTriangles2.Add(newVertices.Count - 1);
                                TargetTriangles2.Add(newVertices.Count - 4);
                                TargetTriangles2.Add(newVertices.Count - 2);

                            }
                            else
                            {
                                Vector3 tempVector = new Vector3(0, 0, 0);
                                tempVector.z = LocationOfAxis;
                                tempVector.x = LatterData.xValue;
                                tempVector.y = OperateMiddle[2].rValue + ((OperateMiddle[1].rValue - OperateMiddle[2].rValue) * ((LatterData.xValue - OperateMiddle[2].uValue) / (OperateMiddle[1].uValue - OperateMiddle[2].uValue)));


                                OperateList.Add(new Operate(OperateIndex, tempVector, tempVector.y, tempVector.x));


                                newVertices.Add(tempVector);
                                newNormals.Add(ContourNormal);
                                newUV.Add(new Vector2((tempVector.y - BorderRightMin) / (BorderRightMax - BorderRightMin), (tempVector.x - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                                OperateList.Add(new Operate(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].position, OperateMiddle[OperateMiddle.Count - 1].rValue, OperateMiddle[OperateMiddle.Count - 1].uValue));

                                TargetTriangles2.Add(newVertices.Count - 3);
                                TargetTriangles2.Add(newVertices.Count - 2);
                                TargetTriangles2.Add(newVertices.Count - 1);
                            }
                        }


                        // Retires the old span after its entries have been copied into the new
                        // span and drawn.
                        for (int Index = 0; Index < OperateMiddle.Count; Index++)
                            OperateList.Remove(OperateMiddle[Index]);

                        List<Range> TempList = new List<Range>();
                        TempList = (from c in RangeList where c.index == TempRange.index select c).ToList();

                        for (int Index = 0; Index < TempList.Count; Index++)
                            RangeList.Remove(TempList[Index]);
                    }


                }
                else if (TempRange.tFlag == true)
                {


                    // With PointFlag clear and the span flagged tFlag, nothing is drawn. The span
                    // is re-indexed, keeping [0], [1] and its last entry and closing on
                    // MiddleSectioningValue[Latter], bounded by [0]'s r and TempMinValue_2.
                    RangeList.Add(new Range(OperateIndex, OperateMiddle[0].rValue, 1));
                    RangeList.Add(new Range(OperateIndex, TempMinValue_2, 2));

                    OperateList.Add(new Operate(OperateIndex, OperateMiddle[0].position, OperateMiddle[0].rValue, OperateMiddle[0].uValue));
                    OperateList.Add(new Operate(OperateIndex, OperateMiddle[1].position, OperateMiddle[1].rValue, OperateMiddle[1].uValue));
                    OperateList.Add(new Operate(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].position, OperateMiddle[OperateMiddle.Count - 1].rValue, OperateMiddle[OperateMiddle.Count - 1].uValue));
                    OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[Latter].position, TempMinValue_2, TempMaxValue));


                    // The re-indexed copy is already in place, so the old entries can go.
                    for (int Index = 0; Index < OperateMiddle.Count; Index++)
                        OperateList.Remove(OperateMiddle[Index]);

                    List<Range> TempList = new List<Range>();
                    TempList = (from c in RangeList where c.index == TempRange.index select c).ToList();

                    for (int Index = 0; Index < TempList.Count; Index++)
                        RangeList.Remove(TempList[Index]);


                }
                else
                {

                    // Without tFlag, the left side edge [0]-[1] is cut at LatterData's u. The new
                    // span is [0], cut point, FormerData, MiddleSectioningValue[Latter]. The old
                    // span's piece from the cut point through [1], [2] and, if present, [3] is
                    // drawn.
                    RangeList.Add(new Range(OperateIndex, OperateMiddle[0].rValue, 1));
                    RangeList.Add(new Range(OperateIndex, TempMinValue_2, 2));

                    OperateList.Add(new Operate(OperateIndex, OperateMiddle[0].position, OperateMiddle[0].rValue, OperateMiddle[0].uValue));
                    if (OrientationFlag == 1)
                    {
                        Vector3 tempVector = new Vector3(0, 0, 0);
                        tempVector.x = LocationOfAxis;
                        tempVector.y = LatterData.yValue;
                        // Example: [0] at r 4, u 10 and [1] at r 8, u 2, with level 6, give r = 4
                        // + 4 * 0.5 = 6.
                        tempVector.z = OperateMiddle[0].rValue + ((OperateMiddle[1].rValue - OperateMiddle[0].rValue) * ((LatterData.yValue - OperateMiddle[0].uValue) / (OperateMiddle[1].uValue - OperateMiddle[0].uValue)));
                        OperateList.Add(new Operate(OperateIndex, tempVector, tempVector.z, tempVector.y));


                        newVertices.Add(tempVector);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((tempVector.z - BorderRightMin) / (BorderRightMax - BorderRightMin), (tempVector.y - BorderUpMin) / (BorderUpMax - BorderUpMin)));

                    }
                    else if (OrientationFlag == 2)
                    {
                        Vector3 tempVector = new Vector3(0, 0, 0);
                        tempVector.y = LocationOfAxis;
                        tempVector.z = LatterData.zValue;
                        tempVector.x = OperateMiddle[0].rValue + ((OperateMiddle[1].rValue - OperateMiddle[0].rValue) * ((LatterData.zValue - OperateMiddle[0].uValue) / (OperateMiddle[1].uValue - OperateMiddle[0].uValue)));
                        OperateList.Add(new Operate(OperateIndex, tempVector, tempVector.x, tempVector.z));



                        newVertices.Add(tempVector);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((tempVector.x - BorderRightMin) / (BorderRightMax - BorderRightMin), (tempVector.z - BorderUpMin) / (BorderUpMax - BorderUpMin)));

                    }
                    else
                    {
                        Vector3 tempVector = new Vector3(0, 0, 0);
                        tempVector.z = LocationOfAxis;
                        tempVector.x = LatterData.xValue;
                        tempVector.y = OperateMiddle[0].rValue + ((OperateMiddle[1].rValue - OperateMiddle[0].rValue) * ((LatterData.xValue - OperateMiddle[0].uValue) / (OperateMiddle[1].uValue - OperateMiddle[0].uValue)));
                        OperateList.Add(new Operate(OperateIndex, tempVector, tempVector.y, tempVector.x));


                        newVertices.Add(tempVector);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((tempVector.y - BorderRightMin) / (BorderRightMax - BorderRightMin), (tempVector.x - BorderUpMin) / (BorderUpMax - BorderUpMin)));

                    }



                    // FormerData and the neighbour come after the cut point so the new span keeps
                    // outline order, leaving [0]-[1] as its left side edge.
                    OperateList.Add(new Operate(OperateIndex, FormerData.position, middleValueRight1, TempMinValue));
                    OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[Latter].position, TempMinValue_2, TempMaxValue));


                    // Quad cut, [1], [2], [3]. The cut vertex added above must stay exactly four
                    // places from the end.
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
                        // Single triangle cut, [1], [2].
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




                    // Retires the old span now that its replacement holds the needed entries.
                    for (int Index = 0; Index < OperateMiddle.Count; Index++)
                        OperateList.Remove(OperateMiddle[Index]);

                    List<Range> TempList = new List<Range>();
                    TempList = (from c in RangeList where c.index == TempRange.index select c).ToList();

                    for (int Index = 0; Index < TempList.Count; Index++)
                        RangeList.Remove(TempList[Index]);
                }


            }

        }
        else if (TempMaxValue2 > TempMinValue)
        {


            // Here the first neighbour is not below the level and the second is strictly above it.
            // The index is advanced for the span built on the merge path.
            OperateIndex++;//上移一行操作行命令
            if (PointFlag)//∩
            {
                // With PointFlag set, the span with a bound at FormerData's r and the span with a
                // bound at LatterData's r meet here and are merged. The merged span starts with
                // the first span's [0] and ends with the second span's tail, and the inner pieces
                // of both are drawn.
                List<Operate> OperateMiddle1 = new List<Operate>();
                List<Operate> OperateMiddle2 = new List<Operate>();
                Range TempRange1 = RangeList.First(c => c.rValue == middleValueRight1);
                Range TempRange2 = RangeList.First(c => c.rValue == middleValueRight2);
                OperateMiddle1 = (from c in OperateList where c.index == TempRange1.index select c).ToList();

                OperateMiddle2 = (from c in OperateList where c.index == TempRange2.index select c).ToList();
                // The merged span's left side comes from the first span: its [0] first, then
                // either its [1] as is or a cut point on [0]-[1].
                OperateList.Add(new Operate(OperateIndex, OperateMiddle1[0].position, OperateMiddle1[0].rValue, OperateMiddle1[0].uValue));


                // A first span flagged tFlag keeps [1] unchanged and draws nothing.
                if (TempRange1.tFlag == true)
                {
                    OperateList.Add(new Operate(OperateIndex, OperateMiddle1[1].position, OperateMiddle1[1].rValue, OperateMiddle1[1].uValue));
                }
                else
                {

                    // Otherwise [0]-[1] is cut at LatterData's u, and the first span's piece from
                    // the cut through [1], [2] and optionally [3] is drawn.
                    if (OrientationFlag == 1)
                    {

                        Vector3 tempVector = new Vector3(0, 0, 0);
                        tempVector.x = LocationOfAxis;
                        tempVector.y = LatterData.yValue;
                        // The cut point serves both as the merged span's second entry and as a new
                        // vertex.
                        tempVector.z = OperateMiddle1[0].rValue + ((OperateMiddle1[1].rValue - OperateMiddle1[0].rValue) * ((LatterData.yValue - OperateMiddle1[0].uValue) / (OperateMiddle1[1].uValue - OperateMiddle1[0].uValue)));
                        OperateList.Add(new Operate(OperateIndex, tempVector, tempVector.z, tempVector.y));


                        newVertices.Add(tempVector);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((tempVector.z - BorderRightMin) / (BorderRightMax - BorderRightMin), (tempVector.y - BorderUpMin) / (BorderUpMax - BorderUpMin)));


                    }
                    else if (OrientationFlag == 2)
                    {
                        Vector3 tempVector = new Vector3(0, 0, 0);
                        tempVector.y = LocationOfAxis;
                        tempVector.z = LatterData.zValue;
                        tempVector.x = OperateMiddle1[0].rValue + ((OperateMiddle1[1].rValue - OperateMiddle1[0].rValue) * ((LatterData.zValue - OperateMiddle1[0].uValue) / (OperateMiddle1[1].uValue - OperateMiddle1[0].uValue)));
                        OperateList.Add(new Operate(OperateIndex, tempVector, tempVector.x, tempVector.z));


                        newVertices.Add(tempVector);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((tempVector.x - BorderRightMin) / (BorderRightMax - BorderRightMin), (tempVector.z - BorderUpMin) / (BorderUpMax - BorderUpMin)));



                    }
                    else
                    {
                        Vector3 tempVector = new Vector3(0, 0, 0);
                        tempVector.z = LocationOfAxis;
                        tempVector.x = LatterData.xValue;
                        tempVector.y = OperateMiddle1[0].rValue + ((OperateMiddle1[1].rValue - OperateMiddle1[0].rValue) * ((LatterData.xValue - OperateMiddle1[0].uValue) / (OperateMiddle1[1].uValue - OperateMiddle1[0].uValue)));
                        OperateList.Add(new Operate(OperateIndex, tempVector, tempVector.y, tempVector.x));


                        newVertices.Add(tempVector);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((tempVector.y - BorderRightMin) / (BorderRightMax - BorderRightMin), (tempVector.x - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                    }



                    // The first span's closing piece: cut, [1], [2] and, with four entries, [3].
                    newVertices.Add(OperateMiddle1[1].position);
                    newNormals.Add(ContourNormal);
                    newUV.Add(new Vector2((OperateMiddle1[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle1[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                    newVertices.Add(OperateMiddle1[2].position);
                    newNormals.Add(ContourNormal);
                    newUV.Add(new Vector2((OperateMiddle1[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle1[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                    // Four entries give the quad (n-4, n-3, n-2) plus (n-1, n-4, n-2); otherwise
                    // one triangle.
                    if (OperateMiddle1.Count == 4)
                    {
                        newVertices.Add(OperateMiddle1[3].position);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((OperateMiddle1[3].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle1[3].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));

                        TargetTriangles2.Add(newVertices.Count - 4);
                        TargetTriangles2.Add(newVertices.Count - 3);
                        TargetTriangles2.Add(newVertices.Count - 2);

                        TargetTriangles2.Add(newVertices.Count - 1);
                        TargetTriangles2.Add(newVertices.Count - 4);
                        TargetTriangles2.Add(newVertices.Count - 2);
                    }
                    else
                    {
                        TargetTriangles2.Add(newVertices.Count - 3);
                        TargetTriangles2.Add(newVertices.Count - 2);
                        TargetTriangles2.Add(newVertices.Count - 1);
                    }

                }

                // The first span is retired now; the second span is handled next.
                for (int Index = 0; Index < OperateMiddle1.Count; Index++)
                    OperateList.Remove(OperateMiddle1[Index]);


                List<Range> TempList = new List<Range>();
                TempList = (from c in RangeList where c.index == TempRange1.index select c).ToList();

                for (int Index = 0; Index < TempList.Count; Index++)
                    RangeList.Remove(TempList[Index]);


                // For the second span's tail: if its last entry lies on the level, the second span
                // is drawn whole and the merged span continues to the outline point after that
                // entry. Otherwise the edge into the last entry is cut.
                if (TempMinValue == OperateMiddle2[OperateMiddle2.Count - 1].uValue)
                {

                    ContourData IndexContourTemp = MiddleSectioningValue.First(c => c.position == OperateMiddle2[OperateMiddle2.Count - 1].position);


                    List<ContourData> Temp = new List<ContourData>();//新建临时位置链表
                    // Loop lookup with wrap-around, as in the other blocks.
                    Temp = (from c in MiddleSectioningValue where c.in_outFlag == IndexContourTemp.in_outFlag select c).ToList();
                    if (IndexContourTemp.index == Temp[Temp.Count - 1].index)
                    {
                        tempTurning = Temp[0].index;//下一个点的索引
                    }
                    else
                    {
                        tempTurning = IndexContourTemp.index + 1;//下一个点的索引
                    }





                    float nextR = 0;
                    float nextU = 0;
                    if (OrientationFlag == 1)
                    {
                        nextR = MiddleSectioningValue[tempTurning].zValue;
                        nextU = MiddleSectioningValue[tempTurning].yValue;
                    }
                    else if (OrientationFlag == 2)
                    {
                        nextR = MiddleSectioningValue[tempTurning].xValue;
                        nextU = MiddleSectioningValue[tempTurning].zValue;
                    }
                    else
                    {
                        nextR = MiddleSectioningValue[tempTurning].yValue;
                        nextU = MiddleSectioningValue[tempTurning].xValue;
                    }




                    // When the next point is strictly below, the merged span is bounded by the
                    // first span's [0] r and the next point's r. Its last two entries are the
                    // second span's last entry and the next point.
                    if (TempMinValue > nextU)
                    {
                        RangeList.Add(new Range(OperateIndex, OperateMiddle1[0].rValue, 1));
                        RangeList.Add(new Range(OperateIndex, nextR, 2));


                        OperateList.Add(new Operate(OperateIndex, OperateMiddle2[OperateMiddle2.Count - 1].position, OperateMiddle2[OperateMiddle2.Count - 1].rValue, OperateMiddle2[OperateMiddle2.Count - 1].uValue));
                        OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[tempTurning].position, nextR, nextU));

                        // The second span is drawn whole: a quad for four entries, a triangle for
                        // three.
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
                        }


                        // The contour point at the second span's last entry is marked used.
                        ContourData TempContourData = SectioningValue.First(c => c.position == OperateMiddle2[OperateMiddle2.Count - 1].position);
                        SectioningValue[SectioningValue.IndexOf(TempContourData)].isUsedFlag = true;

                        for (int Index = 0; Index < OperateMiddle2.Count; Index++)
                            OperateList.Remove(OperateMiddle2[Index]);


                        List<Range> TempList2 = new List<Range>();
                        TempList2 = (from c in RangeList where c.index == TempRange2.index select c).ToList();

                        for (int Index = 0; Index < TempList2.Count; Index++)
                            RangeList.Remove(TempList2[Index]);







                    }
                    else
                    {

                        // When the next point is at or above, both bounds get tFlag true, and the
                        // tag-2 bound is the second span's last r.
                        RangeList.Add(new Range(OperateIndex, OperateMiddle1[0].rValue, 1, true));
                        RangeList.Add(new Range(OperateIndex, OperateMiddle2[OperateMiddle2.Count - 1].rValue, 2, true));


                        OperateList.Add(new Operate(OperateIndex, OperateMiddle2[OperateMiddle2.Count - 1].position, OperateMiddle2[OperateMiddle2.Count - 1].rValue, OperateMiddle2[OperateMiddle2.Count - 1].uValue));
                        OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[tempTurning].position, nextR, nextU));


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
                        }



                        for (int Index = 0; Index < OperateMiddle2.Count; Index++)
                            OperateList.Remove(OperateMiddle2[Index]);

                        List<Range> TempList2 = new List<Range>();
                        TempList2 = (from c in RangeList where c.index == TempRange2.index select c).ToList();

                        for (int Index = 0; Index < TempList2.Count; Index++)
                            RangeList.Remove(TempList2[Index]);

                    }

                }
                else
                {
                    // When the second span's last entry is off the level, [0] and [1] are drawn
                    // and the edge into the last entry is cut at LatterData's u. The merged span
                    // then ends with the cut point and the last entry.
                    newVertices.Add(OperateMiddle2[0].position);
                    newNormals.Add(ContourNormal);
                    newUV.Add(new Vector2((OperateMiddle2[0].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle2[0].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                    newVertices.Add(OperateMiddle2[1].position);
                    newNormals.Add(ContourNormal);
                    newUV.Add(new Vector2((OperateMiddle2[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle2[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));

                    if (OperateMiddle2.Count == 4)
                    {
                        newVertices.Add(OperateMiddle2[2].position);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((OperateMiddle2[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle2[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                        if (OrientationFlag == 1)
                        {
                            Vector3 tempVector = new Vector3(0, 0, 0);
                            tempVector.x = LocationOfAxis;
                            tempVector.y = LatterData.yValue;
                            // Four entries are cut along [3]-[2]. Example: [3] at r 3, u 0 and [2]
                            // at r 7, u 8, with level 4, give r = 3 + 4 * 0.5 = 5.
                            tempVector.z = OperateMiddle2[3].rValue + ((OperateMiddle2[2].rValue - OperateMiddle2[3].rValue) * ((LatterData.yValue - OperateMiddle2[3].uValue) / (OperateMiddle2[2].uValue - OperateMiddle2[3].uValue)));

                            OperateList.Add(new Operate(OperateIndex, tempVector, tempVector.z, tempVector.y));

                            newVertices.Add(tempVector);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((tempVector.z - BorderRightMin) / (BorderRightMax - BorderRightMin), (tempVector.y - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                        }
                        else if (OrientationFlag == 2)
                        {
                            Vector3 tempVector = new Vector3(0, 0, 0);
                            tempVector.y = LocationOfAxis;
                            tempVector.z = LatterData.zValue;
                            tempVector.x = OperateMiddle2[3].rValue + ((OperateMiddle2[2].rValue - OperateMiddle2[3].rValue) * ((LatterData.zValue - OperateMiddle2[3].uValue) / (OperateMiddle2[2].uValue - OperateMiddle2[3].uValue)));

                            OperateList.Add(new Operate(OperateIndex, tempVector, tempVector.x, tempVector.z));

                            newVertices.Add(tempVector);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((tempVector.x - BorderRightMin) / (BorderRightMax - BorderRightMin), (tempVector.z - BorderUpMin) / (BorderUpMax - BorderUpMin)));

                        }
                        else
                        {
                            Vector3 tempVector = new Vector3(0, 0, 0);
                            tempVector.z = LocationOfAxis;
                            tempVector.x = LatterData.xValue;
                            tempVector.y = OperateMiddle2[3].rValue + ((OperateMiddle2[2].rValue - OperateMiddle2[3].rValue) * ((LatterData.xValue - OperateMiddle2[3].uValue) / (OperateMiddle2[2].uValue - OperateMiddle2[3].uValue)));
                            OperateList.Add(new Operate(OperateIndex, tempVector, tempVector.y, tempVector.x));


                            newVertices.Add(tempVector);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((tempVector.y - BorderRightMin) / (BorderRightMax - BorderRightMin), (tempVector.x - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                        }
                        // The merged span's bounds are the first span's [0] r tagged 1 and [3]'s r
                        // tagged 2; [3] is appended after the cut point.
                        RangeList.Add(new Range(OperateIndex, OperateMiddle1[0].rValue, 1));
                        OperateList.Add(new Operate(OperateIndex, OperateMiddle2[3].position, OperateMiddle2[3].rValue, OperateMiddle2[3].uValue));
                        RangeList.Add(new Range(OperateIndex, OperateMiddle2[3].rValue, 2));


                        // Quad [0], [1], [2], cut.
                        TargetTriangles2.Add(newVertices.Count - 4);
                        TargetTriangles2.Add(newVertices.Count - 3);
                        TargetTriangles2.Add(newVertices.Count - 2);

                        TargetTriangles2.Add(newVertices.Count - 1);
                        TargetTriangles2.Add(newVertices.Count - 4);
                        TargetTriangles2.Add(newVertices.Count - 2);

                    }
                    else
                    {



                        // With three entries, the cut runs along [2]-[1], the bound is [2]'s r,
                        // and the single triangle is [0], [1], cut.
                        if (OrientationFlag == 1)
                        {

                            Vector3 tempVector = new Vector3(0, 0, 0);
                            tempVector.x = LocationOfAxis;
                            tempVector.y = LatterData.yValue;
                            tempVector.z = OperateMiddle2[2].rValue + ((OperateMiddle2[1].rValue - OperateMiddle2[2].rValue) * ((LatterData.yValue - OperateMiddle2[2].uValue) / (OperateMiddle2[1].uValue - OperateMiddle2[2].uValue)));


                            OperateList.Add(new Operate(OperateIndex, tempVector, tempVector.z, tempVector.y));

                            newVertices.Add(tempVector);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((tempVector.z - BorderRightMin) / (BorderRightMax - BorderRightMin), (tempVector.y - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                        }
                        else if (OrientationFlag == 2)
                        {
                            Vector3 tempVector = new Vector3(0, 0, 0);
                            tempVector.y = LocationOfAxis;
                            tempVector.z = LatterData.zValue;
                            tempVector.x = OperateMiddle2[2].rValue + ((OperateMiddle2[1].rValue - OperateMiddle2[2].rValue) * ((LatterData.zValue - OperateMiddle2[2].uValue) / (OperateMiddle2[1].uValue - OperateMiddle2[2].uValue)));


                            OperateList.Add(new Operate(OperateIndex, tempVector, tempVector.x, tempVector.z));

                            newVertices.Add(tempVector);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((tempVector.x - BorderRightMin) / (BorderRightMax - BorderRightMin), (tempVector.z - BorderUpMin) / (BorderUpMax - BorderUpMin)));

                        }
                        else
                        {
                            Vector3 tempVector = new Vector3(0, 0, 0);
                            tempVector.z = LocationOfAxis;
                            tempVector.x = LatterData.xValue;
                            tempVector.y = OperateMiddle2[2].rValue + ((OperateMiddle2[1].rValue - OperateMiddle2[2].rValue) * ((LatterData.xValue - OperateMiddle2[2].uValue) / (OperateMiddle2[1].uValue - OperateMiddle2[2].uValue)));


                            OperateList.Add(new Operate(OperateIndex, tempVector, tempVector.y, tempVector.x));

                            newVertices.Add(tempVector);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((tempVector.y - BorderRightMin) / (BorderRightMax - BorderRightMin), (tempVector.x - BorderUpMin) / (BorderUpMax - BorderUpMin)));

                        }
                        RangeList.Add(new Range(OperateIndex, OperateMiddle1[0].rValue, 1));
                        OperateList.Add(new Operate(OperateIndex, OperateMiddle2[2].position, OperateMiddle2[2].rValue, OperateMiddle2[2].uValue));
                        RangeList.Add(new Range(OperateIndex, OperateMiddle2[2].rValue, 2));

                        TargetTriangles2.Add(newVertices.Count - 3);
                        TargetTriangles2.Add(newVertices.Count - 2);
                        TargetTriangles2.Add(newVertices.Count - 1);
                    }
                }

                // Retires the second span. The off-level path relies on this step. After the
                // on-level paths, the Range query comes back empty because those Ranges were
                // already removed.
                for (int Index = 0; Index < OperateMiddle2.Count; Index++)
                    OperateList.Remove(OperateMiddle2[Index]);

                List<Range> TempList3 = new List<Range>();
                TempList3 = (from c in RangeList where c.index == TempRange2.index select c).ToList();

                for (int Index = 0; Index < TempList3.Count; Index++)
                    RangeList.Remove(TempList3[Index]);
            }
            else
            {

                // With PointFlag clear, the span with a bound at FormerData's r is drawn whole and
                // dropped with no replacement, so the region it tracked ends at this pair.
                Range TempRange = RangeList.First(c => c.rValue == middleValueRight1);
                OperateMiddle = new List<Operate>();
                OperateMiddle = (from c in OperateList where c.index == TempRange.index select c).ToList();

                // A quad for four entries, split along [0]-[2]; a triangle otherwise.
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

                // Removes the closed span's entries so later lookups cannot match its bounds.
                for (int Index = 0; Index < OperateMiddle.Count; Index++)
                    OperateList.Remove(OperateMiddle[Index]);




                List<Range> TempList = new List<Range>();
                TempList = (from c in RangeList where c.index == TempRange.index select c).ToList();

                for (int Index = 0; Index < TempList.Count; Index++)
                    RangeList.Remove(TempList[Index]);
            }


        }
        else
        {
            // Remaining case: the first neighbour is at or above the level and the second is at or
            // below it. The span is found by an exact match of FormerData's r.
            Range TempRange = RangeList.First(c => c.rValue == middleValueRight1);
            OperateMiddle = new List<Operate>();
            OperateMiddle = (from c in OperateList where c.index == TempRange.index select c).ToList();
            OperateIndex++;//上移一行操作行命令
            if (PointFlag)
            {
                // With PointFlag set and tFlag, nothing is drawn. The span keeps [0] and [1] and
                // now ends with LatterData and the second neighbour, bounded by [0]'s r and Temp3.
                if (TempRange.tFlag == true)
                {
                    RangeList.Add(new Range(OperateIndex, OperateMiddle[0].rValue, 1));
                    RangeList.Add(new Range(OperateIndex, Temp3, 2));

                    OperateList.Add(new Operate(OperateIndex, OperateMiddle[0].position, OperateMiddle[0].rValue, OperateMiddle[0].uValue));
                    OperateList.Add(new Operate(OperateIndex, OperateMiddle[1].position, OperateMiddle[1].rValue, OperateMiddle[1].uValue));
                    OperateList.Add(new Operate(OperateIndex, LatterData.position, middleValueRight2, TempMinValue));
                    OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[Latter].position, Temp3, TempMaxValue2));



                    // The old span is retired after its copy is in place.
                    for (int Index = 0; Index < OperateMiddle.Count; Index++)
                        OperateList.Remove(OperateMiddle[Index]);

                    List<Range> TempList = new List<Range>();
                    TempList = (from c in RangeList where c.index == TempRange.index select c).ToList();

                    for (int Index = 0; Index < TempList.Count; Index++)
                        RangeList.Remove(TempList[Index]);

                }
                else
                {
                    // Without tFlag, [0]-[1] is cut at LatterData's u. The new span is [0], cut,
                    // LatterData, second neighbour, and the old piece from the cut through [1],
                    // [2] and [3] is drawn.
                    RangeList.Add(new Range(OperateIndex, OperateMiddle[0].rValue, 1));
                    RangeList.Add(new Range(OperateIndex, Temp3, 2));

                    OperateList.Add(new Operate(OperateIndex, OperateMiddle[0].position, OperateMiddle[0].rValue, OperateMiddle[0].uValue));

                    if (OrientationFlag == 1)
                    {
                        Vector3 tempVector = new Vector3(0, 0, 0);
                        tempVector.x = LocationOfAxis;
                        tempVector.y = LatterData.yValue;
                        // Example: [0] at r 10, u 8 and [1] at r 4, u 2, with level 6, give r = 10
                        // + (-6) * (1/3) = 8.
                        tempVector.z = OperateMiddle[0].rValue + ((OperateMiddle[1].rValue - OperateMiddle[0].rValue) * ((LatterData.yValue - OperateMiddle[0].uValue) / (OperateMiddle[1].uValue - OperateMiddle[0].uValue)));
                        OperateList.Add(new Operate(OperateIndex, tempVector, tempVector.z, tempVector.y));
                        newVertices.Add(tempVector);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((tempVector.z - BorderRightMin) / (BorderRightMax - BorderRightMin), (tempVector.y - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                    }
                    else if (OrientationFlag == 2)
                    {
                        Vector3 tempVector = new Vector3(0, 0, 0);
                        tempVector.y = LocationOfAxis;
                        tempVector.z = LatterData.zValue;
                        tempVector.x = OperateMiddle[0].rValue + ((OperateMiddle[1].rValue - OperateMiddle[0].rValue) * ((LatterData.zValue - OperateMiddle[0].uValue) / (OperateMiddle[1].uValue - OperateMiddle[0].uValue)));
                        OperateList.Add(new Operate(OperateIndex, tempVector, tempVector.x, tempVector.z));
                        newVertices.Add(tempVector);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((tempVector.x - BorderRightMin) / (BorderRightMax - BorderRightMin), (tempVector.z - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                    }
                    else
                    {
                        Vector3 tempVector = new Vector3(0, 0, 0);
                        tempVector.z = LocationOfAxis;
                        tempVector.x = LatterData.xValue;
                        tempVector.y = OperateMiddle[0].rValue + ((OperateMiddle[1].rValue - OperateMiddle[0].rValue) * ((LatterData.xValue - OperateMiddle[0].uValue) / (OperateMiddle[1].uValue - OperateMiddle[0].uValue)));
                        OperateList.Add(new Operate(OperateIndex, tempVector, tempVector.y, tempVector.x));
                        newVertices.Add(tempVector);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((tempVector.y - BorderRightMin) / (BorderRightMax - BorderRightMin), (tempVector.x - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                    }


                    // LatterData and the neighbour follow the cut point, so [0]-[1] stays the new
                    // span's left side edge.
                    OperateList.Add(new Operate(OperateIndex, LatterData.position, middleValueRight2, TempMinValue));
                    OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[Latter].position, Temp3, TempMaxValue2));
                    // Quad cut, [1], [2], [3], or triangle cut, [1], [2].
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



                    // The old span is retired once drawn and copied.
                    for (int Index = 0; Index < OperateMiddle.Count; Index++)
                        OperateList.Remove(OperateMiddle[Index]);

                    List<Range> TempList = new List<Range>();
                    TempList = (from c in RangeList where c.index == TempRange.index select c).ToList();

                    for (int Index = 0; Index < TempList.Count; Index++)
                        RangeList.Remove(TempList[Index]);
                }



            }
            else
            {


                // With PointFlag clear, if the span's last entry lies on the level, the span is
                // drawn whole. A new span then runs from the second neighbour (here
                // MiddleSectioningValue[Former]) through LatterData to the old last entry and the
                // outline point after it.
                if (TempMinValue == OperateMiddle[OperateMiddle.Count - 1].uValue)
                {
                    ContourData IndexContourTemp = MiddleSectioningValue.First(c => c.position == OperateMiddle[OperateMiddle.Count - 1].position);


                    List<ContourData> Temp = new List<ContourData>();//新建临时位置链表
                    // Loop lookup with wrap-around, as before.
                    Temp = (from c in MiddleSectioningValue where c.in_outFlag == IndexContourTemp.in_outFlag select c).ToList();
                    if (IndexContourTemp.index == Temp[Temp.Count - 1].index)
                    {
                        tempTurning = Temp[0].index;//下一个点的索引
                    }
                    else
                    {
                        tempTurning = IndexContourTemp.index + 1;//下一个点的索引
                    }







                    // The next point's r and u, per orientation.
                    float nextR = 0;
                    float nextU = 0;
                    if (OrientationFlag == 1)
                    {
                        nextR = MiddleSectioningValue[tempTurning].zValue;
                        nextU = MiddleSectioningValue[tempTurning].yValue;
                    }
                    else if (OrientationFlag == 2)
                    {
                        nextR = MiddleSectioningValue[tempTurning].xValue;
                        nextU = MiddleSectioningValue[tempTurning].zValue;
                    }
                    else
                    {
                        nextR = MiddleSectioningValue[tempTurning].yValue;
                        nextU = MiddleSectioningValue[tempTurning].xValue;
                    }



                    // When the next point is strictly below, the bounds are Temp3 and the next
                    // point's r.
                    if (TempMinValue > nextU)
                    {
                        RangeList.Add(new Range(OperateIndex, Temp3, 1));
                        RangeList.Add(new Range(OperateIndex, nextR, 2));

                        OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[Former].position, Temp3, TempMaxValue2));
                        OperateList.Add(new Operate(OperateIndex, LatterData.position, middleValueRight2, TempMinValue));


                        // The span is drawn whole, as a quad for four entries.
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

                            // The old last entry is appended after drawing ([3] here, [2] in the
                            // three-entry branch), so the new span's third entry is always that
                            // last entry. The next point follows below.
                            OperateList.Add(new Operate(OperateIndex, OperateMiddle[3].position, OperateMiddle[3].rValue, OperateMiddle[3].uValue));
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


                            OperateList.Add(new Operate(OperateIndex, OperateMiddle[2].position, OperateMiddle[2].rValue, OperateMiddle[2].uValue));
                        }


                        OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[tempTurning].position, nextR, nextU));

                        // Marks the contour point at the last entry as used, as every
                        // next-point-below path does.
                        ContourData TempContourData = SectioningValue.First(c => c.position == OperateMiddle[OperateMiddle.Count - 1].position);
                        SectioningValue[SectioningValue.IndexOf(TempContourData)].isUsedFlag = true;



                        for (int Index = 0; Index < OperateMiddle.Count; Index++)
                            OperateList.Remove(OperateMiddle[Index]);


                        List<Range> TempList = new List<Range>();
                        TempList = (from c in RangeList where c.index == TempRange.index select c).ToList();

                        for (int Index = 0; Index < TempList.Count; Index++)
                            RangeList.Remove(TempList[Index]);
                    }
                    else//表示下一个点是内点
                    {
                        // When the next point is at or above, both bounds get tFlag true, the
                        // tag-2 bound is the old last entry's r, and nothing is marked used.
                        RangeList.Add(new Range(OperateIndex, Temp3, 1, true));
                        RangeList.Add(new Range(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].rValue, 2, true));

                        OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[Former].position, Temp3, TempMaxValue2));
                        OperateList.Add(new Operate(OperateIndex, LatterData.position, middleValueRight2, TempMinValue));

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

                            OperateList.Add(new Operate(OperateIndex, OperateMiddle[3].position, OperateMiddle[3].rValue, OperateMiddle[3].uValue));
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

                            OperateList.Add(new Operate(OperateIndex, OperateMiddle[2].position, OperateMiddle[2].rValue, OperateMiddle[2].uValue));
                        }

                        OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[tempTurning].position, nextR, nextU));


                        for (int Index = 0; Index < OperateMiddle.Count; Index++)
                            OperateList.Remove(OperateMiddle[Index]);

                        List<Range> TempList = new List<Range>();
                        TempList = (from c in RangeList where c.index == TempRange.index select c).ToList();

                        for (int Index = 0; Index < TempList.Count; Index++)
                            RangeList.Remove(TempList[Index]);
                    }
                }
                else
                {
                    // When the last entry is off the level, the new span is second neighbour,
                    // LatterData, cut point, last entry, bounded by Temp3 and the last entry's r
                    // with tFlag false. [0] and [1] are drawn, and the edge into the last entry is
                    // cut.
                    RangeList.Add(new Range(OperateIndex, Temp3, 1, false));
                    RangeList.Add(new Range(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].rValue, 2, false));

                    OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[Former].position, Temp3, TempMaxValue2));
                    OperateList.Add(new Operate(OperateIndex, LatterData.position, middleValueRight2, TempMinValue));

                    if (OrientationFlag == 1)
                    {
                        newVertices.Add(OperateMiddle[0].position);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((OperateMiddle[0].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[0].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                        newVertices.Add(OperateMiddle[1].position);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((OperateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                        if (OperateMiddle.Count == 4)
                        {
                            newVertices.Add(OperateMiddle[2].position);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((OperateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));

                            Vector3 tempVector = new Vector3(0, 0, 0);
                            tempVector.x = LocationOfAxis;
                            tempVector.y = LatterData.yValue;
                            // The cut runs along [3]-[2] at LatterData's y. The cut vertex is
                            // written after [2], so the quad reads [0], [1], [2], cut.
                            tempVector.z = OperateMiddle[3].rValue + ((OperateMiddle[2].rValue - OperateMiddle[3].rValue) * ((LatterData.yValue - OperateMiddle[3].uValue) / (OperateMiddle[2].uValue - OperateMiddle[3].uValue)));

                            OperateList.Add(new Operate(OperateIndex, tempVector, tempVector.z, tempVector.y));

                            newVertices.Add(tempVector);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((tempVector.z - BorderRightMin) / (BorderRightMax - BorderRightMin), (tempVector.y - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                            // In the new span, the old last entry comes after the cut point.
                            OperateList.Add(new Operate(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].position, OperateMiddle[OperateMiddle.Count - 1].rValue, OperateMiddle[OperateMiddle.Count - 1].uValue));

                            TargetTriangles2.Add(newVertices.Count - 4);
                            TargetTriangles2.Add(newVertices.Count - 3);
                            TargetTriangles2.Add(newVertices.Count - 2);

                            TargetTriangles2.Add(newVertices.Count - 1);
                            TargetTriangles2.Add(newVertices.Count - 4);
                            TargetTriangles2.Add(newVertices.Count - 2);

                        }
                        else
                        {
                            // With three entries, the cut runs along [2]-[1] and the triangle is
                            // [0], [1], cut.
                            Vector3 tempVector = new Vector3(0, 0, 0);
                            tempVector.x = LocationOfAxis;
                            tempVector.y = LatterData.yValue;
                            tempVector.z = OperateMiddle[2].rValue + ((OperateMiddle[1].rValue - OperateMiddle[2].rValue) * ((LatterData.yValue - OperateMiddle[2].uValue) / (OperateMiddle[1].uValue - OperateMiddle[2].uValue)));

                            OperateList.Add(new Operate(OperateIndex, tempVector, tempVector.z, tempVector.y));
                            newVertices.Add(tempVector);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((tempVector.z - BorderRightMin) / (BorderRightMax - BorderRightMin), (tempVector.y - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                            OperateList.Add(new Operate(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].position, OperateMiddle[OperateMiddle.Count - 1].rValue, OperateMiddle[OperateMiddle.Count - 1].uValue));

                            TargetTriangles2.Add(newVertices.Count - 3);
                            TargetTriangles2.Add(newVertices.Count - 2);
                            TargetTriangles2.Add(newVertices.Count - 1);

                        }
                    }
                    else if (OrientationFlag == 2)
                    {
                        // Orientation 2 version, with the cut value in x.
                        newVertices.Add(OperateMiddle[0].position);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((OperateMiddle[0].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[0].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                        newVertices.Add(OperateMiddle[1].position);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((OperateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                        if (OperateMiddle.Count == 4)
                        {
                            newVertices.Add(OperateMiddle[2].position);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((OperateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));

                            Vector3 tempVector = new Vector3(0, 0, 0);
                            tempVector.y = LocationOfAxis;
                            tempVector.z = LatterData.zValue;
                            tempVector.x = OperateMiddle[3].rValue + ((OperateMiddle[2].rValue - OperateMiddle[3].rValue) * ((LatterData.zValue - OperateMiddle[3].uValue) / (OperateMiddle[2].uValue - OperateMiddle[3].uValue)));

                            OperateList.Add(new Operate(OperateIndex, tempVector, tempVector.x, tempVector.z));

                            newVertices.Add(tempVector);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((tempVector.x - BorderRightMin) / (BorderRightMax - BorderRightMin), (tempVector.z - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                            OperateList.Add(new Operate(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].position, OperateMiddle[OperateMiddle.Count - 1].rValue, OperateMiddle[OperateMiddle.Count - 1].uValue));

                            TargetTriangles2.Add(newVertices.Count - 4);
                            TargetTriangles2.Add(newVertices.Count - 3);
                            TargetTriangles2.Add(newVertices.Count - 2);

                            TargetTriangles2.Add(newVertices.Count - 1);
                            TargetTriangles2.Add(newVertices.Count - 4);
                            TargetTriangles2.Add(newVertices.Count - 2);

                        }
                        else
                        {
                            Vector3 tempVector = new Vector3(0, 0, 0);
                            tempVector.y = LocationOfAxis;
                            tempVector.z = LatterData.zValue;
                            tempVector.x = OperateMiddle[2].rValue + ((OperateMiddle[1].rValue - OperateMiddle[2].rValue) * ((LatterData.zValue - OperateMiddle[2].uValue) / (OperateMiddle[1].uValue - OperateMiddle[2].uValue)));

                            OperateList.Add(new Operate(OperateIndex, tempVector, tempVector.x, tempVector.z));
                            newVertices.Add(tempVector);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((tempVector.x - BorderRightMin) / (BorderRightMax - BorderRightMin), (tempVector.z - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                            OperateList.Add(new Operate(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].position, OperateMiddle[OperateMiddle.Count - 1].rValue, OperateMiddle[OperateMiddle.Count - 1].uValue));

                            TargetTriangles2.Add(newVertices.Count - 3);
                            TargetTriangles2.Add(newVertices.Count - 2);
                            TargetTriangles2.Add(newVertices.Count - 1);

                        }
                    }
                    else
                    {
                        // Remaining orientations, with the cut value in y.
                        newVertices.Add(OperateMiddle[0].position);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((OperateMiddle[0].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[0].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                        newVertices.Add(OperateMiddle[1].position);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((OperateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                        if (OperateMiddle.Count == 4)
                        {
                            newVertices.Add(OperateMiddle[2].position);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((OperateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));

                            Vector3 tempVector = new Vector3(0, 0, 0);
                            tempVector.z = LocationOfAxis;
                            tempVector.x = LatterData.xValue;
                            tempVector.y = OperateMiddle[3].rValue + ((OperateMiddle[2].rValue - OperateMiddle[3].rValue) * ((LatterData.xValue - OperateMiddle[3].uValue) / (OperateMiddle[2].uValue - OperateMiddle[3].uValue)));

                            OperateList.Add(new Operate(OperateIndex, tempVector, tempVector.y, tempVector.x));

                            newVertices.Add(tempVector);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((tempVector.y - BorderRightMin) / (BorderRightMax - BorderRightMin), (tempVector.x - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                            OperateList.Add(new Operate(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].position, OperateMiddle[OperateMiddle.Count - 1].rValue, OperateMiddle[OperateMiddle.Count - 1].uValue));

                            TargetTriangles2.Add(newVertices.Count - 4);
                            TargetTriangles2.Add(newVertices.Count - 3);
                            TargetTriangles2.Add(newVertices.Count - 2);

                            TargetTriangles2.Add(newVertices.Count - 1);
                            TargetTriangles2.Add(newVertices.Count - 4);
                            TargetTriangles2.Add(newVertices.Count - 2);

                        }
                        else
                        {
                            Vector3 tempVector = new Vector3(0, 0, 0);
                            tempVector.z = LocationOfAxis;
                            tempVector.x = LatterData.xValue;
                            tempVector.y = OperateMiddle[2].rValue + ((OperateMiddle[1].rValue - OperateMiddle[2].rValue) * ((LatterData.xValue - OperateMiddle[2].uValue) / (OperateMiddle[1].uValue - OperateMiddle[2].uValue)));

                            OperateList.Add(new Operate(OperateIndex, tempVector, tempVector.y, tempVector.x));
                            newVertices.Add(tempVector);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((tempVector.y - BorderRightMin) / (BorderRightMax - BorderRightMin), (tempVector.x - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                            OperateList.Add(new Operate(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].position, OperateMiddle[OperateMiddle.Count - 1].rValue, OperateMiddle[OperateMiddle.Count - 1].uValue));

                            TargetTriangles2.Add(newVertices.Count - 3);
                            TargetTriangles2.Add(newVertices.Count - 2);
                            TargetTriangles2.Add(newVertices.Count - 1);

                        }
                    }


                    // Retires the old span, as at the end of every path.
                    for (int Index = 0; Index < OperateMiddle.Count; Index++)
                        OperateList.Remove(OperateMiddle[Index]);

                    List<Range> TempList = new List<Range>();
                    TempList = (from c in RangeList where c.index == TempRange.index select c).ToList();

                    for (int Index = 0; Index < TempList.Count; Index++)
                        RangeList.Remove(TempList[Index]);
                }

            }

        }

    }
}
