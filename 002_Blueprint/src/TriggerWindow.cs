/*
 * Shows a row of labelled numeric text fields, each bound to a VariableManager variable, and
 * writes the typed numbers back when OK is pressed. Initial builds the fields and turns drawing
 * on, and OnGUI edits each field's text in place. Comfirm parses and stores the values, then
 * raises the static _comfirm flag.
 */
using UnityEngine;
using System.Collections.Generic;
using Motion.MotionPlatform;

public class TriggerWindow : MonoBehaviour
{
	public bool _enable = false; //显示文本框

	public static bool _comfirm = false; //按下确定键

	private List<TextFieldVariable> _guiTextFields = new List<TextFieldVariable>();
	// Use this for initialization
	void Start()
	{

	}
	public void Initial(int tmpCount, string tmpNames, string tmpReturnValues, string tmpInputTypes, string tmpMyRects, string tmpMyTextures)
	{
		_enable = true;
		// Each argument is a '~'-separated list indexed by field, and every list needs at least
		// tmpCount entries; new fields are appended to any already in _guiTextFields.
		string[] tmpNamesArray = tmpNames.Split('~');
		string[] tmpReturnValuesArray = tmpReturnValues.Split('~');
		string[] tmpInputTypesArray = tmpInputTypes.Split('~');
		string[] tmpMyRectsArray = tmpMyRects.Split('~');
		string[] tmpMyTexturesArray = tmpMyTextures.Split('~');

		for (int i = 0; i < tmpCount; i++)
		{
			TextFieldVariable tmpTextFieldVariable = new TextFieldVariable();
			tmpTextFieldVariable.textFieldName = tmpNamesArray[i];
			tmpTextFieldVariable.returnValue = tmpReturnValuesArray[i];
			// Seeds the editable text with the variable's current value.
			tmpTextFieldVariable.originReturnValue = VariableManager.GetValue(tmpReturnValuesArray[i]).ToString();
			tmpTextFieldVariable.inputType = tmpInputTypesArray[i];

			bool tmpError = true;
			// RectConversion sets the flag false on bad text; the field still takes the returned
			// rect.
			Rect tmpRectMyRect = Motion_Compute.RectConversion(tmpMyRectsArray[i], ref tmpError);
			if (!tmpError)
			{
				Debug.LogError("" + tmpTextFieldVariable.textFieldName + "的大小位置出错");
			}
			tmpTextFieldVariable.myRect = tmpRectMyRect;

			if (tmpMyTexturesArray[i] != string.Empty)
			{
				tmpTextFieldVariable.myTex = (Texture2D)Resources.Load(tmpMyTexturesArray[i]) ;
			}

			_guiTextFields.Add(tmpTextFieldVariable);
		}
		_comfirm = false;
	}
	
	private void OnGUI()
	{
		if (_enable)
		{
			for (int i = 0; i < _guiTextFields.Count; i++)
			{
				// The name label takes a box of the field's own size directly to its left,
				// right-aligned against the field.
				Rect tempRectLabel = new Rect(
					_guiTextFields[i].myRect.x - _guiTextFields[i].myRect.width, 
					_guiTextFields[i].myRect.y, _guiTextFields[i].myRect.width, _guiTextFields[i].myRect.height);
				GUIStyle tmpGuiStyleLabel = new GUIStyle();

				tmpGuiStyleLabel.alignment = TextAnchor.MiddleRight;
				GUI.Label(tempRectLabel, _guiTextFields[i].textFieldName, tmpGuiStyleLabel);

				GUIStyle tmpGuiStyle = new GUIStyle();
				tmpGuiStyle.normal.background = _guiTextFields[i].myTex;

				if (_guiTextFields[i].myTex == null)
				{
					_guiTextFields[i].originReturnValue
						= GUI.TextField(_guiTextFields[i].myRect, _guiTextFields[i].originReturnValue);
				}
				else
				{
					_guiTextFields[i].originReturnValue =
						GUI.TextField(_guiTextFields[i].myRect, _guiTextFields[i].originReturnValue, tmpGuiStyle);
				}
				if (i == _guiTextFields.Count - 1)
				{
					// The 80 pixel OK button sits to the right of the last field only.
					Rect tempRectOkBtn = new Rect(_guiTextFields[i].myRect.x + _guiTextFields[i].myRect.width,
						_guiTextFields[i].myRect.y, 80, _guiTextFields[i].myRect.height);
					if (GUI.Button(tempRectOkBtn, "确定"))
					{
						Comfirm();
					}
				}
			}
		}
	}

	private void Comfirm()
	{
		bool tempComfirm = true;
		for (int i = 0; i < _guiTextFields.Count; i++)
		{
			float tmpFloatValue = 0;
			// Values are written as they parse; the first bad entry stops the loop, leaving
			// earlier variables updated and _comfirm false.
			if (float.TryParse(_guiTextFields[i].originReturnValue, out tmpFloatValue))
			{
				VariableManager.SetValue(_guiTextFields[i].returnValue, tmpFloatValue, true);
			}
			else
			{
				Debug.LogError(_guiTextFields[i].textFieldName + "的值填写错误");
				tempComfirm = false;
				break;
			}
		}
		if (tempComfirm)
		{
			_comfirm = true;
		}
	}
}

/// <summary>
/// returnValue holds the variable name, and originReturnValue holds the text being edited.
/// </summary>
public class TextFieldVariable
{
	public string textFieldName; //文本框名
	public string originReturnValue; //获得的原值
	public string returnValue; //文本框的值
	public string inputType; //可输入的类型
	public Rect myRect; //文本框的大小，位置
	public Texture2D myTex;
}
