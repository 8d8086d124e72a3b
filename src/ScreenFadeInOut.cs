/*
 * Draws a full-screen texture over the scene in OnGUI, with an alpha that rises for a fade-out or
 * falls for a fade-in, and loads a scene once a fade-out passes full opacity. The FadeIn and
 * FadeOut overloads set the starting alpha before starting, while the WithoutReset variants only
 * change direction from the current alpha. finishFadeIn runs when a fade-in drops below zero, and
 * HideFade stops both the fade and the drawing.
 */
using UnityEngine;
using System;

public class ScreenFadeInOut : MonoBehaviour
{
	public Texture2D FadeOutTexture;
	public bool PlayOnAwake;
	private bool isFading;
	private float alpha;
	private string nextScene;
	
	public bool useLoadingText = false;   
	private bool showLoadingText = false;   
	public GUIStyle loadingStyle;

	public bool StartFadingIn = true;   
	public float FadeInDuration = 3.0f;  
	public float FadeOutDuration = 3.0f;   
	
	private bool isFadeIn = true;   
	private bool allowFading = true;
	
	private int indexScene = -1;

	public System.Action finishFadeIn = () => {};
	
	void Start()
	{   
		FadeOutTexture.wrapMode = TextureWrapMode.Repeat;   
		isFadeIn = StartFadingIn;   
		
		if (isFadeIn)       
			alpha = 1.0f;
		
		isFading = PlayOnAwake;
	}
	
	void OnGUI()
	{   
		if (isFading)
		{     
			// Each OnGUI call steps alpha by the frame time, clamped to at most 1, over twice the
			// duration: with FadeInDuration 3 and a 0.02 s frame, alpha falls by about 0.0033 per
			// call. OnGUI can run more than once per frame.
			if (isFadeIn)          
				alpha -= Mathf.Clamp01(Time.deltaTime) / (FadeInDuration * 2f);         
			else                  
				alpha += Mathf.Clamp01(Time.deltaTime) / (FadeOutDuration*2f);         
			
			// The fade only ends once alpha overshoots past 0 or 1, not when it reaches either
			// value exactly.
			if (alpha < 0.0f || alpha > 1.0f)
			{             
				isFading = false;
				
				//si se quiere desvanecer la escena a otra, lo realiza, ademas de actualizar el mensaje diciendo que está cargando la escena
				if (alpha > 1.0f) 
				{
					showLoadingText = true;
					
					// A scene index from FadeOut(int) takes priority; otherwise the name stored by
					// FadeOut(string) is loaded.
					if(indexScene > -1)
					{
						Application.LoadLevel(indexScene);
					}
					else
					{
						Application.LoadLevel(nextScene);
					}
				}
				else if (alpha < 0.0f)
					finishFadeIn();
			}     
		}     
		
		if (allowFading && alpha > 0.0f)
		{         
			// GUI.color's alpha is saved and restored afterwards, so only the fade texture is
			// drawn with the fade alpha.
			Color c = GUI.color;
			float a = c.a;
			c.a = alpha;
			GUI.color = c;       
			GUI.DrawTextureWithTexCoords(
				new Rect(0, 0, Screen.width, Screen.height), 
				FadeOutTexture, 
				new Rect(0.0f, 0.0f, 1.0f, 1.0f)
			);         
			c.a = a;
			GUI.color = c;    
			if (showLoadingText && useLoadingText) {
					GUI.TextField(new Rect(20, 20, 200, 200), "Loading...", loadingStyle);
			}    
		}
	}
	
	public void FadeIn(float duration)
	{     
		FadeInDuration = duration;     
		alpha = 1.0f;     
		FadeInWithoutReset();
	}
	
	public void FadeOut(float duration)
	{     
		FadeOutDuration = duration;     
		alpha = 0.0f;     
		FadeOutWithoutReset();
	}
	
	public void FadeIn()
	{     
		alpha = 1.0f;     
		FadeInWithoutReset();
	}
	
	public void FadeOut()
	{     
		alpha = 0.0f;     
		FadeOutWithoutReset();
	}
	
	public void FadeOut(string sceneName)
	{
		nextScene = sceneName;
		alpha = 0.0f;
		FadeOutWithoutReset();
	}
	
	public void FadeOut(int _indexScene)
	{
		indexScene = _indexScene;
		alpha = 0.0f;
		FadeOutWithoutReset();
	}

	public void FadeInWithoutReset()
	{     
		allowFading = true;     
		isFadeIn = true;     
		isFading = true;
	}

	public void FadeOutWithoutReset()
	{     
		allowFading = true;     
		isFadeIn = false;     
		isFading = true;
	}

	public void FadeOutWithoutReset(float duration)
	{
		FadeOutDuration = duration;
		allowFading = true;     
		isFadeIn = false;     
		isFading = true;
	}

	public void FadeInWithoutReset(float duration)
	{
		FadeInDuration = duration;
		allowFading = true;
		isFadeIn = true;     
		isFading = true;
	}
	
	public void StopFading()
	{     
		isFading = false;
	}
	
	public void HideFade()
	{     
		allowFading = false;     
		isFading = false;
	}
 
}
