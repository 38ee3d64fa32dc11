/*
 * Checks that an ExceptionLogging component, given a saveFile path, appends Debug.LogError and
 * Debug.LogException messages to that file while Debug.Log and Debug.LogWarning messages stay out
 * of it.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>J9: errors and exceptions reach the log file, plain log lines don't.</summary>
	public class ExceptionLoggingTests : TestBase
	{
		[Fact]
		public void ErrorsAndExceptionsAreAppendedOtherLinesAreNot()
		{
			string file = Path.Combine(Folder, "Log.txt");
			Open("Level", s => Add<ExceptionLogging>("Log", ("saveFile", file)), "Level");
			// One frame runs after opening, so the component is running before the first message
			// is logged.
			Host.Step();
			Debug.Log("plain line");
			Debug.LogWarning("warning line");
			Debug.LogError("error line");
			Debug.LogException(new System.InvalidOperationException("thrown"));
			string log = File.ReadAllText(file);
			Assert.Contains("error line", log);
			Assert.Contains("thrown", log);
			Assert.DoesNotContain("plain line", log);
			Assert.DoesNotContain("warning line", log);
		}
	}
}
