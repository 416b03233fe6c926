using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

// A primeira cena carregada no jogo, o logo do estúdio aparecerá
public class SplashLoader : MonoBehaviour
{
	public Image splashImage; // logo GO
	private float idleTime = 2.5f; // tempo com o logo estático
	private float fadeInDuration = 1.5f; // duração do fade in
	private float fadeOutDuration = 1.5f; // duração do fade out
	private float alphaFirstValueBeforeFadeIn = 0f; // transparência inicial
	private float alphaValueFadeIn = 1.0f; // transparência do efeito fade in
	private float alphaValueFadeOut = 0f; // transparência do efeito fade out
	
	void Start()
	{
		StartCoroutine(LoadFirstScene()); // inicialização de corotina
	}

	IEnumerator LoadFirstScene() // primeira corotina
	{
		// Start invisible so the fade-in rises from zero instead of the logo popping in.
		splashImage.canvasRenderer.SetAlpha(alphaFirstValueBeforeFadeIn); // transparência inicial
		FadeIn(); // primeiro efeito do jogo
		// CrossFadeAlpha returns at once, so this 2.5s covers the 1.5s fade plus about 1s fully
		// shown.
		yield return new WaitForSeconds(idleTime); //tempo parado
		FadeOut(); //segundo efeito do jogo
		yield return new WaitForSeconds(idleTime); //tempo parado

		// The tutorial writes this key on its first run, so only later launches go to the menu.
		if(PlayerPrefs.HasKey("alreadyPlayed")) {
			SceneManager.LoadScene("MainMenu"); // segunda cena (menu principal)
		}else{
			SceneManager.LoadScene("Tutorial");
		}
	}
	
	void FadeIn() // efeito fade in
	{
		splashImage.CrossFadeAlpha(alphaValueFadeIn, fadeInDuration, false); // crossfade para mudança de cor do alpha
	}

	void FadeOut() // efeito fade out
	{
		splashImage.CrossFadeAlpha(alphaValueFadeOut, fadeOutDuration, false); // crossfade para mudança de cor do alpha
	}
}
