/*
 * Shows a full-screen splash image that fades in, holds briefly and fades out, then moves on to
 * the scene named levelToLoad. Start loads the images named in the project's equipment JSON config
 * and picks the one that matches the screen's aspect ratio. Update changes alpha according to
 * status, and OnGUI draws with that alpha and drives the switch to fading out and the scene
 * change. In LoadNextLevelThenFadeOut mode the splash and the FormerCamera survive the load, so
 * the fade-out plays over the new scene.
 */
using UnityEngine;

using UnityEngine.SceneManagement;
using System.Collections;

using Newtonsoft.Json;
using System.IO;
using Motion.MotionPlatform;


public class SplashScreen : MonoBehaviour
{
    public string levelToLoad;

    //显示logo
    public Texture2D splashLogo;
    Texture2D displayLogo;

    public Texture2D DispalyImage0403;
    public Texture2D DispalyImage1609;
    public Texture2D DispalyImage1610;
    public enum SplashType
    {
        LoadNextLevelThenFadeOut,
        FadeOutThenLoadNextLevel,
    }
    public SplashType splashType;

    bool ready;

    enum FadeStatus
    {
        FadeIn,
        FadeWaiting,
        FadeOut,
    }
    /// <summary>
    /// Starts as FadeIn, the enum's default value.
    /// </summary>
    FadeStatus status;

    Camera oldCam;

    public enum LogoPositioning
    {
        Centered,
        Stretched,
    }
    public LogoPositioning logoPositioning;

    public float fadeSpeed = 1.0f;
    /// <summary>
    /// Fading starts half way: with fadeSpeed 1, alpha rises 0.3 per second and takes about 1.7 s
    /// to pass 1, then falls 0.6 per second and takes about 1.7 s to drop below 0.
    /// </summary>
    float alpha = 0.5f;

    Rect splashLogoPos = new Rect();
    void Start()
    {
        getSplashImage();
        getSplashLogo();
        Time.timeScale = 1;
        oldCam = GameObject.Find("FormerCamera").GetComponent<Camera>();

        // Both choices set the same full-screen rectangle.
        if (logoPositioning == LogoPositioning.Centered)
        {
            splashLogoPos.x = 0;
            splashLogoPos.y = 0;
            splashLogoPos.width = Screen.width;
            splashLogoPos.height = Screen.height;

        }
        else
        {
            splashLogoPos.x = 0;
            splashLogoPos.y = 0;
            splashLogoPos.width = Screen.width;
            splashLogoPos.height = Screen.height;
        }
        if (splashType == SplashType.LoadNextLevelThenFadeOut)
        {
            // Keeping this object and the old camera across the load lets OnGUI keep drawing the
            // fade-out over the new scene.
            DontDestroyOnLoad(this);
            DontDestroyOnLoad(oldCam);
        }

        // Only logs and leaves Start; Update and OnGUI keep running.
        if (SceneManager.sceneCountInBuildSettings <= 1 || levelToLoad == string.Empty)
        {
            Debug.LogError("I need to have a level to load or the value of level To load is wrong!");
            return;
        }
    }

    private void getSplashImage()
    {
        ConfigrationData ec = new ConfigrationData();
        try
        {
            string EncompositionConfig = string.Empty;
            EncompositionConfig += File.ReadAllText(MotionPlatformData.taskRootPath + "_项目配置/EquipmentConfigration.json");
            ec = JsonConvert.DeserializeObject<ConfigrationData>(EncompositionConfig);
        }
        catch
        {
            // Any read or parse failure leaves the Inspector-assigned textures in place.
            Debug.LogError("路径：" + MotionPlatformData.taskRootPath + "_项目配置/EquipmentConfigration.json，设备配置文件格式错误，请检查该文件！");
            return;
        }
        if (ec != null && ec.ConfigrationCenter.ContainsKey("程序启动界面"))
        {
            if (ec.ConfigrationCenter["程序启动界面"].ContainsKey("图片16比10"))
            {
                // Each key is optional and Resources.Load returns null for a missing asset, so an
                // absent key keeps the Inspector texture but a wrong path clears it.
                DispalyImage1610 = (Texture2D)Resources.Load(ec.ConfigrationCenter["程序启动界面"]["图片16比10"].ToString());
            }
            if (ec.ConfigrationCenter["程序启动界面"].ContainsKey("图片16比9"))
            {
                DispalyImage1609 = (Texture2D)Resources.Load(ec.ConfigrationCenter["程序启动界面"]["图片16比9"].ToString());
            }
            if (ec.ConfigrationCenter["程序启动界面"].ContainsKey("图片4比3"))
            {
                DispalyImage0403 = (Texture2D)Resources.Load(ec.ConfigrationCenter["程序启动界面"]["图片4比3"].ToString());
            }
            if (ec.ConfigrationCenter["程序启动界面"].ContainsKey("背景图片"))
            {
                splashLogo = (Texture2D)Resources.Load(ec.ConfigrationCenter["程序启动界面"]["背景图片"].ToString());
            }
        }
        else
        {
            Debug.LogError("路径：" + MotionPlatformData.taskRootPath + "_项目配置/EquipmentConfigration.json没有配置程序启动界面，请检查该文件！");
            return;
        }
    }

    private void getSplashLogo()
    {
        float screenLength = Screen.width;
        float screenHeight = Screen.height;
        // Exact float equality selects the image: 1024x768 gives 256 on both sides (4:3),
        // 1920x1080 gives 120 (16:9), and 1920x1200 gives 120 (16:10). 1366x768 matches none and
        // falls back to the 4:3 image.
        if (screenLength / 4 == screenHeight / 3)
        {
            displayLogo = DispalyImage0403;
        }
        else if (screenLength / 16 == screenHeight / 9)
        {
            displayLogo = DispalyImage1609;
        }
        else if (screenLength / 16 == screenHeight / 10)
        {
            displayLogo = DispalyImage1610;
        }
        else
        {
            displayLogo = DispalyImage0403;
        }
    }

    void Update()
    {
        switch (status)
        {
            case FadeStatus.FadeIn:
                alpha += fadeSpeed * Time.deltaTime * 0.3f;
                break;
            case FadeStatus.FadeOut:

                alpha += -fadeSpeed * Time.deltaTime * 2 * 0.3f;
                break;

        }
    }
    void OnGUI()
    {
        // Without a background texture nothing is drawn and no transition happens, because all the
        // alpha checks sit inside this block.
        if (splashLogo != null)
        {
            GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, Mathf.Clamp01(alpha));
            GUI.DrawTexture(splashLogoPos, splashLogo);

            if (displayLogo != null)
                GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), displayLogo, ScaleMode.StretchToFill);

            if (alpha > 1.0f)
            {
                // Started on every GUI call while alpha is above 1; the first one to finish after
                // 0.1 s sets ready.
                StartCoroutine("waitfor");
                if (ready)
                {
                    status = FadeStatus.FadeOut;
                    // Setting alpha back to exactly 1 keeps this branch from running again once
                    // the fade-out begins.
                    alpha = 1;
                    if (splashType == SplashType.LoadNextLevelThenFadeOut)
                    {
                        // A depth of -1000 makes the old camera render before the new scene's
                        // cameras, so they draw over it.
                        oldCam.depth = -1000;
                        SceneManager.LoadScene(levelToLoad);
                    }
                }
            }

            if (alpha < 0.0f)
            {
                if (splashType == SplashType.FadeOutThenLoadNextLevel)
                {
                    SceneManager.LoadScene(levelToLoad);
                }
                else
                {
                    DontDestroyOnLoad(oldCam);
                    NextScreenIntital();
                }
            }
        }
    }
    /// <summary>
    /// fade的方法
    /// </summary>
    /// <returns></returns>
    IEnumerator waitfor()
    {
        yield return new WaitForSeconds(0.1f);
        ready = true;
    }
    /// <summary>
    /// 下一个场景初始化，关掉当前camera，打开Main camera
    /// </summary>
    void NextScreenIntital()
    {
        GameObject nextcamera = GameObject.Find("Main Camera");
        if (nextcamera != null)
        {
            // Disabling this component stops further Update and OnGUI calls, so the alpha checks
            // no longer fire.
            this.gameObject.GetComponent<SplashScreen>().enabled = false;
            this.gameObject.GetComponent<Camera>().enabled = false;
            Destroy(oldCam.GetComponent<AudioListener>());
            Destroy(oldCam.GetComponent<GUILayer>());
        }
        else
        {
            Debug.Log("meizhaodao");
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.color = new Color(1f, 0f, 0f, 0.5f);
        Gizmos.DrawCube(transform.position, new Vector3(1.0f, 1.0f, 1.0f));
    }
}
