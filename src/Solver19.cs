using UnityEngine;

public class Solver19 : MonoBehaviour {
	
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
		//Gracz odszedl (lewo)  Animacja celem uniknięcia nulla gracz wychodzi z animacją "Slip"
		if(players[0].Player.GetComponent<PlayerControllerScript>().didLeaveStage) {
			_playerDataElement = 1;
			//Gracz odszedl (prawo) Animacja celem uniknięcia nulla gracz wychodzi z animacją "Slip"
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
		// A raised button must stay within 1.5 units of the lift height, else the level fails.
		if(_activeButton.position.y > 0.5f) {
			if(Mathf.Abs(_activeButton.position.y - Lift.position.y) > 1.5f) {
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
