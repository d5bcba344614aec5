using System.Collections.Generic;
using RimWorld;
using Verse;
using Verse.AI;

namespace Verse
{
	/// <summary>
	/// Gives a cut job for a plant near a random cell of the pawn's region that has a cut
	/// designation.
	/// </summary>
	public class JobGiver_CutPlant : ThinkNode_JobGiver
	{
		protected override Job TryGiveJob(Pawn pawn)
		{
			Region region = pawn.GetRegion(RegionType.Set_Passable);
			if (region == null)
			{
				return null;
			}
			for (int i = 0; i < 100; i++)
			{
				IntVec3 loc = region.RandomCell;
				int j = 0;
				while (j < 4)
				{
					IntVec3 c = loc + GenAdj.CardinalDirections[j];
					Plant plant = c.GetPlant(pawn.Map);
					List<Designation> list = pawn.Map.designationManager.AllDesignationsOn(plant);
					// Only the first designation on the plant is checked; if it is not a
					// reservable cut, the search moves on.
					foreach (Designation current in list)
					{
						if (current.def == DesignationDefOf.CutPlant && pawn.CanReserve(plant, 1, -1, null, false))
						{
							return new Job(JobDefOf.CutPlant, plant);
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
