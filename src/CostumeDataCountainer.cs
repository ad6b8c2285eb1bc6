namespace Quanenex
{
	/// <summary>
	/// One costume in the costume page; its GameObject's name is the name a saved costume uses.
	/// </summary>
	public class CostumeDataCountainer : BaseClass
	{
		public CostumeItemUI costumeItemUi;
	}
}
