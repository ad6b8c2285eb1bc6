/*
 * Manager with an empty DoStart hook, so calling it has no effect.
 */
namespace Quanenex
{
	public class PVPManager : BaseClass
	{
		#region Manager
		public void DoStart()
		{
		}
		#endregion Manager
	}
}
