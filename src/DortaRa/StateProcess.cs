using System;

namespace DortaRa
{
	/// <summary>
	/// 		What a state does while it is the current state. A process reports its end through
	/// 		the callback given to StartProcess.
	/// </summary>
	public interface StateProcess
	{
		void StartProcess(StateEvent evt, Action<StateProcess> OnFinished);
		
		void UpdateProcess(float deltaTime);
		
		/// <summary>
		/// 		Stops the process early; it must not report finished afterwards.
		/// </summary>
		void InterruptProcess();
	}
}
