/*
 * Handles one pair of neighbouring contour points on an axis-aligned cut. It keeps the cap's open
 * strips in the shared OperateList and RangeList, and splits, continues, merges or closes them. A
 * strip is three or four Operate entries sharing one OperateIndex, with entries 0 and 1 on its
 * first side and the last two on its second side. Its Range entries carry the rValues that later
 * calls match to find it. Each branch copies the strip it finds, writes a successor under a fresh
 * OperateIndex, emits any finished part into newVertices, newNormals, newUV and TargetTriangles2,
 * then deletes the old strip; a lookup that finds no Range makes First throw.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;


public partial class SliceProgram : MonoBehaviour {	
    /// <summary>
    /// 相邻两点之间的情况
    /// </summary>
    /// <param name="Former">轮廓集合正序中有交点数据的链表对应的前一个点</param>
    /// <param name="Latter">轮廓集合正序中有交点数据的链表对应的后一个点</param>
    /// <param name="FormerData">与轮廓集合倒序中有前一个交点</param>
    /// <param name="LatterData">与轮廓集合倒序中有后一个交点</param>
    /// <param name="PointFlag">相邻两点列表中有交点数据的链表的轮廓方向标志，false则反向存储，由于倒序中无交点数据，所以搜索中轮廓方向标志与PointFlag相反</param>
    void OutConditionOfTwoPoints(int Former,int Latter,ContourData FormerData,ContourData LatterData,bool PointFlag) {
		// OutConditionLine1 and OutConditionLine3 take the uValue of the two contour points, and
		// OutConditionLine2 takes that of the cut point LatterData. Which contour point counts as
		// first depends on PointFlag, as set below. The three values are compared after the axis
		// block to pick one of four cases.
		float OutConditionLine1 = 0;
		float OutConditionLine2 = 0;
		float OutConditionLine3 = 0;

        // RightMaxTemp and RightMinTemp take the rValue of the first and second contour point, and
        // middleValueRight1 and middleValueRight2 those of FormerData and LatterData. The two
        // cut-point rValues are what the Range lookups below compare against, by exact float
        // equality in most branches.
        float RightMaxTemp = 0;
        float middleValueRight1 = 0;
        float middleValueRight2 = 0;
        float RightMinTemp = 0;
        // OperateMiddle receives the entries of the strip found through a Range, in OperateList
        // order. Every branch relies on that order: entries 0 and 1 form the strip's first side
        // and the last two its second side. OperateMiddle.Count, four or three, decides whether a
        // finished part is emitted as a quad or a single triangle.
        List<Operate> OperateMiddle = new List<Operate>();
        // IndexContour is only set when the cut point coincides with a strip's last point. It then
        // holds the MiddleSectioningValue index of the contour point that follows that point on
        // its loop.
        int IndexContour = 0;
        // With PointFlag true, Former gives the first contour values and Latter the second; with
        // it false the roles swap. So every false path below pairs MiddleSectioningValue[Latter]
        // with RightMaxTemp and OutConditionLine1, and MiddleSectioningValue[Former] with
        // RightMinTemp and OutConditionLine3. FormerData and LatterData never swap roles.
        if (PointFlag) {
			// OrientationFlag 1 means a cap in the plane x = LocationOfAxis: y serves as uValue
			// and z as rValue. The same pairing is used for every interpolated point and every UV
			// below.
			if (OrientationFlag == 1) {
				OutConditionLine1 = MiddleSectioningValue[Former].yValue;
				OutConditionLine2 = LatterData.yValue;
				OutConditionLine3 = MiddleSectioningValue[Latter].yValue;

				RightMaxTemp = MiddleSectioningValue[Former].zValue;
				middleValueRight1 = FormerData.zValue;
				middleValueRight2 = LatterData.zValue;
				RightMinTemp = MiddleSectioningValue[Latter].zValue;
			} else if (OrientationFlag == 2) {
				// OrientationFlag 2: the cap lies in the plane y = LocationOfAxis, with z as
				// uValue and x as rValue.
				OutConditionLine1 = MiddleSectioningValue[Former].zValue;
				OutConditionLine2 = LatterData.zValue;
				OutConditionLine3 = MiddleSectioningValue[Latter].zValue;

				RightMaxTemp = MiddleSectioningValue[Former].xValue;
				middleValueRight1 = FormerData.xValue;
				middleValueRight2 = LatterData.xValue;
				RightMinTemp = MiddleSectioningValue[Latter].xValue;
            } else {
				// Any other OrientationFlag: the cap lies in z = LocationOfAxis, with x as uValue
				// and y as rValue.
				OutConditionLine1 = MiddleSectioningValue[Former].xValue;
				OutConditionLine2 = LatterData.xValue;
				OutConditionLine3 = MiddleSectioningValue[Latter].xValue;

				RightMaxTemp = MiddleSectioningValue[Former].yValue;
				middleValueRight1 = FormerData.yValue;
				middleValueRight2 = LatterData.yValue;
				RightMinTemp = MiddleSectioningValue[Latter].yValue;
            }
        } else {
			// The same three axis choices with Former and Latter exchanged. For example, Latter's
			// uValue becomes OutConditionLine1 and Former's becomes OutConditionLine3.
			if (OrientationFlag == 1) {
				OutConditionLine1 = MiddleSectioningValue[Latter].yValue;
				OutConditionLine2 = LatterData.yValue;
				OutConditionLine3 = MiddleSectioningValue[Former].yValue;

				RightMaxTemp = MiddleSectioningValue[Latter].zValue;
				middleValueRight1 = FormerData.zValue;
				middleValueRight2 = LatterData.zValue;
				RightMinTemp = MiddleSectioningValue[Former].zValue;
			} else if (OrientationFlag == 2) {
				OutConditionLine1 = MiddleSectioningValue[Latter].zValue;
				OutConditionLine2 = LatterData.zValue;
				OutConditionLine3 = MiddleSectioningValue[Former].zValue;

				RightMaxTemp = MiddleSectioningValue[Latter].xValue;
				middleValueRight1 = FormerData.xValue;
				middleValueRight2 = LatterData.xValue;
				RightMinTemp = MiddleSectioningValue[Former].xValue;
            } else {
				OutConditionLine1 = MiddleSectioningValue[Latter].xValue;
				OutConditionLine2 = LatterData.xValue;
				OutConditionLine3 = MiddleSectioningValue[Former].xValue;

				RightMaxTemp = MiddleSectioningValue[Latter].yValue;
				middleValueRight1 = FormerData.yValue;
				middleValueRight2 = LatterData.yValue;
				RightMinTemp = MiddleSectioningValue[Former].yValue;
            }
        }
        // The case comes from the first and second contour points' uValues against the cut's: both
        // below; first below and second at or above; first at or above and second above; first at
        // or above and second at or below. Example: 2, 5, 3 take this first case, while 6, 5, 7
        // take the third. Ties follow the strict comparisons exactly as written.
        if (OutConditionLine1 < OutConditionLine2) {
            // Both contour points lie below the cut's uValue. With PointFlag true a fresh strip
            // starts at this pair; with it false the cut falls inside an existing strip, which is
            // split in two.
            if (OutConditionLine3 < OutConditionLine2) {
                if (PointFlag) {
                    // OperateIndex is a running counter, and each new strip takes the next value.
                    // So the old strip index removed at the end of a branch never equals an index
                    // just written.
                    OperateIndex += 1;
					//直线
					RangeList.Add(new Range(OperateIndex, RightMaxTemp, 1, false));
					RangeList.Add(new Range(OperateIndex, RightMinTemp, 2, false));
                    // Entries are written as first contour point, FormerData, LatterData, second
                    // contour point, so entries 0 and 1 form the first side and entries 2 and 3
                    // the second. No vertex or triangle is emitted yet; that happens when a later
                    // pair cuts or closes this strip.
                    OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[Former].position, RightMaxTemp, OutConditionLine1));
                    OperateList.Add(new Operate(OperateIndex, FormerData.position, middleValueRight1, OutConditionLine2));
                    OperateList.Add(new Operate(OperateIndex, LatterData.position, middleValueRight2, OutConditionLine2));
                    OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[Latter].position, RightMinTemp, OutConditionLine3));
                } else {
                    // A split needs two new indexes: this one for the first half, and another
                    // taken before the second half is written.
                    OperateIndex += 1;
					//找到最近的一条线
					IEnumerable<Range> item = from c in RangeList orderby c.rValue select c;
					// RangeList is replaced by a sorted list holding the same Range entries.
					// Ranges added later are appended at the end, so the order holds only for this
					// lookup. OrderBy is stable, so ranges with equal rValues keep their previous
					// relative order.
					RangeList=item.Select(c => c).ToList();
                    // TempRange can be either side of the found strip. Only its index and tFlag
                    // are used from here on; its rValue is not read again.
                    Range TempRange = RangeList.First(c => c.rValue > middleValueRight1);

					OperateMiddle = new List<Operate>();

					// Where keeps OperateList order, so OperateMiddle lists the strip in the order
					// its entries were added. The positional indexes 0 to 3 below depend on that.
					OperateMiddle = OperateList.Where(c => c.index == TempRange.index).Select(c => c).ToList();
					// tFlag true: the found strip is split by copying its points as they are.
					// Neither half needs an interpolated point, no triangle is emitted, and both
					// halves get tFlag false ranges.
					if (TempRange.tFlag) {
						// First half: old entries 0 and 1, then FormerData, then the contour point
						// carrying RightMaxTemp, which is Latter because PointFlag is false. Its
						// ranges hold old entry 0's rValue and RightMaxTemp.
						RangeList.Add(new Range(OperateIndex, OperateMiddle[0].rValue, 1, false));
						RangeList.Add(new Range(OperateIndex, RightMaxTemp, 2, false));
                        OperateList.Add(new Operate(OperateIndex, OperateMiddle[0].position, OperateMiddle[0].rValue, OperateMiddle[0].uValue));
                        OperateList.Add(new Operate(OperateIndex, OperateMiddle[1].position, OperateMiddle[1].rValue, OperateMiddle[1].uValue));
                        OperateList.Add(new Operate(OperateIndex, FormerData.position, middleValueRight1, OutConditionLine2));
                        OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[Latter].position, RightMaxTemp, OutConditionLine1));
						// The second half takes the following index. It holds the contour point
						// with RightMinTemp, LatterData, then old entries 2 and 3, so reading
						// OperateMiddle[3] here needs a four-entry strip.
						OperateIndex += 1;
						//第二次插值
						RangeList.Add(new Range(OperateIndex, RightMinTemp, 1, false));
						RangeList.Add(new Range(OperateIndex, OperateMiddle[3].rValue, 2, false));
                        OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[Former].position, RightMinTemp, OutConditionLine3));
                        OperateList.Add(new Operate(OperateIndex, LatterData.position, middleValueRight2, OutConditionLine2));
						OperateList.Add(new Operate(OperateIndex, OperateMiddle[2].position, OperateMiddle[2].rValue, OperateMiddle[2].uValue));
						OperateList.Add(new Operate(OperateIndex, OperateMiddle[3].position, OperateMiddle[3].rValue, OperateMiddle[3].uValue));
                        //中间交点全部清除
                        for (int i = 0; i < OperateMiddle.Count; i++) {
                            // The old entries sit earlier in OperateList than the copies just
                            // appended, and List.Remove drops the first match. So this loop
                            // removes the old strip, not its copies.
                            OperateList.Remove(OperateMiddle[i]);
                        }

                        List<Range> item1 = new List<Range>(); 
						// Only ranges carrying the old strip's index are collected. The ranges of
						// the two new halves use higher indexes and stay in RangeList for later
						// pairs.
						item1=RangeList.Where(c=>c.index==TempRange.index).Select(c=>c).ToList();
                        for (int i = 0; i < item1.Count; i++) {
							RangeList.Remove(item1[i]);
						}
					} else if(OperateMiddle[1].uValue==OutConditionLine2){
						RangeList.Add(new Range(OperateIndex, OperateMiddle[0].rValue, 1, false));
						RangeList.Add(new Range(OperateIndex, RightMaxTemp, 2, false));
                        OperateList.Add(new Operate(OperateIndex, OperateMiddle[0].position, OperateMiddle[0].rValue, OperateMiddle[0].uValue));
                        OperateList.Add(new Operate(OperateIndex, OperateMiddle[1].position, OperateMiddle[1].rValue, OperateMiddle[1].uValue));
                        OperateList.Add(new Operate(OperateIndex, FormerData.position, middleValueRight1, OutConditionLine2));
                        OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[Latter].position, RightMaxTemp, OutConditionLine1));
                        OperateIndex += 1;
						//第二次插值
						RangeList.Add(new Range(OperateIndex, RightMinTemp, 1, false));
						RangeList.Add(new Range(OperateIndex, OperateMiddle[3].rValue, 2, false));
                        OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[Former].position, RightMinTemp, OutConditionLine3));
                        OperateList.Add(new Operate(OperateIndex, LatterData.position, middleValueRight2, OutConditionLine2));
						// This second half repeats the tFlag layout: Former with RightMinTemp,
						// LatterData, then old entries 2 and 3, which again requires four entries.
						OperateList.Add(new Operate(OperateIndex, OperateMiddle[2].position, OperateMiddle[2].rValue, OperateMiddle[2].uValue));
						OperateList.Add(new Operate(OperateIndex, OperateMiddle[3].position, OperateMiddle[3].rValue, OperateMiddle[3].uValue));
						//中间交点全部清除
						for (int i=0; i<OperateMiddle.Count;i++) {
							OperateList.Remove(OperateMiddle[i]);
						}
						List<Range> item1 = new List<Range>(); 
						// The old strip's ranges go, and the two halves' ranges remain as the only
						// way later calls can reach them.
						item1=RangeList.Where(c=>c.index==TempRange.index).Select(c=>c).ToList();
                        for (int i=0; i<item1.Count;i++) {
							RangeList.Remove(item1[i]);
						}
					} else {
						//一直线一个点
						if (OrientationFlag == 1) {
							RangeList.Add(new Range(OperateIndex, OperateMiddle[0].rValue, 1, false));
							OperateList.Add(new Operate(OperateIndex, OperateMiddle[0].position, OperateMiddle[0].rValue, OperateMiddle[0].uValue));
                            // vectorTemp lies on the plane and takes FormerData's uValue, with
                            // rValue interpolated linearly between entries 0 and 1. Example: entry
                            // 0 at r 2, u 0 and entry 1 at r 6, u 4, with FormerData at u 1, give
                            // r = 2 + 4 × (1 − 0)/(4 − 0) = 3. Equal uValues on the two entries
                            // divide by zero and yield infinity or NaN.
                            Vector3 vectorTemp = new Vector3(0,0,0);
                            vectorTemp.x = LocationOfAxis;
                            vectorTemp.y = FormerData.yValue;
                            vectorTemp.z = OperateMiddle[0].rValue+(OperateMiddle[1].rValue-OperateMiddle[0].rValue)*((FormerData.yValue-OperateMiddle[0].uValue)/(OperateMiddle[1].uValue-OperateMiddle[0].uValue));
                            // Operate stores the point with this orientation's rValue and uValue,
                            // here z and y. Flag 2 stores x and z, and the last orientation stores
                            // y and x.
                            OperateList.Add(new Operate(OperateIndex, vectorTemp, vectorTemp.z, vectorTemp.y));
                            OperateList.Add(new Operate(OperateIndex, FormerData.position, FormerData.zValue, FormerData.yValue));
                            // First new strip: old entry 0, the crossing, FormerData and the
                            // contour point carrying RightMaxTemp. Its marker 2 range is added
                            // just below.
                            OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[Latter].position, RightMaxTemp, OutConditionLine1));
							RangeList.Add(new Range(OperateIndex, RightMaxTemp, 2, false));
                            // The crossing and old entry 1 open the vertex run of the old strip's
                            // finished part. The rest of that run, and the triangle indexes that
                            // count back from newVertices.Count, are appended in the branches
                            // further down. So nothing else may be appended to newVertices in
                            // between.
                            newVertices.Add(vectorTemp);
                            newNormals.Add(ContourNormal);
                            // UV maps rValue and uValue linearly onto the border box: the first
                            // coordinate is (r − BorderRightMin)/(BorderRightMax −
                            // BorderRightMin), the second the same with the Up borders. Example: r
                            // 3 with borders 1 and 5 gives 0.5. A box of zero width or height
                            // yields infinity or NaN. Each vertex gets exactly one normal and one
                            // UV, so the three lists stay the same length.
                            newUV.Add(new Vector2((vectorTemp.z - BorderRightMin) / (BorderRightMax - BorderRightMin), (vectorTemp.y - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                            newVertices.Add(OperateMiddle[1].position);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((OperateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                        } else if(OrientationFlag==2){
							// Same steps for OrientationFlag 2, with x as rValue and z as uValue
							// on the plane y = LocationOfAxis.
							RangeList.Add(new Range(OperateIndex, OperateMiddle[0].rValue, 1, false));
							OperateList.Add(new Operate(OperateIndex, OperateMiddle[0].position, OperateMiddle[0].rValue, OperateMiddle[0].uValue));
                            Vector3 vectorTemp = new Vector3(0,0,0);
                            vectorTemp.y = LocationOfAxis;
                            vectorTemp.z = FormerData.zValue;
                            // Solves for x on the line from entry 0 to entry 1 at FormerData's z,
                            // with the same ratio as in the flag 1 branch.
                            vectorTemp.x = OperateMiddle[0].rValue+(OperateMiddle[1].rValue-OperateMiddle[0].rValue)*((FormerData.zValue-OperateMiddle[0].uValue)/(OperateMiddle[1].uValue-OperateMiddle[0].uValue));
                            OperateList.Add(new Operate(OperateIndex, vectorTemp, vectorTemp.x, vectorTemp.z));
                            OperateList.Add(new Operate(OperateIndex, FormerData.position, FormerData.xValue, FormerData.zValue));
                            OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[Latter].position, RightMaxTemp, OutConditionLine1));
							RangeList.Add(new Range(OperateIndex, RightMaxTemp, 2, false));
                            newVertices.Add(vectorTemp);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((vectorTemp.x - BorderRightMin) / (BorderRightMax - BorderRightMin), (vectorTemp.z - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                            newVertices.Add(OperateMiddle[1].position);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((OperateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                        } else {
							// Same steps for the remaining orientation, with y as rValue and x as
							// uValue on the plane z = LocationOfAxis.
							RangeList.Add(new Range(OperateIndex, OperateMiddle[0].rValue, 1, false));
							OperateList.Add(new Operate(OperateIndex, OperateMiddle[0].position, OperateMiddle[0].rValue, OperateMiddle[0].uValue));
                            Vector3 vectorTemp = new Vector3(0,0,0);
                            vectorTemp.z = LocationOfAxis;
                            vectorTemp.x = FormerData.xValue;
                            // Solves for y at FormerData's x along the old first side.
                            vectorTemp.y = OperateMiddle[0].rValue+(OperateMiddle[1].rValue-OperateMiddle[0].rValue)*((FormerData.xValue-OperateMiddle[0].uValue)/(OperateMiddle[1].uValue-OperateMiddle[0].uValue));
                            OperateList.Add(new Operate(OperateIndex, vectorTemp, vectorTemp.y, vectorTemp.x));
                            OperateList.Add(new Operate(OperateIndex, FormerData.position, FormerData.yValue, FormerData.xValue));
                            OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[Latter].position, RightMaxTemp, OutConditionLine1));
							RangeList.Add(new Range(OperateIndex, RightMaxTemp, 2, false));
                            newVertices.Add(vectorTemp);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((vectorTemp.y - BorderRightMin) / (BorderRightMax - BorderRightMin), (vectorTemp.x - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                            newVertices.Add(OperateMiddle[1].position);
                            newNormals.Add(ContourNormal);
                            newUV.Add(new Vector2((OperateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                        }
						// The second new strip is built on the old strip's second side and takes
						// the next index.
						OperateIndex += 1;
						// The cut's uValue equals the old strip's last uValue exactly, so the cut
						// passes through that contour point. The second strip then continues along
						// the contour past that point instead of ending at an interpolated
						// crossing.
						if(OutConditionLine2==OperateMiddle[OperateMiddle.Count-1].uValue){
							//一直线一个交点与轮廓点重合
                            ContourData IndexContourTemp = MiddleSectioningValue.First(c => c.position == OperateMiddle[OperateMiddle.Count - 1].position);
                            List<ContourData> IndexContourData = new List<ContourData>();
                            // Points sharing the coincident point's in_outFlag are treated as its
                            // loop, kept in MiddleSectioningValue order.
                            IndexContourData = MiddleSectioningValue.Where(c => c.in_outFlag == IndexContourTemp.in_outFlag).Select(c => c).ToList();
                            // The next point is index + 1, wrapping to the loop's first index
                            // after its last. Example: a loop with indexes 10 to 14 sends 14 to 10
                            // and 12 to 13. The result indexes MiddleSectioningValue directly, so
                            // each ContourData.index must match its list position and a loop's
                            // indexes must be consecutive.
                            if (IndexContourTemp.index == IndexContourData[IndexContourData.Count - 1].index) {
                                IndexContour = IndexContourData[0].index;
                            } else {
                                IndexContour = IndexContourTemp.index + 1;
                            }
                            float middleValueR3 = 0;
                            float middleValueV3 = 0;
                            // middleValueR3 and middleValueV3 become the next contour point's
                            // rValue and uValue under the current orientation.
                            if (OrientationFlag == 1) {
                                middleValueR3 = MiddleSectioningValue[IndexContour].zValue;
                                middleValueV3 = MiddleSectioningValue[IndexContour].yValue;
                            } else if (OrientationFlag == 2) {
                                middleValueR3 = MiddleSectioningValue[IndexContour].xValue;
                                middleValueV3 = MiddleSectioningValue[IndexContour].zValue;
                            } else {
                                middleValueR3 = MiddleSectioningValue[IndexContour].yValue;
                                middleValueV3 = MiddleSectioningValue[IndexContour].xValue;
                            }
                            // The next contour point has a lower uValue than the cut. The second
                            // strip's second side then runs from the coincident point to that
                            // contour point, and its marker 2 range holds that point's rValue with
                            // tFlag false. The coincident point is flagged used further down.
                            if (OutConditionLine2>middleValueV3) {
								//一直线接下一个交点
                                RangeList.Add(new Range(OperateIndex, RightMinTemp, 1, false));
                                OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[Former].position, RightMinTemp, OutConditionLine3));
								OperateList.Add(new Operate(OperateIndex, LatterData.position, middleValueRight2, OutConditionLine2));
                                OperateList.Add(new Operate(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].position, OperateMiddle[OperateMiddle.Count - 1].rValue, OperateMiddle[OperateMiddle.Count - 1].uValue));
                                OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[IndexContour].position, middleValueR3, middleValueV3));
                                RangeList.Add(new Range(OperateIndex, middleValueR3, 2, false));

								// The old strip's finished part closes here. With four entries,
								// the two vertices appended earlier plus entries 2 and 3 form a
								// quad. With three, those two plus entry 2 form one triangle.
								if(OperateMiddle.Count == 4){
                                    newVertices.Add(OperateMiddle[2].position);
                                    newNormals.Add(ContourNormal);
                                    newUV.Add(new Vector2((OperateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));

                                    newVertices.Add(OperateMiddle[3].position);
                                    newNormals.Add(ContourNormal);
                                    newUV.Add(new Vector2((OperateMiddle[3].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[3].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));

                                    // A quad a, b, c, d made of the last four vertices becomes
                                    // triangles (a, b, c) and (d, a, c), both in the quad's
                                    // winding. Example: with newVertices.Count at 10 the indexes
                                    // are 6, 7, 8 and 9, 6, 8.
                                    TargetTriangles2.Add(newVertices.Count - 4);
                                    TargetTriangles2.Add(newVertices.Count - 3);
                                    TargetTriangles2.Add(newVertices.Count - 2);
                                    TargetTriangles2.Add(newVertices.Count - 1);
                                    TargetTriangles2.Add(newVertices.Count - 4);
                                    TargetTriangles2.Add(newVertices.Count - 2);
                                } else{
                                    newVertices.Add(OperateMiddle[2].position);
                                    newNormals.Add(ContourNormal);
                                    newUV.Add(new Vector2((OperateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));

                                    // With three vertices one triangle suffices; with
                                    // newVertices.Count at 9 it is 6, 7, 8.
                                    TargetTriangles2.Add(newVertices.Count - 3);
                                    TargetTriangles2.Add(newVertices.Count - 2);
                                    TargetTriangles2.Add(newVertices.Count - 1);
                                }

                                // The coincident point is flagged in SectioningValue through
                                // isUsedFlag. The lookup again uses Vector3 == and throws if
                                // nothing matches. Only the paths where the next contour point is
                                // lower set this flag.
                                ContourData IndexContourData2 = SectioningValue.First(c => c.position == OperateMiddle[OperateMiddle.Count - 1].position);
								SectioningValue[SectioningValue.IndexOf(IndexContourData2)].isUsedFlag = true;
                                //中间交点全部清除
                                for (int i = 0; i < OperateMiddle.Count; i++) {
									OperateList.Remove(OperateMiddle[i]);
								}
								List<Range> item1 = new List<Range>(); 
								// The old strip's ranges go too, leaving only the two new strips'
								// ranges for later lookups.
								item1=RangeList.Where(c=>c.index==TempRange.index).Select(c=>c).ToList();
                                for (int i = 0; i < item1.Count; i++) {
									RangeList.Remove(item1[i]);
								}
							} else {
								//获取下一个交点
								RangeList.Add(new Range(OperateIndex, RightMinTemp, 1, true));
                                OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[Former].position, RightMinTemp, OutConditionLine3));
								OperateList.Add(new Operate(OperateIndex, LatterData.position, middleValueRight2, OutConditionLine2));
								OperateList.Add(new Operate(OperateIndex, OperateMiddle[OperateMiddle.Count-1].position, OperateMiddle[OperateMiddle.Count-1].rValue, OperateMiddle[OperateMiddle.Count-1].uValue));
                                OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[IndexContour].position, middleValueR3, middleValueV3));
								// Marker 2 holds OperateMiddle's last rValue, the coincident
								// point, while the strip's fourth entry is the next contour point.
								RangeList.Add(new Range(OperateIndex, OperateMiddle[OperateMiddle.Count-1].rValue, 2, true));

								// The old strip's finished part is emitted as in the branch above,
								// before the old strip is removed.
								if(OperateMiddle.Count == 4){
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
                                } else{
                                    newVertices.Add(OperateMiddle[2].position);
                                    newNormals.Add(ContourNormal);
                                    newUV.Add(new Vector2((OperateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));

                                    TargetTriangles2.Add(newVertices.Count - 3);
                                    TargetTriangles2.Add(newVertices.Count - 2);
                                    TargetTriangles2.Add(newVertices.Count - 1);
                                }

                                //中间交点全部清除
                                for (int i = 0; i < OperateMiddle.Count; i++) {
									OperateList.Remove(OperateMiddle[i]);
								}
								List<Range> item1 = new List<Range>(); 
								// The old index's ranges are collected after the new ones were
								// added; the index filter keeps the new ones.
								item1=RangeList.Where(c=>c.index==TempRange.index).Select(c=>c).ToList();
                                for (int i = 0; i < item1.Count; i++) {
									RangeList.Remove(item1[i]);
								}
							}
						}else{//直线插值开始
                            // The cut misses the old strip's last point, so it crosses the old
                            // second side between the last and second-to-last entries. That
                            // crossing, at LatterData's uValue, closes the old strip's finished
                            // part and becomes the second new strip's third entry.
                            if (OrientationFlag == 1) {
                                RangeList.Add(new Range(OperateIndex, RightMinTemp, 1, false));
                                OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[Former].position, RightMinTemp, OutConditionLine3));
								OperateList.Add(new Operate(OperateIndex, LatterData.position, middleValueRight2, OutConditionLine2));
                                Vector3 vectorTemp = new Vector3(0,0,0);
                                vectorTemp.x = LocationOfAxis;
                                vectorTemp.y = LatterData.yValue;
                                // rValue is interpolated from the last entry toward the one before
                                // it. Example: the last entry at r 8, u 0 and the previous at r 4,
                                // u 4, with LatterData at u 2, give r = 8 + (4 − 8) × 2/4 = 6.
                                vectorTemp.z = OperateMiddle[OperateMiddle.Count - 1].rValue+(OperateMiddle[OperateMiddle.Count - 2].rValue-OperateMiddle[OperateMiddle.Count - 1].rValue)*((LatterData.yValue-OperateMiddle[OperateMiddle.Count - 1].uValue)/(OperateMiddle[OperateMiddle.Count - 2].uValue-OperateMiddle[OperateMiddle.Count - 1].uValue));
                                OperateList.Add(new Operate(OperateIndex, vectorTemp, vectorTemp.z, vectorTemp.y));
                                OperateList.Add(new Operate(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].position, OperateMiddle[OperateMiddle.Count - 1].rValue, OperateMiddle[OperateMiddle.Count - 1].uValue));
								// Marker 2 of the second strip holds the old last entry's rValue,
								// where its second side now ends.
								RangeList.Add(new Range(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].rValue, 2, false));

                                // With four old entries, the finished part is the quad: first
                                // crossing, entry 1, entry 2, second crossing. With three, entry 2
                                // is the last entry and is not emitted, leaving the triangle:
                                // first crossing, entry 1, second crossing.
                                if (OperateMiddle.Count == 4) {
                                    newVertices.Add(OperateMiddle[2].position);
                                    newNormals.Add(ContourNormal);
                                    newUV.Add(new Vector2((OperateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));

                                    newVertices.Add(vectorTemp);
                                    newNormals.Add(ContourNormal);
                                    newUV.Add(new Vector2((vectorTemp.z - BorderRightMin) / (BorderRightMax - BorderRightMin), (vectorTemp.y - BorderUpMin) / (BorderUpMax - BorderUpMin)));

                                    TargetTriangles2.Add(newVertices.Count - 4);
                                    TargetTriangles2.Add(newVertices.Count - 3);
                                    TargetTriangles2.Add(newVertices.Count - 2);
                                    TargetTriangles2.Add(newVertices.Count - 1);
                                    TargetTriangles2.Add(newVertices.Count - 4);
                                    TargetTriangles2.Add(newVertices.Count - 2);
                                } else {
                                    newVertices.Add(vectorTemp);
                                    newNormals.Add(ContourNormal);
                                    newUV.Add(new Vector2((vectorTemp.z - BorderRightMin) / (BorderRightMax - BorderRightMin), (vectorTemp.y - BorderUpMin) / (BorderUpMax - BorderUpMin)));

                                    TargetTriangles2.Add(newVertices.Count - 3);
                                    TargetTriangles2.Add(newVertices.Count - 2);
                                    TargetTriangles2.Add(newVertices.Count - 1);
                                }
                            } else if(OrientationFlag==2){
                                // OrientationFlag 2 version of the same step, solving for x at
                                // LatterData's z.
                                RangeList.Add(new Range(OperateIndex, RightMinTemp, 1, false));
                                OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[Former].position, RightMinTemp, OutConditionLine3));
                                OperateList.Add(new Operate(OperateIndex, LatterData.position, middleValueRight2, OutConditionLine2));
                                Vector3 vectorTemp = new Vector3(0,0,0);
                                vectorTemp.y = LocationOfAxis;
                                vectorTemp.z = LatterData.zValue;
                                // The crossing's x runs from the last entry toward the
                                // second-to-last by the fraction of the z distance to LatterData.
                                vectorTemp.x = OperateMiddle[OperateMiddle.Count - 1].rValue+(OperateMiddle[OperateMiddle.Count - 2].rValue-OperateMiddle[OperateMiddle.Count - 1].rValue)*((LatterData.zValue-OperateMiddle[OperateMiddle.Count - 1].uValue)/(OperateMiddle[OperateMiddle.Count - 2].uValue-OperateMiddle[OperateMiddle.Count - 1].uValue));
                                OperateList.Add(new Operate(OperateIndex, vectorTemp, vectorTemp.x, vectorTemp.z));
                                OperateList.Add(new Operate(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].position, OperateMiddle[OperateMiddle.Count - 1].rValue, OperateMiddle[OperateMiddle.Count - 1].uValue));
								RangeList.Add(new Range(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].rValue, 2, false));
                                if (OperateMiddle.Count == 4) {
                                    newVertices.Add(OperateMiddle[2].position);
                                    newNormals.Add(ContourNormal);
                                    newUV.Add(new Vector2((OperateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));

                                    newVertices.Add(vectorTemp);
                                    newNormals.Add(ContourNormal);
                                    newUV.Add(new Vector2((vectorTemp.x - BorderRightMin) / (BorderRightMax - BorderRightMin), (vectorTemp.z - BorderUpMin) / (BorderUpMax - BorderUpMin)));

                                    TargetTriangles2.Add(newVertices.Count - 4);
                                    TargetTriangles2.Add(newVertices.Count - 3);
                                    TargetTriangles2.Add(newVertices.Count - 2);
                                    TargetTriangles2.Add(newVertices.Count - 1);
                                    TargetTriangles2.Add(newVertices.Count - 4);
                                    TargetTriangles2.Add(newVertices.Count - 2);
                                } else {
                                    newVertices.Add(vectorTemp);
                                    newNormals.Add(ContourNormal);
                                    newUV.Add(new Vector2((vectorTemp.x - BorderRightMin) / (BorderRightMax - BorderRightMin), (vectorTemp.z - BorderUpMin) / (BorderUpMax - BorderUpMin)));

                                    TargetTriangles2.Add(newVertices.Count - 3);
                                    TargetTriangles2.Add(newVertices.Count - 2);
                                    TargetTriangles2.Add(newVertices.Count - 1);
                                }
                            } else {
                                // Remaining orientation, solving for y at LatterData's x.
                                RangeList.Add(new Range(OperateIndex, RightMinTemp, 1, false));
                                OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[Former].position, RightMinTemp, OutConditionLine3));
                                OperateList.Add(new Operate(OperateIndex, LatterData.position, middleValueRight2, OutConditionLine2));
                                Vector3 vectorTemp = new Vector3(0,0,0);
                                vectorTemp.z = LocationOfAxis;
                                vectorTemp.x = LatterData.xValue;
                                // The crossing's y is interpolated from the last entry toward the
                                // second-to-last, using x as uValue.
                                vectorTemp.y = OperateMiddle[OperateMiddle.Count - 1].rValue+(OperateMiddle[OperateMiddle.Count - 2].rValue-OperateMiddle[OperateMiddle.Count - 1].rValue)*((LatterData.xValue-OperateMiddle[OperateMiddle.Count - 1].uValue)/(OperateMiddle[OperateMiddle.Count - 2].uValue-OperateMiddle[OperateMiddle.Count - 1].uValue));
                                OperateList.Add(new Operate(OperateIndex, vectorTemp, vectorTemp.y, vectorTemp.x));
                                OperateList.Add(new Operate(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].position, OperateMiddle[OperateMiddle.Count - 1].rValue, OperateMiddle[OperateMiddle.Count - 1].uValue));
								RangeList.Add(new Range(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].rValue, 2, false));

                                if (OperateMiddle.Count == 4) {
                                    newVertices.Add(OperateMiddle[2].position);
                                    newNormals.Add(ContourNormal);
                                    newUV.Add(new Vector2((OperateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));

                                    newVertices.Add(vectorTemp);
                                    newNormals.Add(ContourNormal);
                                    newUV.Add(new Vector2((vectorTemp.y - BorderRightMin) / (BorderRightMax - BorderRightMin), (vectorTemp.x - BorderUpMin) / (BorderUpMax - BorderUpMin)));

                                    TargetTriangles2.Add(newVertices.Count - 4);
                                    TargetTriangles2.Add(newVertices.Count - 3);
                                    TargetTriangles2.Add(newVertices.Count - 2);
                                    TargetTriangles2.Add(newVertices.Count - 1);
                                    TargetTriangles2.Add(newVertices.Count - 4);
                                    TargetTriangles2.Add(newVertices.Count - 2);
                                } else {
                                    newVertices.Add(vectorTemp);
                                    newNormals.Add(ContourNormal);
                                    newUV.Add(new Vector2((vectorTemp.y - BorderRightMin) / (BorderRightMax - BorderRightMin), (vectorTemp.x - BorderUpMin) / (BorderUpMax - BorderUpMin)));

                                    TargetTriangles2.Add(newVertices.Count - 3);
                                    TargetTriangles2.Add(newVertices.Count - 2);
                                    TargetTriangles2.Add(newVertices.Count - 1);
                                }
                            }
                            //中间交点全部清除
                            for (int i = 0; i < OperateMiddle.Count; i++) {
								// The old strip leaves OperateList and RangeList only after both
								// new strips are written. This closes the interpolating path of
								// the split.
								OperateList.Remove(OperateMiddle[i]);
							}
							List<Range> item1 = new List<Range>(); 
							item1=RangeList.Where(c=>c.index==TempRange.index).Select(c=>c).ToList();
                            for (int i = 0; i < item1.Count; i++) {
								RangeList.Remove(item1[i]);
							}
						}//直线插值结束
                    }
                }
            } else {
                // First contour point below the cut and second at or above it. The strip is the
                // one whose Range rValue exactly equals LatterData's; First throws
                // InvalidOperationException if the stored value differs at all, even by rounding.
                OperateMiddle = new List<Operate>();
                Range TempRange = RangeList.First(c => c.rValue == middleValueRight2);
                // Entries of the found strip are copied out before anything is added or removed,
                // so later changes to OperateList do not alter OperateMiddle.
                OperateMiddle = OperateList.Where(c => c.index == TempRange.index).Select(c => c).ToList();
                // The index is advanced once here, for the single successor strip of this case.
                OperateIndex += 1;

				// PointFlag true: the found strip ends at this pair. A new strip begins at the
				// first contour point and FormerData and takes over the found strip's second side
				// from LatterData onward.
				if (PointFlag) {
					//如果Lattr交点在轮廓点上
					if (OutConditionLine2 == OperateMiddle[OperateMiddle.Count - 1].uValue) {
						// Finding the loop and its next point works as in the split case: Vector3
						// == lookup, then index + 1 with wrap-around inside the in_outFlag group.
						ContourData IndexContourTemp = MiddleSectioningValue.First(c => c.position == OperateMiddle[OperateMiddle.Count - 1].position);
						List<ContourData> IndexContourData = new List<ContourData>();
						IndexContourData = MiddleSectioningValue.Where(c => c.in_outFlag == IndexContourTemp.in_outFlag).Select(c => c).ToList();
						if (IndexContourTemp.index == IndexContourData[IndexContourData.Count - 1].index) {
                            IndexContour = IndexContourData[0].index;
						} else {
                            IndexContour = IndexContourTemp.index + 1;
						}
						float middleValueR3 = 0;
						float middleValueV3 = 0;
						if (OrientationFlag == 1) {
							middleValueR3 = MiddleSectioningValue[IndexContour].zValue;
							middleValueV3 = MiddleSectioningValue[IndexContour].yValue;
						} else if (OrientationFlag == 2) {
							middleValueR3 = MiddleSectioningValue[IndexContour].xValue;
							middleValueV3 = MiddleSectioningValue[IndexContour].zValue;
						} else {
							middleValueR3 = MiddleSectioningValue[IndexContour].yValue;
							middleValueV3 = MiddleSectioningValue[IndexContour].xValue;
						}
						// The next contour point is lower. The new strip is the first contour
						// point, FormerData, the coincident point and the next contour point, with
						// ranges RightMaxTemp and the next point's rValue, both tFlag false.
						if (OutConditionLine2 > middleValueV3) {
							RangeList.Add(new Range(OperateIndex, RightMaxTemp, 1, false));
							OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[Former].position, RightMaxTemp, OutConditionLine1));
							OperateList.Add(new Operate(OperateIndex, FormerData.position, middleValueRight1, OutConditionLine2));
                            OperateList.Add(new Operate(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].position, OperateMiddle[OperateMiddle.Count - 1].rValue, OperateMiddle[OperateMiddle.Count - 1].uValue));
							OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[IndexContour].position, middleValueR3, middleValueV3));
							RangeList.Add(new Range(OperateIndex, middleValueR3, 2, false));

							// Here the whole found strip is finished. All four entries, or all
							// three, are emitted unchanged and indexed as a quad or a triangle.
							if(OperateMiddle.Count == 4){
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

								// Quad indexing as elsewhere: entries 0, 1, 2 form one triangle
								// and entries 3, 0, 2 the other.
								TargetTriangles2.Add(newVertices.Count-4);
								TargetTriangles2.Add(newVertices.Count-3);
								TargetTriangles2.Add(newVertices.Count-2);
								TargetTriangles2.Add(newVertices.Count-1);
								TargetTriangles2.Add(newVertices.Count-4);
								TargetTriangles2.Add(newVertices.Count-2);
							} else{
								newVertices.Add(OperateMiddle[0].position);
								newNormals.Add(ContourNormal);
								newUV.Add(new Vector2((OperateMiddle[0].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[0].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));

								newVertices.Add(OperateMiddle[1].position);
								newNormals.Add(ContourNormal);
								newUV.Add(new Vector2((OperateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));

								newVertices.Add(OperateMiddle[2].position);
								newNormals.Add(ContourNormal);
								newUV.Add(new Vector2((OperateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));

								TargetTriangles2.Add(newVertices.Count-3);
								TargetTriangles2.Add(newVertices.Count-2);
								TargetTriangles2.Add(newVertices.Count-1);
							}
                            // Flags the coincident point used in SectioningValue, as in the
                            // matching branch of the split case.
                            ContourData IndexContourData2 = SectioningValue.First(c => c.position == OperateMiddle[OperateMiddle.Count - 1].position);
							SectioningValue[SectioningValue.IndexOf(IndexContourData2)].isUsedFlag = true;
							//中间交点全部清除
                            for (int i = 0; i < OperateMiddle.Count; i++) {
								OperateList.Remove(OperateMiddle[i]);
							}
							List<Range> item1 = new List<Range>(); 
							item1=RangeList.Where(c=>c.index==TempRange.index).Select(c=>c).ToList();
                            for (int i = 0; i < item1.Count; i++) {
								RangeList.Remove(item1[i]);
							}
						} else {
                            //获取下一个交点
							RangeList.Add(new Range(OperateIndex, RightMaxTemp, 1, true));
                            OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[Former].position, RightMaxTemp, OutConditionLine1));
							OperateList.Add(new Operate(OperateIndex, FormerData.position, middleValueRight1, OutConditionLine2));
                            OperateList.Add(new Operate(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].position, OperateMiddle[OperateMiddle.Count - 1].rValue, OperateMiddle[OperateMiddle.Count - 1].uValue));
							OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[IndexContour].position, middleValueR3, middleValueV3));
							RangeList.Add(new Range(OperateIndex, OperateMiddle[OperateMiddle.Count-1].rValue, 2, true));

							// The found strip is emitted whole here too; only the new strip's
							// ranges differ from the branch above.
							if(OperateMiddle.Count == 4){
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

								TargetTriangles2.Add(newVertices.Count-4);
								TargetTriangles2.Add(newVertices.Count-3);
								TargetTriangles2.Add(newVertices.Count-2);
								TargetTriangles2.Add(newVertices.Count-1);
								TargetTriangles2.Add(newVertices.Count-4);
								TargetTriangles2.Add(newVertices.Count-2);
							} else{
								newVertices.Add(OperateMiddle[0].position);
								newNormals.Add(ContourNormal);
								newUV.Add(new Vector2((OperateMiddle[0].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[0].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));

								newVertices.Add(OperateMiddle[1].position);
								newNormals.Add(ContourNormal);
								newUV.Add(new Vector2((OperateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));

								newVertices.Add(OperateMiddle[2].position);
								newNormals.Add(ContourNormal);
								newUV.Add(new Vector2((OperateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));

								TargetTriangles2.Add(newVertices.Count-3);
								TargetTriangles2.Add(newVertices.Count-2);
								TargetTriangles2.Add(newVertices.Count-1);
							}
							//中间交点全部清除
                            for (int i = 0; i < OperateMiddle.Count; i++) {
								OperateList.Remove(OperateMiddle[i]);
							}
							List<Range> item1 = new List<Range>(); 
							// Removing the found strip's ranges leaves the new strip's tFlag true
							// pair as the lookup target for later pairs.
							item1=RangeList.Where(c=>c.index==TempRange.index).Select(c=>c).ToList();
                            for (int i = 0; i < item1.Count; i++) {
								RangeList.Remove(item1[i]);
							}
						}
					} else {
						//如果Lattr交点不在轮廓点上
						if (OrientationFlag == 1) {
							RangeList.Add(new Range(OperateIndex, RightMaxTemp, 1, false));
							OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[Former].position, RightMaxTemp, OutConditionLine1));
							OperateList.Add(new Operate(OperateIndex, FormerData.position, middleValueRight1, OutConditionLine2));
							Vector3 vectorTemp = new Vector3(0,0,0);
							vectorTemp.x = LocationOfAxis;
							vectorTemp.y = LatterData.yValue;
							// Interpolates from the last entry toward the second-to-last at
							// LatterData's y, as in the split case.
							vectorTemp.z = OperateMiddle[OperateMiddle.Count-1].rValue+(OperateMiddle[OperateMiddle.Count-2].rValue-OperateMiddle[OperateMiddle.Count-1].rValue)*((LatterData.yValue-OperateMiddle[OperateMiddle.Count-1].uValue)/(OperateMiddle[OperateMiddle.Count-2].uValue-OperateMiddle[OperateMiddle.Count-1].uValue));
							OperateList.Add(new Operate(OperateIndex, vectorTemp, vectorTemp.z, vectorTemp.y));
							OperateList.Add(new Operate(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].position, OperateMiddle[OperateMiddle.Count - 1].rValue, OperateMiddle[OperateMiddle.Count - 1].uValue));
							// Marker 2 holds the old last entry's rValue, the new strip's fourth
							// point.
							RangeList.Add(new Range(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].rValue, 2, false));
							// Finished part: entries 0, 1 and 2 plus the crossing for four
							// entries, or entries 0 and 1 plus the crossing for three. The old
							// last entry is not emitted.
							if(OperateMiddle.Count == 4){
								newVertices.Add(OperateMiddle[0].position);
								newNormals.Add(ContourNormal);
								newUV.Add(new Vector2((OperateMiddle[0].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[0].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));

								newVertices.Add(OperateMiddle[1].position);
								newNormals.Add(ContourNormal);
								newUV.Add(new Vector2((OperateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));

								newVertices.Add(OperateMiddle[2].position);
								newNormals.Add(ContourNormal);
								newUV.Add(new Vector2((OperateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));

								newVertices.Add(vectorTemp);
								newNormals.Add(ContourNormal);
								newUV.Add(new Vector2((vectorTemp.z - BorderRightMin) / (BorderRightMax - BorderRightMin), (vectorTemp.y - BorderUpMin) / (BorderUpMax - BorderUpMin)));

								TargetTriangles2.Add(newVertices.Count-4);
								TargetTriangles2.Add(newVertices.Count-3);
								TargetTriangles2.Add(newVertices.Count-2);
								TargetTriangles2.Add(newVertices.Count-1);
								TargetTriangles2.Add(newVertices.Count-4);
								TargetTriangles2.Add(newVertices.Count-2);
							} else{
								newVertices.Add(OperateMiddle[0].position);
								newNormals.Add(ContourNormal);
								newUV.Add(new Vector2((OperateMiddle[0].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[0].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));

								newVertices.Add(OperateMiddle[1].position);
								newNormals.Add(ContourNormal);
								newUV.Add(new Vector2((OperateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));

								newVertices.Add(vectorTemp);
								newNormals.Add(ContourNormal);
								newUV.Add(new Vector2((vectorTemp.z - BorderRightMin) / (BorderRightMax - BorderRightMin), (vectorTemp.y - BorderUpMin) / (BorderUpMax - BorderUpMin)));

								TargetTriangles2.Add(newVertices.Count-3);
								TargetTriangles2.Add(newVertices.Count-2);
								TargetTriangles2.Add(newVertices.Count-1);
							}
						} else if (OrientationFlag == 2) {
							// OrientationFlag 2 version: the crossing solves for x at LatterData's
							// z. Everything else matches the flag 1 branch.
							RangeList.Add(new Range(OperateIndex, RightMaxTemp, 1, false));
							OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[Former].position, RightMaxTemp, OutConditionLine1));
							OperateList.Add(new Operate(OperateIndex, FormerData.position, middleValueRight1, OutConditionLine2));
							Vector3 vectorTemp = new Vector3(0,0,0);
							vectorTemp.y = LocationOfAxis;
							vectorTemp.z = LatterData.zValue;
							// Same two-point interpolation on the found strip's second side, in x
							// and z.
							vectorTemp.x = OperateMiddle[OperateMiddle.Count-1].rValue+(OperateMiddle[OperateMiddle.Count-2].rValue-OperateMiddle[OperateMiddle.Count-1].rValue)*((LatterData.zValue-OperateMiddle[OperateMiddle.Count-1].uValue)/(OperateMiddle[OperateMiddle.Count-2].uValue-OperateMiddle[OperateMiddle.Count-1].uValue));
							OperateList.Add(new Operate(OperateIndex, vectorTemp, vectorTemp.x, vectorTemp.z));
							OperateList.Add(new Operate(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].position, OperateMiddle[OperateMiddle.Count - 1].rValue, OperateMiddle[OperateMiddle.Count - 1].uValue));
							RangeList.Add(new Range(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].rValue, 2, false));
							if(OperateMiddle.Count == 4){
								newVertices.Add(OperateMiddle[0].position);
								newNormals.Add(ContourNormal);
								newUV.Add(new Vector2((OperateMiddle[0].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[0].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));

								newVertices.Add(OperateMiddle[1].position);
								newNormals.Add(ContourNormal);
								newUV.Add(new Vector2((OperateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));

								newVertices.Add(OperateMiddle[2].position);
								newNormals.Add(ContourNormal);
								newUV.Add(new Vector2((OperateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));

								newVertices.Add(vectorTemp);
								newNormals.Add(ContourNormal);
								newUV.Add(new Vector2((vectorTemp.x - BorderRightMin) / (BorderRightMax - BorderRightMin), (vectorTemp.z - BorderUpMin) / (BorderUpMax - BorderUpMin)));

								TargetTriangles2.Add(newVertices.Count-4);
								TargetTriangles2.Add(newVertices.Count-3);
								TargetTriangles2.Add(newVertices.Count-2);
								TargetTriangles2.Add(newVertices.Count-1);
								TargetTriangles2.Add(newVertices.Count-4);
								TargetTriangles2.Add(newVertices.Count-2);
							} else{
								newVertices.Add(OperateMiddle[0].position);
								newNormals.Add(ContourNormal);
								newUV.Add(new Vector2((OperateMiddle[0].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[0].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));

								newVertices.Add(OperateMiddle[1].position);
								newNormals.Add(ContourNormal);
								newUV.Add(new Vector2((OperateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));

								newVertices.Add(vectorTemp);
								newNormals.Add(ContourNormal);
								newUV.Add(new Vector2((vectorTemp.x - BorderRightMin) / (BorderRightMax - BorderRightMin), (vectorTemp.z - BorderUpMin) / (BorderUpMax - BorderUpMin)));

								TargetTriangles2.Add(newVertices.Count-3);
								TargetTriangles2.Add(newVertices.Count-2);
								TargetTriangles2.Add(newVertices.Count-1);
							}
						} else {
							// Remaining orientation: the crossing solves for y at LatterData's x.
							RangeList.Add(new Range(OperateIndex, RightMaxTemp, 1, false));
							OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[Former].position, RightMaxTemp, OutConditionLine1));
							OperateList.Add(new Operate(OperateIndex, FormerData.position, middleValueRight1, OutConditionLine2));
							Vector3 vectorTemp = new Vector3(0,0,0);
							vectorTemp.z = LocationOfAxis;
							vectorTemp.x = LatterData.xValue;
							// Same second-side interpolation, in y and x.
							vectorTemp.y = OperateMiddle[OperateMiddle.Count-1].rValue+(OperateMiddle[OperateMiddle.Count-2].rValue-OperateMiddle[OperateMiddle.Count-1].rValue)*((LatterData.xValue-OperateMiddle[OperateMiddle.Count-1].uValue)/(OperateMiddle[OperateMiddle.Count-2].uValue-OperateMiddle[OperateMiddle.Count-1].uValue));
							OperateList.Add(new Operate(OperateIndex, vectorTemp, vectorTemp.y, vectorTemp.x));
							OperateList.Add(new Operate(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].position, OperateMiddle[OperateMiddle.Count - 1].rValue, OperateMiddle[OperateMiddle.Count - 1].uValue));
							RangeList.Add(new Range(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].rValue, 2, false));
							if(OperateMiddle.Count == 4){
								newVertices.Add(OperateMiddle[0].position);
								newNormals.Add(ContourNormal);
								newUV.Add(new Vector2((OperateMiddle[0].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[0].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));

								newVertices.Add(OperateMiddle[1].position);
								newNormals.Add(ContourNormal);
								newUV.Add(new Vector2((OperateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));

								newVertices.Add(OperateMiddle[2].position);
								newNormals.Add(ContourNormal);
								newUV.Add(new Vector2((OperateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));

								newVertices.Add(vectorTemp);
								newNormals.Add(ContourNormal);
								newUV.Add(new Vector2((vectorTemp.y - BorderRightMin) / (BorderRightMax - BorderRightMin), (vectorTemp.x - BorderUpMin) / (BorderUpMax - BorderUpMin)));

								TargetTriangles2.Add(newVertices.Count-4);
								TargetTriangles2.Add(newVertices.Count-3);
								TargetTriangles2.Add(newVertices.Count-2);
								TargetTriangles2.Add(newVertices.Count-1);
								TargetTriangles2.Add(newVertices.Count-4);
								TargetTriangles2.Add(newVertices.Count-2);
							} else{
								newVertices.Add(OperateMiddle[0].position);
								newNormals.Add(ContourNormal);
								newUV.Add(new Vector2((OperateMiddle[0].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[0].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));

								newVertices.Add(OperateMiddle[1].position);
								newNormals.Add(ContourNormal);
								newUV.Add(new Vector2((OperateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));

								newVertices.Add(vectorTemp);
								newNormals.Add(ContourNormal);
								newUV.Add(new Vector2((vectorTemp.y - BorderRightMin) / (BorderRightMax - BorderRightMin), (vectorTemp.x - BorderUpMin) / (BorderUpMax - BorderUpMin)));

								TargetTriangles2.Add(newVertices.Count-3);
								TargetTriangles2.Add(newVertices.Count-2);
								TargetTriangles2.Add(newVertices.Count-1);
							}
						}
						//中间交点全部清除
                        for (int i = 0; i < OperateMiddle.Count; i++) {
							OperateList.Remove(OperateMiddle[i]);
						}
						List<Range> item1 = new List<Range>(); 
						// The found strip's ranges are dropped, and the new strip's RightMaxTemp
						// and old-last ranges replace them.
						item1=RangeList.Where(c=>c.index==TempRange.index).Select(c=>c).ToList();
                        for (int i = 0; i < item1.Count; i++) {
							RangeList.Remove(item1[i]);
						}
					}
				} else if (TempRange.tFlag) {
					// PointFlag false with tFlag: the new strip copies old entries 0 and 1 and the
					// old last entry, then ends at the Latter contour point. No interpolation is
					// done and no triangles are emitted.
					RangeList.Add(new Range(OperateIndex, OperateMiddle[0].rValue, 1, false));
					RangeList.Add(new Range(OperateIndex, RightMaxTemp, 2, false));
					OperateList.Add(new Operate(OperateIndex, OperateMiddle[0].position, OperateMiddle[0].rValue, OperateMiddle[0].uValue));
					OperateList.Add(new Operate(OperateIndex, OperateMiddle[1].position, OperateMiddle[1].rValue, OperateMiddle[1].uValue));
					OperateList.Add(new Operate(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].position, OperateMiddle[OperateMiddle.Count - 1].rValue, OperateMiddle[OperateMiddle.Count - 1].uValue));
					// Latter carries RightMaxTemp and OutConditionLine1 here because PointFlag is
					// false.
					OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[Latter].position, RightMaxTemp, OutConditionLine1));
					//中间交点全部清除
                    for (int i = 0; i < OperateMiddle.Count; i++) {
						OperateList.Remove(OperateMiddle[i]);
					}
					List<Range> item1 = new List<Range>(); 
					item1=RangeList.Where(c=>c.index==TempRange.index).Select(c=>c).ToList();
                    for (int i = 0; i < item1.Count; i++) {
						RangeList.Remove(item1[i]);
					}
				} else {
					// PointFlag false without tFlag: the old first side is cut at LatterData's
					// uValue. The new strip is old entry 0, the crossing, FormerData and the
					// Latter contour point, and the old strip's remaining part is emitted.
					RangeList.Add(new Range(OperateIndex, OperateMiddle[0].rValue, 1, false));
					RangeList.Add(new Range(OperateIndex, RightMaxTemp, 2, false));
					OperateList.Add(new Operate(OperateIndex, OperateMiddle[0].position, OperateMiddle[0].rValue, OperateMiddle[0].uValue));
					if (OrientationFlag == 1) {
						Vector3 vectorTemp = new Vector3(0,0,0);
						vectorTemp.x = LocationOfAxis;
						vectorTemp.y = LatterData.yValue;
						// The crossing moves from entry 0 toward entry 1 by (LatterData u − entry
						// 0 u)/(entry 1 u − entry 0 u). Example: entry 0 at r 1, u 2, entry 1 at r
						// 5, u 6 and LatterData at u 3 give r = 1 + 4 × 1/4 = 2.
						vectorTemp.z = OperateMiddle[0].rValue+(OperateMiddle[1].rValue-OperateMiddle[0].rValue)*((LatterData.yValue-OperateMiddle[0].uValue)/(OperateMiddle[1].uValue-OperateMiddle[0].uValue));
						OperateList.Add(new Operate(OperateIndex, vectorTemp, vectorTemp.z, vectorTemp.y));
						newVertices.Add(vectorTemp);
						newNormals.Add(ContourNormal);
						newUV.Add(new Vector2((vectorTemp.z - BorderRightMin) / (BorderRightMax - BorderRightMin), (vectorTemp.y - BorderUpMin) / (BorderUpMax - BorderUpMin)));
					} else if (OrientationFlag == 2) {
						Vector3 vectorTemp = new Vector3(0,0,0);
						vectorTemp.y = LocationOfAxis;
						vectorTemp.z = LatterData.zValue;
						vectorTemp.x = OperateMiddle[0].rValue+(OperateMiddle[1].rValue-OperateMiddle[0].rValue)*((LatterData.zValue-OperateMiddle[0].uValue)/(OperateMiddle[1].uValue-OperateMiddle[0].uValue));
						OperateList.Add(new Operate(OperateIndex, vectorTemp, vectorTemp.x, vectorTemp.z));
						newVertices.Add(vectorTemp);
						newNormals.Add(ContourNormal);
						newUV.Add(new Vector2((vectorTemp.x - BorderRightMin) / (BorderRightMax - BorderRightMin), (vectorTemp.z - BorderUpMin) / (BorderUpMax - BorderUpMin)));
					} else {
						Vector3 vectorTemp = new Vector3(0,0,0);
						vectorTemp.z = LocationOfAxis;
						vectorTemp.x = LatterData.xValue;
						vectorTemp.y = OperateMiddle[0].rValue+(OperateMiddle[1].rValue-OperateMiddle[0].rValue)*((LatterData.xValue-OperateMiddle[0].uValue)/(OperateMiddle[1].uValue-OperateMiddle[0].uValue));
						OperateList.Add(new Operate(OperateIndex, vectorTemp, vectorTemp.y, vectorTemp.x));
						newVertices.Add(vectorTemp);
						newNormals.Add(ContourNormal);
						newUV.Add(new Vector2((vectorTemp.y - BorderRightMin) / (BorderRightMax - BorderRightMin), (vectorTemp.x - BorderUpMin) / (BorderUpMax - BorderUpMin)));
					}
					// These two entries finish the new strip after the crossing. Its ranges, old
					// entry 0's rValue and RightMaxTemp, were added at the start of this branch.
					OperateList.Add(new Operate(OperateIndex, FormerData.position, middleValueRight1, OutConditionLine2));
					OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[Latter].position, RightMaxTemp, OutConditionLine1));
					// Finished part: the crossing appended above with entries 1, 2 and 3, or with
					// entries 1 and 2 for a three-entry strip.
					if(OperateMiddle.Count == 4){
						newVertices.Add(OperateMiddle[1].position);
						newNormals.Add(ContourNormal);
						newUV.Add(new Vector2((OperateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));

						newVertices.Add(OperateMiddle[2].position);
						newNormals.Add(ContourNormal);
						newUV.Add(new Vector2((OperateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));

						newVertices.Add(OperateMiddle[3].position);
						newNormals.Add(ContourNormal);
						newUV.Add(new Vector2((OperateMiddle[3].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[3].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));

						TargetTriangles2.Add(newVertices.Count-4);
						TargetTriangles2.Add(newVertices.Count-3);
						TargetTriangles2.Add(newVertices.Count-2);
						TargetTriangles2.Add(newVertices.Count-1);
						TargetTriangles2.Add(newVertices.Count-4);
						TargetTriangles2.Add(newVertices.Count-2);
					} else{
						newVertices.Add(OperateMiddle[1].position);
						newNormals.Add(ContourNormal);
						newUV.Add(new Vector2((OperateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));

						newVertices.Add(OperateMiddle[2].position);
						newNormals.Add(ContourNormal);
						newUV.Add(new Vector2((OperateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));

						// With three entries: the crossing, entry 1 and entry 2 make one triangle.
						TargetTriangles2.Add(newVertices.Count-3);
						TargetTriangles2.Add(newVertices.Count-2);
						TargetTriangles2.Add(newVertices.Count-1);
					}
					//中间交点全部清除
                    for (int i = 0; i < OperateMiddle.Count; i++) {
						OperateList.Remove(OperateMiddle[i]);
					}
					List<Range> item1 = new List<Range>(); 
					item1=RangeList.Where(c=>c.index==TempRange.index).Select(c=>c).ToList();
                    for (int i = 0; i < item1.Count; i++) {
						RangeList.Remove(item1[i]);
					}
				}
			}
        } else if (OutConditionLine3 > OutConditionLine2) {
            // One successor index serves this whole case; the closing path with PointFlag false
            // writes no entries under it.
            OperateIndex += 1;
			// PointFlag true: two strips meet at this pair, one found through FormerData's rValue
			// and one through LatterData's. They are joined into one new strip that keeps strip
			// 1's first side and strip 2's second side.
			if (PointFlag) {
				List<Operate> OperateMiddle1 = new List<Operate>();
				List<Operate> OperateMiddle2 = new List<Operate>();
				// Both lookups use exact float equality and throw if either cut point has no
				// matching Range.
				Range TempRange1 = RangeList.First(c => c.rValue == middleValueRight1);
				Range TempRange2 = RangeList.First(c => c.rValue == middleValueRight2);
				// Both entry lists are copied before any removal, so clearing strip 1 below leaves
				// OperateMiddle2 unchanged.
				OperateMiddle1 = OperateList.Where(c => c.index == TempRange1.index).Select(c => c).ToList();
				OperateMiddle2 = OperateList.Where(c => c.index == TempRange2.index).Select(c => c).ToList();
				// The joined strip starts with strip 1's entry 0, and its marker 1 range, added
				// further down, holds that entry's rValue.
				OperateList.Add(new Operate(OperateIndex, OperateMiddle1[0].position, OperateMiddle1[0].rValue, OperateMiddle1[0].uValue));
				// With tFlag on strip 1, its entry 1 is copied as it is and nothing of strip 1 is
				// emitted.
				if (TempRange1.tFlag) {
					OperateList.Add(new Operate(OperateIndex, OperateMiddle1[1].position, OperateMiddle1[1].rValue, OperateMiddle1[1].uValue));
				} else {
					// Otherwise strip 1's first side is cut at LatterData's uValue, the same value
					// the code stores for FormerData when it opens a strip. The crossing and strip
					// 1's entries 1, 2 and, if present, 3 close strip 1 as a quad or a triangle.
					if (OrientationFlag == 1) {
						Vector3 vectorTemp = new Vector3(0,0,0);
						vectorTemp.x = LocationOfAxis;
						vectorTemp.y = LatterData.yValue;
						// The crossing moves from strip 1's entry 0 toward its entry 1, with the
						// same ratio as the other first-side interpolations.
						vectorTemp.z = OperateMiddle1[0].rValue+(OperateMiddle1[1].rValue-OperateMiddle1[0].rValue)*((LatterData.yValue-OperateMiddle1[0].uValue)/(OperateMiddle1[1].uValue-OperateMiddle1[0].uValue));
						OperateList.Add(new Operate(OperateIndex, vectorTemp, vectorTemp.z, vectorTemp.y));
						newVertices.Add(vectorTemp);
						newNormals.Add(ContourNormal);
						newUV.Add(new Vector2((vectorTemp.z - BorderRightMin) / (BorderRightMax - BorderRightMin), (vectorTemp.y - BorderUpMin) / (BorderUpMax - BorderUpMin)));
					} else if (OrientationFlag == 2) {
						Vector3 vectorTemp = new Vector3(0,0,0);
						vectorTemp.y = LocationOfAxis;
						vectorTemp.z = LatterData.zValue;
						vectorTemp.x = OperateMiddle1[0].rValue+(OperateMiddle1[1].rValue-OperateMiddle1[0].rValue)*((LatterData.zValue-OperateMiddle1[0].uValue)/(OperateMiddle1[1].uValue-OperateMiddle1[0].uValue));
						OperateList.Add(new Operate(OperateIndex, vectorTemp, vectorTemp.x, vectorTemp.z));
						newVertices.Add(vectorTemp);
						newNormals.Add(ContourNormal);
						newUV.Add(new Vector2((vectorTemp.x - BorderRightMin) / (BorderRightMax - BorderRightMin), (vectorTemp.z - BorderUpMin) / (BorderUpMax - BorderUpMin)));
					} else {
						Vector3 vectorTemp = new Vector3(0,0,0);
						vectorTemp.z = LocationOfAxis;
						vectorTemp.x = LatterData.xValue;
						vectorTemp.y = OperateMiddle1[0].rValue+(OperateMiddle1[1].rValue-OperateMiddle1[0].rValue)*((LatterData.xValue-OperateMiddle1[0].uValue)/(OperateMiddle1[1].uValue-OperateMiddle1[0].uValue));
						OperateList.Add(new Operate(OperateIndex, vectorTemp, vectorTemp.y, vectorTemp.x));
						newVertices.Add(vectorTemp);
						newNormals.Add(ContourNormal);
						newUV.Add(new Vector2((vectorTemp.y - BorderRightMin) / (BorderRightMax - BorderRightMin), (vectorTemp.x - BorderUpMin) / (BorderUpMax - BorderUpMin)));
					}
					// Strip 1's entries 1 and 2 follow the crossing. With four entries, entry 3
					// completes the quad below.
					newVertices.Add(OperateMiddle1[1].position);
					newNormals.Add(ContourNormal);
					newUV.Add(new Vector2((OperateMiddle1[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle1[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));

					newVertices.Add(OperateMiddle1[2].position);
					newNormals.Add(ContourNormal);
					newUV.Add(new Vector2((OperateMiddle1[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle1[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));

					if(OperateMiddle1.Count == 4){
						newVertices.Add(OperateMiddle1[3].position);
						newNormals.Add(ContourNormal);
						newUV.Add(new Vector2((OperateMiddle1[3].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle1[3].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));

						TargetTriangles2.Add(newVertices.Count-4);
						TargetTriangles2.Add(newVertices.Count-3);
						TargetTriangles2.Add(newVertices.Count-2);
						TargetTriangles2.Add(newVertices.Count-1);
						TargetTriangles2.Add(newVertices.Count-4);
						TargetTriangles2.Add(newVertices.Count-2);
					} else{
						TargetTriangles2.Add(newVertices.Count-3);
						TargetTriangles2.Add(newVertices.Count-2);
						TargetTriangles2.Add(newVertices.Count-1);
					}
				}
                // Strip 1's entries and ranges are removed before strip 2 is handled. Strip 2 is
                // still reached through OperateMiddle2 and TempRange2.index.
                for (int i = 0; i < OperateMiddle1.Count; i++) {
					OperateList.Remove(OperateMiddle1[i]);
				}
				List<Range> item1 = new List<Range>(); 
				item1=RangeList.Where(c=>c.index==TempRange1.index).Select(c=>c).ToList();
                for (int i = 0; i < item1.Count; i++) {
					RangeList.Remove(item1[i]);
				}
				// Strip 2's last entry has exactly the cut's uValue. The joined strip then
				// continues along the contour from that point, which is found and stepped past as
				// in the other coincident branches.
				if (OutConditionLine2 == OperateMiddle2[OperateMiddle2.Count - 1].uValue) {
					ContourData IndexContourTemp = MiddleSectioningValue.First(c => c.position == OperateMiddle2[OperateMiddle2.Count - 1].position);
					List<ContourData> IndexContourData = new List<ContourData>();
					// The in_outFlag group again defines the loop, and the step wraps from the
					// group's last index to its first.
					IndexContourData = MiddleSectioningValue.Where(c => c.in_outFlag == IndexContourTemp.in_outFlag).Select(c => c).ToList();
					if (IndexContourTemp.index == IndexContourData[IndexContourData.Count - 1].index) {
						IndexContour = IndexContourData[0].index;
					} else {
						IndexContour = IndexContourTemp.index + 1;
					}
					float middleValueR3 = 0;
					float middleValueV3 = 0;
					if (OrientationFlag == 1) {
						middleValueR3 = MiddleSectioningValue[IndexContour].zValue;
						middleValueV3 = MiddleSectioningValue[IndexContour].yValue;
					} else if (OrientationFlag == 2) {
						middleValueR3 = MiddleSectioningValue[IndexContour].xValue;
						middleValueV3 = MiddleSectioningValue[IndexContour].zValue;
					} else {
						middleValueR3 = MiddleSectioningValue[IndexContour].yValue;
						middleValueV3 = MiddleSectioningValue[IndexContour].xValue;
					}
					// The next contour point is lower. The joined strip gets strip 2's last entry
					// and the next contour point, with ranges strip 1's entry 0 rValue and the
					// next point's rValue, both tFlag false. Strip 2 is emitted whole, and its
					// last point is flagged used.
					if (OutConditionLine2 > middleValueV3) {
						RangeList.Add(new Range(OperateIndex, OperateMiddle1[0].rValue, 1, false));
						RangeList.Add(new Range(OperateIndex, middleValueR3, 2, false));
						OperateList.Add(new Operate(OperateIndex, OperateMiddle2[OperateMiddle2.Count - 1].position, OperateMiddle2[OperateMiddle2.Count - 1].rValue, OperateMiddle2[OperateMiddle2.Count - 1].uValue));
						OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[IndexContour].position, middleValueR3, middleValueV3));
						// Strip 2 is emitted unchanged: four entries as a quad, three as one
						// triangle.
						if (OperateMiddle2.Count == 4) {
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
						} else {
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
						// Same used-flag lookup by position as in the other coincident branches;
						// First throws if no SectioningValue entry matches.
						ContourData IndexContourData2 = SectioningValue.First(c => c.position == OperateMiddle2[OperateMiddle2.Count - 1].position);
						SectioningValue[SectioningValue.IndexOf(IndexContourData2)].isUsedFlag = true;
						//中间交点全部清除
						for (int i = 0; i < OperateMiddle2.Count; i++) {
							OperateList.Remove(OperateMiddle2[i]);
						}
						List<Range> item2 = new List<Range>(); 
						item2=RangeList.Where(c=>c.index==TempRange2.index).Select(c=>c).ToList();
						for (int i = 0; i < item2.Count; i++) {
							RangeList.Remove(item2[i]);
						}
					} else {
						// The next contour point is not lower. The entries are the same, but both
						// ranges get tFlag true with marker 2 on the coincident point's rValue,
						// and no used flag is set.
						RangeList.Add(new Range(OperateIndex, OperateMiddle1[0].rValue, 1, true));
						RangeList.Add(new Range(OperateIndex, OperateMiddle2[OperateMiddle2.Count - 1].rValue, 2, true));
						OperateList.Add(new Operate(OperateIndex, OperateMiddle2[OperateMiddle2.Count - 1].position, OperateMiddle2[OperateMiddle2.Count - 1].rValue, OperateMiddle2[OperateMiddle2.Count - 1].uValue));
						OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[IndexContour].position, middleValueR3, middleValueV3));
						if (OperateMiddle2.Count == 4) {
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
						} else {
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
						//中间交点全部清除
						for (int i = 0; i < OperateMiddle2.Count; i++) {
							// Strip 2 is cleared here and again after this branch. Either way, its
							// index no longer appears in OperateList or RangeList afterward.
							OperateList.Remove(OperateMiddle2[i]);
						}
						List<Range> item2 = new List<Range>(); 
						item2=RangeList.Where(c=>c.index==TempRange2.index).Select(c=>c).ToList();
						for (int i = 0; i < item2.Count; i++) {
							RangeList.Remove(item2[i]);
						}
					}
				} else {
					// Strip 2's last entry is off the cut. Its entries 0 and 1, then entry 2 for
					// four entries, plus the crossing on its second side close strip 2. The
					// crossing becomes the joined strip's third entry.
					newVertices.Add(OperateMiddle2[0].position);
					newNormals.Add(ContourNormal);
					newUV.Add(new Vector2((OperateMiddle2[0].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle2[0].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));

					newVertices.Add(OperateMiddle2[1].position);
					newNormals.Add(ContourNormal);
					newUV.Add(new Vector2((OperateMiddle2[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle2[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));

					// A four-entry strip 2 has its crossing between entries 3 and 2; a three-entry
					// one between entries 2 and 1.
					if(OperateMiddle2.Count == 4){
						newVertices.Add(OperateMiddle2[2].position);
						newNormals.Add(ContourNormal);
						newUV.Add(new Vector2((OperateMiddle2[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle2[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));

						if (OrientationFlag == 1) {
							Vector3 vectorTemp = new Vector3(0,0,0);
							vectorTemp.x = LocationOfAxis;
							vectorTemp.y = LatterData.yValue;
							// Example: entry 3 at r 10, u 0, entry 2 at r 6, u 8 and LatterData at
							// u 2 give r = 10 + (6 − 10) × 2/8 = 9.
							vectorTemp.z = OperateMiddle2[3].rValue+(OperateMiddle2[2].rValue-OperateMiddle2[3].rValue)*((LatterData.yValue-OperateMiddle2[3].uValue)/(OperateMiddle2[2].uValue-OperateMiddle2[3].uValue));
							OperateList.Add(new Operate(OperateIndex, vectorTemp, vectorTemp.z, vectorTemp.y));
							newVertices.Add(vectorTemp);
							newNormals.Add(ContourNormal);
							newUV.Add(new Vector2((vectorTemp.z - BorderRightMin) / (BorderRightMax - BorderRightMin), (vectorTemp.y - BorderUpMin) / (BorderUpMax - BorderUpMin)));
						} else if (OrientationFlag == 2) {
							Vector3 vectorTemp = new Vector3(0,0,0);
							vectorTemp.y = LocationOfAxis;
							vectorTemp.z = LatterData.zValue;
							vectorTemp.x = OperateMiddle2[3].rValue+(OperateMiddle2[2].rValue-OperateMiddle2[3].rValue)*((LatterData.zValue-OperateMiddle2[3].uValue)/(OperateMiddle2[2].uValue-OperateMiddle2[3].uValue));
							OperateList.Add(new Operate(OperateIndex, vectorTemp, vectorTemp.x, vectorTemp.z));
							newVertices.Add(vectorTemp);
							newNormals.Add(ContourNormal);
							newUV.Add(new Vector2((vectorTemp.x - BorderRightMin) / (BorderRightMax - BorderRightMin), (vectorTemp.z - BorderUpMin) / (BorderUpMax - BorderUpMin)));
						} else {
							Vector3 vectorTemp = new Vector3(0,0,0);
							vectorTemp.z = LocationOfAxis;
							vectorTemp.x = LatterData.xValue;
							vectorTemp.y = OperateMiddle2[3].rValue+(OperateMiddle2[2].rValue-OperateMiddle2[3].rValue)*((LatterData.xValue-OperateMiddle2[3].uValue)/(OperateMiddle2[2].uValue-OperateMiddle2[3].uValue));
							OperateList.Add(new Operate(OperateIndex, vectorTemp, vectorTemp.y, vectorTemp.x));
							newVertices.Add(vectorTemp);
							newNormals.Add(ContourNormal);
							newUV.Add(new Vector2((vectorTemp.y - BorderRightMin) / (BorderRightMax - BorderRightMin), (vectorTemp.x - BorderUpMin) / (BorderUpMax - BorderUpMin)));
						}
						// The joined strip ends at strip 2's entry 3. Its ranges are strip 1's
						// entry 0 rValue and strip 2's entry 3 rValue.
						RangeList.Add(new Range(OperateIndex, OperateMiddle1[0].rValue, 1, false));
						OperateList.Add(new Operate(OperateIndex, OperateMiddle2[3].position, OperateMiddle2[3].rValue, OperateMiddle2[3].uValue));
						RangeList.Add(new Range(OperateIndex, OperateMiddle2[3].rValue, 2, false));
						// The four vertices are strip 2's entries 0, 1, 2 and the crossing,
						// indexed as a quad.
						TargetTriangles2.Add(newVertices.Count-4);
						TargetTriangles2.Add(newVertices.Count-3);
						TargetTriangles2.Add(newVertices.Count-2);
						TargetTriangles2.Add(newVertices.Count-1);
						TargetTriangles2.Add(newVertices.Count-4);
						TargetTriangles2.Add(newVertices.Count-2);
					} else{
						// Three-entry strip 2: the crossing lies between entries 2 and 1, and
						// entries 0 and 1 with the crossing form one triangle.
						if (OrientationFlag == 1) {
							Vector3 vectorTemp = new Vector3(0,0,0);
							vectorTemp.x = LocationOfAxis;
							vectorTemp.y = LatterData.yValue;
							vectorTemp.z = OperateMiddle2[2].rValue+(OperateMiddle2[1].rValue-OperateMiddle2[2].rValue)*((LatterData.yValue-OperateMiddle2[2].uValue)/(OperateMiddle2[1].uValue-OperateMiddle2[2].uValue));
							OperateList.Add(new Operate(OperateIndex, vectorTemp, vectorTemp.z, vectorTemp.y));
							newVertices.Add(vectorTemp);
							newNormals.Add(ContourNormal);
							newUV.Add(new Vector2((vectorTemp.z - BorderRightMin) / (BorderRightMax - BorderRightMin), (vectorTemp.y - BorderUpMin) / (BorderUpMax - BorderUpMin)));
						} else if (OrientationFlag == 2) {
							Vector3 vectorTemp = new Vector3(0,0,0);
							vectorTemp.y = LocationOfAxis;
							vectorTemp.z = LatterData.zValue;
							vectorTemp.x = OperateMiddle2[2].rValue+(OperateMiddle2[1].rValue-OperateMiddle2[2].rValue)*((LatterData.zValue-OperateMiddle2[2].uValue)/(OperateMiddle2[1].uValue-OperateMiddle2[2].uValue));
							OperateList.Add(new Operate(OperateIndex, vectorTemp, vectorTemp.x, vectorTemp.z));
							newVertices.Add(vectorTemp);
							newNormals.Add(ContourNormal);
							newUV.Add(new Vector2((vectorTemp.x - BorderRightMin) / (BorderRightMax - BorderRightMin), (vectorTemp.z - BorderUpMin) / (BorderUpMax - BorderUpMin)));
						} else {
							Vector3 vectorTemp = new Vector3(0,0,0);
							vectorTemp.z = LocationOfAxis;
							vectorTemp.x = LatterData.xValue;
							vectorTemp.y = OperateMiddle2[2].rValue+(OperateMiddle2[1].rValue-OperateMiddle2[2].rValue)*((LatterData.xValue-OperateMiddle2[2].uValue)/(OperateMiddle2[1].uValue-OperateMiddle2[2].uValue));
							OperateList.Add(new Operate(OperateIndex, vectorTemp, vectorTemp.y, vectorTemp.x));
							newVertices.Add(vectorTemp);
							newNormals.Add(ContourNormal);
							newUV.Add(new Vector2((vectorTemp.y - BorderRightMin) / (BorderRightMax - BorderRightMin), (vectorTemp.x - BorderUpMin) / (BorderUpMax - BorderUpMin)));
						}
						// The joined strip ends at strip 2's entry 2, its last, and marker 2 holds
						// that entry's rValue.
						RangeList.Add(new Range(OperateIndex, OperateMiddle1[0].rValue, 1, false));
						OperateList.Add(new Operate(OperateIndex, OperateMiddle2[2].position, OperateMiddle2[2].rValue, OperateMiddle2[2].uValue));
						RangeList.Add(new Range(OperateIndex, OperateMiddle2[2].rValue, 2, false));
						TargetTriangles2.Add(newVertices.Count-3);
						TargetTriangles2.Add(newVertices.Count-2);
						TargetTriangles2.Add(newVertices.Count-1);
					}
				}
				//中间交点全部清除
                for (int i = 0; i < OperateMiddle2.Count; i++) {
					// Strip 2 is cleared on every path of the merge, so after this neither of the
					// two joined strips' old indexes remains.
					OperateList.Remove(OperateMiddle2[i]);
				}
				List<Range> item3 = new List<Range>(); 
				item3=RangeList.Where(c=>c.index==TempRange2.index).Select(c=>c).ToList();
                for (int i = 0; i < item3.Count; i++) {
					RangeList.Remove(item3[i]);
				}
			} else {
				// PointFlag false: the strip found by FormerData's rValue ends at this pair. Its
				// entries are emitted unchanged as a quad or triangle, and it is removed with no
				// successor. The lookup is exact and throws on no match.
				Range TempRange = RangeList.First(c => c.rValue == middleValueRight1);
				OperateMiddle = new List<Operate>();
				OperateMiddle = OperateList.Where(c => c.index == TempRange.index).Select(c => c).ToList();
				if (OperateMiddle.Count == 4) {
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

					// Quad from the strip's four entries: triangles 0, 1, 2 and 3, 0, 2 in the
					// order the entries were added.
					TargetTriangles2.Add(newVertices.Count - 4);
					TargetTriangles2.Add(newVertices.Count - 3);
					TargetTriangles2.Add(newVertices.Count - 2);
					TargetTriangles2.Add(newVertices.Count - 1);
					TargetTriangles2.Add(newVertices.Count - 4);
					TargetTriangles2.Add(newVertices.Count - 2);
				} else {
					// With three entries the whole strip is one triangle.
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
				//中间交点全部清除
                for (int i = 0; i < OperateMiddle.Count; i++) {
					// Removing the strip's entries and ranges closes it for good; no later lookup
					// can find it.
					OperateList.Remove(OperateMiddle[i]);
				}
				List<Range> item1 = new List<Range>(); 
				item1=RangeList.Where(c=>c.index==TempRange.index).Select(c=>c).ToList();
                for (int i = 0; i < item1.Count; i++) {
					RangeList.Remove(item1[i]);
				}
			}
        } else {
            // First point at or above the cut and second at or below it. The strip whose Range
            // equals FormerData's rValue continues past this pair; the lookup is exact and throws
            // on no match.
            Range TempRange = RangeList.First(c => c.rValue == middleValueRight1);
            OperateMiddle = new List<Operate>();
            OperateMiddle = OperateList.Where(c => c.index == TempRange.index).Select(c => c).ToList();
            OperateIndex += 1;

            // PointFlag true: the strip keeps its first side and gets a new second side through
            // LatterData and the Latter contour point. Latter carries RightMinTemp when PointFlag
            // is true.
            if (PointFlag) {
                if (TempRange.tFlag) {
                    // tFlag: old entries 0 and 1 are copied as they are, and nothing is emitted.
                    RangeList.Add(new Range(OperateIndex, OperateMiddle[0].rValue, 1, false));
                    RangeList.Add(new Range(OperateIndex, RightMinTemp, 2, false));
                    OperateList.Add(new Operate(OperateIndex, OperateMiddle[0].position, OperateMiddle[0].rValue, OperateMiddle[0].uValue));
                    OperateList.Add(new Operate(OperateIndex, OperateMiddle[1].position, OperateMiddle[1].rValue, OperateMiddle[1].uValue));
                    OperateList.Add(new Operate(OperateIndex, LatterData.position, middleValueRight2, OutConditionLine2));
                    // The new second side runs from LatterData to Latter at OutConditionLine3, and
                    // marker 2 holds RightMinTemp.
                    OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[Latter].position, RightMinTemp, OutConditionLine3));
                    //中间交点全部清除
                    for (int i = 0; i < OperateMiddle.Count; i++) {
						OperateList.Remove(OperateMiddle[i]);
					}
					List<Range> item1 = new List<Range>(); 
					item1=RangeList.Where(c=>c.index==TempRange.index).Select(c=>c).ToList();
                    for (int i = 0; i < item1.Count; i++) {
						RangeList.Remove(item1[i]);
					}
                } else {
                    // Without tFlag, the old first side is cut at LatterData's uValue. The
                    // crossing replaces entry 1 in the new strip, and the part between it and the
                    // old front is emitted.
                    RangeList.Add(new Range(OperateIndex, OperateMiddle[0].rValue, 1, false));
                    RangeList.Add(new Range(OperateIndex, RightMinTemp, 2, false));
                    OperateList.Add(new Operate(OperateIndex, OperateMiddle[0].position, OperateMiddle[0].rValue, OperateMiddle[0].uValue));
                    if (OrientationFlag == 1) {
                        Vector3 vectorTemp = new Vector3(0,0,0);
                        vectorTemp.x = LocationOfAxis;
                        vectorTemp.y = LatterData.yValue;
                        // Same crossing formula as in the split case, measured from entry 0 toward
                        // entry 1 at LatterData's y.
                        vectorTemp.z = OperateMiddle[0].rValue+(OperateMiddle[1].rValue-OperateMiddle[0].rValue)*((LatterData.yValue-OperateMiddle[0].uValue)/(OperateMiddle[1].uValue-OperateMiddle[0].uValue));
                        OperateList.Add(new Operate(OperateIndex, vectorTemp, vectorTemp.z, vectorTemp.y));
                        newVertices.Add(vectorTemp);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((vectorTemp.z - BorderRightMin) / (BorderRightMax - BorderRightMin), (vectorTemp.y - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                    } else if (OrientationFlag == 2) {
                        Vector3 vectorTemp = new Vector3(0,0,0);
                        vectorTemp.y = LocationOfAxis;
                        vectorTemp.z = LatterData.zValue;
                        vectorTemp.x = OperateMiddle[0].rValue+(OperateMiddle[1].rValue-OperateMiddle[0].rValue)*((LatterData.zValue-OperateMiddle[0].uValue)/(OperateMiddle[1].uValue-OperateMiddle[0].uValue));
                        OperateList.Add(new Operate(OperateIndex, vectorTemp, vectorTemp.x, vectorTemp.z));
                        newVertices.Add(vectorTemp);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((vectorTemp.x - BorderRightMin) / (BorderRightMax - BorderRightMin), (vectorTemp.z - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                    } else {
                        Vector3 vectorTemp = new Vector3(0,0,0);
                        vectorTemp.z = LocationOfAxis;
                        vectorTemp.x = LatterData.xValue;
                        vectorTemp.y = OperateMiddle[0].rValue+(OperateMiddle[1].rValue-OperateMiddle[0].rValue)*((LatterData.xValue-OperateMiddle[0].uValue)/(OperateMiddle[1].uValue-OperateMiddle[0].uValue));
                        OperateList.Add(new Operate(OperateIndex, vectorTemp, vectorTemp.y, vectorTemp.x));
                        newVertices.Add(vectorTemp);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((vectorTemp.y - BorderRightMin) / (BorderRightMax - BorderRightMin), (vectorTemp.x - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                    }
                    // The new strip is old entry 0, the crossing, LatterData and Latter, with
                    // ranges old entry 0's rValue and RightMinTemp.
                    OperateList.Add(new Operate(OperateIndex, LatterData.position, middleValueRight2, OutConditionLine2));
                    OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[Latter].position, RightMinTemp, OutConditionLine3));
                    // Finished part: the crossing plus entries 1, 2 and 3, or the crossing plus
                    // entries 1 and 2.
                    if (OperateMiddle.Count == 4) {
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
                    } else {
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
                    //中间交点全部清除
                    for (int i = 0; i < OperateMiddle.Count; i++) {
						OperateList.Remove(OperateMiddle[i]);
					}
					List<Range> item1 = new List<Range>(); 
					item1=RangeList.Where(c=>c.index==TempRange.index).Select(c=>c).ToList();
                    for (int i = 0; i < item1.Count; i++) {
						RangeList.Remove(item1[i]);
					}
                }
            } else if (OutConditionLine2 == OperateMiddle[OperateMiddle.Count - 1].uValue) {
                // PointFlag false and the old last point lies exactly on the cut. The code steps
                // to the next contour point on that point's loop, wrapping at the loop's end as
                // above.
                ContourData IndexContourTemp = MiddleSectioningValue.First(c => c.position == OperateMiddle[OperateMiddle.Count - 1].position);
                List<ContourData> IndexContourData = new List<ContourData>();
                IndexContourData = MiddleSectioningValue.Where(c => c.in_outFlag == IndexContourTemp.in_outFlag).Select(c => c).ToList();
                if (IndexContourTemp.index == IndexContourData[IndexContourData.Count - 1].index) {
                    IndexContour = IndexContourData[0].index;
                } else {
                    IndexContour = IndexContourTemp.index + 1;
                }
                float middleValueR3 = 0;
                float middleValueV3 = 0;
                if (OrientationFlag == 1) {
                    middleValueR3 = MiddleSectioningValue[IndexContour].zValue;
                    middleValueV3 = MiddleSectioningValue[IndexContour].yValue;
                } else if (OrientationFlag == 2) {
                    middleValueR3 = MiddleSectioningValue[IndexContour].xValue;
                    middleValueV3 = MiddleSectioningValue[IndexContour].zValue;
                } else {
                    middleValueR3 = MiddleSectioningValue[IndexContour].yValue;
                    middleValueV3 = MiddleSectioningValue[IndexContour].xValue;
                }

                // The next contour point is lower. The new strip is the Former contour point with
                // RightMinTemp, LatterData, the old last entry and the next contour point. The
                // whole old strip is emitted, and its last point is flagged used.
                if (OutConditionLine2 > middleValueV3) {
                    RangeList.Add(new Range(OperateIndex, RightMinTemp, 1, false));
                    RangeList.Add(new Range(OperateIndex, middleValueR3, 2, false));
                    OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[Former].position, RightMinTemp, OutConditionLine3));
                    OperateList.Add(new Operate(OperateIndex, LatterData.position, middleValueRight2, OutConditionLine2));
                    if (OperateMiddle.Count == 4) {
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
                        // The old last entry is added after the triangle indexes. This only sets
                        // its OperateList position, third in the new strip, ahead of the next
                        // contour point added below.
                        OperateList.Add(new Operate(OperateIndex, OperateMiddle[3].position, OperateMiddle[3].rValue, OperateMiddle[3].uValue));
                    } else{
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
                    // The next contour point is the new strip's fourth entry, matching marker 2's
                    // middleValueR3.
                    OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[IndexContour].position, middleValueR3, middleValueV3));

                    ContourData IndexContourData2 = SectioningValue.First(c => c.position == OperateMiddle[OperateMiddle.Count - 1].position);
                    SectioningValue[SectioningValue.IndexOf(IndexContourData2)].isUsedFlag = true;
                    //中间交点全部清除
                    for (int i = 0; i < OperateMiddle.Count; i++) {
						OperateList.Remove(OperateMiddle[i]);
					}
					List<Range> item1 = new List<Range>(); 
					item1=RangeList.Where(c=>c.index==TempRange.index).Select(c=>c).ToList();
                    for (int i = 0; i < item1.Count; i++) {
						RangeList.Remove(item1[i]);
					}
				} else {
                    // The next contour point is not lower. The entries are the same, but both
                    // ranges get tFlag true with marker 2 holding the old last rValue, and no used
                    // flag is set.
                    RangeList.Add(new Range(OperateIndex, RightMinTemp, 1, true));
                    RangeList.Add(new Range(OperateIndex, OperateMiddle[OperateMiddle.Count-1].rValue, 2, true));
                    OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[Former].position, RightMinTemp, OutConditionLine3));
                    OperateList.Add(new Operate(OperateIndex, LatterData.position, middleValueRight2, OutConditionLine2));
                    if (OperateMiddle.Count == 4) {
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
                    } else{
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
                    // The fourth entry is the next contour point, while marker 2 keeps the
                    // coincident point's rValue for later lookups.
                    OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[IndexContour].position, middleValueR3, middleValueV3));

                    //中间交点全部清除
                    for (int i = 0; i < OperateMiddle.Count; i++) {
						OperateList.Remove(OperateMiddle[i]);
					}
					List<Range> item1 = new List<Range>(); 
					item1=RangeList.Where(c=>c.index==TempRange.index).Select(c=>c).ToList();
                    for (int i = 0; i < item1.Count; i++) {
						RangeList.Remove(item1[i]);
					}
                }
            } else {
                // The old last point is off the cut, so the old second side is cut at LatterData's
                // uValue between its last two entries. The new strip is the Former contour point,
                // LatterData, the crossing and the old last entry.
                RangeList.Add(new Range(OperateIndex, RightMinTemp, 1, false));
                RangeList.Add(new Range(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].rValue, 2, false));
                OperateList.Add(new Operate(OperateIndex, MiddleSectioningValue[Former].position, RightMinTemp, OutConditionLine3));
                OperateList.Add(new Operate(OperateIndex, LatterData.position, middleValueRight2, OutConditionLine2));
                // This step is written out per orientation. Each emits entries 0 and 1, then entry
                // 2 for four entries, then the crossing, closing the old strip as a quad or a
                // triangle.
                if (OrientationFlag == 1) {
                    newVertices.Add(OperateMiddle[0].position);
                    newNormals.Add(ContourNormal);
                    newUV.Add(new Vector2((OperateMiddle[0].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[0].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));

                    newVertices.Add(OperateMiddle[1].position);
                    newNormals.Add(ContourNormal);
                    newUV.Add(new Vector2((OperateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                    if (OperateMiddle.Count == 4) {
                        newVertices.Add(OperateMiddle[2].position);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((OperateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                        Vector3 vectorTemp = new Vector3(0,0,0);
                        vectorTemp.x = LocationOfAxis;
                        vectorTemp.y = LatterData.yValue;
                        // Crossing between entries 3 and 2 at LatterData's y. The three-entry
                        // branch below uses entries 2 and 1 instead.
                        vectorTemp.z = OperateMiddle[3].rValue+(OperateMiddle[2].rValue-OperateMiddle[3].rValue)*((LatterData.yValue-OperateMiddle[3].uValue)/(OperateMiddle[2].uValue-OperateMiddle[3].uValue));
                        OperateList.Add(new Operate(OperateIndex, vectorTemp, vectorTemp.z, vectorTemp.y));
                        newVertices.Add(vectorTemp);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((vectorTemp.z - BorderRightMin) / (BorderRightMax - BorderRightMin), (vectorTemp.y - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                        // The old last entry closes the new strip after the crossing; the old
                        // strip itself is removed at the end.
                        OperateList.Add(new Operate(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].position, OperateMiddle[OperateMiddle.Count - 1].rValue, OperateMiddle[OperateMiddle.Count - 1].uValue));
                        TargetTriangles2.Add(newVertices.Count - 4);
                        TargetTriangles2.Add(newVertices.Count - 3);
                        TargetTriangles2.Add(newVertices.Count - 2);
                        TargetTriangles2.Add(newVertices.Count - 1);
                        TargetTriangles2.Add(newVertices.Count - 4);
                        TargetTriangles2.Add(newVertices.Count - 2);
                    } else {
                        Vector3 vectorTemp = new Vector3(0,0,0);
                        vectorTemp.x = LocationOfAxis;
                        vectorTemp.y = LatterData.yValue;
                        // Three-entry strip: the crossing lies between entries 2 and 1 and forms a
                        // triangle with entries 0 and 1.
                        vectorTemp.z = OperateMiddle[2].rValue+(OperateMiddle[1].rValue-OperateMiddle[2].rValue)*((LatterData.yValue-OperateMiddle[2].uValue)/(OperateMiddle[1].uValue-OperateMiddle[2].uValue));
                        OperateList.Add(new Operate(OperateIndex, vectorTemp, vectorTemp.z, vectorTemp.y));
                        newVertices.Add(vectorTemp);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((vectorTemp.z - BorderRightMin) / (BorderRightMax - BorderRightMin), (vectorTemp.y - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                        OperateList.Add(new Operate(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].position, OperateMiddle[OperateMiddle.Count - 1].rValue, OperateMiddle[OperateMiddle.Count - 1].uValue));
                        TargetTriangles2.Add(newVertices.Count - 3);
                        TargetTriangles2.Add(newVertices.Count - 2);
                        TargetTriangles2.Add(newVertices.Count - 1);
                    }
                } else if (OrientationFlag == 2) {
                    // OrientationFlag 2 version: the crossing solves for x at LatterData's z, with
                    // the same vertex order.
                    newVertices.Add(OperateMiddle[0].position);
                    newNormals.Add(ContourNormal);
                    newUV.Add(new Vector2((OperateMiddle[0].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[0].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));

                    newVertices.Add(OperateMiddle[1].position);
                    newNormals.Add(ContourNormal);
                    newUV.Add(new Vector2((OperateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                    if (OperateMiddle.Count == 4) {
                        newVertices.Add(OperateMiddle[2].position);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((OperateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                        Vector3 vectorTemp = new Vector3(0,0,0);
                        vectorTemp.y = LocationOfAxis;
                        vectorTemp.z = LatterData.zValue;
                        vectorTemp.x = OperateMiddle[3].rValue+(OperateMiddle[2].rValue-OperateMiddle[3].rValue)*((LatterData.zValue-OperateMiddle[3].uValue)/(OperateMiddle[2].uValue-OperateMiddle[3].uValue));
                        OperateList.Add(new Operate(OperateIndex, vectorTemp, vectorTemp.x, vectorTemp.z));
                        newVertices.Add(vectorTemp);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((vectorTemp.x - BorderRightMin) / (BorderRightMax - BorderRightMin), (vectorTemp.z - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                        OperateList.Add(new Operate(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].position, OperateMiddle[OperateMiddle.Count - 1].rValue, OperateMiddle[OperateMiddle.Count - 1].uValue));
                        TargetTriangles2.Add(newVertices.Count - 4);
                        TargetTriangles2.Add(newVertices.Count - 3);
                        TargetTriangles2.Add(newVertices.Count - 2);
                        TargetTriangles2.Add(newVertices.Count - 1);
                        TargetTriangles2.Add(newVertices.Count - 4);
                        TargetTriangles2.Add(newVertices.Count - 2);
                    } else {
                        Vector3 vectorTemp = new Vector3(0,0,0);
                        vectorTemp.y = LocationOfAxis;
                        vectorTemp.z = LatterData.zValue;
                        vectorTemp.x = OperateMiddle[2].rValue+(OperateMiddle[1].rValue-OperateMiddle[2].rValue)*((LatterData.zValue-OperateMiddle[2].uValue)/(OperateMiddle[1].uValue-OperateMiddle[2].uValue));
                        OperateList.Add(new Operate(OperateIndex, vectorTemp, vectorTemp.x, vectorTemp.z));
                        newVertices.Add(vectorTemp);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((vectorTemp.x - BorderRightMin) / (BorderRightMax - BorderRightMin), (vectorTemp.z - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                        OperateList.Add(new Operate(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].position, OperateMiddle[OperateMiddle.Count - 1].rValue, OperateMiddle[OperateMiddle.Count - 1].uValue));
                        TargetTriangles2.Add(newVertices.Count - 3);
                        TargetTriangles2.Add(newVertices.Count - 2);
                        TargetTriangles2.Add(newVertices.Count - 1);
                    }
                } else {
                    // Remaining orientation: the crossing solves for y at LatterData's x, with the
                    // same vertex order.
                    newVertices.Add(OperateMiddle[0].position);
                    newNormals.Add(ContourNormal);
                    newUV.Add(new Vector2((OperateMiddle[0].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[0].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));

                    newVertices.Add(OperateMiddle[1].position);
                    newNormals.Add(ContourNormal);
                    newUV.Add(new Vector2((OperateMiddle[1].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[1].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                    if (OperateMiddle.Count == 4) {
                        newVertices.Add(OperateMiddle[2].position);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((OperateMiddle[2].rValue - BorderRightMin) / (BorderRightMax - BorderRightMin), (OperateMiddle[2].uValue - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                        Vector3 vectorTemp = new Vector3(0,0,0);
                        vectorTemp.z = LocationOfAxis;
                        vectorTemp.x = LatterData.xValue;
                        vectorTemp.y = OperateMiddle[3].rValue+(OperateMiddle[2].rValue-OperateMiddle[3].rValue)*((LatterData.xValue-OperateMiddle[3].uValue)/(OperateMiddle[2].uValue-OperateMiddle[3].uValue));
                        OperateList.Add(new Operate(OperateIndex, vectorTemp, vectorTemp.y, vectorTemp.x));
                        newVertices.Add(vectorTemp);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((vectorTemp.y - BorderRightMin) / (BorderRightMax - BorderRightMin), (vectorTemp.x - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                        OperateList.Add(new Operate(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].position, OperateMiddle[OperateMiddle.Count - 1].rValue, OperateMiddle[OperateMiddle.Count - 1].uValue));
                        TargetTriangles2.Add(newVertices.Count - 4);
                        TargetTriangles2.Add(newVertices.Count - 3);
                        TargetTriangles2.Add(newVertices.Count - 2);
                        TargetTriangles2.Add(newVertices.Count - 1);
                        TargetTriangles2.Add(newVertices.Count - 4);
                        TargetTriangles2.Add(newVertices.Count - 2);
                    } else {
                        Vector3 vectorTemp = new Vector3(0,0,0);
                        vectorTemp.z = LocationOfAxis;
                        vectorTemp.x = LatterData.xValue;
                        vectorTemp.y = OperateMiddle[2].rValue+(OperateMiddle[1].rValue-OperateMiddle[2].rValue)*((LatterData.xValue-OperateMiddle[2].uValue)/(OperateMiddle[1].uValue-OperateMiddle[2].uValue));
                        OperateList.Add(new Operate(OperateIndex, vectorTemp, vectorTemp.y, vectorTemp.x));
                        newVertices.Add(vectorTemp);
                        newNormals.Add(ContourNormal);
                        newUV.Add(new Vector2((vectorTemp.y - BorderRightMin) / (BorderRightMax - BorderRightMin), (vectorTemp.x - BorderUpMin) / (BorderUpMax - BorderUpMin)));
                        OperateList.Add(new Operate(OperateIndex, OperateMiddle[OperateMiddle.Count - 1].position, OperateMiddle[OperateMiddle.Count - 1].rValue, OperateMiddle[OperateMiddle.Count - 1].uValue));
                        TargetTriangles2.Add(newVertices.Count - 3);
                        TargetTriangles2.Add(newVertices.Count - 2);
                        TargetTriangles2.Add(newVertices.Count - 1);
                    }
                }
                //中间交点全部清除
                for (int i = 0; i < OperateMiddle.Count; i++) {
					// The old strip's entries and ranges are dropped last, after OperateMiddle has
					// supplied every point. Only the new strip is left for the next pair's lookup.
					OperateList.Remove(OperateMiddle[i]);
				}
				List<Range> item1 = new List<Range>(); 
				item1=RangeList.Where(c=>c.index==TempRange.index).Select(c=>c).ToList();
                for (int i = 0; i < item1.Count; i++) {
					RangeList.Remove(item1[i]);
				}
            }
        }
    }
}
