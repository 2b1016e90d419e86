/*
 * Hands out progress ids from one static counter, returning the current value before advancing it.
 */
namespace Siemens.Automation.CommonServices
{
	internal static class UniqueProgressMessageIdGenerator
	{
		private static int s_ForegroundProgressCounter = int.MinValue;

		internal static int GetUniqueProgressId()
		{
			int result = s_ForegroundProgressCounter;
			// Wraps to int.MinValue explicitly instead of incrementing past int.MaxValue.
			if(s_ForegroundProgressCounter == int.MaxValue)
			{
				s_ForegroundProgressCounter = int.MinValue;
			}
			else
			{
				s_ForegroundProgressCounter++;
			}

			return result;
		}
	}
}
