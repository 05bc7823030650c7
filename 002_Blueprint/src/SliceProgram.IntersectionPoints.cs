/*
 * Cuts one triangle face of a mesh against an axis-aligned plane and then tidies the closed
 * outlines that the cut segments form. AcquireIntersectionPoints reads a face's three vertex
 * indices from TempFaceData and its coordinates from newVertices along the axis chosen by
 * OrientationFlag. It reports the face's crossing segment as two points. When Flag is set, it also
 * appends the crossing vertices to newVertices, newNormals and newUV, and appends the part of the
 * face lying below the plane to TargetTriangles. UnnecessaryPointsRemove takes the chained
 * outlines, drops degenerate, straight-line and doubled-back points, and wraps each remaining
 * point in a ContourData.
 */
using UnityEngine;
using System.Collections.Generic;
using Blueprint;
using Blueprint.Data;
using Newtonsoft.Json;

public partial class SliceProgram : MonoBehaviour
{   
    /// <summary>
    /// Returns where face i meets the plane at LocationValue on the active axis. PointNum is 0 when
    /// the face is not cut, 1 when it only touches at a vertex, and 2 when there is a segment from
    /// Point1 to Point2. In every case that builds geometry, Point1 to Point2 runs in the same
    /// direction as the boundary of the kept lower piece, taken in the face's winding order.
    /// NextPoint is only set in the single-vertex case. With Flag false, the same points are
    /// computed but no shared list is changed, so the call can be used as a pure query.
    /// </summary>
    private void AcquireIntersectionPoints(float LocationValue, int i, out int PointNum, out Vector3 Point1, out Vector3 Point2, out int NextPoint, bool Flag)
    {
        // NewZeroPoint holds the crossing point being built. TestLayerX, TestLayerY and TestLayerZ
        // hold the chosen-axis coordinate of the face's first, second and third vertex, not three
        // different axes. TestLayerZValue holds the face's stored maximum on that axis.
        float NewZeroPointX = 0;                      float NewZeroPointY = 0;
        float TestLayerX = 0;                         float TestLayerY = 0;
        float NewZeroPointZ = 0;                      float TestLayerZ = 0;
        float TestLayerZValue = 0;

        // T_ComparisonValue counts how many of the three vertices lie strictly below the plane.
        // IntermedianValue1 to 3 record which ones they are. These two values decide every branch
        // below.
        int T_ComparisonValue = 0;
        int Value1 = 0;                               int Value2 = 0;
        int Value3 = 0;
        int Value5 = 0;

        bool IntermedianValue1 = false;
        bool IntermedianValue2 = false;
        bool IntermedianValue3 = false;

        // Both points start at the origin and tempPointsNum starts at 0. If no branch sets them,
        // for example when all vertices are at or above the plane, the caller receives PointNum 0
        // and two zero vectors.
        Vector3 tempPoss1 = new Vector3(0, 0, 0);     Vector3 tempPoss2 = new Vector3(0, 0, 0);

        int tempPointsNum = 0;

        /* Test the num of the points where the faces of the models intersects with the z=LocationValue plane. */
        T_ComparisonValue = 0;
        IntermedianValue1 = false;
        IntermedianValue2 = false;
        IntermedianValue3 = false;

        // These are indices into newVertices, newNormals and newUV. Their order is the face's
        // winding, and every triangle emitted below keeps that same cyclic order.
        Value1 = TempFaceData[i].point[0];
        Value2 = TempFaceData[i].point[1];
        Value3 = TempFaceData[i].point[2];
        float xx = 0; float yy = 0; float zz = 0;
        // OrientationFlag picks the cutting axis: 1 reads x, 2 reads y and 3 reads z. Any other
        // value only logs a message, so all three coordinates and the maximum stay 0.
        switch (OrientationFlag)
        {
            case 1:
                xx = Mathf.Abs(newVertices[Value1].x);
                // A coordinate with magnitude below 1e-5 is snapped to exactly 0. This lets a
                // plane at 0 match it with the exact == tests further down. For example, -3e-6
                // becomes 0, so with LocationValue 0 the vertex counts as on the plane rather than
                // below it.
                if (xx<1e-05f)
                {
                    TestLayerX=0;
                }else{
                    TestLayerX=newVertices [Value1].x ;
                }
                yy = Mathf.Abs(newVertices[Value2].x);
                if ( yy < 1e-05f)
                {
                    TestLayerY=0;
                }else{
                    TestLayerY=newVertices [Value2].x ;
                }
                zz = Mathf.Abs(newVertices[Value3].x);
                if ( zz < 1e-05f)
                {
                    TestLayerZ=0;
                }else{
                    TestLayerZ=newVertices [Value3].x ;
                }
                // The face's stored maximum on the axis tells whether any part of the face rises
                // strictly above the plane. This decides between cutting the face and treating it
                // as merely touching the plane.
                TestLayerZValue = TempFaceData[i].x_max;
                break;
            case 2:
                xx = Mathf.Abs(newVertices[Value1].y);
                if ( xx < 1e-05f)
                {
                    TestLayerX=0;
                }else{
                    TestLayerX=newVertices [Value1].y ;
                }
                yy = Mathf.Abs(newVertices[Value2].y);
                if ( yy < 1e-05f)
                {
                    TestLayerY=0;
                }else{
                    TestLayerY=newVertices [Value2].y;
                }
                zz = Mathf.Abs(newVertices[Value3].y);
                if ( zz < 1e-05f)
                {
                    TestLayerZ=0;
                }else{
                    TestLayerZ=newVertices [Value3].y;
                }
                TestLayerZValue = TempFaceData[i].y_max;
                break;
            case 3:
                xx = Mathf.Abs(newVertices[Value1].z);
                if (xx<1e-05f)
                {
                    TestLayerX=0;
                }else{
                    TestLayerX=newVertices [Value1].z ;
                }
                yy = Mathf.Abs(newVertices[Value2].z);
                if (yy<1e-05f)
                {
                    TestLayerY=0;
                }else{
                    TestLayerY=newVertices [Value2].z ;
                }
                zz = Mathf.Abs(newVertices[Value3].z);
                if ( zz < 1e-05f)
                {
                    TestLayerZ=0;
                }else{
                    TestLayerZ=newVertices [Value3].z;
                }
                TestLayerZValue = TempFaceData[i].z_max;
                break;
            default:
                Debug.Log("Out Of Axis Flag Range_05, Plz Check Ur Program!");
                break;
        }

        // The comparison is strict, so a vertex exactly on the plane is not counted as below it.
        if( TestLayerX < LocationValue ) { T_ComparisonValue++; IntermedianValue1 = true; }
        if( TestLayerY < LocationValue ) { T_ComparisonValue++; IntermedianValue2 = true; }
        if( TestLayerZ < LocationValue ) { T_ComparisonValue++; IntermedianValue3 = true; }
        // All three below is only logged. Execution continues, and because the count is 3 it falls
        // into the final else branch.
        if(T_ComparisonValue > 2){Debug.Log("Error!!!   " + TempFaceData[i]); Debug.Log(TestLayerX); Debug.Log(TestLayerY);Debug.Log(TestLayerZ);}
        float ratio;Vector3 cutPoint;Vector2 cutUV;
        // Two vertices are below, so the third is at or above the plane.
        if(T_ComparisonValue == 2)
        {
            // The third vertex is strictly above, so the plane crosses the two edges leaving it.
            // Example on the axis: V1=5, V2=0, V3=1, LocationValue=2. The crossing on V1→V2 has
            // ratio (2-5)/(0-5)=0.6, giving 5+0.6·(0-5)=2. The crossing on V1→V3 has ratio
            // (2-5)/(1-5)=0.75, giving 5+0.75·(1-5)=2.
            if(TestLayerZValue > LocationValue)
            {
                if(!IntermedianValue1)
                {
                    // The ratio is the fraction of the way from V1 to V2 at which the axis
                    // coordinate reaches LocationValue. The same fraction interpolates the full 3D
                    // position and, further down, the UV.
                    ratio = (float)(LocationValue - TestLayerX)/(float)(TestLayerY - TestLayerX);
                    cutPoint = newVertices[Value1]+ratio*(newVertices[Value2]-newVertices[Value1]);
                    // Each component of the new point with magnitude below 1e-7 is snapped to 0.
                    // This keeps tiny float residue out of stored vertices and out of the later
                    // equality checks on contour points.
                    xx = Mathf.Abs(cutPoint.x);
                    if ( xx < 1e-07f)
                    {
                        cutPoint.x=0;
                    }
                    xx = Mathf.Abs(cutPoint.y);
                    if ( xx < 1e-07f)
                    {
                        cutPoint.y=0;
                    }
                    xx = Mathf.Abs(cutPoint.z);
                    if ( xx < 1e-07f)
                    {
                        cutPoint.z=0;
                    }
                    // The crossing on edge V1→V2 is reported as Point2. The crossing on V1→V3,
                    // computed next, becomes Point1. This keeps the segment running P13→P12, the
                    // order in which the lower piece's boundary passes the cut.
                    NewZeroPointX=cutPoint.x;
                    NewZeroPointY=cutPoint.y;
                    NewZeroPointZ=cutPoint.z;
                    tempPoss2.x = NewZeroPointX;
                    tempPoss2.y = NewZeroPointY;
                    tempPoss2.z = NewZeroPointZ;
                    tempPointsNum = 2;
                    // The vertex, normal and UV are appended together so the three lists keep
                    // matching indices. The normal is copied from the edge's start vertex rather
                    // than interpolated. The new vertex sits at index newVertices.Count-1 right
                    // after this add.
                    if(Flag)
                    {
                        newVertices.Add(new Vector3(NewZeroPointX,NewZeroPointY,NewZeroPointZ));
                        newNormals.Add(newNormals[Value1]);
                        // UV uses the same ratio as the position, so texture coordinates follow
                        // the cut linearly along the edge.
                        cutUV = newUV[Value1]+ratio*(newUV[Value2]-newUV[Value1]);
                        newUV.Add(cutUV);
                    }

                    // This is the second crossing, on edge V1→V3. Its ratio is measured from V1
                    // toward V3 in the same way.
                    ratio = (float)(LocationValue - TestLayerX)/(float)(TestLayerZ - TestLayerX);
                    cutPoint = newVertices[Value1]+ratio*(newVertices[Value3]-newVertices[Value1]);
                    xx = Mathf.Abs(cutPoint.x);
                    if ( xx < 1e-07f)
                    {
                        cutPoint.x=0;
                    }
                    xx = Mathf.Abs(cutPoint.y);
                    if ( xx < 1e-07f)
                    {
                        cutPoint.y=0;
                    }
                    xx = Mathf.Abs(cutPoint.z);
                    if ( xx < 1e-07f)
                    {
                        cutPoint.z=0;
                    }
                    NewZeroPointX=cutPoint.x;
                    NewZeroPointY=cutPoint.y;
                    NewZeroPointZ=cutPoint.z;
                    tempPoss1.x = NewZeroPointX;
                    tempPoss1.y = NewZeroPointY;
                    tempPoss1.z = NewZeroPointZ;
                    tempPointsNum = 2;
                    if(Flag)
                    {
                        newVertices.Add(new Vector3(NewZeroPointX,NewZeroPointY,NewZeroPointZ));
                        newNormals.Add(newNormals[Value1]);
                        cutUV = newUV[Value1]+ratio*(newUV[Value3]-newUV[Value1]);
                        newUV.Add(cutUV);
                        // Count-2 is the crossing on V1→V2 and Count-1 is the crossing on V1→V3,
                        // because both were just appended in that order. The lower quadrilateral
                        // P12,V2,V3,P13 is split into (P12,V2,V3) and (P13,P12,V3). Both keep
                        // V1,V2,V3's cyclic order, so the kept piece faces the same way as the
                        // original face.
                        TargetTriangles.Add(newVertices.Count-2);
                        TargetTriangles.Add(Value2);
                        TargetTriangles.Add(Value3);

                        TargetTriangles.Add(newVertices.Count-1);
                        TargetTriangles.Add(newVertices.Count-2);
                        TargetTriangles.Add(Value3);
                    }
                }

                // This is the same cut with V2 as the vertex above the plane. Its crossings lie on
                // V2→V3, reported as Point2, and on V2→V1, reported as Point1.
                if(!IntermedianValue2)
                {
                    ratio = (float)(LocationValue - TestLayerY)/(float)(TestLayerZ - TestLayerY);
                    cutPoint = newVertices[Value2]+ratio*(newVertices[Value3]-newVertices[Value2]);
                    xx = Mathf.Abs(cutPoint.x);
                    if ( xx < 1e-07f)
                    {
                        cutPoint.x=0;
                    }
                    xx = Mathf.Abs(cutPoint.y);
                    if ( xx < 1e-07f)
                    {
                        cutPoint.y=0;
                    }
                    xx = Mathf.Abs(cutPoint.z);
                    if ( xx < 1e-07f)
                    {
                        cutPoint.z=0;
                    }
                    NewZeroPointX=cutPoint.x;
                    NewZeroPointY=cutPoint.y;
                    NewZeroPointZ=cutPoint.z;
                    tempPoss2.x = NewZeroPointX;
                    tempPoss2.y = NewZeroPointY;
                    tempPoss2.z = NewZeroPointZ;
                    tempPointsNum = 2; 
                    if(Flag)
                    {
                        newVertices.Add(new Vector3(NewZeroPointX,NewZeroPointY,NewZeroPointZ));
                        newNormals.Add(newNormals[Value2]);
                        cutUV = newUV[Value2]+ratio*(newUV[Value3]-newUV[Value2]);
                        newUV.Add(cutUV);
                    }

                    ratio = (float)(LocationValue - TestLayerY)/(float)(TestLayerX - TestLayerY);
                    cutPoint = newVertices[Value2]+ratio*(newVertices[Value1]-newVertices[Value2]);
                    xx = Mathf.Abs(cutPoint.x);
                    if ( xx < 1e-07f)
                    {
                        cutPoint.x=0;
                    }
                    xx = Mathf.Abs(cutPoint.y);
                    if ( xx < 1e-07f)
                    {
                        cutPoint.y=0;
                    }
                    xx = Mathf.Abs(cutPoint.z);
                    if ( xx < 1e-07f)
                    {
                        cutPoint.z=0;
                    }
                    NewZeroPointX=cutPoint.x;
                    NewZeroPointY=cutPoint.y;
                    NewZeroPointZ=cutPoint.z;
                    tempPoss1.x = NewZeroPointX;
                    tempPoss1.y = NewZeroPointY;
                    tempPoss1.z = NewZeroPointZ;
                    tempPointsNum = 2;
                    if(Flag)
                    {
                        newVertices.Add(new Vector3(NewZeroPointX,NewZeroPointY,NewZeroPointZ));
                        newNormals.Add(newNormals[Value2]);
                        cutUV = newUV[Value2]+ratio*(newUV[Value1]-newUV[Value2]);
                        newUV.Add(cutUV);
                        // The lower quadrilateral here is P23,V3,V1,P21, split into (P23,V3,V1)
                        // and (P21,P23,V1) with the winding preserved.
                        TargetTriangles.Add(newVertices.Count-2);
                        TargetTriangles.Add(Value3);
                        TargetTriangles.Add(Value1);

                        TargetTriangles.Add(newVertices.Count-1);
                        TargetTriangles.Add(newVertices.Count-2);
                        TargetTriangles.Add(Value1);
                    }
                }

                // This is the same cut with V3 above the plane. Its crossings lie on V3→V1,
                // reported as Point2, and on V3→V2, reported as Point1.
                if(!IntermedianValue3)
                {
                    ratio = (float)(LocationValue - TestLayerZ)/(float)(TestLayerX - TestLayerZ);
                    cutPoint = newVertices[Value3]+ratio*(newVertices[Value1]-newVertices[Value3]);
                    xx = Mathf.Abs(cutPoint.x);
                    if ( xx < 1e-07f)
                    {
                        cutPoint.x=0;
                    }
                    xx = Mathf.Abs(cutPoint.y);
                    if ( xx < 1e-07f)
                    {
                        cutPoint.y=0;
                    }
                    xx = Mathf.Abs(cutPoint.z);
                    if ( xx < 1e-07f)
                    {
                        cutPoint.z=0;
                    }
                    NewZeroPointX=cutPoint.x;
                    NewZeroPointY=cutPoint.y;
                    NewZeroPointZ=cutPoint.z;
                    tempPoss2.x = NewZeroPointX;
                    tempPoss2.y = NewZeroPointY;
                    tempPoss2.z = NewZeroPointZ;
                    tempPointsNum = 2;     
                    if(Flag)
                    {
                        newVertices.Add(new Vector3(NewZeroPointX,NewZeroPointY,NewZeroPointZ));
                        newNormals.Add(newNormals[Value3]);
                        cutUV = newUV[Value3]+ratio*(newUV[Value1]-newUV[Value3]);
                        newUV.Add(cutUV);
                    }

                    ratio = (float)(LocationValue - TestLayerZ)/(float)(TestLayerY - TestLayerZ);
                    cutPoint = newVertices[Value3]+ratio*(newVertices[Value2]-newVertices[Value3]);
                    xx = Mathf.Abs(cutPoint.x);
                    if ( xx < 1e-07f)
                    {
                        cutPoint.x=0;
                    }
                    xx = Mathf.Abs(cutPoint.y);
                    if ( xx < 1e-07f)
                    {
                        cutPoint.y=0;
                    }
                    xx = Mathf.Abs(cutPoint.z);
                    if ( xx < 1e-07f)
                    {
                        cutPoint.z=0;
                    }
                    NewZeroPointX=cutPoint.x;
                    NewZeroPointY=cutPoint.y;
                    NewZeroPointZ=cutPoint.z;
                    tempPoss1.x = NewZeroPointX;
                    tempPoss1.y = NewZeroPointY;
                    tempPoss1.z = NewZeroPointZ;
                    tempPointsNum = 2;
                    if(Flag)
                    {
                        newVertices.Add(new Vector3(NewZeroPointX,NewZeroPointY,NewZeroPointZ));
                        newNormals.Add(newNormals[Value3]);
                        cutUV = newUV[Value3]+ratio*(newUV[Value2]-newUV[Value3]);
                        newUV.Add(cutUV);
                        // The lower quadrilateral here is P31,V1,V2,P32, split into (P31,V1,V2)
                        // and (P32,P31,V2) with the winding preserved.
                        TargetTriangles.Add(newVertices.Count-2);
                        TargetTriangles.Add(Value1);
                        TargetTriangles.Add(Value2);

                        TargetTriangles.Add(newVertices.Count-1);
                        TargetTriangles.Add(newVertices.Count-2);
                        TargetTriangles.Add(Value2);
                    }
                }
            }
            else
            {
                // The face's maximum is not above the plane, so the vertex that is not below lies
                // exactly on it. The face touches the plane at one point, both outputs are that
                // vertex, PointNum is 1, and no geometry is added.
                if(!IntermedianValue1)
                {
                    tempPoss1 = newVertices[Value1];
                    tempPoss2 = newVertices[Value1];
                    tempPointsNum = 1;
                    // Value5 is the vertex that follows the touching vertex in winding order:
                    // V1→V2, V2→V3 and V3→V1. It is returned as NextPoint.
                    Value5 = Value2;
                }
                if(!IntermedianValue2)
                {
                    tempPoss1 = newVertices[Value2];
                    tempPoss2 = newVertices[Value2];
                    tempPointsNum = 1;
                    Value5 = Value3;
                }
                if(!IntermedianValue3)
                {
                    tempPoss1 = newVertices[Value3];
                    tempPoss2 = newVertices[Value3];
                    tempPointsNum = 1;
                    Value5 = Value1;
                }
            }
            
            
        }
        else
        {
            // This branch covers zero, one or three vertices below. With zero below and the face
            // rising above, none of the inner blocks run and PointNum stays 0.
            if(TestLayerZValue > LocationValue)
            {
                // Only V1 is below. The plane either passes through V2 or V3, or crosses both
                // edges leaving V1.
                if(IntermedianValue1)
                {
                    if(TestLayerY == LocationValue)  //Value2点在模型顶点平面上
                    {
                        // V2 is on the plane, so only edge V3→V1 is crossed. Point1 is V2 itself
                        // and Point2 is the new crossing.
                        ratio = (float)(LocationValue - TestLayerZ)/(float)(TestLayerX - TestLayerZ);
                        tempPoss1 = newVertices[Value2];
                        cutPoint = newVertices[Value3]+ratio*(newVertices[Value1]-newVertices[Value3]);
                        xx = Mathf.Abs(cutPoint.x);
                        if ( xx < 1e-07f)
                        {
                            cutPoint.x=0;
                        }
                        xx = Mathf.Abs(cutPoint.y);
                        if ( xx < 1e-07f)
                        {
                            cutPoint.y=0;
                        }
                        xx = Mathf.Abs(cutPoint.z);
                        if ( xx < 1e-07f)
                        {
                            cutPoint.z=0;
                        }
                        NewZeroPointX=cutPoint.x;
                        NewZeroPointY=cutPoint.y;
                        NewZeroPointZ=cutPoint.z;
                        tempPoss2.x = NewZeroPointX;
                        tempPoss2.y = NewZeroPointY;
                        tempPoss2.z = NewZeroPointZ;
                        tempPointsNum = 2;
                        if(Flag)
                        {
                            newVertices.Add(new Vector3(NewZeroPointX,NewZeroPointY,NewZeroPointZ));
                            newNormals.Add(newNormals[Value3]);
                            cutUV = newUV[Value3]+ratio*(newUV[Value1]-newUV[Value3]);
                            newUV.Add(cutUV);
                            // The single kept triangle (P31,V1,V2) has the new point standing in
                            // for V3, so the winding is unchanged.
                            TargetTriangles.Add(newVertices.Count-1);
                            TargetTriangles.Add(Value1);
                            TargetTriangles.Add(Value2);
                        }
                    }
                    else if(TestLayerZ == LocationValue)
                    {
                        // V3 is on the plane, so only edge V2→V1 is crossed. Point1 is the new
                        // crossing and Point2 is V3.
                        ratio = (float)(LocationValue - TestLayerY)/(float)(TestLayerX - TestLayerY);

                        cutPoint = newVertices[Value2]+ratio*(newVertices[Value1]-newVertices[Value2]);
                        xx = Mathf.Abs(cutPoint.x);
                        if ( xx < 1e-07f)
                        {
                            cutPoint.x=0;
                        }
                        xx = Mathf.Abs(cutPoint.y);
                        if ( xx < 1e-07f)
                        {
                            cutPoint.y=0;
                        }
                        xx = Mathf.Abs(cutPoint.z);
                        if ( xx < 1e-07f)
                        {
                            cutPoint.z=0;
                        }
                        NewZeroPointX=cutPoint.x;
                        NewZeroPointY=cutPoint.y;
                        NewZeroPointZ=cutPoint.z;
                        tempPoss1.x = NewZeroPointX;
                        tempPoss1.y = NewZeroPointY;
                        tempPoss1.z = NewZeroPointZ;
                        tempPoss2 = newVertices[Value3];
                        tempPointsNum = 2;
                        if(Flag)
                        {
                            newVertices.Add(new Vector3(NewZeroPointX,NewZeroPointY,NewZeroPointZ));
                            newNormals.Add(newNormals[Value2]); 
                            cutUV = newUV[Value2]+ratio*(newUV[Value1]-newUV[Value2]);
                            newUV.Add(cutUV);
                            // The kept triangle (P21,V3,V1) has the new point standing in for V2,
                            // with the same cyclic order as the face.
                            TargetTriangles.Add(newVertices.Count-1);
                            TargetTriangles.Add(Value3);
                            TargetTriangles.Add(Value1);
                        }
                    }
                    else
                    {
                        // Neither neighbour is on the plane, so both edges leaving V1 are crossed.
                        // The crossing on V3→V1 becomes Point2 and the one on V2→V1 becomes
                        // Point1.
                        ratio = (float)(LocationValue - TestLayerZ)/(float)(TestLayerX - TestLayerZ);
                        cutPoint = newVertices[Value3]+ratio*(newVertices[Value1]-newVertices[Value3]);
                        xx = Mathf.Abs(cutPoint.x);
                        if ( xx < 1e-07f)
                        {
                            cutPoint.x=0;
                        }
                        xx = Mathf.Abs(cutPoint.y);
                        if ( xx < 1e-07f)
                        {
                            cutPoint.y=0;
                        }
                        xx = Mathf.Abs(cutPoint.z);
                        if ( xx < 1e-07f)
                        {
                            cutPoint.z=0;
                        }
                        NewZeroPointX=cutPoint.x;
                        NewZeroPointY=cutPoint.y;
                        NewZeroPointZ=cutPoint.z;
                        tempPoss2.x = NewZeroPointX;
                        tempPoss2.y = NewZeroPointY;
                        tempPoss2.z = NewZeroPointZ;
                        tempPointsNum = 2;
                        if(Flag)
                        {
                            newVertices.Add(new Vector3(NewZeroPointX,NewZeroPointY,NewZeroPointZ));
                            newNormals.Add(newNormals[Value3]);
                            cutUV = newUV[Value3]+ratio*(newUV[Value1]-newUV[Value3]);
                            newUV.Add(cutUV);
                        }
                        ratio = (float)(LocationValue - TestLayerY)/(float)(TestLayerX - TestLayerY);
                        cutPoint = newVertices[Value2]+ratio*(newVertices[Value1]-newVertices[Value2]);
                        xx = Mathf.Abs(cutPoint.x);
                        if ( xx < 1e-07f)
                        {
                            cutPoint.x=0;
                        }
                        xx = Mathf.Abs(cutPoint.y);
                        if ( xx < 1e-07f)
                        {
                            cutPoint.y=0;
                        }
                        xx = Mathf.Abs(cutPoint.z);
                        if ( xx < 1e-07f)
                        {
                            cutPoint.z=0;
                        }
                        NewZeroPointX=cutPoint.x;
                        NewZeroPointY=cutPoint.y;
                        NewZeroPointZ=cutPoint.z;
                        tempPoss1.x = NewZeroPointX;
                        tempPoss1.y = NewZeroPointY;
                        tempPoss1.z = NewZeroPointZ;
                        tempPointsNum = 2;
                        if(Flag)
                        {
                            newVertices.Add(new Vector3(NewZeroPointX,NewZeroPointY,NewZeroPointZ));
                            newNormals.Add(newNormals[Value2]);
                            cutUV = newUV[Value2]+ratio*(newUV[Value1]-newUV[Value2]);
                            newUV.Add(cutUV);
                            // Count-1 is P21 and Count-2 is P31, so the kept tip triangle is
                            // (P21,P31,V1). This is V1,V2,V3's order with the crossings standing
                            // in for V2 and V3.
                            TargetTriangles.Add(newVertices.Count-1);
                            TargetTriangles.Add(newVertices.Count-2);
                            TargetTriangles.Add(Value1);
                        }
                    }
                }
                
                // Only V2 is below. This mirrors the V1 case rotated by one vertex.
                if(IntermedianValue2)
                {
                    if(TestLayerZ == LocationValue)
                    {
                        // V3 is on the plane, so only V1→V2 is crossed. Point1 is V3 and Point2 is
                        // the crossing. The kept triangle becomes (P12,V2,V3).
                        ratio = (float)(LocationValue - TestLayerX)/(float)(TestLayerY - TestLayerX);
                        cutPoint = newVertices[Value1]+ratio*(newVertices[Value2]-newVertices[Value1]);
                        xx = Mathf.Abs(cutPoint.x);
                        if ( xx < 1e-07f)
                        {
                            cutPoint.x=0;
                        }
                        xx = Mathf.Abs(cutPoint.y);
                        if ( xx < 1e-07f)
                        {
                            cutPoint.y=0;
                        }
                        xx = Mathf.Abs(cutPoint.z);
                        if ( xx < 1e-07f)
                        {
                            cutPoint.z=0;
                        }
                        NewZeroPointX=cutPoint.x;
                        NewZeroPointY=cutPoint.y;
                        NewZeroPointZ=cutPoint.z;
                        tempPoss2.x = NewZeroPointX;
                        tempPoss2.y = NewZeroPointY;
                        tempPoss2.z = NewZeroPointZ;
                        tempPoss1 = newVertices[Value3];
                        tempPointsNum = 2;
                        if(Flag)
                        {
                            newVertices.Add(new Vector3(NewZeroPointX,NewZeroPointY,NewZeroPointZ));
                            newNormals.Add(newNormals[Value1]);
                            cutUV = newUV[Value1]+ratio*(newUV[Value2]-newUV[Value1]);
                            newUV.Add(cutUV);
                            TargetTriangles.Add(newVertices.Count-1);
                            TargetTriangles.Add(Value2);
                            TargetTriangles.Add(Value3);
                        }
                    }
                    else if(TestLayerX == LocationValue)
                    {
                        // V1 is on the plane, so only V3→V2 is crossed. Point1 is the crossing and
                        // Point2 is V1. The kept triangle becomes (P32,V1,V2).
                        ratio = (float)(LocationValue - TestLayerZ)/(float)(TestLayerY - TestLayerZ);

                        cutPoint = newVertices[Value3]+ratio*(newVertices[Value2]-newVertices[Value3]);
                        xx = Mathf.Abs(cutPoint.x);
                        if ( xx < 1e-07f)
                        {
                            cutPoint.x=0;
                        }
                        xx = Mathf.Abs(cutPoint.y);
                        if ( xx < 1e-07f)
                        {
                            cutPoint.y=0;
                        }
                        xx = Mathf.Abs(cutPoint.z);
                        if ( xx < 1e-07f)
                        {
                            cutPoint.z=0;
                        }
                        NewZeroPointX=cutPoint.x;
                        NewZeroPointY=cutPoint.y;
                        NewZeroPointZ=cutPoint.z;
                        tempPoss1.x = NewZeroPointX;
                        tempPoss1.y = NewZeroPointY;
                        tempPoss1.z = NewZeroPointZ;
                        tempPoss2 = newVertices[Value1];
                        tempPointsNum = 2;
                        if(Flag)
                        {
                            newVertices.Add(new Vector3(NewZeroPointX,NewZeroPointY,NewZeroPointZ));
                            newNormals.Add(newNormals[Value3]);
                            cutUV = newUV[Value3]+ratio*(newUV[Value2]-newUV[Value3]);
                            newUV.Add(cutUV);
                            TargetTriangles.Add(newVertices.Count-1);
                            TargetTriangles.Add(Value1);
                            TargetTriangles.Add(Value2);
                        }
                    }
                    else 
                    {
                        // Both edges leaving V2 are crossed. The V1→V2 crossing becomes Point2,
                        // the V3→V2 crossing becomes Point1, and the kept triangle is
                        // (P32,P12,V2).
                        ratio = (float)(LocationValue - TestLayerX)/(float)(TestLayerY - TestLayerX);
                        cutPoint = newVertices[Value1]+ratio*(newVertices[Value2]-newVertices[Value1]);
                        xx = Mathf.Abs(cutPoint.x);
                        if ( xx < 1e-07f)
                        {
                            cutPoint.x=0;
                        }
                        xx = Mathf.Abs(cutPoint.y);
                        if ( xx < 1e-07f)
                        {
                            cutPoint.y=0;
                        }
                        xx = Mathf.Abs(cutPoint.z);
                        if ( xx < 1e-07f)
                        {
                            cutPoint.z=0;
                        }
                        NewZeroPointX=cutPoint.x;
                        NewZeroPointY=cutPoint.y;
                        NewZeroPointZ=cutPoint.z;
                        tempPoss2.x = NewZeroPointX;
                        tempPoss2.y = NewZeroPointY;
                        tempPoss2.z = NewZeroPointZ;
                        tempPointsNum = 2;
                        if(Flag)
                        {
                            newVertices.Add(new Vector3(NewZeroPointX,NewZeroPointY,NewZeroPointZ));
                            newNormals.Add(newNormals[Value1]);
                            cutUV = newUV[Value1]+ratio*(newUV[Value2]-newUV[Value1]);
                            newUV.Add(cutUV);
                        }
                        ratio = (float)(LocationValue - TestLayerZ)/(float)(TestLayerY - TestLayerZ);
                        cutPoint = newVertices[Value3]+ratio*(newVertices[Value2]-newVertices[Value3]);
                        xx = Mathf.Abs(cutPoint.x);
                        if ( xx < 1e-07f)
                        {
                            cutPoint.x=0;
                        }
                        xx = Mathf.Abs(cutPoint.y);
                        if ( xx < 1e-07f)
                        {
                            cutPoint.y=0;
                        }
                        xx = Mathf.Abs(cutPoint.z);
                        if ( xx < 1e-07f)
                        {
                            cutPoint.z=0;
                        }
                        NewZeroPointX=cutPoint.x;
                        NewZeroPointY=cutPoint.y;
                        NewZeroPointZ=cutPoint.z;
                        tempPoss1.x = NewZeroPointX;
                        tempPoss1.y = NewZeroPointY;
                        tempPoss1.z = NewZeroPointZ;
                        tempPointsNum = 2;
                        if(Flag)
                        {
                            newVertices.Add(new Vector3(NewZeroPointX,NewZeroPointY,NewZeroPointZ));
                            newNormals.Add(newNormals[Value3]);
                            cutUV = newUV[Value3]+ratio*(newUV[Value2]-newUV[Value3]);
                            newUV.Add(cutUV);
                            TargetTriangles.Add(newVertices.Count-1);
                            TargetTriangles.Add(newVertices.Count-2);
                            TargetTriangles.Add(Value2);
                        }
                    }
                }
                
                // Only V3 is below. This mirrors the V1 case rotated by two vertices.
                if(IntermedianValue3)
                {
                    if(TestLayerX == LocationValue)
                    {
                        // V1 is on the plane, so only V2→V3 is crossed. Point1 is V1 and Point2 is
                        // the crossing. The kept triangle becomes (P23,V3,V1).
                        ratio = (float)(LocationValue - TestLayerY)/(float)(TestLayerZ - TestLayerY);

                        cutPoint = newVertices[Value2]+ratio*(newVertices[Value3]-newVertices[Value2]);
                        xx = Mathf.Abs(cutPoint.x);
                        if ( xx < 1e-07f)
                        {
                            cutPoint.x=0;
                        }
                        xx = Mathf.Abs(cutPoint.y);
                        if ( xx < 1e-07f)
                        {
                            cutPoint.y=0;
                        }
                        xx = Mathf.Abs(cutPoint.z);
                        if ( xx < 1e-07f)
                        {
                            cutPoint.z=0;
                        }
                        NewZeroPointX=cutPoint.x;
                        NewZeroPointY=cutPoint.y;
                        NewZeroPointZ=cutPoint.z;
                        tempPoss2.x = NewZeroPointX;
                        tempPoss2.y = NewZeroPointY;
                        tempPoss2.z = NewZeroPointZ; 
                        tempPoss1 = newVertices[Value1];
                        tempPointsNum = 2;
                        if(Flag)
                        {
                            newVertices.Add(new Vector3(NewZeroPointX,NewZeroPointY,NewZeroPointZ));
                            newNormals.Add(newNormals[Value2]);
                            cutUV = newUV[Value2]+ratio*(newUV[Value3]-newUV[Value2]);
                            newUV.Add(cutUV);
                            TargetTriangles.Add(newVertices.Count-1);
                            TargetTriangles.Add(Value3);
                            TargetTriangles.Add(Value1);
                        }
                    }
                    else if(TestLayerY == LocationValue)
                    {
                        // V2 is on the plane, so only V1→V3 is crossed. Point1 is the crossing and
                        // Point2 is V2. The kept triangle becomes (P13,V2,V3).
                        ratio = (float)(LocationValue - TestLayerX)/(float)(TestLayerZ - TestLayerX);
                        cutPoint = newVertices[Value1]+ratio*(newVertices[Value3]-newVertices[Value1]);
                        xx = Mathf.Abs(cutPoint.x);
                        if ( xx < 1e-07f)
                        {
                            cutPoint.x=0;
                        }
                        xx = Mathf.Abs(cutPoint.y);
                        if ( xx < 1e-07f)
                        {
                            cutPoint.y=0;
                        }
                        xx = Mathf.Abs(cutPoint.z);
                        if ( xx < 1e-07f)
                        {
                            cutPoint.z=0;
                        }
                        NewZeroPointX=cutPoint.x;
                        NewZeroPointY=cutPoint.y;
                        NewZeroPointZ=cutPoint.z;
                        tempPoss1.x = NewZeroPointX;
                        tempPoss1.y = NewZeroPointY;
                        tempPoss1.z = NewZeroPointZ;
                        tempPoss2 = newVertices[Value2];
                        tempPointsNum = 2;
                         if(Flag)
                        {
                            newVertices.Add(new Vector3(NewZeroPointX,NewZeroPointY,NewZeroPointZ));
                            newNormals.Add(newNormals[Value1]);
                            cutUV= newUV[Value1]+ratio*(newUV[Value3]-newUV[Value1]);
                            newUV.Add(cutUV);
                            TargetTriangles.Add(newVertices.Count-1);
                            TargetTriangles.Add(Value2);
                            TargetTriangles.Add(Value3);
                        }
                    }
                    else
                    {
                        // Both edges leaving V3 are crossed. The V2→V3 crossing becomes Point2,
                        // the V1→V3 crossing becomes Point1, and the kept triangle is
                        // (P13,P23,V3).
                        ratio = (float)(LocationValue - TestLayerY)/(float)(TestLayerZ - TestLayerY);
                        cutPoint = newVertices[Value2]+ratio*(newVertices[Value3]-newVertices[Value2]);
                        xx = Mathf.Abs(cutPoint.x);
                        if ( xx < 1e-07f)
                        {
                            cutPoint.x=0;
                        }
                        xx = Mathf.Abs(cutPoint.y);
                        if ( xx < 1e-07f)
                        {
                            cutPoint.y=0;
                        }
                        xx = Mathf.Abs(cutPoint.z);
                        if ( xx < 1e-07f)
                        {
                            cutPoint.z=0;
                        }
                        NewZeroPointX=cutPoint.x;
                        NewZeroPointY=cutPoint.y;
                        NewZeroPointZ=cutPoint.z;
                        tempPoss2.x = NewZeroPointX;
                        tempPoss2.y = NewZeroPointY;
                        tempPoss2.z = NewZeroPointZ;
                        tempPointsNum = 2;
                        if(Flag)
                        {
                            newVertices.Add(new Vector3(NewZeroPointX,NewZeroPointY,NewZeroPointZ));
                            newNormals.Add(newNormals[Value2]);
                            cutUV = newUV[Value2]+ratio*(newUV[Value3]-newUV[Value2]);
                            newUV.Add(cutUV);
                        }
                        ratio = (float)(LocationValue - TestLayerX)/(float)(TestLayerZ - TestLayerX);
                        cutPoint = newVertices[Value1]+ratio*(newVertices[Value3]-newVertices[Value1]);
                        xx = Mathf.Abs(cutPoint.x);
                        if ( xx < 1e-07f)
                        {
                            cutPoint.x=0;
                        }
                        xx = Mathf.Abs(cutPoint.y);
                        if ( xx < 1e-07f)
                        {
                            cutPoint.y=0;
                        }
                        xx = Mathf.Abs(cutPoint.z);
                        if ( xx < 1e-07f)
                        {
                            cutPoint.z=0;
                        }
                        NewZeroPointX=cutPoint.x;
                        NewZeroPointY=cutPoint.y;
                        NewZeroPointZ=cutPoint.z;
                        tempPoss1.x = NewZeroPointX;
                        tempPoss1.y = NewZeroPointY;
                        tempPoss1.z = NewZeroPointZ;
                        tempPointsNum = 2;
                        if(Flag)
                        {
                            newVertices.Add(new Vector3(NewZeroPointX,NewZeroPointY,NewZeroPointZ));
                            newNormals.Add(newNormals[Value1]);
                            cutUV = newUV[Value1]+ratio*(newUV[Value3]-newUV[Value1]);
                            newUV.Add(cutUV);
                            TargetTriangles.Add(newVertices.Count-1);
                            TargetTriangles.Add(newVertices.Count-2);
                            TargetTriangles.Add(Value3);

                        }
                    }
                }
            }
            else
            {
                // Nothing rises above the plane, so with one vertex below, the other two lie on
                // it. Their shared edge is returned as the segment in winding order: V2→V3, V3→V1
                // or V1→V2. No geometry is added.
                if(IntermedianValue1)
                {
                    tempPoss1 = newVertices[Value2];
                    tempPoss2 = newVertices[Value3];
                    tempPointsNum = 2;
                }

                if(IntermedianValue2)
                {
                    tempPoss1 = newVertices[Value3];
                    tempPoss2 = newVertices[Value1];
                    tempPointsNum = 2;
                }

                // The blocks are tested in sequence, so when more than one flag is set the last
                // matching block decides the returned points.
                if(IntermedianValue3)
                {
                    tempPoss1 = newVertices[Value1];
                    tempPoss2 = newVertices[Value2];
                    tempPointsNum = 2;
                }
            }
        }
        // The locals are copied to the out parameters only here, so every path, including the
        // logged error paths, assigns all four outputs.
        Point1 = tempPoss1;
        Point2 = tempPoss2;
        PointNum = tempPointsNum;
        NextPoint = Value5;
    }

    /// <summary>
    /// Cleans each closed outline in place and converts it to ContourData. The pass order matters.
    /// First, points that are nearly straight or nearly coincident with their neighbours are
    /// removed and outlines under three points are dropped. Then a repeated closing point is
    /// removed. Then back-and-forth spikes A,B,A are collapsed. The caller's lists are changed
    /// directly, because List is a reference type.
    /// </summary>
    private List<List<ContourData>> UnnecessaryPointsRemove(List<List<Vector3>> PointsCollection)
    {
        List<ContourData> t_Contour = new List<ContourData>();
        List<List<ContourData>> NewPointsCollection=new List<List<ContourData>>();

        // This first pass walks every point j and tests it against its next two neighbours,
        // wrapping around the closed outline.
        for(int i = 0;i<PointsCollection.Count;i++)
        {
            int nextIndex =0;int afterNextIndex =0;
            for(int j=0;j<PointsCollection[i].Count;j++)
            {
                // The neighbours wrap at the end. For a 5-point outline, j=3 gives nextIndex=4 and
                // afterNextIndex=0, while j=4 gives nextIndex=0 and afterNextIndex=1.
                if(j == PointsCollection[i].Count-2)
                    {nextIndex=j+1;afterNextIndex=0;}
                else if(j == PointsCollection[i].Count-1)
                    {nextIndex=0;afterNextIndex=1;}
                else
                    {nextIndex=j+1;afterNextIndex=j+2;}

                // An outline with fewer than 3 points cannot enclose an area, so it is removed. i
                // is stepped back so the outline that slides into slot i is still visited. The
                // test sits inside the loop, so it also catches outlines that shrink during this
                // pass.
                if(PointsCollection[i].Count < 3)
                {
                    PointsCollection.RemoveAt(i);i--;break;
                }
                else   //对点的数量大于2的闭合轮廓进行
                {
                    // Vector3.Angle returns degrees. A turn under 0.4° at nextIndex means j, nextIndex and
                    // afterNextIndex are practically collinear, so the middle point is removed. j is
                    // decremented so the same j is retested against its new neighbours.
                    if(Vector3.Angle(PointsCollection[i][nextIndex]-PointsCollection[i][j],PointsCollection[i][afterNextIndex]-PointsCollection[i][nextIndex])<0.4f)
                    {
                        PointsCollection[i].RemoveAt(nextIndex);j--;continue;
                    }
                    // If either segment around nextIndex is shorter than 1e-5, the middle point is
                    // treated as a duplicate and removed. The same j is retested afterwards.
                    if((((PointsCollection[i][nextIndex]-PointsCollection[i][j]).magnitude)<1e-05f)||(((PointsCollection[i][afterNextIndex]-PointsCollection[i][nextIndex]).magnitude)<1e-05f))
                    {
                        PointsCollection[i].RemoveAt(nextIndex);j--;continue;
                    }
                }
            }

        }

        for(int i = 0;i<PointsCollection.Count;i++)       //去除重叠点;去掉闭合轮廓的最后一个点
        {
            // Unity's Vector3 == compares within a small tolerance, so a last point that
            // practically repeats the first is removed as well.
            if(PointsCollection[i][0] == PointsCollection[i][PointsCollection[i].Count-1])
            {
                PointsCollection[i].RemoveAt(PointsCollection[i].Count-1);
            }
        }
        for(int i = 0;i<PointsCollection.Count;i++)           // 去掉除头尾点以外的重叠点
        {
            int afterNextIndex = 0;
            // Each point j is compared with the point two places ahead, with wraparound, to find a
            // spike where the outline goes out to one point and straight back.
            for(int j = 0;j<PointsCollection[i].Count;j++)
            {
                if(PointsCollection[i].Count < 3)
                {
                    break;
                }
                // The same wraparound as the first pass is used. For 6 points, j=4 compares with 0
                // and j=5 compares with 1.
                if(j == PointsCollection[i].Count-2)
                {
                    afterNextIndex=0;
                }
                else if(j == PointsCollection[i].Count-1)
                {
                    afterNextIndex=1;
                }
                else
                {
                    afterNextIndex=j+2;
                }

                // When j and afterNextIndex coincide, the middle point and the repeated copy are both
                // removed, leaving a single copy of the shared point.
                if(PointsCollection[i][j] == PointsCollection[i][afterNextIndex])
                {
                    int prevIndex = 0;int survivorIndex = 0;int nextIndex = 0;
                    // When j is second to last, the repeated copy is index 0 and the middle point
                    // is the last element. Removing index 0 first shifts the list, so the middle
                    // point is still the last element afterwards.
                    if(j == PointsCollection[i].Count-2)
                    {
                        PointsCollection[i].RemoveAt(afterNextIndex);PointsCollection[i].RemoveAt(PointsCollection[i].Count-1);
                    }
                    else
                    {
                        PointsCollection[i].RemoveAt(afterNextIndex);PointsCollection[i].RemoveAt(afterNextIndex-1);
                    }

                    // After two removals, j may point past the end. The surviving copy then sits
                    // at the new last index, so j is moved there. For example, with 6 points and
                    // j=4, the list becomes 4 long and j becomes 3.
                    if(j>(PointsCollection[i].Count-1))
                    {
                        survivorIndex = (PointsCollection[i].Count-1);
                        j = survivorIndex;
                    }
                    else
                    {
                        survivorIndex=j;
                    }

                    // The neighbours of the surviving point are found with wraparound. prevIndex is
                    // the point before it and nextIndex is the point after it.
                    if(survivorIndex == 0)
                    {
                        prevIndex = PointsCollection[i].Count-1;nextIndex = survivorIndex+1;
                    }
                    else if(survivorIndex == PointsCollection[i].Count-1)
                    {
                        prevIndex = survivorIndex-1;nextIndex = 0;
                    }
                    else
                    {
                        prevIndex = survivorIndex-1;nextIndex = survivorIndex+1;
                    }

                    // If the surviving point now lies on a nearly straight line, under 0.2°,
                    // between its neighbours, it is removed too.
                    if(Vector3.Angle(PointsCollection[i] [survivorIndex]-PointsCollection[i] [prevIndex],PointsCollection[i] [nextIndex]-PointsCollection[i] [survivorIndex])<0.2f)
                    {
                        PointsCollection[i].RemoveAt(survivorIndex);
                    }
                    else if(((PointsCollection[i] [survivorIndex]-PointsCollection[i] [prevIndex]).magnitude<1e-05f)
                        ||((PointsCollection[i] [nextIndex]-PointsCollection[i] [survivorIndex]).magnitude<1e-05f))
                    {
                        // Otherwise, if a segment next to the survivor is shorter than 1e-5, the
                        // preceding point is removed as a duplicate.
                        PointsCollection[i].RemoveAt(prevIndex);
                    }

                    // j is decremented so the changed neighbourhood is scanned again before moving
                    // on.
                    j--;
                }
            }
        }

        // Each cleaned outline becomes a new ContourData list, with points kept in their outline
        // order.
        for(int i = 0;i<PointsCollection.Count;i++)
        {
            t_Contour = new List<ContourData>();
            for(int j = 0;j<PointsCollection[i].Count;j++)
            {
                // Each ContourData receives the point, once as a whole and once as separate x, y
                // and z values, with 0, 0 and false passed for the other arguments.
                t_Contour.Add(new ContourData(0,PointsCollection[i] [j],0,PointsCollection[i] [j].x,PointsCollection[i] [j].y,PointsCollection[i] [j].z,false));
            }
            NewPointsCollection.Add(t_Contour);
        }

        // The returned lists are new, but the input PointsCollection has already been cut down to
        // the same cleaned points.
        return NewPointsCollection;
    }


}
