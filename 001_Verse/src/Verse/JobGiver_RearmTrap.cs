/*
 * Samples random cells of the pawn's passable region and their cardinal neighbours for a building
 * that carries a rearm designation, is a trap and can be reserved, then gives a RearmTrap job.
 */
using System.Collections.Generic;
using RimWorld;
using Verse;
using Verse.AI;

namespace Verse
{
	public class JobGiver_RearmTrap : ThinkNode_JobGiver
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
					foreach (Designation current in list)
					{
						// All designations on the building are scanned, so a rearm mark behind
						// another designation is still found.
						if (current.def == DesignationDefOf.RearmTrap && firstBuilding.def.building.isTrap && pawn.CanReserve(firstBuilding, 1, -1, null, false))
						{
							return new Job(JobDefOf.RearmTrap, firstBuilding);
						}
					}
					j++;
				}
			}
			return null;
		}
	}
}
