using System;

/// <summary>
/// Starts the level's failure checkers (Solver16-19), which subscribe to OnSolve.
/// </summary>
public static class SolveSystem
{
	public static event Action OnSolve;

	public static void StartSolver()
	{
		if (OnSolve != null)
			OnSolve();
	}
}
