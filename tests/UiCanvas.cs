// Test support for the screen flow (002): the uGUI canvas that the main scene holds for SketchUIManager
// and Skecth_Robot (the scene itself is not in the sources), built from the paths and child indexes the
// code reads, with each Button_* button's onClick calling SketchUIManager.ButtonClick(itself), as the
// scene's buttons do.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Tests.Ui007
{
    /// <summary>
    /// Builds a fresh canvas on each call, named and nested so that path lookups such as
    /// Panel_Task/Button_Phase/Phase/Contents resolve, with each child added in the order its
    /// parent lists it.
    /// </summary>
    public static class SketchCanvas
    {
        /// <summary>The canvas with SketchUIManager on it (its Awake runs here, so the roots may come after).</summary>
        public static SketchUIManager Build()
        {
            // The canvas is made inactive so that adding SketchUIManager at the end defers its
            // Awake until SetActive(true), when every child below already exists.
            GameObject canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
            canvas.SetActive(false);

            GameObject tip = Ui(canvas, "Panel_Tip");
            Ui(tip, "Text_Tip", typeof(Text));
            Buttons(tip, "Button_Close", "Button_Comfirm", "Button_Cancel");

            GameObject login = Ui(canvas, "Panel_Login");
            Ui(login, "InputField_Name", typeof(InputField));
            Ui(login, "InputField_NO", typeof(InputField));
            Buttons(login, "Button_Login");

            GameObject main = Ui(canvas, "Panel_Main");
            // Page1's seven buttons are created in this order, so their sibling indexes follow it;
            // the screen flow test clicks Button_Task1 and Button_Task2 here.
            Buttons(Ui(main, "Page1"), "Button_JianJie", "Button_XinShou", "Button_SheZhi", "Button_TuiChu", "Button_Task1", "Button_Task2", "Button_Right");
            Buttons(Ui(main, "Page2"), "Button_Task3", "Button_Left");
            Ui(canvas, "Panel_XinShou");

            GameObject task = Ui(canvas, "Panel_Task", typeof(Image));
            Ui(task, "Button_State", typeof(Image));
            Buttons(task, "Button_StateTeach", "Button_StateExercise", "Button_StateExam", "Button_Back", "Button_Exit", "Button_Help",
                "Button_Skip", "Button_PrevPhase", "Button_NextPhase");
            Buttons(task, "Button_PlayPause");
            Ui(task, "Image_Robot", typeof(Image));
            // Button_Camera gets a Button but goes through neither Buttons nor Wire, so clicking
            // it never reaches ButtonClick.
            Ui(task, "Button_Camera", typeof(Image), typeof(Button));
            GameObject phase = Ui(task, "Button_Phase", typeof(Button));
            // The screen flow test expects this x to reach -927 after clicking Button_Phase, so it
            // measures the slide from this start.
            phase.GetComponent<RectTransform>().anchoredPosition = new Vector2(-631, 0);
            // Button_Phase is built without an Image, so it is wired here rather than through
            // Buttons.
            Wire(phase);
            GameObject contents = Ui(Ui(phase, "Phase"), "Contents");
            Ui(Ui(contents, "Example_Button_Phase", typeof(Image), typeof(Button)), "Text", typeof(Text));
            Ui(contents, "Example_Image_Line", typeof(Image));
            Ui(Ui(task, "Exercise"), "Text_ExerciseTip", typeof(Text));

            GameObject exam = Ui(task, "Exam");
            Ui(Ui(exam, "Image_Score"), "Text_Score", typeof(Text));
            Ui(Ui(exam, "Image_Time"), "Text_Time", typeof(Text));
            GameObject info = Ui(exam, "Exam_Info");
            Ui(info, "Text_Exam_Title", typeof(Text));
            Texts(Ui(info, "Example_Image_ExamInfo"), 4);
            Buttons(info, "Button_Exam_Close", "Button_Up", "Button_Down");

            GameObject trigger = Ui(task, "TriggerUI");
            GameObject question = Ui(trigger, "QuestionUI");
            Ui(question, "Image_UISelect3");
            GameObject select4 = Ui(question, "Image_UISelect4");
            // Each of the four options gets Image, Text and Mark children in that order, named
            // Option0 to Option3.
            for (int i = 0; i < 4; i++)
            {
                GameObject option = Ui(select4, "Option" + i, typeof(Image));
                Ui(option, "Image");
                Ui(option, "Text", typeof(Text));
                Ui(option, "Mark");
            }
            Ui(select4, "Image");
            Ui(select4, "Text_Title", typeof(Text));
            GameObject textSelect = Ui(question, "Image_TextSelect");
            for (int i = 0; i < 6; i++) Ui(Ui(textSelect, "Option" + i), "Text", typeof(Text));
            Ui(textSelect, "Image");
            Ui(textSelect, "Text_Title", typeof(Text));
            GameObject input = Ui(trigger, "InputUI");
            GameObject inputSelect = Ui(input, "Input_Select");
            Ui(inputSelect, "Text", typeof(Text));
            Ui(Ui(inputSelect, "Dropdown", typeof(Dropdown)), "Label", typeof(Text));
            GameObject inputInput = Ui(input, "Input_Input");
            Ui(inputInput, "Text", typeof(Text));
            // Three Text children, Text0 to Text2, are added under the InputField itself, not
            // under Input_Input.
            Texts(Ui(inputInput, "InputField", typeof(InputField)), 3);
            Ui(inputInput, "Text_Unit", typeof(Text));
            GameObject drag = Ui(trigger, "DragUI");
            Ui(drag, "Image");
            // The drag items are numbered from 1, giving Item1 to Item3, unlike the Option
            // children, which start at 0.
            for (int i = 1; i <= 3; i++)
            {
                GameObject item = Ui(drag, "Item" + i, typeof(Image));
                Ui(item, "Image");
                Ui(item, "Text", typeof(Text));
            }

            Ui(canvas, "Blackboard_BG");

            SketchUIManager manager = canvas.AddComponent<SketchUIManager>();
            canvas.SetActive(true);
            return manager;
        }

        /// <summary>
        /// SetParent with worldPositionStays false leaves the new RectTransform's local values at
        /// their defaults instead of adjusting them to keep a world position; the components are
        /// added in the order given.
        /// </summary>
        static GameObject Ui(GameObject parent, string name, params Type[] components)
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent.transform, false);
            foreach (Type t in components) go.AddComponent(t);
            return go;
        }

        /// <summary>
        /// Each name becomes an Image plus Button child wired to ButtonClick; it returns the last
        /// one made, or null when no names are passed.
        /// </summary>
        static GameObject Buttons(GameObject parent, params string[] names)
        {
            GameObject last = null;
            foreach (string name in names)
            {
                last = Ui(parent, name, typeof(Image), typeof(Button));
                Wire(last);
            }
            return last;
        }

        static void Texts(GameObject parent, int count)
        {
            // With a count of zero or less the loop never runs and nothing is added.
            for (int i = 0; i < count; i++) Ui(parent, "Text" + i, typeof(Text));
        }

        // the scene's onClick: SketchUIManager.ButtonClick(this button)
        static void Wire(GameObject button)
        {
            button.GetComponent<Button>().onClick.AddListener(() => button.transform.root.GetComponent<SketchUIManager>().ButtonClick(button));
        }
    }
}
