/*
 * Gives a learner feedback on a practice action. In exercise mode it sends a success or failure
 * message to SketchUIManager. In exam mode it counts consecutive wrong attempts, and once the
 * count reaches ExamAttemptNum it flags a wrong input and turns off MotionPlatformData.triggerPlay. An
 * OnGUI window with an error sound can also be shown; Update hides it after totalTime seconds. The
 * attempt counters are static, so all instances share them, and InitialExamAttemptNum restarts the
 * count.
 */
using UnityEngine;
using Motion.MotionPlatform;

/// <summary>
/// 练习模式下的TIPS提示
/// </summary>
public class ExerciseTips : MonoBehaviour {
	
	public static bool EnableExerciseTips = false;
	
	private Texture2D tipTex;
	private bool showExerciseTips = false;
	private Rect rectExerciseTips;
	private GUIStyle tipsWindowStyle = new GUIStyle();
	private AudioClip correctAudio;
	private AudioClip errorAudio;
	private AudioSource audioSource;
	private float totalTime;
	private float currentTime;
	
	public static int ExamAttemptNum;
	private static int CurrentExamAttemptNum;
	
	void Start(){
		tipTex = Resources.Load("_Sketch/Texture/ExerciseTips/提示框") as Texture2D;
		tipsWindowStyle.normal.background = tipTex;
		// Centres a 296x149 window by subtracting half its size. On a 1920x1080 screen this gives
		// x=812 and y=466.
		rectExerciseTips = new Rect(Screen.width / 2 - 148, Screen.height / 2 - 74, 296, 149);
		correctAudio = Resources.Load("_Sketch/MP3/correct") as AudioClip;
		errorAudio = Resources.Load("_Sketch/MP3/error") as AudioClip;
		// The audio source is taken from FuncPara.Main_GameObject only when none has been set.
		if(audioSource == null)
		{
			audioSource = FuncPara.Main_GameObject.GetComponent<AudioSource>();
		}
		// The window stays up for 2 seconds by default; a failure in the second branch shortens
		// this to 1 second.
		totalTime = 2f;
		
	}
	
	/// <summary>
    /// 初始化Exam模式下从0开始计数
    /// </summary>
	public static void InitialExamAttemptNum(){
		CurrentExamAttemptNum = 0;
	}
	
	/// <summary>
    /// 判断当前是否需要练习模式的提示，可以外部调用
    /// </summary>
	public static bool IsExerciseTips(){
		return EnableExerciseTips
            && (FuncPara.taskActive == Task.Case && FuncPara.currentMotion == MotionState.Exercising);
	}
	
	/// <summary>
    /// 从外部传来一个开始练习的触发标志，练习大于结束练习
    /// </summary>
	public void StartExerciseTips(bool isRight){
		//阶段练习模式
		if(EnableExerciseTips
            && FuncPara.taskActive == Task.Case
            && FuncPara.currentMotion == MotionState.Exercising)
		{
		    if (isRight == true)
		    {
                GameObject.Find("Canvas").GetComponent<SketchUIManager>().ExerciseTip("练习触发成功，请点击选择其他阶段练习。");
            }
			else
		    {
                GameObject.Find("Canvas").GetComponent<SketchUIManager>().ExerciseTip("练习触发失败，请再次尝试。");
            }
			// Returning here keeps exercise-mode feedback from also reaching the exam counting
			// below.
			return;
		}
		//准备考试模式
		if(EnableExerciseTips
            && FuncPara.taskActive == Task.Case
            && FuncPara.currentMotion == MotionState.Exercising)
		{
			// Hides any open window, stops the sound, and resets the exam counter before the new
			// result is handled.
			ExistExerciseTips();
			if(!isRight){
				showExerciseTips = true;
				audioSource.clip = errorAudio;
				audioSource.loop = false;
				if(!audioSource.isPlaying)
				{
					audioSource.Play();
				}
				totalTime = 1f;
				// Restarting the timer makes Update measure the display time from this failure.
				currentTime = 0;
			}
			else{
				audioSource.clip = correctAudio;
				audioSource.loop = false;
				if(!audioSource.isPlaying)
				{
					audioSource.Play();
				}
			}
		}
		//正式考试模式
		if(ExamAttemptNum > 0
            && FuncPara.taskActive == Task.Case
            && FuncPara.currentMotion == MotionState.Examining){
			if(isRight){
				// A success clears the count, so only failures in a row count. With ExamAttemptNum
				// 3, the sequence wrong, wrong, right, wrong leaves the count at 1, while three
				// wrongs in a row end the exam on the third.
				CurrentExamAttemptNum = 0;
			}
			else{
				CurrentExamAttemptNum++;
				if(CurrentExamAttemptNum >= ExamAttemptNum){
					ExamClass.WrongInput = true;
					ExamClass.HaveInput = true;
                    //考试结束
					MotionPlatformData.triggerPlay = false;
				}
			}
		}
	}
	
	/// <summary>
    /// 退出练习提示
    /// </summary>
	public void ExistExerciseTips(){
		if(EnableExerciseTips)
		{
			showExerciseTips = false;
			if(audioSource.isPlaying)
			{
				audioSource.Stop();
			}
		}
		if(ExamAttemptNum > 0){
			CurrentExamAttemptNum = 0;
		}
	}
	
	/// <summary>
    /// GUI绘制提示框
    /// </summary>
	void OnGUI(){
		if(showExerciseTips)
		{
			// Assigning the result back to the rect keeps any position the learner drags the
			// window to.
			rectExerciseTips = GUI.Window(11101, rectExerciseTips, DrawTIPSWindow, string.Empty, tipsWindowStyle);
		}
	}
	
	/// <summary>
    /// 绘制提示框内的内容
    /// </summary>
    /// <param name="id"></param>
	void DrawTIPSWindow(int id){
		GUIStyle savedLabelStyle = new GUIStyle(GUI.skin.label);
		GUI.skin.label = FuncPara.defaultSkin.label;
		GUI.skin.label.font = FuncPara.defaultFont;
		GUI.skin.label.fontSize = 19;
		GUI.skin.label.normal.textColor = Color.black;
		GUI.Label(new Rect(70, 50, 200, 60), "练习触发失败，请再次尝试。");
		GUI.DragWindow();
		GUI.skin.label = savedLabelStyle;
	}
	
	/// <summary>
    /// 设置提示框关闭时间
    /// </summary>
	void Update(){
		if(showExerciseTips){
			// Frame time adds up until it reaches totalTime, and then the window is hidden.
			currentTime += Time.deltaTime;
			if(currentTime >= totalTime){
				showExerciseTips = false;
			}
		}
	}
}
