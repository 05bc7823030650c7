/*
 * Plain data records for mesh slicing and contour work. Each one only stores what its constructor
 * or setters receive and offers a ToString that lays the fields out on one line for logging. The
 * fixed-size arrays (three ints, three or two floats) are created at field initialisation, so the
 * constructors only fill their slots and never resize them.
 */
using UnityEngine;

/// <summary>
/// Holds two ints, a position and a string; ToString leaves out posStr.
/// </summary>
public class OriPoint
{
    public int index { get; set; }
    public Vector3 position { get; set; }
    public int newIndex { get; set; }
    public string posStr { get; set; }

    public override string ToString()
    {
        return "index: " + this.index + "\t" + "position: " + this.position.x + "," +
               this.position.y + "," + this.position.z + "\t" + "new index: " + this.newIndex;
    }

}

//存放三角面片索引的数据类对象
public class LineTable
{
    /// <summary>
    /// lineNum is kept as a string, while the two triangle indices are ints.
    /// </summary>
    public string lineNum { get; set; }
    public int oriTriIndex { get; set; }
    public int newTriIndex { get; set; }

    public override string ToString()
    {
        return "LineNum: " + this.lineNum + "\t" + "OriTriIndex: " + this.oriTriIndex +
               "\t" + "NewTriIndex: " + this.newTriIndex;
    }
}

//存放与切面相交的面片索引
public class IntersectedFaces
{
    /// <summary>
    /// Always three entries, filled in order by the constructor.
    /// </summary>
    public int[] relatedFace = new int[3];

    /// <summary>
    /// The properties have public setters, so the values given here can be changed later.
    /// </summary>
    public IntersectedFaces(int Index, int face1, int face2, int face3, Vector3 position1, Vector3 position2, bool Flag)
    {
        this.index = Index;
        this.relatedFace[0] = face1; this.relatedFace[1] = face2; this.relatedFace[2] = face3;
        this.Pos1 = position1;
        this.Pos2 = position2;
        this.flag = Flag;
    }
    public int index { get; set; }
    public Vector3 Pos1 { get; set; }
    public Vector3 Pos2 { get; set; }
    public bool flag { get; set; }

    /// <summary>
    /// Fields are separated by tabs; vector components are printed one by one and joined with
    /// commas.
    /// </summary>
    public override string ToString()
    {
        return "Index: " + this.index + "\t" + "RelatedFace: " + this.relatedFace[0] + "," + this.relatedFace[1] +
               "," + this.relatedFace[2] + "\t" + "Pos1: " + this.Pos1.x + "," + this.Pos1.y + "," + this.Pos1.z + "\t" +
               "Pos2: " + this.Pos2.x + "," + this.Pos2.y + "," + this.Pos2.z + "\t" + "flag: " + this.flag;
    }
}

//存放插入的新的点位置，法线，uv等信息
[System.Serializable]
public class NewPoint
{
    /// <summary>
    /// The class is serializable with public fields, so Unity can store these records; the arrays
    /// keep their lengths of 3, 3 and 2.
    /// </summary>
    public int index;
    public float[] positionY = new float[3];
    public float[] normals = new float[3];
    public float[] uv = new float[2];

    /// <summary>
    /// The positionX_x, positionX_y and positionX_z arguments go into positionY[0], [1] and [2] in
    /// that order.
    /// </summary>
    public NewPoint(int Index, float positionX_x, float positionX_y, float positionX_z, float normals_x,
                    float normals_y, float normals_z, float uv_x, float uv_y)
    {
        this.index = Index;
        this.positionY[0] = positionX_x; this.positionY[1] = positionX_y; this.positionY[2] = positionX_z;
        this.normals[0] = normals_x; this.normals[1] = normals_y; this.normals[2] = normals_z;
        this.uv[0] = uv_x; this.uv[1] = uv_y;
    }

    public override string ToString()
    {
        return "index: " + this.index + "\t" + "position_Y: " + this.positionY[0] + "," + this.positionY[1] + "," + this.positionY[2] +
               "\t" + "normals: " + this.normals[0] + "," + this.normals[1] + "," + this.normals[2] + "\t" + "uv: "
               + this.uv[0] + "," + this.uv[1];
    }
}

[System.Serializable]
public class FaceData
{
    /// <summary>
    /// point and face each hold exactly three ints; the six floats are stored as passed, and the
    /// constructor does not check that each minimum is at most its maximum.
    /// </summary>
    public int faceIndex;
    public int[] point = new int[3];
    public int[] face = new int[3];
    public float x_min;
    public float x_max;
    public float y_min;
    public float y_max;
    public float z_min;
    public float z_max;

    public FaceData(int FaceIndex, int point1, int point2, int point3, int face1, int face2, int face3, 
                    float Xmin, float Xmax, float Ymin, float Ymax, float Zmin, float Zmax)
    {
        this.faceIndex = FaceIndex;
        this.point[0] = point1; this.point[1] = point2; this.point[2] = point3;
        this.face[0] = face1; this.face[1] = face2; this.face[2] = face3;
        this.x_min = Xmin; this.x_max = Xmax; this.y_min = Ymin; this.y_max = Ymax;
        this.z_min = Zmin; this.z_max = Zmax;
    }

    public override string ToString()
    {
        // Groups are separated by a semicolon and three spaces.
        return faceIndex.ToString() + ";   " + point[0].ToString() + "," + point[1].ToString() + "," + point[2].ToString()
             + ";   " + face[0].ToString() + "," + face[1].ToString() + "," + face[2].ToString()
             + ";   " + "X:" + x_min.ToString() + "," + x_max.ToString() + ";   " + "Y:" + y_min.ToString() + "," + y_max.ToString()
             + ";   " + "Z:" + z_min.ToString() + "," + z_max.ToString();
    }
}

//存放轮廓的类数据
public class ContourData
{
    public int index;
    /// <summary>
    /// Vector3 is a struct, so the record keeps its own copy of the position and later changes to
    /// the caller's vector do not reach it.
    /// </summary>
    public Vector3 position;
    public int in_outFlag;
    public float xValue;
    public float yValue;
    public float zValue;
    public bool isUsedFlag;

    /// <summary>
    /// An empty record, to be replaced by a found one.
    /// </summary>
    public ContourData()
    {
    }

    public ContourData(int Index, Vector3 Position, int In_outFlag, float XValue, float YValue, float ZValue, bool IsUsedFlag)
    {
        this.index = Index;
        this.position = Position;
        this.in_outFlag = In_outFlag;
        this.xValue = XValue;
        this.yValue = YValue;
        this.zValue = ZValue;
        this.isUsedFlag = IsUsedFlag;
    }
    
    public override string ToString()
    {
        // position is printed through Vector3's own ToString here, while the other records print
        // each component.
        return "Index:" + index + "; " + "Position:" + position + "; " + "In_OutFlag:" + in_outFlag + "; " + "XValue:" + xValue
             + "; " + "YValue:" + yValue + "; " + "ZValue:" + zValue + "; " + "IsUsedFlag:" + isUsedFlag + ";";
    }
}

public class Range
{
    public int index;
    public float rValue;
    public int seFlag;
    public bool tFlag;

    /// <summary>
    /// Without a tFlag the range is an ordinary one (tFlag false).
    /// </summary>
    public Range(int Index, float RValue, int SEFlag) : this(Index, RValue, SEFlag, false)
    {
    }
    public Range(int Index, float RValue, int SEFlag, bool TFlag)
    {
        this.index = Index;
        this.rValue = RValue;
        this.seFlag = SEFlag;
        this.tFlag = TFlag;
    }

    public override string ToString()
    {
        return "Index:" + index + "; " + "RValue:" + rValue + "; " + "SeFlag:" + seFlag + "; " + "TFlag:" + tFlag;
    }
}

public class Operate
{
    public int index;
    public Vector3 position;
    public float rValue;
    public float uValue;

    /// <summary>
    /// Like ContourData, this stores its position as a struct copy.
    /// </summary>
    public Operate(int Index, Vector3 Pos, float RValue, float UValue)
    {
        this.index = Index;
        this.position = Pos;
        this.rValue = RValue;
        this.uValue = UValue;
    }

    public override string ToString()
    {
        return "Index:" + index + "; " + "Position:" + position.x + "," + position.y + "," + position.z + "; " +
               "RValue:" + rValue + "; " + "UValue:" + uValue;
    }
}
