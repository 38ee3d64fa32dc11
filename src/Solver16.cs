/*
 * After SolveSystem.OnSolve fires, picks the player still on stage, which is player 0 unless that
 * one left, and watches it against its button every frame. The level fails if their heights differ
 * by more than 4, or if the player is below 1 while the button is above 1. Checking stops after a
 * failure.
 */
using UnityEngine;

public class Solver16 : MonoBehaviour {
	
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
		// If player 0 left the stage, player 1 is watched; otherwise player 0 is watched.
		if(players[0].Player.GetComponent<PlayerControllerScript>().didLeaveStage) {
			_playerDataElement = 1;
		} else {
			_playerDataElement = 0;
		}
		_activePlayer = players[_playerDataElement].Player;
		_activeButton = players[_playerDataElement].Button;
		_startSolver = true;
	}
	
	private void Update () {
		if(_startSolver) {
			StartSolverListener();
		}
	}
	
	private void StartSolverListener () {
		// Example: player at y 0.5 and button at y 5 are 4.5 apart, which fails.
		if(Mathf.Abs(_activePlayer.position.y - _activeButton.position.y) > 4.0f) {
			GameControler.Instance.LevelFailed(1.0f);
			_startSolver = false;
		}
		if(_activePlayer.position.y < 1.0f) {
			if(_activeButton.position.y > 1.0f) {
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
