/*
 * Subscribes to SolveSystem.OnSolve and then watches one player and its button every frame. The
 * level fails when both are above 5.5, or when the player is above 1 while the button sits at
 * exactly 0.5. Player 1 is watched if player 0 left the stage; otherwise player 0 is watched.
 */
using UnityEngine;

public class Solver18 : MonoBehaviour {
	
	public PlayerData[] players;
	public Transform Lift;
	
	private bool _startSolver;
	private int _playerDataElement;
	private Transform _activePlayer;
	private Transform _activeButton;
	
	private void OnEnable () {
		SolveSystem.OnSolve += StartSolveSystem;
	}
	
	private void OnDisable () {
		SolveSystem.OnSolve -= StartSolveSystem;
	}
	
	public void StartSolveSystem () {
		//Gracz odszedl (lewo) wywolanie Animacji metoda skriptu Slip wyjdz
		if(players[0].Player.GetComponent<PlayerControllerScript>().didLeaveStage) {
			//Poprawny celem uniknięcia nulla
			_playerDataElement = 1;
		//Gracz odszedl (prawo) wywolanie Animacji metoda skriptu Slip wyjdz
		} else {
			_playerDataElement = 0;
		}
		_activePlayer = players[_playerDataElement].Player;
		_activeButton = players[_playerDataElement].Button;

		// Turning this on starts the per-frame checks in Update, and a failure turns it off again.
		_startSolver = true;
	}
	
	private void Update () {
		if(_startSolver) {
			StartSolverListener();
		}
	}
	
	private void StartSolverListener () {
		if(_activePlayer.position.y > 5.5f) {
			if(_activeButton.position.y > 5.5f) {
				GameControler.Instance.LevelFailed(1.0f);
				_startSolver = false;
			}
		}

		if(_activePlayer.position.y > 1.0f) {
			// This is an exact float comparison, so the button must be at precisely 0.5 for this
			// check to fire.
			if(_activeButton.position.y == 0.5f) {
				GameControler.Instance.LevelFailed(1.0f);
				_startSolver = false;
			}
		}
	}
	
	[System.Serializable]
	public class PlayerData {
		public Transform Player;
		public Transform Button;
	}
}
