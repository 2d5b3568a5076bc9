using System.Collections.Generic;

namespace MonsterSandwichStageMaker.System.Strategy.Crosshairs
{
	/// <summary>
	/// Marks the inner nodes of the branches that become targets by setting hasCrosshair.
	/// </summary>
	interface CrosshairChooser
	{
		void choose(List<Branch> branches);
	}
}
