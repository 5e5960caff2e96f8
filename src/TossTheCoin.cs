/*
 * Simulates a coin toss: a tap above the bottom strip or a strong device tilt launches the coin's
 * rigidbody at a random speed and spins it while airborne, and once it rests its x rotation picks
 * a HEADS or tails marker that grows in place. Private flags order the phases: TossCoin sets
 * somethingtocheck and then imFlying, hitting the table or floor clears imFlying, and zero
 * velocity runs CheckResult once. OnGUI cycles four coin textures, saving the choice in
 * PlayerPrefs, and draws a paused quit/reset overlay.
 */
using UnityEngine;
using System.Collections;

public class TossTheCoin : MonoBehaviour 
{     
	private bool imFlying = false;
	
	public AudioClip clip1; 
	public AudioClip clip2;
	
	private bool heads = false;
	private bool tails = false;
	private bool somethingtocheck = false;
	/// <summary>
	/// Keeps CheckResult from running before the first toss, while the coin already sits still.
	/// </summary>
	private bool firstrun = true;
	private bool playedSound = true;
	/// <summary>
	/// Ranges 1 to 4 through OnGUI's wrapping (1 China, 2 Euro, 3 UK, anything else US); 3 is used
	/// when no choice was saved yet.
	/// </summary>
	private int TossTheCoinType = 3;
	private bool showButtons = true;
	
	public Texture MapUK;
	public Texture MapUS;
	public Texture MapChina;
	public Texture MapEuro;
	public Texture Right;
	public Texture Left;
	public Texture FlagUK;
	public Texture FlagUS;
	public Texture FlagChina;
	public Texture FlagEuro;
		
	void Start()
    {
		// The first launch stores the default choice; later launches restore the saved one.
		if ( !PlayerPrefs.HasKey("DefaultCoin") )
		{
	        PlayerPrefs.SetInt("DefaultCoin", TossTheCoinType);
		}
		else 
		{
			TossTheCoinType = PlayerPrefs.GetInt("DefaultCoin");
		}
    }
	
	int showQuit = 0;
	void Update()
	{
		Vector3 pos = transform.position;
		pos.y += 3.0F;
		// The camera sits 3 units above the coin every frame and is looked up by name each time.
		GameObject.Find("Main Camera").transform.position = pos;
		
        if (Input.GetKey(KeyCode.Escape))
        {
			showQuit = 1;
			// A time scale of zero freezes physics and the deltaTime-based spin until a menu
			// button restores it.
			Time.timeScale = 0;
        }
		
		// Needs an exact zero speed; clearing somethingtocheck gives one result per toss.
		if(rigidbody.velocity.magnitude == 0 && !firstrun && somethingtocheck)
		{
			CheckResult();
			somethingtocheck = false;
		}
		
		if(heads)
		{
			// The marker starts at z scale 0 and grows 0.02 per frame, so it takes about 50 frames
			// to reach 1, then it is parked again and the buttons return if the coin is not
			// flying.
			if(GameObject.Find("HEADS").transform.localScale.z >= 1)
			{
				heads = false;
				if(!imFlying)
					showButtons = true;
				resetMessages();
			}
			else
			{
				Vector3 scale = GameObject.Find("HEADS").transform.localScale;
				scale.z += 0.02f;
				GameObject.Find("HEADS").transform.localScale = scale;
			}
		}
		else if(tails)
		{
			if(GameObject.Find("tails").transform.localScale.z >= 1)
			{
				if(!imFlying)
					showButtons = true;
				tails = false;
				resetMessages();
			}
			else
			{
				Vector3 scale = GameObject.Find("tails").transform.localScale;
				scale.z += 0.02f;
				GameObject.Find("tails").transform.localScale = scale;
			}
		}
		
		if(imFlying)
		{
			// Spins 560 degrees per second while airborne.
			rigidbody.transform.Rotate(Vector3.left * Time.deltaTime * 560);
		}
		else if(showQuit == 0 && Input.GetButtonDown("Fire1"))
        {
			// testing boundary
   			if(Input.mousePosition.y > 130 * NormaliseSize() || (Input.touchCount > 0 && Input.touches[0].position.y > 130 * NormaliseSize()))
			{
				// Taps count only above 130 pixels from the bottom (97.5 on screens under 400
				// wide), which keeps presses on the bottom coin buttons from tossing.
				TossCoin();
			}
		}
		else if(Input.acceleration.x > 0.5 || Input.acceleration.y > 0.5 || Input.acceleration.z > 0.5)
		{
			TossCoin();
		}
    }
	
	private void TossCoin()
	{
		showButtons = false;
		resetMessages();
		playedSound = false;
		audio.Play();
		somethingtocheck = true;
		firstrun = false;
		// Speed is 300 × r / 80 = 3.75r for r from 1 to 10; for example r = 4 gives 15 units per
		// second along getDirection.
		rigidbody.velocity = ( ( 300 * GetRandomDistance() ) * (getDirection().normalized) )/80;
		// imFlying is set only once the coroutine resumes, after the velocity is already applied.
		StartCoroutine(waittofly(0f));
	}
	
	IEnumerator waittofly( float waitTime )
	{
		yield return new WaitForSeconds( waitTime );
		imFlying = true;
	}
	
	private void resetMessages()
	{
		// Moves both markers to x = -100, away from the coin, and flattens them to 0.2 scale.
		Vector3 pos = new Vector3(-100,0,0);
		GameObject.Find("HEADS").transform.position = pos;
		GameObject.Find("tails").transform.position = pos;
		GameObject.Find("HEADS").transform.localScale = new Vector3(0.2f,0.2f,0);
		GameObject.Find("tails").transform.localScale = new Vector3(0.2f,0.2f,0);
	}
	
	private float GetRandomDistance()
	{
		return Random.Range(1f, 10f);
	}

   	void OnCollisionEnter(Collision collision)
    {
		// Tests for collision with the correct transforms
		if(collision.gameObject.name == "TableTop" || collision.gameObject.name=="Plane")
        {
			if(!playedSound) 
			{
				if(collision.gameObject.name == "TableTop")
				{
					if(!GameObject.Find("TableTop").audio.isPlaying)
               			GameObject.Find("TableTop").audio.Play(); 
				}
				else
				{
					if(!GameObject.Find("Plane").audio.isPlaying)
                   		GameObject.Find("Plane").audio.Play(); 
				}
			}
            // Touching either surface ends the flight, stopping the spin and letting the buttons
            // come back once a result shows.
            imFlying = false;
        }
    }
	
	private void CheckResult()
	{
		Vector3 pos = new Vector3(-100,0,0);
		GameObject.Find("HEADS").transform.position = pos;
		GameObject.Find("tails").transform.position = pos;
		GameObject.Find("HEADS").transform.localScale = new Vector3(0.2f,0.2f,0);
		GameObject.Find("tails").transform.localScale = new Vector3(0.2f,0.2f,0);
		
		// An x angle strictly between 80 and 100 degrees reads as heads; any other rest angle,
		// such as 270, reads as tails.
		if(rigidbody.transform.localEulerAngles.x > 80 && rigidbody.transform.localEulerAngles.x < 100)
		{
 			heads = true;
			tails = false;
			Vector3 pos1 = transform.position;
			pos1.z -= 0.1f;
			pos1.x -= 0.5f;
			GameObject.Find("HEADS").transform.position = pos1;
		}
		else
		{
            Vector3 pos1 = transform.position;
			pos1.z -= 0.1f;
			pos1.x -= 0.3f;
			GameObject.Find("tails").transform.position = pos1;
  			heads = false;
			tails = true;
		}
	}

  	private Vector3 getDirection()
    {
		// Uses the same heads range to launch the coin backwards instead of forwards.
		if(rigidbody.transform.localEulerAngles.x > 80 && rigidbody.transform.localEulerAngles.x < 100)
		{
            return transform.forward * -1;
		}
		else
		{
            return transform.forward;
		}
    }	
	
	float NormaliseSize()
	{
		if( Screen.width < 400 )
			return 0.75f;
		
		return 1f;
	}
	
	void OnGUI()
	{
		if(showButtons)
		{	
			// Left steps down and wraps 1 to 4; Right steps up and wraps 4 to 1.
			if( GUI.Button(new Rect(10, Screen.height-110 * NormaliseSize(), 100 * NormaliseSize(), 100 * NormaliseSize()), Left, GUIStyle.none) ) 
				if(TossTheCoinType == 1)
					TossTheCoinType = 4;
				else
					TossTheCoinType --;
			if( GUI.Button(new Rect(Screen.width-10-(100 * NormaliseSize()), Screen.height-110 * NormaliseSize(), 100 * NormaliseSize(), 100 * NormaliseSize()) , Right, GUIStyle.none) ) 
				if(TossTheCoinType == 4)
					TossTheCoinType = 1;
				else
					TossTheCoinType ++;
			
			if(TossTheCoinType == 1)
				renderer.material.mainTexture = MapChina;
			else if(TossTheCoinType == 2)
				renderer.material.mainTexture = MapEuro;
			else if(TossTheCoinType == 3)
				renderer.material.mainTexture = MapUK;
			else
				renderer.material.mainTexture = MapUS;
			
			// Saved on every GUI pass while the buttons show, so the last choice survives a
			// restart.
			PlayerPrefs.SetInt("DefaultCoin", TossTheCoinType);
		}
		
		if(showQuit == 1)
		{
			GUIStyle titleStyle = new GUIStyle();
			GUIStyle buttonStyle = new GUIStyle();
			titleStyle.font = Resources.Load("arial50s", typeof(Font)) as Font;
			titleStyle.fontSize = 50;
			titleStyle.normal.textColor = Color.yellow;
			buttonStyle.font = Resources.Load("arial40s", typeof(Font)) as Font;
			buttonStyle.fontSize = 40;
			buttonStyle.normal.textColor = Color.white;	
			GUI.Box(new Rect(0, 0, Screen.width, Screen.height), "");
			GUI.Label(new Rect( (Screen.width/2)-125, (Screen.height/2)-175, 425, 65 ), "Quit/Reset?", titleStyle);
			
			// Buttons are drawn blank with labels placed over them in custom fonts.
			if( GUI.Button(new Rect( (Screen.width/2)-100, (Screen.height/2)-80, 200, 60 ), "") )
			{
				Time.timeScale = 1;
				Application.Quit();
			}
			GUI.Label(new Rect( (Screen.width/2)-40, (Screen.height/2)-75, 135, 60 ), "Quit", buttonStyle);
			if( GUI.Button(new Rect( (Screen.width/2)-100, (Screen.height/2), 200, 60 ), "") )
			{
				Time.timeScale = 1;
				showQuit = 0;
				// Time scale is restored before reloading because it persists across scene loads.
				Application.LoadLevel("CoinToss");
			}
			GUI.Label(new Rect( (Screen.width/2)-55, (Screen.height/2)+5, 135, 60 ), "Reset", buttonStyle);
			if( GUI.Button(new Rect( (Screen.width/2)-100, (Screen.height/2)+80, 200, 60 ), "") )
			{
				Time.timeScale = 1;
				showQuit = 0;
			}
			GUI.Label(new Rect( (Screen.width/2)-60, (Screen.height/2)+85, 135, 60 ), "Cancel", buttonStyle);
		}
	}

}
