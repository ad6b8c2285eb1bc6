using System.Collections.Generic;

namespace Quanenex
{
	/// <summary>
	/// The costume page; its containers are found by name when saved costumes are loaded.
	/// </summary>
	public class DalangCostumUI : BaseClass
	{
		public List<CostumeDataCountainer> CostumeUIContainer = new List<CostumeDataCountainer>();
	}
}
