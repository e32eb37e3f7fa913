/*
 * Log levels from NONE at -1; INFO (3) is numerically above WARNING (2).
 */
namespace DORLABEX.Logging
{
	public enum LogLevel
	{
		NONE = -1,
		ERROR = 0,
		INFO = 3, 
		WARNING = 2
	}
}
