using UnityEngine;

/// <summary>
/// Displays a splash screen with a logo that fades in and then waits X seconds (or for a key press).
/// Afterwards, loads the specified level. If the logo is smaller than the screen, it can be
/// centered or stretched to fill the screen.
/// </summary>
public class SplashScreen : MonoBehaviour
{
	public int guiDepth = 0;

	/// <summary>
	/// The splash logo.
	/// </summary>
	public Texture2D splashLogo;
	
	/// <summary>
	/// Name of the level that is loaded by the splash screen.
	/// Keep in mind that any value w/o a matching scene in the build settings will return an error.
	/// </summary>
    public string levelToLoad = string.Empty;
	
	/// <summary>
	/// Speed at which to fade in. The recommended value is 0.3f.
	/// </summary>
	public float fadeSpeed = 0.3f;
	
	/// <summary>
	/// Wait time after the logo is done fading in. The recommended value is 0.5f.
	/// </summary>
	public float waitTime = 0.5f;
	
	/// <summary>
	/// If true, the splash screen will be displayed once the level is fully loaded.
	/// If false, the StartSplash() function must be called to start the splash screen.
	/// </summary>
	public bool startAutomatically = true;
	
	/// <summary>
	/// If true, the splashscreen will wait until any key is pressed before it ends.
	/// </summary>
	public bool waitForInput = false;
	
	
	private enum FadeStatus
	{
		Paused,
		FadeIn,
		FadeWaiting,
		FadeOut
	};
	
	public enum LogoPositioning
	{
		Centered, Stretched
	};
	
	/// <summary>
	/// If set to Centered and the logo is smaller than the actual game screen, the logo
	/// will not be streched in order to fit the screen.
	/// Defaults to Centered.
	/// </summary>
	public LogoPositioning logoPositioning = LogoPositioning.Centered;
	
	private float alpha = 0.0f;
	
	private FadeStatus status = FadeStatus.FadeIn;
	private float timeFadingInFinished;

	private Rect splashLogoPos = new Rect();

	private bool loadingNextLevel = false;
	private Camera    oldCam;
	
	/// <summary>
	/// Static, so the value is shared by every SplashScreen and survives scene loads.
	/// </summary>
	public static bool ender = false;
	
	public enum SplashType
    {
        LoadNextLevelThenFadeOut,
    	FadeOutThenLoadNextLevel
	};
    public SplashType splashType = SplashType.LoadNextLevelThenFadeOut;

	private GameObject oldCamGO;
	
	void setstart() {
		guiDepth = 0;
		fadeSpeed = 0.3f;
		waitTime = 0.5f;
		waitForInput = false;
		startAutomatically = true;
		timeFadingInFinished = 0.0f;
		alpha = 0.0f;
		loadingNextLevel = false;
		ender = false;
	}
	
	/// <summary>
	/// Initializes the splash screen, makes persistent and warns if levelToLoad contains an invalid value.
	/// </summary>
	void Start() 
	{
		if(startAutomatically)
			status = FadeStatus.FadeIn;
		else
			status = FadeStatus.Paused;
		
		oldCam = Camera.main;
		oldCamGO = Camera.main.gameObject;
		if(logoPositioning == LogoPositioning.Centered)
		{
			// Centers the logo at its native size; a 200x100 logo on 800x600 lands at (300, 250).
			splashLogoPos.x = Screen.width * 0.5f - splashLogo.width * 0.5f;
			splashLogoPos.y = Screen.height * 0.5f - splashLogo.height * 0.5f;
			splashLogoPos.width = splashLogo.width;
			splashLogoPos.height = splashLogo.height;
		}
		else
		{
			splashLogoPos.x = 0;
			splashLogoPos.y = 0;
			splashLogoPos.width = Screen.width;
			splashLogoPos.height = Screen.height;
		}
		if(splashType == SplashType.LoadNextLevelThenFadeOut)
		{
			// Only this mode keeps the component and camera across the load, because they must
			// outlive it to finish and then destroy themselves.
			DontDestroyOnLoad(this);
			DontDestroyOnLoad(Camera.main);
		}
		
		// A levelCount of 1 or less means the build holds only this scene.
		if(Application.levelCount <= 1 || levelToLoad == string.Empty)
		{
			Debug.LogWarning("Invalid levelToLoad value.");
		}
	}
	
	/// <summary>
	/// Starts the splash screen. This function is useful if startAutomatically is false.
	/// </summary>
	public void StartSplash()
	{
		status = FadeStatus.FadeIn;
	}
	
	public static int SplashLoad = 0;
	void Update()
	{	
		switch(status)
		{
			case FadeStatus.FadeIn:
				// Fade in the logo
				alpha += fadeSpeed * Time.deltaTime;
				break;
			case FadeStatus.FadeWaiting:
				// In this state, the logo is shown but is not fading in nor out
				if((waitForInput && Input.anyKey) || (!waitForInput && Time.time >= timeFadingInFinished + waitTime))
					status = FadeStatus.FadeOut;
				break;
			case FadeStatus.FadeOut:
				// FadeOut does not lower alpha; it only raises ender, which OnGUI acts on.
				ender = true;
				break;
		}
	}
	
	/// <summary>
	/// Displays the logo at the specified alpha.
	/// </summary>
	void OnGUI()
	{
		GUI.depth = guiDepth;
		
		if(splashLogo != null) 
		{
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, Mathf.Clamp01(alpha));
			GUI.DrawTexture(splashLogoPos, splashLogo);
			
			// Once the alpha is over 1, the logo has faded in. Switch to "waiting" mode.
			if(alpha > 1.0f)
			{
				// Setting alpha back to exactly 1 stops this branch from running on later OnGUI
				// calls, so the level load is issued only once.
				status = FadeStatus.FadeWaiting;
				timeFadingInFinished = Time.time;
				alpha = 1.0f;
				
				if(splashType == SplashType.LoadNextLevelThenFadeOut)
				{
					// Depth -1000 makes the persisted intro camera render before any camera in the
					// loaded scene, so that scene draws over it while OnGUI keeps drawing the logo
					// on top.
					oldCam.depth = -1000; // change the depth of the intro camera
					loadingNextLevel = true;
					if(Application.levelCount >= 1 && levelToLoad != string.Empty)
						Application.LoadLevel(levelToLoad);
				}
				
			}
			if(ender)
			{
				// In the other mode the next level is already loaded, so ending only removes the
				// persisted camera object and this component.
				if(splashType == SplashType.FadeOutThenLoadNextLevel)
				{
					if(Application.levelCount >= 1 && levelToLoad != string.Empty)
						Application.LoadLevel(levelToLoad);
				}
				else
				{
					Destroy(oldCamGO);
					Destroy(this);
				}
			}
		}
	}
	
	void OnLevelWasLoaded(int lvlIdx)
	{
		// Only set in LoadNextLevelThenFadeOut mode; the other mode leaves the camera's components
		// in place.
		if(loadingNextLevel)
		{
			// Destroy the listener or camera and GUI layer of the current level, we'll use the intro camera's.
			Destroy(oldCam.GetComponent<AudioListener>());
			Destroy(oldCam.GetComponent<GUILayer>());
		}
	}
	
	//---design purposes only - for  draw guis---///
	void OnDrawGizmos() 
	{
		Gizmos.color = new Color(1.0f,0.0f,0.0f,0.5f);
		Gizmos.DrawCube(transform.position,new Vector3(1,1,1));
	}
}
