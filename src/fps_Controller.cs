/*
 * Static frame-rate manager. StartParametrs picks a game target of 54 or 60 from the IsUnlockFPS
 * preference, while menus always run at 60. Activate keeps the normal rate for a given time plus
 * 0.3 s, and Update counts that down before dropping to SAVEFPS. Each change also rescales
 * Time.fixedDeltaTime and Time.maximumDeltaTime by the current time scale.
 */
using UnityEngine;

public class fps_Controller : MonoBehaviour {

    private static int SAVEMINFPS = 20;
    private static int MINFPS = 25;
    private static int SAVEFPS = 10;
    public static int NORMALFPS = 60;
	public static int SAVENORMALFPS = 54;
    public static float TRAILRELATIONCOEF = 1f;

    private static float TIME = 0;
    private static bool SAVE = false;
    private static int TARGETFPS = 0;

    void Start()
    {
        StartParametrs(true);
		DontDestroyOnLoad(gameObject);
    }

    public static void SetTargetFps(int fps)
    {
        TARGETFPS = fps;
    }

    public static void SetSaveFps(int fps)
    {
        SAVEFPS = fps;
    }

    public static void SetGameSaveFps(int fps)
    {
        SetTargetFps(fps);
        // The ratio is squared: a target of 30 gives 0.5, then 0.25.
        TRAILRELATIONCOEF = (float)TARGETFPS / NORMALFPS;
        TRAILRELATIONCOEF *= TRAILRELATIONCOEF;
        Application.targetFrameRate = fps;
        // At target 54 and time scale 1, fixedDeltaTime is 1/54 s and maximumDeltaTime is 1/25 ×
        // 60/54 ≈ 0.044 s.
        Time.fixedDeltaTime = 1.0f / (GetTargetFPS() * Time.timeScale);
        Time.maximumDeltaTime = (1.0f / (MINFPS * Time.timeScale))*(60f / GetTargetFPS());
    }

    public static void StartParametrs(bool isMenu)
    {
        if (PrefManager.HasPref(PrefManager.IsUnlockFPS)) 
        {
            if (PrefManager.GetIntPref(PrefManager.IsUnlockFPS) == 0) 
            {
                SetTargetFps(SAVENORMALFPS);
            }
            else
            {
                SetTargetFps(NORMALFPS);
            }
        } 
        else 
        {
            // A missing preference is stored as 1, meaning unlocked, so the first run uses 60.
            PrefManager.SetPref(PrefManager.IsUnlockFPS, 1);
            SetTargetFps(NORMALFPS);
        }
        
        if (!isMenu) 
        {
            Application.targetFrameRate = TARGETFPS;
            Time.fixedDeltaTime = 1.0f / (GetTargetFPS() * Time.timeScale);
            Time.maximumDeltaTime = (1.0f / (MINFPS * Time.timeScale)) * (60f / GetTargetFPS());
        }
        else 
        {
            Application.targetFrameRate = NORMALFPS;
            Time.fixedDeltaTime = 1.0f / (NORMALFPS * Time.timeScale);
            Time.maximumDeltaTime = (1.0f / (MINFPS * Time.timeScale));
        }
    }

    /// <summary>
    /// A zero time is ignored. Otherwise the window only grows: with 0.5 s left, Activate(1) sets
    /// 1.3, while Activate(0.1) keeps 0.5. SAVE is cleared either way so Update resumes counting
    /// down.
    /// </summary>
    public static void Activate(float time)
    {
        if (time != 0f) 
        {
            time += 0.3f;
            if (time > TIME) 
            {
                TIME = time;
                Application.targetFrameRate = NORMALFPS;
                Time.fixedDeltaTime = 1.0f / (NORMALFPS * Time.timeScale);
                Time.maximumDeltaTime = (1.0f / (MINFPS * Time.timeScale));
            }
            SAVE = false;
        }
    }

    private static void SetSave()
    {
        SAVE = true;
        Application.targetFrameRate = SAVEFPS;
        // NORMALFPS / SAVEFPS is integer division: 60/10 = 6, so fixedDeltaTime becomes 0.1 × 6 =
        // 0.6 s at time scale 1.
        Time.fixedDeltaTime = (1.0f / (SAVEFPS * Time.timeScale)) * (NORMALFPS / SAVEFPS);
        Time.maximumDeltaTime = (1.0f / ((SAVEFPS * 0.5f) * Time.timeScale)) * (NORMALFPS / SAVEFPS);
    }

    public static void SetGameMenuSpecial()
    {
        // 60/40 truncates to 1, so the extra factor here has no effect.
        int GameMenuSpecialFps = 40;
        Application.targetFrameRate = GameMenuSpecialFps;
        Time.fixedDeltaTime = (1.0f / (GameMenuSpecialFps * Time.timeScale)) * (NORMALFPS / GameMenuSpecialFps);
        Time.maximumDeltaTime = (1.0f / ((GameMenuSpecialFps * 0.5f) * Time.timeScale)) * (NORMALFPS / GameMenuSpecialFps);
    }

    public static int GetTargetFPS()
    {
        // A target or engine frame rate of -1 is treated as 60.
        if (TARGETFPS == 60 || TARGETFPS == -1 || Application.targetFrameRate == -1) 
        {
            return 60;
        }
        return TARGETFPS;
    }

    public static int GetMinFPS()
    {
        return MINFPS;
    }

    public static int GetSaveMinFPS()
    {
        return SAVEMINFPS;
    }

    public static int GetNormalFPS()
    {
        return NORMALFPS;
    }

    void Update()
    {
        // A SAVEFPS of zero or less turns off the drop to the power-saving rate.
        if (SAVEFPS > 0 && !SAVE) 
        {
            if (TIME > 0) 
            {
                TIME -= Time.deltaTime;
            } 
            else 
            {
                SetSave();
            }
        }
    }

}
