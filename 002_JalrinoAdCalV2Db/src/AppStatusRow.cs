/*
 * Concrete appointment status row used by the status collection.
 */
namespace Jalrino.AdCalV2.Db 
{
	public class AppStatusRow : AppStatusRow_Base
	{
		public AppStatusRow()
		{
		}
	}
}
