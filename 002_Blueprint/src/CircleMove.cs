/*
 * Moves the object along a fixed chain of straight legs while a linked object's world x is above
 * 10. Start picks an out-and-back pair of legs by the GameObject's name and derives each leg's
 * duration. Update steps along the current leg each frame and, at each leg's end, snaps to the
 * exact end point measured from a base position. Once the linked object has been at or below x =
 * 10, a running cycle finishes and stops back at the base instead of halting mid-leg.
 */
using UnityEngine;
using System.Collections.Generic;

public class CircleMove : MonoBehaviour {
    private int currentMotion = 0;
    public GameObject _relationObj;
    /// <summary>
    /// Base position that every leg end is measured from; it is captured again each time a cycle
    /// starts.
    /// </summary>
    private Vector3 _objPosition=new Vector3(0,0,0);
    private bool _isCircle = false;
    /// <summary>
    /// Checked only when a full cycle wraps, so stopping always lands on the base position.
    /// </summary>
    private bool _endCircle = false;
    private List<Vector3> _moveVectorList = new List<Vector3>();
    private List<float> _moveSpeedList = new List<float>();
    /// <summary>
    /// Seconds per leg, index-matched to the vector and speed lists.
    /// </summary>
    private List<float> _moveTime = new List<float>();
    private float currentMotionTime = 0;
    // Use this for initialization
    void Start () {
        _objPosition = this.transform.localPosition;
        // Each name gets one leg out and an equal leg back, so one full cycle returns to the
        // start.
        if (gameObject.name == "CubeMove")
        {
            _moveVectorList.Add(new Vector3(0, 200f, 0)); _moveSpeedList.Add(60);
            _moveVectorList.Add(new Vector3(0, -200f, 0)); _moveSpeedList.Add(60f);
        }
        if (gameObject.name == "CubeMove2")
        {
            _moveVectorList.Add(new Vector3(0, 100f, 0)); _moveSpeedList.Add(30f);
            _moveVectorList.Add(new Vector3(0, -100f, 0)); _moveSpeedList.Add(30f);
        }
        if (gameObject.name == "CubeMove3")
        {
            _moveVectorList.Add(new Vector3(0, 300f, 0)); _moveSpeedList.Add(100f);
            _moveVectorList.Add(new Vector3(0, -300f, 0)); _moveSpeedList.Add(100f);
        }
        for (int i = 0; i < _moveVectorList.Count; i++)
        {
            // Duration is length over speed, e.g. CubeMove: 200 / 60 ≈ 3.33 s per leg; CubeMove3:
            // 300 / 100 = 3 s.
            _moveTime.Add(_moveVectorList[i].magnitude / _moveSpeedList[i]);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (_isCircle)
        {
            if (currentMotionTime < _moveTime[currentMotion])
            {
                // The time check runs before the step, so the last frame of a leg can overshoot
                // slightly; the snap below removes that.
                transform.localPosition += _moveVectorList[currentMotion].normalized * _moveSpeedList[currentMotion] * Time.deltaTime; ;
                currentMotionTime += Time.deltaTime;
            }
            else
            {
                currentMotion += 1;
                currentMotionTime = 0;
                if (currentMotion==_moveVectorList.Count)
                {
                    currentMotion = 0;
                    if (_endCircle)
                    {
                        _isCircle = false;
                    }
                }
                // Rebuilds the position as the base plus all completed legs, discarding per-frame
                // error; after CubeMove's first leg this is base + (0,200,0), and after the wrap
                // to 0 it is the base.
                this.transform.localPosition = _objPosition;
                for (int i = 0; i < _moveVectorList.Count; i++)
                {
                    if(i<currentMotion)
                    {
                        this.transform.localPosition += _moveVectorList[i];
                    }
                }
            } 
        }
        else
        {
            // Clears progress while idle so the next start begins at leg 0 with no elapsed time.
            if(currentMotion!=0||currentMotionTime!=0)
            {
                currentMotion = 0;
                currentMotionTime = 0;
            }   
        }
        if (_relationObj!=null)
        {
            // Starts only when idle, taking the current position as the new base.
            if (_relationObj.transform.position.x > 10&&_isCircle==false)
            {
                _objPosition = this.transform.localPosition;
                _isCircle = true;
            }
            if (_relationObj.transform.position.x <= 10)
            {
                _endCircle = true;
            }
        }
    }
}
