// Stand-in for the outside logger that DrawingToolControl calls; no registry serves the real one.
// It writes the number and the message as one line to standard error.
namespace Velneto.RISr2.Logging
{
	public static class Logger
	{
		public static void Log(decimal number, string message)
		{
			System.Console.Error.WriteLine("{0}: {1}", number, message);
		}
	}
}
