using UnityEngine;

// todos os estados do jogo
public enum GameState
{
	/// <summary>
	/// Init is 0, the default value of any unassigned GameState field.
	/// </summary>
	Init,
	Countdown,
	Ingame,
	Lose,
	Pause,
	InAd,
	BeforeLose,
	Continue,
	WaitForInput,
	BeforeContinue
}
