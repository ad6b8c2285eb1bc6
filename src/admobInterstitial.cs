/*
 * Component with no members, so it adds nothing to BaseClass.
 */
namespace Quanenex
{
	public class admobInterstitial : BaseClass
	{
	}
}
