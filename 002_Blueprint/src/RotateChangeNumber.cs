/*
 * Shows a 3D text counter whose reading follows a variable; every 360 of change in the variable
 * moves the reading by 0.5. Start binds the text object and the variable and records the
 * variable's starting value. Update reads the current value, and OnGUI formats it into spaced
 * digit groups.
 */
using UnityEngine;

public class RotateChangeNumber : MonoBehaviour {    

    public GameObject obj;
    public GameObject obj_Center;
    public Vector3 direction;
    private GameObject Text3D;
    private float tmpValue;
    private float originValue;
    private float currentValue = 25640;

    public string relatedVariable = string.Empty;

    void Start () {
        obj = GameObject.Find("Cylinder");
        obj_Center = GameObject.Find("Cylinder2");
        direction = new Vector3(1,0,0);
        Text3D = GameObject.Find("3D Text");
        relatedVariable = "AP2";
        originValue = float.Parse(VariableManager.GetValue(relatedVariable).ToString());
    }

    public void setValue(float tmpValue,GameObject tmpObj,GameObject tmpObj_Center,Vector3 tmpDirection)
    {
        currentValue = tmpValue;
    }

    void Update () {

        if(relatedVariable != string.Empty)
        {
            currentValue = float.Parse(VariableManager.GetValue(relatedVariable).ToString());
        }
	}

    void OnGUI()
    {
        string tmpStringValue = string.Empty;
        int tmpValue = (int)(currentValue * 10);
        // The reading is the origin plus the change divided by 360 times 0.5, then multiplied by
        // ten and truncated. An origin of 100 and a current value of 820 give 101, then 1010.
        tmpValue = (int)((originValue + (currentValue - originValue) / 360 * 0.5f) * 10);
        int tmpIntegerValue;
        int tmpReminder;
        // The first group is everything above four digits, followed by the thousands, hundreds and
        // tens digits. So 1010 becomes '0  1  0  1' before the last digit.
        tmpIntegerValue = tmpValue / 10000;
        tmpReminder = tmpValue % 10000;
        tmpStringValue = tmpIntegerValue.ToString();

        tmpIntegerValue = tmpReminder / 1000;
        tmpReminder = tmpReminder % 1000;
        tmpStringValue += "  " + tmpIntegerValue;

        tmpIntegerValue = tmpReminder / 100;
        tmpReminder = tmpReminder % 100;
        tmpStringValue += "  " + tmpIntegerValue;

        tmpIntegerValue = tmpReminder / 10;
        tmpReminder = tmpReminder % 10;
        tmpStringValue += "  " + tmpIntegerValue;

        tmpIntegerValue = tmpReminder;
        // The last digit, the tenths of the reading, is shown as 0 below 5 and as 5 otherwise, so
        // the display moves in half steps. The example 1010 ends as '0  1  0  1  0'.
        if (tmpIntegerValue < 5)
        {
            tmpIntegerValue = 0;
        }
        else 
        {
            tmpIntegerValue = 5;
        }
        tmpStringValue += "  " + tmpIntegerValue;

        Text3D.GetComponent<TextMesh>().text = tmpStringValue.ToString();
    }
}
