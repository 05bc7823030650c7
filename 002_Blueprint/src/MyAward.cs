/*
 * Draws a reward panel with IMGUI in the bottom-right corner of the screen: a character eats a
 * falling fruit or bomb, with bomb, partial-score and full-score counters beside it and the exam
 * timer bar below. It also draws three draggable windows for stage evaluation, overall evaluation
 * and the ranking board. Other scripts drive it through the public static Show flags and through
 * StartAnimation, CloseAnimation, StartEatFruit and StartEatBomb. Update moves the grass and the
 * falling item and turns mouse drags into the ranking board's slider offsets, and OnGUI then draws
 * from that state. The ranking board reads and writes shared static state in FuncPara (selected
 * task, page, list mode) and takes its rows from MyExamInfoManager, so every window sees the same
 * selection.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Motion.MotionPlatform;

public class MyAward : MonoBehaviour
{
    /// <summary>
    /// Fetched in Start from the same GameObject. OnGUI dereferences it whenever
    /// FuncPara.examWindow is true, so that component must be present.
    /// </summary>
    FunctionManager st_FuncManager;


    /// <summary>
    /// Static so other scripts can open the stage window; the window's own confirm button sets it
    /// back to false.
    /// </summary>
    public static bool ShowLevelEvaluation = false;
    /// <summary>
    /// GUI.Window returns the dragged rectangle each frame, and storing it here is what keeps the
    /// window where the user dropped it.
    /// </summary>
    private Rect LevelEvaluationRect;

    public static bool ShowTotalEvaluation = false;
    private Rect TotalEvaluationRect;

    /// <summary>
    /// Gates both the grass and falling-item movement in Update and the whole panel drawing in
    /// OnGUI.
    /// </summary>
    public bool ShowAnimation = false;
    private Rect AnimationRect;
    /// <summary>
    /// False while an item is falling toward the character; whenever it is true, Update parks
    /// fruit_x off the right edge of the screen.
    /// </summary>
    private bool isNormal; //动画栏正常状态
    private MySpriteAnimation mySpriteAnimation;
    /// <summary>
    /// Pixels per second, shared by the three grass tufts and the falling item.
    /// </summary>
    private float spriteSpeed;
    /// <summary>
    /// Screen x of each decorative grass tuft; each wraps back to the right once it reaches the
    /// panel's left edge.
    /// </summary>
    private float grass1_x;
    private float grass2_x;
    private float grass3_x;
    /// <summary>
    /// Screen x of the falling fruit or bomb.
    /// </summary>
    private float fruit_x;

    /// <summary>
    /// Three mouth frames played while eating; the list order is the playback order.
    /// </summary>
    private List<Texture2D> myList_Eat = new List<Texture2D>();
    /// <summary>
    /// Thirteen idle frames for the character, played in list order.
    /// </summary>
    private List<Texture2D> myList_Animation = new List<Texture2D>();

    public static bool ShowRanking = false;
    private Rect RankingRect;
    /// <summary>
    /// Horizontal thumb offset in pixels, kept between 0 and 264 * (1 - 4 / number of cases).
    /// </summary>
    private float hSliderValue;
    /// <summary>
    /// Vertical thumb offset in pixels, kept between 0 and 115.
    /// </summary>
    private float vSliderValue;
    /// <summary>
    /// These stay true from the press on a thumb until the mouse is released, so a drag continues
    /// even when the pointer leaves the thumb; they also stop the ranking window from being dragged
    /// meanwhile.
    /// </summary>
    private bool isSlider;
    private bool isVSlider;
    /// <summary>
    /// Recomputed at the end of every DrawRankingRect. Update and the drawing code compare it with
    /// 227, the height of the visible phase area.
    /// </summary>
    private float progressHeight; //当前成绩的进度条长度

    /// <summary>
    /// Chooses which texture OnGUI draws for the falling item.
    /// </summary>
    private bool _isBomb;
    private Texture _BombTex;

    /// <summary>
    /// Static counters shown next to the icons in the panel. Only BombCount is incremented in this
    /// class.
    /// </summary>
    public static int FullScoreCount = 0;//获取满分水果次数
    public static int PartScoreCount = 0;//获取部分分数水果次数
    public static int BombCount = 0;//吃到炸弹次数

    /// <summary>
    /// bombTex is the counter icon; endButtonTex, doneButtonTex and nextButtonTex are backgrounds
    /// for the exam bar buttons.
    /// </summary>
    private Texture2D bombTex;
    private Texture2D endButtonTex;
    private Texture2D doneButtonTex;
    private Texture2D nextButtonTex;


    void Start()
    {
        st_FuncManager = gameObject.GetComponent<FunctionManager>();

        // Centres each window on screen with integer division: at a width of 1365, the 420-wide
        // stage window gets x = 682 - 210 = 472.
        LevelEvaluationRect = new Rect(Screen.width / 2 - 420 / 2, Screen.height / 2 - 500 / 2, 420, 500);
        TotalEvaluationRect = new Rect(Screen.width / 2 - 470 / 2, Screen.height / 2 - 500 / 2, 470, 500);
        RankingRect = new Rect(Screen.width / 2 - 616 / 2, Screen.height / 2 - 500 / 2, 616, 500);

        // The panel is a 400 by 300 area anchored to the bottom-right corner. It is computed only
        // here, so later resolution changes do not move it.
        AnimationRect = new Rect(Screen.width - 400, Screen.height - 300, 400, 300);

        isNormal = true;
        spriteSpeed = 100f;
        // Starting positions of the three tufts, spread across the panel before they begin to
        // wrap.
        grass1_x = AnimationRect.x + 10;
        grass2_x = AnimationRect.x + 80;
        grass3_x = AnimationRect.x + 220;
        // Starts at the right screen edge, which is where Update parks the item while nothing is
        // falling.
        fruit_x = Screen.width;


        // Resources.Load with an "as" cast gives null when an asset is missing or of another type,
        // so a bad path shows up as a blank frame rather than an error here.
        myList_Eat.Add(Resources.Load("_Sketch/Texture/PNG1/动画栏PNG/PNG/张口/0.5") as Texture2D);
        myList_Eat.Add(Resources.Load("_Sketch/Texture/PNG1/动画栏PNG/PNG/张口/0.15") as Texture2D);
        myList_Eat.Add(Resources.Load("_Sketch/Texture/PNG1/动画栏PNG/PNG/张口/0.25") as Texture2D);

        myList_Animation.Add(Resources.Load("_Sketch/Texture/PNG1/动画栏PNG/PNG/00") as Texture2D);
        myList_Animation.Add(Resources.Load("_Sketch/Texture/PNG1/动画栏PNG/PNG/0") as Texture2D);
        myList_Animation.Add(Resources.Load("_Sketch/Texture/PNG1/动画栏PNG/PNG/01") as Texture2D);
        myList_Animation.Add(Resources.Load("_Sketch/Texture/PNG1/动画栏PNG/PNG/02") as Texture2D);
        myList_Animation.Add(Resources.Load("_Sketch/Texture/PNG1/动画栏PNG/PNG/03") as Texture2D);
        myList_Animation.Add(Resources.Load("_Sketch/Texture/PNG1/动画栏PNG/PNG/04") as Texture2D);
        myList_Animation.Add(Resources.Load("_Sketch/Texture/PNG1/动画栏PNG/PNG/05") as Texture2D);
        myList_Animation.Add(Resources.Load("_Sketch/Texture/PNG1/动画栏PNG/PNG/06") as Texture2D);
        myList_Animation.Add(Resources.Load("_Sketch/Texture/PNG1/动画栏PNG/PNG/07") as Texture2D);
        myList_Animation.Add(Resources.Load("_Sketch/Texture/PNG1/动画栏PNG/PNG/08") as Texture2D);
        myList_Animation.Add(Resources.Load("_Sketch/Texture/PNG1/动画栏PNG/PNG/09") as Texture2D);
        myList_Animation.Add(Resources.Load("_Sketch/Texture/PNG1/动画栏PNG/PNG/10") as Texture2D);
        myList_Animation.Add(Resources.Load("_Sketch/Texture/PNG1/动画栏PNG/PNG/11") as Texture2D);



        // Drawn in place of FuncPara.tex_AniFruit while a bomb is falling.
        _BombTex = Resources.Load("_Sketch/Texture/PNG1/动画栏PNG/炸弹旋转_000") as Texture;

        //按钮样式。
        bombTex = Resources.Load("_Sketch/Texture/SketchUI/20190107/1.4/zhadan") as Texture2D;
        endButtonTex = Resources.Load("_Sketch/Texture/SketchUI/20190107/黄色版切图/456789/右下角/jieshu_1") as Texture2D;
        doneButtonTex = Resources.Load("_Sketch/Texture/SketchUI/20190107/黄色版切图/456789/右下角/wancheng_1") as Texture2D;
        nextButtonTex = Resources.Load("_Sketch/Texture/SketchUI/20190107/黄色版切图/456789/右下角/xiayibu_1") as Texture2D;

        // These styles are shared statics in FuncPara; OnGUI swaps button1's background between
        // endButtonTex and doneButtonTex depending on whether the exam has started.
        FuncPara.sty_aniButton1.normal.background = endButtonTex;
        FuncPara.sty_aniButton2.normal.background = nextButtonTex;

    }

    /// <summary>
    /// Reuses any MySpriteAnimation already on the GameObject, so the eating and idle animations
    /// share one component and each call replaces the other's frames.
    /// </summary>
    void InitialSpriteAnimation_Eat()
    {
        if (gameObject.GetComponent<MySpriteAnimation>() == null)
        {
            mySpriteAnimation = gameObject.AddComponent<MySpriteAnimation>();
        }
        else
        {
            mySpriteAnimation = gameObject.GetComponent<MySpriteAnimation>();
        }

        // The mouth sits 120 px into the panel. At 0.1 s per frame the three frames take 0.3 s,
        // which fits inside the 0.4 s wait before the idle animation returns.
        mySpriteAnimation.Initial(myList_Eat, new Rect(AnimationRect.x + 120, AnimationRect.y + 80, 114.4f, 140.2f), 0.1f, true);
    }

    /// <summary>
    /// Adds or reuses the same single MySpriteAnimation component and loads the idle frames into
    /// it.
    /// </summary>
    void InitialSpriteAnimation()
    {
        if (gameObject.GetComponent<MySpriteAnimation>() == null)
        {
            mySpriteAnimation = gameObject.AddComponent<MySpriteAnimation>();
        }
        else
        {
            mySpriteAnimation = gameObject.GetComponent<MySpriteAnimation>();
        }

        // Covers the panel's top-left at 0.05 s per frame, so the 13 idle frames loop every 0.65
        // s.
        mySpriteAnimation.Initial(myList_Animation, new Rect(AnimationRect.x, AnimationRect.y, 395.2f, 388.8f), 0.05f, true);
    }

    /// <summary>
    /// 打开动画
    /// </summary>
    public void StartAnimation()
    {
        // Sets the flag and then loads the idle frames, so the panel and the animation appear
        // together.
        ShowAnimation = true;
        InitialSpriteAnimation();
    }
    /// <summary>
    /// 关闭动画
    /// </summary>
    public void CloseAnimation()
    {
        ShowAnimation = false;

        // The component may not exist yet if CloseAnimation is called before any animation was
        // started.
        if (mySpriteAnimation != null)
        {
            mySpriteAnimation.show = false;
        }
    }


    #region 炸弹
    /// <summary>
    /// 吃到炸弹，吃东西之前的系列动作
    /// </summary>
    public void StartEatBomb()
    {
        // Clearing isNormal starts the bomb moving left in Update, and _isBomb makes OnGUI draw
        // the bomb texture.
        isNormal = false;
        _isBomb = true;
        StartCoroutine(EatBombCortinue());
    }

    /// <summary>
    /// Timeline: the item falls for 1.8 s, the mouth frames play for 0.4 s, then the sound plays,
    /// the idle animation returns and the counter goes up. A second call before this finishes runs
    /// another coroutine, and the first one to finish restores isNormal.
    /// </summary>
    IEnumerator EatBombCortinue()
    {
        // At 100 px/s the item has moved 180 px from the screen edge after 1.8 s, which puts it at
        // panel x + 220, just right of the mouth at x + 120 to x + 234.
        yield return new WaitForSeconds(1.8f);
        InitialSpriteAnimation_Eat();

        yield return new WaitForSeconds(0.4f);
        // The bomb path passes true and the fruit path passes false.
        mySpriteAnimation.StartEatMusic(true);
        // Setting isNormal hides the item; Update then moves it back to the screen edge in the
        // same frame cycle.
        isNormal = true;
        _isBomb = false;
        InitialSpriteAnimation();
        // The counter rises only after the animation, so the panel shows the new number when the
        // character has finished eating.
        BombCount++;
        yield return null;
    }
    #endregion

    #region 水果
    /// <summary>
    /// 吃到不同种水果系列动作
    /// </summary>
    public void StartEatFruit(int tmpFruitScore)
    {
        // Same sequence as the bomb, but with the fruit texture; the score is handed over only
        // when the animation ends.
        isNormal = false;
        _isBomb = false;
        StartCoroutine(EatFruitCortinue(tmpFruitScore));
    }

    IEnumerator EatFruitCortinue(int tmpFruitScore)
    {
        yield return new WaitForSeconds(1.8f);
        InitialSpriteAnimation_Eat();

        yield return new WaitForSeconds(0.4f);
        mySpriteAnimation.StartEatMusic(false);
        isNormal = true;
        _isBomb = false;
        InitialSpriteAnimation();
        // Passes the caller's score to FruitManager after the eating animation.
        FruitManager.ChangeFruitNumber(tmpFruitScore);
        yield return null;
    }
    #endregion

    void Update()
    {
        if (ShowAnimation)
        {
            // Each tuft moves left by speed times frame time. On reaching the panel's left edge it
            // respawns between the screen edge and 200 px beyond it (random value times half of
            // the 400 px width), which staggers the tufts.
            grass1_x -= Time.deltaTime * spriteSpeed;
            if (grass1_x <= AnimationRect.x)
            {
                grass1_x = Screen.width + Random.value * AnimationRect.width / 2;
            }

            grass2_x -= Time.deltaTime * spriteSpeed;
            if (grass2_x <= AnimationRect.x)
            {
                grass2_x = Screen.width + Random.value * AnimationRect.width / 2;
            }

            grass3_x -= Time.deltaTime * spriteSpeed;
            if (grass3_x <= AnimationRect.x)
            {
                grass3_x = Screen.width + Random.value * AnimationRect.width / 2;
            }

            // A full 400 px crossing would take 4 s, but the eat coroutines set isNormal after 2.2
            // s. The left-edge reset only ends a fall that no coroutine closes, such as the one
            // the exam bar's right button can start.
            if (!isNormal)
            {
                fruit_x -= Time.deltaTime * spriteSpeed;
                if (fruit_x <= AnimationRect.x)
                {
                    fruit_x = Screen.width;
                    isNormal = true;
                }
            }
            else
            {
                // Keeps the item parked off the right edge so the next fall starts from there.
                fruit_x = Screen.width;

            }
        }


        //Slider操作
        if (Input.GetMouseButton(0) && ShowRanking)
        {
            // Rebuilds the thumb in screen coordinates by adding the window's position to the
            // in-window position that DrawRankingRect uses, with a width of 264 * 4 / N for N
            // cases, e.g. 132 px for 8 cases.
            Rect slider = new Rect(RankingRect.x + 290 + hSliderValue, RankingRect.y + 115, 264 * (4f / HierarchyCenter.TaskNameList.Count), 10);
            // Input.mousePosition counts y from the bottom and GUI rectangles count from the top,
            // hence Screen.height minus y.
            if (slider.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)))
            {
                isSlider = true;
            }


            // The vertical thumb is 85 px tall and starts 165 px into the window, moving down by
            // vSliderValue.
            Rect vSlider = new Rect(RankingRect.x + 575, RankingRect.y + 165 + vSliderValue, 15, 85);
            if (vSlider.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)))
            {
                isVSlider = true;
            }

            // With four or fewer cases every tab already fits in the 264 px strip, so the
            // horizontal thumb never moves.
            if (isSlider && HierarchyCenter.TaskNameList.Count > 4)
            {
                // Mouse X is the pointer's per-frame movement; times 10 turns it into thumb
                // pixels.
                hSliderValue += Input.GetAxis("Mouse X") * 10;
                // Clamps to the track. For 8 cases the maximum is 264 * (1 - 0.5) = 132.
                if (hSliderValue < 0)
                {
                    hSliderValue = 0;
                }
                else if (hSliderValue > 264 * (1 - 4f / HierarchyCenter.TaskNameList.Count))
                {
                    hSliderValue = 264 * (1 - 4f / HierarchyCenter.TaskNameList.Count);
                }
            }
            // Only scrolls when the phase chart is taller than the 227 px area that shows it.
            if (isVSlider && progressHeight > 227f)
            {
                // Subtracted because Mouse Y is positive upward while GUI y grows downward.
                vSliderValue -= Input.GetAxis("Mouse Y") * 10;
                if (vSliderValue < 0)
                {
                    vSliderValue = 0;
                }
                else if (vSliderValue > 115)
                {
                    vSliderValue = 115;
                }
            }
        }

        // Releasing the button or closing the board ends both drags, so the next press must hit a
        // thumb again.
        if (Input.GetMouseButtonUp(0) || !ShowRanking)
        {
            isSlider = false;
            isVSlider = false;
        }

    }

    void OnGUI()
    {
        if (ShowLevelEvaluation)
        {
            // Window ids 200, 201 and 202 must differ, or IMGUI would mix up the windows' drag
            // state.
            LevelEvaluationRect = GUI.Window(200, LevelEvaluationRect, DrawLevelEvaluationRect, string.Empty, FuncPara.sty_LevelEva);
        }

        if (ShowTotalEvaluation)
        {
            TotalEvaluationRect = GUI.Window(201, TotalEvaluationRect, DrawTotalEvaluationRect, string.Empty, FuncPara.sty_TotalEva);
        }

        if (ShowRanking)
        {
            RankingRect = GUI.Window(202, RankingRect, DrawRankingRect, string.Empty, FuncPara.sty_Ranking);
        }

        if (ShowAnimation)
        {
            // Icons for bomb, partial-score fruit and full-score fruit, stacked 60 px apart on the
            // right of the panel.
            GUI.Label(new Rect(AnimationRect.x + 270, AnimationRect.y, 165, 60), bombTex);
            GUI.Label(new Rect(AnimationRect.x + 270, AnimationRect.y + 60, 165, 60), FuncPara.tex_AniStrawberry);
            GUI.Label(new Rect(AnimationRect.x + 270, AnimationRect.y + 120, 165, 60), FuncPara.tex_AniWatermelon);

            // Each count is drawn 30 px into its icon row, in the same order as the icons.
            GUI.Label(new Rect(AnimationRect.x + 270 + 30, AnimationRect.y + 22, 50, 30), BombCount.ToString(), FuncPara.sty_aniCount);
            GUI.Label(new Rect(AnimationRect.x + 270 + 30, AnimationRect.y + 82, 50, 30), PartScoreCount.ToString(), FuncPara.sty_aniCount);
            GUI.Label(new Rect(AnimationRect.x + 270 + 30, AnimationRect.y + 142, 50, 30), FullScoreCount.ToString(), FuncPara.sty_aniCount);


            // The item is drawn at fruit_x only while a fall is in progress.
            if (!isNormal)
            {
                if (_isBomb)
                {
                    GUI.DrawTexture(new Rect(fruit_x, AnimationRect.y + 140, 48.3f, 43.8f), _BombTex);//掉下来的物体是炸弹
                }
                else
                {
                    GUI.DrawTexture(new Rect(fruit_x, AnimationRect.y + 140, 48.3f, 43.8f), FuncPara.tex_AniFruit);
                }
            }

            // A ground strip, with the three moving tufts drawn on top of it.
            GUI.DrawTexture(new Rect(AnimationRect.x + 10, AnimationRect.y + 200, 380, 20), FuncPara.tex_AniGrass);
            GUI.DrawTexture(new Rect(grass1_x, AnimationRect.y + 192, 40, 30), FuncPara.tex_AniGrass1);
            GUI.DrawTexture(new Rect(grass2_x, AnimationRect.y + 190, 40, 30), FuncPara.tex_AniGrass2);
            GUI.DrawTexture(new Rect(grass3_x, AnimationRect.y + 192, 80, 30), FuncPara.tex_AniGrass3);

        }

        // The exam bar sits just below the animation area, on the bottom 80 px of the panel.
        if (FuncPara.examWindow && st_FuncManager.st_Manager.useLevelAward)
        {
            // While the exam runs, the bar shows the timer, a left button that asks for
            // confirmation and a right button that moves to the next step.
            if (FuncPara.examStart)
            {
                GUI.DrawTexture(new Rect(AnimationRect.x - 10, AnimationRect.y + 220, 420, 80), FuncPara.tex_AniTime);
                GUI.Label(new Rect(AnimationRect.x + 160, AnimationRect.y + 245, 200, 30), FuncPara.aniTimeString, FuncPara.sty_aniTime1);

                // Set every frame because the not-started branch swaps the same shared style to
                // doneButtonTex.
                FuncPara.sty_aniButton1.normal.background = endButtonTex;

              

                // Both language branches draw the same buttons with the same styles.
                if (!PlatformLanguage.IsEnglish)
                {
                    if (GUI.Button(new Rect(AnimationRect.x + 30, AnimationRect.y + 230, 57, 61), string.Empty, FuncPara.sty_aniButton1))
                    {
                        // Only raises a flag in FuncPara; whatever acts on the confirmation reads
                        // it from there.
                        FuncPara.examConfirm = true;

                    }

                    if (GUI.Button(new Rect(AnimationRect.x + 320, AnimationRect.y + 230, 57, 61), string.Empty, FuncPara.sty_aniButton2))
                    {
                        // After passing the step, an empty first entry in exerciseIdList clears
                        // isNormal. With no coroutine running, the item then falls until Update
                        // resets it at the panel's left edge.
                        st_FuncManager.PassCurrentStep();
                        if (st_FuncManager.st_Manager.exerciseIdList[0] == string.Empty)
                        {
                            isNormal = false;
                        }

                    }
                }
                else
                {
                    if (GUI.Button(new Rect(AnimationRect.x + 30, AnimationRect.y + 230, 57, 61), string.Empty, FuncPara.sty_aniButton1))
                    {
                        FuncPara.examConfirm = true;

                    }

                    if (GUI.Button(new Rect(AnimationRect.x + 320, AnimationRect.y + 230, 57, 61), string.Empty, FuncPara.sty_aniButton2))
                    {
                        st_FuncManager.PassCurrentStep();
                        if (st_FuncManager.st_Manager.exerciseIdList[0] == string.Empty)
                        {
                            isNormal = false;
                        }

                    }
                }
            }
            else
            {
                // Before the exam starts, the bar shows the last score and a single start button.
                GUI.DrawTexture(new Rect(AnimationRect.x - 10, AnimationRect.y + 220, 420, 80), FuncPara.tex_AniTime);

                // Swaps the shared left-button style to the doneButtonTex background for this state.
                FuncPara.sty_aniButton1.normal.background = doneButtonTex;
               


                if (!PlatformLanguage.IsEnglish)
                {
                    // Only the score label text differs between the language branches.
                    GUI.Label(new Rect(AnimationRect.x + 140, AnimationRect.y + 240, 200, 30), "得分：" + FuncPara.examScore, FuncPara.sty_aniTime1);

                    if (GUI.Button(new Rect(AnimationRect.x + 30, AnimationRect.y + 230, 57, 61), string.Empty, FuncPara.sty_aniButton1))
                    {
                        // Starting the exam is delegated to FunctionManager.ExamState with the
                        // "start" command.
                        st_FuncManager.ExamState("start");
                    }
                }
                else
                {
                    GUI.Label(new Rect(AnimationRect.x + 140, AnimationRect.y + 240, 200, 30), "Score：" + FuncPara.examScore, FuncPara.sty_aniTime1);

                    if (GUI.Button(new Rect(AnimationRect.x + 30, AnimationRect.y + 230, 57, 61), string.Empty, FuncPara.sty_aniButton1))
                    {
                        st_FuncManager.ExamState("start");
                    }

                }
               
            }
        }

    }



    /// <summary>
    /// 绘制排行榜
    /// </summary>
    /// <param name="id"></param>
    void DrawRankingRect(int id)
    {
        //左
        GUI.DrawTexture(new Rect(20, 10, 230, 470), FuncPara.tex_RankingLeft);
        // A number of -1 hides the student's rank number, fruit counts and rank badge, leaving
        // only the name and icons.
        if (FuncPara.rankingStuNumber != -1)
        {
            GUI.Label(new Rect(55, 70, 40, 20), "NO." + FuncPara.rankingStuNumber, FuncPara.sty_NO1);
        }
        GUI.Label(new Rect(105, 70, 40, 20), FuncPara.rankingStuName, FuncPara.sty_NO1);
        GUI.DrawTexture(new Rect(143, 63, 16, 16), FuncPara.tex_RankingStrawberry);
        GUI.DrawTexture(new Rect(178, 63, 16, 16), FuncPara.tex_RankingApple);
        GUI.DrawTexture(new Rect(215, 63, 16, 16), FuncPara.tex_RankingWatermelon);

        if (FuncPara.rankingStuNumber != -1)
        {
            GUI.Label(new Rect(143, 79, 16, 16), FuncPara.rankingStrawberryCount.ToString(), FuncPara.sty_rankingFruitCount);
            GUI.Label(new Rect(178, 79, 16, 16), FuncPara.rankingAppleCount.ToString(), FuncPara.sty_rankingFruitCount);
            GUI.Label(new Rect(215, 79, 16, 16), FuncPara.rankingWatermelonCount.ToString(), FuncPara.sty_rankingFruitCount);
            if (!PlatformLanguage.IsEnglish)
            {
                // rankingString must be a key of the dictionary for the active language, or the
                // indexer throws.
                GUI.DrawTexture(new Rect(108, 120, 50, 30), FuncPara.rankingDic[FuncPara.rankingString]);
            }
            else
            {
                GUI.DrawTexture(new Rect(108, 120, 50, 30), FuncPara.EnglishrankingDic[FuncPara.rankingString]);
            }
          
        }

        // The tab for the current mode is drawn in its selected style. Clicking a tab switches
        // mode and reloads that mode's data.
        if (FuncPara.selectScore)
        {
            if (!PlatformLanguage.IsEnglish)
            {
                if (GUI.Button(new Rect(29, 133, 115, 33), string.Empty, FuncPara.sty_rankingButton1_selected))
                {
                    // The page resets to 0 only when the mode actually changes, so clicking the
                    // active tab keeps the page but still reloads.
                    if (!FuncPara.selectScore)
                    {
                        FuncPara.currentPage = 0;
                    }

                    FuncPara.selectScore = true;
                    // Reloads the data behind the overall-score list.
                    MyExamInfoManager.GetUserTotalScoreInfo();
                }
                if (GUI.Button(new Rect(133, 133, 110, 32), string.Empty, FuncPara.sty_rankingButton2))
                {
                    if (FuncPara.selectScore)
                    {
                        FuncPara.currentPage = 0;
                    }
                    FuncPara.selectScore = false;
                    // Loads the per-case rows for the currently selected case.
                    MyExamInfoManager.GetUserCaseInfo(FuncPara.selectTask);
                }
            }
            else
            {
                if (GUI.Button(new Rect(29, 133, 115, 33), string.Empty, FuncPara.Englishsty_rankingButton1_selected))
                {
                    if (!FuncPara.selectScore)
                    {
                        FuncPara.currentPage = 0;
                    }

                    FuncPara.selectScore = true;
                    MyExamInfoManager.GetUserTotalScoreInfo();
                }
                if (GUI.Button(new Rect(133, 133, 110, 32), string.Empty, FuncPara.Englishsty_rankingButton2))
                {
                    if (FuncPara.selectScore)
                    {
                        FuncPara.currentPage = 0;
                    }
                    FuncPara.selectScore = false;
                    MyExamInfoManager.GetUserCaseInfo(FuncPara.selectTask);
                }
            }
               
        }
        else
        {
            // In case mode the second tab is drawn selected; the click handling matches the other
            // mode.
            if (!PlatformLanguage.IsEnglish)
            {
                if (GUI.Button(new Rect(29, 133, 115, 33), string.Empty, FuncPara.sty_rankingButton1))
                {
                    if (!FuncPara.selectScore)
                    {
                        FuncPara.currentPage = 0;
                    }

                    FuncPara.selectScore = true;
                    MyExamInfoManager.GetUserTotalScoreInfo();
                }
                if (GUI.Button(new Rect(133, 133, 110, 32), string.Empty, FuncPara.sty_rankingButton2_selected))
                {
                    if (FuncPara.selectScore)
                    {
                        FuncPara.currentPage = 0;
                    }
                    FuncPara.selectScore = false;
                    MyExamInfoManager.GetUserCaseInfo(FuncPara.selectTask);
                }
            }
            else
            {
                if (GUI.Button(new Rect(29, 133, 115, 33), string.Empty, FuncPara.Englishsty_rankingButton1))
                {
                    if (!FuncPara.selectScore)
                    {
                        FuncPara.currentPage = 0;
                    }

                    FuncPara.selectScore = true;
                    MyExamInfoManager.GetUserTotalScoreInfo();
                }
                if (GUI.Button(new Rect(133, 133, 110, 32), string.Empty, FuncPara.Englishsty_rankingButton2_selected))
                {
                    if (FuncPara.selectScore)
                    {
                        FuncPara.currentPage = 0;
                    }
                    FuncPara.selectScore = false;
                    MyExamInfoManager.GetUserCaseInfo(FuncPara.selectTask);
                }
            }   
        }

        if (FuncPara.selectScore)
        {
            // Copies the keys into a list so rows can be read by index; the rows follow the order
            // in which the dictionary yields its keys.
            List<string> tmpStudentName = new List<string>(MyExamInfoManager.dicAverageScoreRanking.Keys);
            // Shows at most 8 rows per page, numbered i from 1. With 13 entries on page 1, i stops
            // below 13 + 1 - 8 = 6, giving rows 1 to 5 for ranks 9 to 13.
            for (int i = 1; i < 8 + 1 && i < MyExamInfoManager.dicAverageScoreRanking.Count + 1 - 8 * FuncPara.currentPage; i++)
            {
                // Ranks 1 to 5 get their own badge texture, looked up by i. Later ranks share
                // badge "6" with the rank number written over it.
                if (i + 8 * FuncPara.currentPage <= 5)
                {
                    GUI.DrawTexture(new Rect(45, 175 + 30 * (i - 1), 44, 20), FuncPara.totalTexDic[i.ToString()]);
                }
                else
                {
                    GUI.DrawTexture(new Rect(45, 175 + 30 * (i - 1), 44, 20), FuncPara.totalTexDic["6"]);
                    GUI.Label(new Rect(45, 175 + 30 * (i - 1), 44, 20), (i + 8 * FuncPara.currentPage).ToString(), FuncPara.sty_rankingStuNumber);
                }

                // 8 * page + i - 1 is the zero-based position of this row in the full list.
                GUI.Label(new Rect(100, 175 + 30 * (i - 1), 44, 20), tmpStudentName[8 * FuncPara.currentPage + i - 1], FuncPara.sty_rankingStuName);
                // Average scores are shown with one decimal place.
                GUI.Label(new Rect(150, 175 + 30 * (i - 1), 44, 20), MyExamInfoManager.dicAverageScoreRanking[tmpStudentName[8 * FuncPara.currentPage + i - 1]].ToString("0.0"), FuncPara.sty_rankingStuScore);
                // Evaluates the average against a full mark of 100.
                GUI.Label(new Rect(190, 175 + 30 * (i - 1), 44, 20), MyExamInfoManager.GetEvaluationString(MyExamInfoManager.dicAverageScoreRanking[tmpStudentName[8 * FuncPara.currentPage + i - 1]], 100), FuncPara.sty_rankingStuName);
            }
        }
        else
        {
            // The case list is drawn only if the selected case has loaded entries.
            if (MyExamInfoManager.dicExamInfo.ContainsKey(FuncPara.selectTask))
            {
                for (int i = 1; i < 8 + 1 && i < MyExamInfoManager.dicExamInfo[FuncPara.selectTask].Count + 1 - 8 * FuncPara.currentPage; i++)
                {
                    if (i + 8 * FuncPara.currentPage <= 5)
                    {
                        GUI.DrawTexture(new Rect(45, 175 + 30 * (i - 1), 44, 20), FuncPara.totalTexDic[i.ToString()]);
                    }
                    else
                    {
                        GUI.DrawTexture(new Rect(45, 175 + 30 * (i - 1), 44, 20), FuncPara.totalTexDic["6"]);
                        GUI.Label(new Rect(45, 175 + 30 * (i - 1), 44, 20), (i + 8 * FuncPara.currentPage).ToString(), FuncPara.sty_rankingStuNumber);
                    }
                    GUI.Label(new Rect(100, 175 + 30 * (i - 1), 44, 20), MyExamInfoManager.dicExamInfo[FuncPara.selectTask][8 * FuncPara.currentPage + i - 1].studentName, FuncPara.sty_rankingStuName);
                    // Converts the stored total into the case score before display.
                    GUI.Label(new Rect(150, 175 + 30 * (i - 1), 44, 20), MyExamInfoManager.GetCaseScore(MyExamInfoManager.dicExamInfo[FuncPara.selectTask][8 * FuncPara.currentPage + i - 1].totalScore, FuncPara.selectTask).ToString(), FuncPara.sty_rankingStuScore);
                    // Evaluates against the case's own full mark from ExamClass rather than 100.
                    GUI.Label(new Rect(190, 175 + 30 * (i - 1), 44, 20), MyExamInfoManager.GetEvaluationString(MyExamInfoManager.dicExamInfo[FuncPara.selectTask][8 * FuncPara.currentPage + i - 1].totalScore, ExamClass.GetCaseScore(FuncPara.selectTask)), FuncPara.sty_rankingStuName);
                }
            }
        }


        // Page buttons sit at both ends of a 150 px bar; PageUp and PageDown enforce the page
        // limits.
        GUI.DrawTexture(new Rect(60, 415, 150, 30), FuncPara.tex_rankingPageBG);
        if (!PlatformLanguage.IsEnglish)
        {
            if (GUI.Button(new Rect(60, 415, 30, 30), string.Empty, FuncPara.sty_rankingButtonPageUp))
            {
                PageUp();
            }
            if (GUI.Button(new Rect(180, 415, 30, 30), string.Empty, FuncPara.sty_rankingButtonPageDown))
            {
                PageDown();
            }
        }
        else
        {
            if (GUI.Button(new Rect(60, 415, 30, 30), string.Empty, FuncPara.Englishsty_rankingButtonPageUp))
            {
                PageUp();
            }
            if (GUI.Button(new Rect(180, 415, 30, 30), string.Empty, FuncPara.Englishsty_rankingButtonPageDown))
            {
                PageDown();
            }
        }

        //右
        GUI.DrawTexture(new Rect(245, 10, 360, 460), FuncPara.tex_RankingRight);
        // Clearing the flag stops OnGUI from drawing the window from the next frame on.
        if (GUI.Button(new Rect(580, 20, 20, 20), string.Empty, FuncPara.sty_RankingClose))
        {
            ShowRanking = false;
        }
        // The group clips the case tabs to a 264 by 80 strip, so only four 66 px tabs are visible
        // at once.
        GUI.BeginGroup(new Rect(290, 30, 264, 80));
        for (int i = 0; i < HierarchyCenter.TaskNameList.Count; i++)
        {
            // Tabs shift by hSliderValue * N / 4, so moving the thumb across its track scrolls the
            // full tab row. With 8 cases, a 132 px thumb offset shifts tabs by 264 px and shows
            // cases 5 to 8.
            if (GUI.Button(new Rect(i * 66 - hSliderValue * (HierarchyCenter.TaskNameList.Count / 4f), 0, 66, 80), string.Empty, FuncPara.sty_RankingCaseBG))
            {
                // Selecting a case updates the shared selection used by the list, the intro text
                // and the phase chart.
                FuncPara.selectTask = HierarchyCenter.TaskNameList[i];

                if (!FuncPara.selectScore)
                {
                    // Only the case list depends on the selected case, so the overall-score list
                    // is not reloaded here.
                    MyExamInfoManager.GetUserCaseInfo(FuncPara.selectTask);

                    FuncPara.currentPage = 0;
                }

                // The student's progress and the phase count for the case feed the phase chart
                // below.
                FuncPara.rankingCurrentPhase = MyExamInfoManager.getUserCasePorgress(FuncPara.studentName, FuncPara.selectTask);
                FuncPara.rankingCurrentCasePhases = MyExamInfoManager.GetCasePhaseCount(FuncPara.selectTask);

            }
            if (!PlatformLanguage.IsEnglish)
            {
                // The case label is offset 15 px into its tab and scrolls with it.
                GUI.Label(new Rect(i * 66 + 15 - hSliderValue * (HierarchyCenter.TaskNameList.Count / 4f), 10, 66, 30), "案例" + (i + 1), FuncPara.sty_RankingCaseString);
            }
            else
            {
                GUI.Label(new Rect(i * 66 + 15 - hSliderValue * (HierarchyCenter.TaskNameList.Count / 4f), 10, 66, 30), "Case " + (i + 1), FuncPara.sty_RankingCaseString);
            }
              
        }
        GUI.EndGroup();
        // Track and thumb are drawn only when there are more tabs than fit in the strip.
        if (HierarchyCenter.TaskNameList.Count > 4)
        {
            GUI.DrawTexture(new Rect(290, 115, 264, 10), FuncPara.tex_RankingDitiao1);//滑动条
            GUI.DrawTexture(new Rect(290 + hSliderValue, 115, 264 * (4f / HierarchyCenter.TaskNameList.Count), 10), FuncPara.tex_RankingDitiao2);//滑块
        }

        // A 290 by 227 group clips the phase chart; vertical scrolling moves the content up inside
        // it.
        GUI.BeginGroup(new Rect(282, 148, 290, 227));
        for (int i = 0; i < FuncPara.rankingCurrentCasePhases; i++)
        {
            // Connectors use i - 1, so phases i - 1 and i share connector slot (i - 1) % 6,
            // repeated every six phases.
            float halfRowStep = 100;
            int line = (i - 1) / 6;
            int column = (i - 1) % 6;

            // Skipping i = 0 avoids column -1, since C# keeps the sign of the dividend in %.
            if (i >= 1)
            {
                // A slot whose rectangle is 5 px wide takes the vertical line texture; all other
                // slots take the horizontal one.
                if (FuncPara.rect_RankingLine[column].width == 5)
                {
                    // Every row of six is placed 200 px lower, and the scroll offset maps
                    // vSliderValue 0 to 115 onto 0 to progressHeight - 227 px.
                    GUI.DrawTexture(new Rect(FuncPara.rect_RankingLine[column].x, FuncPara.rect_RankingLine[column].y - vSliderValue / 115 * (progressHeight - 227) + 2 * halfRowStep * line, FuncPara.rect_RankingLine[column].width, FuncPara.rect_RankingLine[column].height), FuncPara.tex_VerLine);
                }
                else
                {
                    GUI.DrawTexture(new Rect(FuncPara.rect_RankingLine[column].x, FuncPara.rect_RankingLine[column].y - vSliderValue / 115 * (progressHeight - 227) + 2 * halfRowStep * line, FuncPara.rect_RankingLine[column].width, FuncPara.rect_RankingLine[column].height), FuncPara.tex_HorLine);
                }
            }
        }
     
        // Phase circles take six positions per row from rect_Ranking, indexed by i % 6, and move
        // down 200 px for each further row.
        for (int i = 0; i < FuncPara.rankingCurrentCasePhases; i++)
        {
            int halfRowStep = 100;
            int line = (i ) / 6;
            int column = (i ) % 6;

            // Phases before rankingCurrentPhase are drawn as finished.
            if (i < FuncPara.rankingCurrentPhase)
            {
                if (i != FuncPara.rankingCurrentCasePhases - 1)
                {
                    GUI.DrawTexture(new Rect(FuncPara.rect_Ranking[column].x, FuncPara.rect_Ranking[column].y - vSliderValue / 115 * (progressHeight - 227) + 2 * halfRowStep * line, FuncPara.rect_Ranking[column].width, FuncPara.rect_Ranking[column].height), FuncPara.tex_RankingCircleFinish);
                }
                else
                {
                    // The last phase is drawn 1.5 times larger and shifted 10 px up and left,
                    // keeping it roughly centred on its slot.
                    GUI.DrawTexture(new Rect(FuncPara.rect_Ranking[column].x - 10, FuncPara.rect_Ranking[column].y - vSliderValue / 115 * (progressHeight - 227) + 2 * halfRowStep * line - 10, FuncPara.rect_Ranking[column].width * 1.5f, FuncPara.rect_Ranking[column].height * 1.5f), FuncPara.tex_RankingCircleFinish);
                }
            }
            else
            {
                if (i != FuncPara.rankingCurrentCasePhases - 1)
                {
                    GUI.DrawTexture(new Rect(FuncPara.rect_Ranking[column].x, FuncPara.rect_Ranking[column].y - vSliderValue / 115 * (progressHeight - 227) + 2 * halfRowStep * line, FuncPara.rect_Ranking[column].width, FuncPara.rect_Ranking[column].height), FuncPara.tex_RankingCircle);
                }
                else
                {
                    GUI.DrawTexture(new Rect(FuncPara.rect_Ranking[column].x - 10, FuncPara.rect_Ranking[column].y - vSliderValue / 115 * (progressHeight - 227) + 2 * halfRowStep * line - 10, FuncPara.rect_Ranking[column].width * 1.5f, FuncPara.rect_Ranking[column].height * 1.5f), FuncPara.tex_RankingCircle);
                }
            }

            // Phase numbers start at 1 and are drawn over every circle.
            GUI.Label(new Rect(FuncPara.rect_Ranking[column].x, FuncPara.rect_Ranking[column].y - vSliderValue / 115 * (progressHeight - 227) + 2 * halfRowStep * line, FuncPara.rect_Ranking[column].width, FuncPara.rect_Ranking[column].height), (i + 1).ToString(), FuncPara.sty_rankingNumber);

            // Marks the latest reached phase. A progress of 0 marks none.
            if (i == FuncPara.rankingCurrentPhase - 1)
            {
                if (i != FuncPara.rankingCurrentCasePhases - 1)
                {
                    GUI.DrawTexture(new Rect(FuncPara.rect_Ranking[column].x, FuncPara.rect_Ranking[column].y - vSliderValue / 115 * (progressHeight - 227) + 2 * halfRowStep * line, FuncPara.rect_Ranking[column].width, FuncPara.rect_Ranking[column].height), FuncPara.tex_RankingCurrentPhase);
                }
                else
                {
                    GUI.DrawTexture(new Rect(FuncPara.rect_Ranking[column].x - 10, FuncPara.rect_Ranking[column].y - vSliderValue / 115 * (progressHeight - 227) + 2 * halfRowStep * line - 10, FuncPara.rect_Ranking[column].width * 1.5f, FuncPara.rect_Ranking[column].height * 1.5f), FuncPara.tex_RankingCurrentPhase);
                }
            }
        }
        GUI.EndGroup();

        // Background track of the vertical scroll bar.
        GUI.DrawTexture(new Rect(573, 150, 18, 225), FuncPara.tex_RankingTuoDong1);

        // Example: 8 phases gives (8 - 2) / 3 = 2 with no remainder, so 104 + 200 = 304. 9 phases
        // gives 2 + 1 rows, so 104 + 300 = 404. Up to 2 phases the height stays at 104.
        if (FuncPara.rankingCurrentCasePhases <= 2)
        {
            progressHeight = 104;
        }
        else
        {
            progressHeight = (104 + (((FuncPara.rankingCurrentCasePhases - 2) / 3 + 1) * 100));
            if ((FuncPara.rankingCurrentCasePhases - 2) % 3 == 0)
            {
                progressHeight = (104 + ((FuncPara.rankingCurrentCasePhases - 2) / 3 * 100));
            }
        }

        // The thumb appears only when the chart is taller than the visible area, the same test
        // Update uses before scrolling.
        if (progressHeight > 227)
        {
            GUI.DrawTexture(new Rect(575, 165 + vSliderValue, 15, 85), FuncPara.tex_RankingTuoDong2);
        }
        else
        {
            vSliderValue = 0;
        }


        // The selected case must be present in IntroTaskNameList, since it is indexed directly.
        GUI.Label(new Rect(283, 377, 290, 71), HierarchyCenter.IntroTaskNameList[FuncPara.selectTask], FuncPara.sty_RankingCaseIntro);


        // Dragging is disabled while a slider thumb is held, so moving a thumb does not also move
        // the window.
        if (!isSlider && !isVSlider)
        {
            GUI.DragWindow();
        }
    }

    /// <summary>
    /// Moves back one page and stops at page 0; both list modes use the same rule.
    /// </summary>
    void PageUp()
    {
        if (FuncPara.selectScore)
        {
            if (FuncPara.currentPage - 1 >= 0)
            {
                FuncPara.currentPage--;
            }
        }
        else
        {
            if (FuncPara.currentPage - 1 >= 0)
            {
                FuncPara.currentPage--;
            }
        }
    }
    /// <summary>
    /// Page count is the number of entries divided by 8, rounded up: 16 entries give 2 pages and 17
    /// give 3. With 0 entries the count is 0 and the page never advances.
    /// </summary>
    void PageDown()
    {
        if (FuncPara.selectScore)
        {
            int page = MyExamInfoManager.dicTotalScoreRanking.Count / 8 + 1;
            if (MyExamInfoManager.dicTotalScoreRanking.Count % 8 == 0)
            {
                page = MyExamInfoManager.dicTotalScoreRanking.Count / 8;
            }

            if (FuncPara.currentPage + 1 < page)
            {
                FuncPara.currentPage++;
            }
        }
        else if (MyExamInfoManager.dicExamInfo.ContainsKey(FuncPara.selectTask))
        {
            // Runs only when the selected task is a key of dicExamInfo, since the indexer is used
            // directly.
            int page = MyExamInfoManager.dicExamInfo[FuncPara.selectTask].Count / 8 + 1;
            if (MyExamInfoManager.dicExamInfo[FuncPara.selectTask].Count % 8 == 0)
            {
                page = MyExamInfoManager.dicExamInfo[FuncPara.selectTask].Count / 8;
            }
            if (FuncPara.currentPage + 1 < page)
            {
                FuncPara.currentPage++;
            }
        }
    }




    /// <summary>
    /// 绘制阶段评价界面
    /// </summary>
    /// <param name="id"></param>
    void DrawLevelEvaluationRect(int id)
    {
        // The stage window shows the grade image, phase name, elapsed time and per-fruit counts,
        // with one button to close it.
        GUI.Label(new Rect(0, 11, 127, 111), FuncPara.tex_LevelShuiYin);

        if (!PlatformLanguage.IsEnglish)
        {
            // levelString must be a key of the dictionary for the active language.
            GUI.Label(new Rect(30, 35, 74, 42), FuncPara.leveStringDic[FuncPara.levelString]);
        }
        else
        {
            GUI.Label(new Rect(30, 35, 74, 42), FuncPara.EnglishLeveStringDic[FuncPara.levelString]);
        }
        GUI.Label(new Rect(130, 0, 180, 80), FuncPara.tex_LevelTex1);
        GUI.Label(new Rect(150, 30, 130, 35), FuncPara.levelPhaseString, FuncPara.sty_levelPhaseString);
        // The cast truncates, so 12.9 seconds shows as "12s".
        GUI.Label(new Rect(337, 40, 80, 28), ((int)FuncPara.levelTime).ToString() + "s", FuncPara.sty_levelTime);

        GUI.DrawTexture(new Rect(136, 150, 58, 57), FuncPara.tex_LevelTex_Strawberry);
        GUI.DrawTexture(new Rect(136, 230, 58, 57), FuncPara.tex_LevelTex_Apple);
        GUI.DrawTexture(new Rect(136, 310, 58, 57), FuncPara.tex_LevelTex_Watermelon);

        GUI.Label(new Rect(230, 167, 20, 20), FuncPara.tex_LevelTex2);
        GUI.Label(new Rect(230, 247, 20, 20), FuncPara.tex_LevelTex2);
        GUI.Label(new Rect(230, 327, 20, 20), FuncPara.tex_LevelTex2);

        // Each count sits on the same row as its fruit image, 80 px apart.
        GUI.Label(new Rect(280, 155, 22, 40), FuncPara.strawberryCount.ToString(), FuncPara.sty_levelCount);
        GUI.Label(new Rect(280, 235, 22, 40), FuncPara.appleCount.ToString(), FuncPara.sty_levelCount);
        GUI.Label(new Rect(280, 315, 22, 40), FuncPara.watermelonCount.ToString(), FuncPara.sty_levelCount);

        if (!PlatformLanguage.IsEnglish)
        {
            // Only closes the window; neither language branch does anything else.
            if (GUI.Button(new Rect(150, 410, 125, 50), string.Empty, FuncPara.sty_LevelButton))
            {
                ShowLevelEvaluation = false;
            }
        }
        else
        {
            if (GUI.Button(new Rect(150, 410, 125, 50), string.Empty, FuncPara.English_sty_LevelButton))
            {
                ShowLevelEvaluation = false;
            }
           
        }

        // Dragging is allowed anywhere inside the window not taken by a control.
        GUI.DragWindow();
    }

    /// <summary>
    /// 绘制整体评价界面
    /// </summary>
    /// <param name="id"></param>
    void DrawTotalEvaluationRect(int id)
    {
        // The overall window shows the grade, fruit totals, the student's rank badge, the top five
        // of the current task and the total score.
        GUI.Label(new Rect(0, 15, 127, 111), FuncPara.tex_TotalShuiYin);

        if (!PlatformLanguage.IsEnglish)
        {
            GUI.Label(new Rect(30, 20, 98, 49), FuncPara.totalStringDic[FuncPara.totalString]);
        }
        else
        {
            GUI.Label(new Rect(30, 20, 98, 49), FuncPara.EnglishtotalStringDic[FuncPara.totalString]);
        }
        

        GUI.DrawTexture(new Rect(64, 120, 45, 45), FuncPara.tex_TotalStrawberry);
        GUI.DrawTexture(new Rect(212, 120, 45, 45), FuncPara.tex_TotalApple);
        GUI.DrawTexture(new Rect(343, 120, 45, 45), FuncPara.tex_TotalWatermelon);
        GUI.Label(new Rect(112, 129, 50, 20), "x", FuncPara.sty_totalCount);
        GUI.Label(new Rect(257, 129, 50, 20), "x", FuncPara.sty_totalCount);
        GUI.Label(new Rect(394, 129, 50, 20), "x", FuncPara.sty_totalCount);
        GUI.Label(new Rect(132, 129, 50, 20), FuncPara.totalStrawberryCount.ToString(), FuncPara.sty_totalCount);
        GUI.Label(new Rect(277, 129, 50, 20), FuncPara.totalAppleCount.ToString(), FuncPara.sty_totalCount);
        GUI.Label(new Rect(414, 129, 50, 20), FuncPara.totalWatermelonCount.ToString(), FuncPara.sty_totalCount);
        // currentRankingString must be a key of totalTexDic; ranks from 6 onward share a generic
        // badge.
        GUI.DrawTexture(new Rect(38, 262, 66, 30), FuncPara.totalTexDic[FuncPara.currentRankingString]);

        // For ranks 6 and above, the number is drawn over the generic badge, as in the ranking
        // list.
        if (FuncPara.currentRankingInt >= 6)
        {
            GUI.Label(new Rect(57, 272, 25, 20), FuncPara.currentRankingInt.ToString(), FuncPara.sty_totalRankingNumber);
        }
        if (!PlatformLanguage.IsEnglish)
        {
            GUI.Label(new Rect(164, 184, 127, 25), FuncPara.tex_TotalString);
        }
        else
        {
            GUI.Label(new Rect(164, 184, 127, 25), FuncPara.Englishtex_TotalString);
        }

        // Lists at most five entries from the current task's list, which must exist in
        // dicExamInfo.
        for (int i = 0; i < 5 && i < MyExamInfoManager.dicExamInfo[MotionPlatformData.taskName].Count; i++)
        {

            // Highlights the student's own row when it is in the top five. Offsets are tuned per
            // row because the highlight steps 36 px while rows step 38 px: for the fifth row the
            // highlight starts at 360 and the row at 370.
            if (FuncPara.currentRankingInt == i + 1)
            {
                if (i == 1 || i == 2)
                {
                    GUI.DrawTexture(new Rect(122, 212 + i * 36, 224, 34), FuncPara.tex_TotalYellow);
                }
                else if (i == 0)
                {
                    GUI.DrawTexture(new Rect(122, 216 + i * 36, 224, 29), FuncPara.tex_TotalYellow);
                }
                else if (i == 3)
                {
                    GUI.DrawTexture(new Rect(122, 213 + i * 36, 224, 38), FuncPara.tex_TotalYellow);
                }
                else if (i == 4)
                {
                    GUI.DrawTexture(new Rect(122, 216 + i * 36, 224, 36), FuncPara.tex_TotalYellow);
                }
                    
            }
            // Rows sit 38 px apart, each with the rank badge, name and case score.
            GUI.DrawTexture(new Rect(131, 218 + i * 38, 44, 20), FuncPara.totalTexDic[(i + 1).ToString()]);
            GUI.Label(new Rect(200, 218 + i * 38, 44, 20), MyExamInfoManager.dicExamInfo[MotionPlatformData.taskName][i].studentName, FuncPara.sty_totalStuName);
            GUI.Label(new Rect(300, 218 + i * 38, 44, 20), MyExamInfoManager.GetCaseScore(MyExamInfoManager.dicExamInfo[MotionPlatformData.taskName][i].totalScore, MotionPlatformData.taskName).ToString(), FuncPara.sty_totalStuScore);
        }

        // totalScore is a prepared string shown between the labels around it.
        GUI.Label(new Rect(372, 260, 40, 40), FuncPara.totalScore, FuncPara.sty_totalScore);

        if (!PlatformLanguage.IsEnglish)
        {
            GUI.Label(new Rect(372, 220, 40, 40), "共", FuncPara.sty_totalRanking);
            GUI.Label(new Rect(372, 300, 40, 40), "分", FuncPara.sty_totalRanking);

            if (GUI.Button(new Rect(76, 422, 85, 40), string.Empty, FuncPara.sty_totalButton1))
            {
                ShowTotalEvaluation = false;
            }

            // Opens the ranking board on the first case and shows this student, loading the
            // overall-score data and the case progress. The list mode and page are kept as they
            // were last left.
            if (GUI.Button(new Rect(325, 422, 85, 40), string.Empty, FuncPara.sty_totalButton2))
            {
                ShowRanking = true;
                // TaskNameList must contain at least one case, or indexing it throws.
                FuncPara.selectTask = HierarchyCenter.TaskNameList[0];
                FuncPara.rankingStuName = FuncPara.studentName;
                MyExamInfoManager.GetUserTotalScoreInfo();

                FuncPara.rankingCurrentPhase = MyExamInfoManager.getUserCasePorgress(FuncPara.studentName, FuncPara.selectTask);
                FuncPara.rankingCurrentCasePhases = MyExamInfoManager.GetCasePhaseCount(FuncPara.selectTask);
            }
        }
        else
        {
            GUI.Label(new Rect(372, 220, 40, 40), "Score", FuncPara.sty_totalRanking);

            if (GUI.Button(new Rect(76, 422, 85, 40), string.Empty, FuncPara.Englishsty_totalButton1))
            {
                ShowTotalEvaluation = false;
            }

            if (GUI.Button(new Rect(325, 422, 85, 40), string.Empty, FuncPara.Englishsty_totalButton2))
            {
                ShowRanking = true;
                FuncPara.selectTask = HierarchyCenter.TaskNameList[0];
                FuncPara.rankingStuName = FuncPara.studentName;
                MyExamInfoManager.GetUserTotalScoreInfo();

                FuncPara.rankingCurrentPhase = MyExamInfoManager.getUserCasePorgress(FuncPara.studentName, FuncPara.selectTask);
                FuncPara.rankingCurrentCasePhases = MyExamInfoManager.GetCasePhaseCount(FuncPara.selectTask);
            }
        }
       

        // As in the other windows, the whole window can be dragged outside its buttons.
        GUI.DragWindow();
    }


}
