using System;
using System.Threading;
using Xunit;

namespace Agilent.BasebandStudio.N5120.Remoting.Tests
{
	static class Wait
	{
		// Events raised with BeginInvoke or from the engine's timers arrive on other threads.
		public static void Until(Func<bool> condition)
		{
			// Polls every 10 ms, giving up after about 5 seconds.
			for (int i = 0; i < 500 && !condition(); i++)
				Thread.Sleep(10);
			// Rechecks, so a condition met during the last sleep passes.
			Assert.True(condition());
		}
	}
}
