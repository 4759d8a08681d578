/*
 * Draws a menu with a full-screen background, a logo that fades in, a small logo that slides in
 * from the right, and two buttons that pick a vehicle. Start launches two coroutines that change
 * alpha and logoLeft each frame, and OnGUI reads both every time it redraws. Either button stores
 * its choice in PlayerPrefs under "Vehicle" (0 or 1) and then loads the gameplay scene.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MenuScript : MonoBehaviour {
	
	public Texture2D imageBackground;
	public Texture2D imageLogo;
	public Texture2D imageValronorLogo;
	
	public Texture2D imageButtonCar;
	public Texture2D imageButtonCarActive;
	public Texture2D imageButtonCarIcon;
	
	public Texture2D imageButtonMotor;
	public Texture2D imageButtonMotorActive;
	public Texture2D imageButtonMotorIcon;
	
	float alpha;
	/// <summary>
	/// Starting at -350 puts the small logo at x = Screen.width+110, off the right edge. MoveLeft
	/// raises this to about 10, which gives x = Screen.width-250.
	/// </summary>
	float logoLeft = -350;
	/// <summary>
	/// With 0.1, FadeIn's speed is 3 per second, so alpha reaches 1 in about a third of a second.
	/// </summary>
	public float duration = 0.1f;
	
	public AudioClip soundButton;
	public AudioClip soundMusic;
	
	public System.Collections.IEnumerator Start() {
		StartCoroutine(FadeIn());
		StartCoroutine(MoveLeft());
		yield break;
	}
	
	public void Update() {
	}
	
	public void OnGUI() {
		
		int marg = Screen.width/30;
		
		GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),imageBackground);
		
		GUI.color = new Color(1,1,1,alpha);
		GUI.DrawTexture(new Rect(Screen.width/2-Screen.height*1.4f/2,-Screen.height/3.2f,Screen.height*1.4f,Screen.height*1.4f),imageLogo);
		GUI.color = new Color(1,1,1,1);
		
		// alpha starts at 0 and only grows, so the buttons and small logo are drawn from the first
		// frame on.
		if (!(alpha<0)) {
			
			GUI.DrawTexture(new Rect(Screen.width-240-logoLeft,Screen.height-100,240,95),imageValronorLogo);
			
			GUI.BeginGroup(new Rect(Screen.width/2-Screen.width/5-marg,Screen.height/1.6f,Screen.width/5,Screen.width/5));
			
			// The button style is shared by every GUI.Button, so each button's textures are set
			// just before it is drawn.
			GUI.skin.button.normal.background = imageButtonCar;
			GUI.skin.button.hover.background = imageButtonCar;
			GUI.skin.button.active.background = imageButtonCarActive;
			
			if (GUI.Button(new Rect(0,0,Screen.width/5,Screen.width/5),""))
			{
				audio.PlayOneShot(soundButton);
				
				// set 0 for car
				PlayerPrefs.SetInt("Vehicle", 0);
				EndScene();
			}
			
			GUI.DrawTexture(new Rect(Screen.width/20,Screen.width/20,Screen.width/10,Screen.width/10),imageButtonCarIcon);
			
			GUI.EndGroup();
			
			GUI.BeginGroup(new Rect(Screen.width/2+marg,Screen.height/1.6f,Screen.width/5,Screen.width/5));
			
			GUI.skin.button.normal.background = imageButtonMotor;
			GUI.skin.button.hover.background = imageButtonMotor;
			GUI.skin.button.active.background = imageButtonMotorActive;
			
			if (GUI.Button(new Rect(0,0,Screen.width/5,Screen.width/5),""))
			{
				audio.PlayOneShot(soundButton);
				
				// set 1 for motorcycle
				PlayerPrefs.SetInt("Vehicle", 1);
				EndScene();
			}
			
			GUI.DrawTexture(new Rect(Screen.width/20,Screen.width/20,Screen.width/10,Screen.width/10),imageButtonMotorIcon);
			
			GUI.EndGroup();
			
		}
	}
	
	public System.Collections.IEnumerator FadeIn() {
		float animSpeed = 0.3f/duration;
		while (alpha<1) {
			alpha += Time.deltaTime*animSpeed;
			yield return null;
		}
	}
	
	public System.Collections.IEnumerator MoveLeft() {
		int animSpeed = 500;
		// The last frame's step of 500*deltaTime can carry logoLeft a little past 10.
		while (logoLeft<10) {
			logoLeft += Time.deltaTime*animSpeed;
			yield return null;
		}
	}

	public void EndScene(){
		Application.LoadLevel("GameplayScene");
	}
	
}
