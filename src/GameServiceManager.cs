/*
 * Manager whose DoAwake and DoStart hooks have empty bodies, so calling them has no effect.
 */
namespace Quanenex
{
	public class GameServiceManager : BaseClass
	{
		#region Manager
		public void DoAwake()
		{
		}

		public void DoStart()
		{
		}
		#endregion Manager
	}
}
