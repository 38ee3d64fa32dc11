using UnityEngine;

public class Solver17 : MonoBehaviour {
	
	public PlayerData[] players;
	public Transform Lift;
	
	private bool _startSolver;
	private bool _eventIsActive;
	private int _playerDataElement;
	private Transform _activePlayer;
	private Transform _activeButton;
	private int _playersOnStage;
	
	private void OnEnable () {
		_eventIsActive = false;
		SolveSystem.OnSolve += StartSolveSystem;
	}
	
	private void OnDisable () {
		SolveSystem.OnSolve -= StartSolveSystem;
	}
	
	public void StartSolveSystem () {
		// Only the first solve event in each enable period is handled; OnEnable resets the guard.
		if(_eventIsActive) {
			return;
		} else {
			_eventIsActive = true;
			//Gracz odszedl (lewo) Animacja metodą skriptu Slip
			if(players[0].Player.GetComponent<PlayerControllerScript>().didLeaveStage) {
				_playerDataElement = 1;
				_playersOnStage = 1;
			//Gracz odszedl (prawo) Animacja metodą skriptu Slip
			} else if(players[1].Player.GetComponent<PlayerControllerScript>().didLeaveStage) {
				_playerDataElement = 0;
				_playersOnStage = 1;
			} else {
				// With both players on stage, the one whose name contains "TAMINO" is watched.
				if(players[0].Player.name.Contains("TAMINO")) {
					_playerDataElement = 0;
				} else {
					_playerDataElement = 1;
				}
				_playersOnStage = 2;
			}
			_activePlayer = players[_playerDataElement].Player;
			_activeButton = players[_playerDataElement].Button;
			_startSolver = true;
		}
	}
	
	private void Update () {
		if(_startSolver) {
			StartSolverListener();
		}
	}
	
	private void StartSolverListener () {
		//kiedy wychodzi jeden gracz
		if(_playersOnStage == 1) {
			// One player left: failure needs the lift down, the player lifting, and more than 1.5
			// units between player and button.
			if(Lift.position.y < 1.0f) {
				if(Mathf.Abs(_activePlayer.position.y - _activeButton.position.y) > 1.5f && _activePlayer.GetComponent<PlayerControllerScript>()._isLifting) {
					GameControler.Instance.LevelFailed(1.0f);
					_startSolver = false;
				}
			}
		}
		//kiedy wychodza dwaj celem uniemozliwienia zblizania sie i trzymania przycisku jednoczesnie
		if(_playersOnStage == 2) {
			// Two players: fails if the lift and the watched player are low while the other player
			// stays above height 1.
			if(Lift.position.y < 1.0f) {
				if(_activePlayer.position.y < 1.0f) {
					if(players[1 - _playerDataElement].Player.position.y > 1.0f) {
						GameControler.Instance.LevelFailed(1.0f);
						_startSolver = false;
					}
				}
			}
			// Also fails when the other player's button and the other player are both low after
			// the watched player has left.
			if(players[1 - _playerDataElement].Button.position.y < 1.0f) {
				if(players[1 - _playerDataElement].Player.position.y < 1.0f && _activePlayer.GetComponent<PlayerControllerScript>().didLeaveStage) {
					GameControler.Instance.LevelFailed(1.0f);
					_startSolver = false;
				}
			}
		}
	}
	
	[System.Serializable]
	public class PlayerData {
		public Transform Player;
		public Transform Button;
	}
}
