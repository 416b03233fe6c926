using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Tips advance both on timers and on taps. eventLandMark is the shared stage, and each tap moves
/// it one step.
/// </summary>
public class TutorialManager : MonoBehaviour {
	public Text tip1; // texto no GO
	public Text tip2; // texto no GO
	public Text tip3; // texto no GO
	public Text tip4; // texto no GO
	public GameObject one; // GO
	public GameObject two; // GO
	public GameObject three; // GO
	public GameObject touch; // GO

	private int eventLandMark = 0; // para acompanhar a sequencia do tutorial1
	private float readTime = 1.5f; // tempo de espera p/ leitura
	private float breakTime = 1f; // tempo de espera após a leitura

	public void Start() { // inicialização
		// The first run stores bestScore 0 and the flag. Later visits set vibrations and sfx to 1.
		if (PlayerPrefs.HasKey("alreadyPlayed")) {
			PlayerPrefs.SetInt("vibrations", 1); // em falso, desativar
			PlayerPrefs.SetInt("sfx", 1); // em falso, desativar
		}else 
		{
			PlayerPrefs.SetInt("bestScore", 0); // armazena pontuação
			PlayerPrefs.SetInt("alreadyPlayed", 1);
		}

		StartCoroutine("ShowTip2"); // inicia com o segundo tutorial que depois viabiliza o primeiro
	
	}

	void Update() {
		if(Input.GetMouseButtonDown(0)) { // detecta clique do mouse
			// seleciona a área de clique no mouse
			Vector3 tp = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			Vector2 touchPos = new Vector2(tp.x,tp.y);
		
			RaycastHit2D hit = Physics2D.Raycast(touchPos, Vector2.zero); // atribui a área clicada a atividade, responsável pela detecção da atividade.
			
			if(hit.collider != null) {
				// The hit collider's parent carries the name, so clickable colliders need a parent
				// named "1", "2" or "3".
				GameObject gameObj = hit.collider.transform.parent.gameObject; // pega o objeto pai do item clicado
				
				if(gameObj.name == "1") { // check se o nome é igual ao nosso alvo, no caso, número 1
					one.SetActive(false); 
					touch.SetActive(false);
					two.SetActive(true); // desativa o 1 e ativa o 2

				}
				else if (gameObj.name == "2") {
					two.SetActive(false); 
					three.SetActive(true);// desativa o 2 e ativa o 3
				}
				else if (gameObj.name == "3") {
					three.SetActive(false);
					
					StartCoroutine("ShowTip3");

					// This is set before ShowNextEvent below, so this same tap shows tip3 and
					// moves to stage 6.
					eventLandMark = 5; // variavel para o switch
				}
			}
			
			// This runs on every click, hit or not, so any tap advances the current stage.
			ShowNextEvent(); 
		}		
	}

	void ShowNextEvent() {
		switch(eventLandMark) { // switch superlativo, pois precisa mostrar 8 telas
			case 0: // primeiro tip1 na tela (estágio 0)
				tip1.gameObject.SetActive(true);
				eventLandMark++; // proximo evento (estágio 1)
			break;
			
			case 1: // primeiro tip2 na tela (estágio 1)
				tip2.gameObject.SetActive(true);
				eventLandMark++; // proximo evento (estágio 2)
			break;
			
			case 2: // desativa a dupla de cima, (estágio 2)
				tip1.gameObject.SetActive(false);
				tip2.gameObject.SetActive(false);
				eventLandMark++; // proximo evento (estágio 3)
			break;
			
			case 3: // ativa o número 1 (estágio 3)
				one.SetActive(true);
				eventLandMark++; // proximo evento (estágio 4)
			break;
			
			// Stage 4 never increments. It holds until the "3" tap jumps to 5.
			case 4: // ativa o toque (estágio 4)
				StartCoroutine("ShowTouch");
			break; 
			
			// o tutorial 2 precisa que as variáveis sejam mudanças antes do estágio 5 pode começar.

			case 5: // primeira mensagem do tip3 na tela
				tip3.gameObject.SetActive(true);
				eventLandMark++; // proximo evento (estágio 6)
			break;

			case 6: // mensagem do tip4 na tela
				tip4.gameObject.SetActive(true);
				eventLandMark++; // proximo evento (estágio 7)
			break;

			case 7: // desativa a dupla de baixo (estágio 7)
				tip3.gameObject.SetActive(false);
				tip4.gameObject.SetActive(false);
				// This goes from 7 to 9. There is no case 9, so later taps do nothing and ShowTip3
				// drives the scene change.
				eventLandMark++;	
				eventLandMark++; // pula o [8]
			break; 
			
			case 8: // a função inicia, muda a cena
				StartCoroutine("Transition");
			break;
		}
	}

	IEnumerator ShowTip2() { // processa o TIP 2!
		yield return new WaitForSeconds(readTime); // tempo de espera
		// Each timed step only fires if taps haven't passed it. It then sets the stage outright so
		// taps resume from there.
		if(eventLandMark < 2) { // se ainda não tiver acontecido, mostre a primeira tela
			tip1.gameObject.SetActive(true);
			eventLandMark = 1; // muda a variavel para que isso dependa do clique.
		}
		yield return new WaitForSeconds(readTime); // tempo de espera

		if(eventLandMark < 3) { // se ainda não tiver acontecido, mostre a segunda tela e ajuste a variavel
			tip2.gameObject.SetActive(true);
			eventLandMark = 2; // muda a variavel para que isso dependa do clique.
		}

		yield return new WaitForSeconds(readTime); // tempo de espera

		if(eventLandMark < 4) { // mais uma redundância pra se ajustar a toda situaçao.
			tip1.gameObject.SetActive(false);
			tip2.gameObject.SetActive(false);
			eventLandMark = 3; // muda a variavel para que isso dependa do clique.
		}

		yield return new WaitForSeconds(breakTime); // tempo de espera

		if(eventLandMark < 5) { // mais uma redundância.
			one.SetActive(true);
			eventLandMark = 4; // muda a variavel para que isso dependa do clique.
		}

		StartCoroutine("ShowTouch");
	}

	IEnumerator ShowTouch() {
		yield return new WaitForSeconds(readTime); // tempo de espera
		if(one.activeInHierarchy == true) { // verifica se o GO está ativo
			touch.SetActive(true); 
		}
	}

	IEnumerator ShowTip3() {		
		yield return new WaitForSeconds(breakTime); // tempo de espera 

		if(eventLandMark < 7) {
			tip3.gameObject.SetActive(true);
			eventLandMark = 6; // muda a variavel para que isso dependa do clique.
		}
		// readTime / 2 gives 0.75s between tip3 and tip4.
		yield return new WaitForSeconds(readTime / 2); // tempo de espera 

		if(eventLandMark < 8) {
			tip4.gameObject.SetActive(true);
			eventLandMark = 7; // muda a variavel para que isso dependa do clique.
		}

		yield return new WaitForSeconds(breakTime); // tempo de espera 

		// This is started whatever the stage. From the "3" tap, the scene loads after about 1 +
		// 0.75 + 1 + 0.2 = 2.95s.
		StartCoroutine("Transition"); // transição após o fim do tutorial, nessa área não importa a variavel.
	}

	IEnumerator Transition() { // desativa as dicas e carrega a próxima cena após um breve delay
		tip3.gameObject.SetActive(false);
		tip4.gameObject.SetActive(false); // desativa dupla de baixo

		yield return new WaitForSeconds(0.2f); // tempo de espera
		LoadChrono();
	}
 
	public void LoadChrono() { // faz a cena ser carregada
		StartCoroutine(SceneController.SwitchScene(this, "Chrono"));
	}
}
