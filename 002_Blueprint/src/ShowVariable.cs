/*
 * While the mouse is over the object, a left click shows a tip made of a fixed prefix plus the
 * variable's current value, and leaving the object hides it. Initial must be called first to set
 * both strings.
 */
using UnityEngine;

public class ShowVariable : MonoBehaviour {
    bool _isSelect;
    string _words;
    string _variable;

	// Use this for initialization
	void Start () {
	
	}
    public void Initial(string words, string variable)
    {
        _words = words;
        _variable = variable;
    }
	
	// Update is called once per frame
	void Update () {
	    if(_isSelect && Input.GetMouseButtonDown(0))
        {
            FuncPara.componentString = _words + VariableManager.GetValue(_variable).ToString();
            TipsWindow.ComponentsFormat();
            FuncPara.componentDisplay = true;
        }
	}

    void OnMouseEnter()
    {
        _isSelect = true;
    }

    void OnMouseExit()
    {
        _isSelect = false;
        FuncPara.componentDisplay = false;
    }
}
