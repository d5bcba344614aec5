using System.Collections.Generic;
using RimWorld;
using Verse;
using Verse.AI;

namespace Verse
{
	/// <summary>
	/// Gives a flick job for a building near a random cell of the pawn's region that carries a
	/// flick designation.
	/// </summary>
	public class JobGiver_Flick : ThinkNode_JobGiver
	{
		protected override Job TryGiveJob(Pawn pawn)
		{
			Region region = pawn.GetRegion(RegionType.Set_Passable);
			if (region == null)
			{
				return null;
			}
			for (int i = 0; i < 40; i++)
			{
				IntVec3 loc = region.RandomCell;
				int j = 0;
				while (j < 4)
				{
					IntVec3 c = loc + GenAdj.CardinalDirections[j];
					Thing firstBuilding = c.GetFirstBuilding(pawn.Map);
					List<Designation> list = pawn.Map.designationManager.AllDesignationsOn(firstBuilding);
					// Only the first designation on a building is checked; if it is not a
					// reservable flick, the search moves on.
					foreach (Designation current in list)
					{
						if (current.def == DesignationDefOf.Flick && pawn.CanReserve(firstBuilding, 1, -1, null, false))
						{
							return new Job(JobDefOf.Flick, firstBuilding);
						}
						break;
					}
					j++;
				}
			}
			return null;
		}
	}
}
