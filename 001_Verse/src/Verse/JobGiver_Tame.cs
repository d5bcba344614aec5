/*
 * Samples up to 100 random cells of the pawn's passable region and their four cardinal neighbours,
 * giving a Tame job for the first pawn there with a tame designation.
 */
using System.Collections.Generic;
using RimWorld;
using Verse;
using Verse.AI;

namespace Verse
{
	public class JobGiver_Tame : ThinkNode_JobGiver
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
					Pawn firstPawn = c.GetFirstPawn(pawn.Map);
					List<Designation> list = pawn.Map.designationManager.AllDesignationsOn(firstPawn);
					foreach (Designation current in list)
					{
						// Any tame designation among the pawn's designations is enough.
						if (current.def == DesignationDefOf.Tame)
						{
							return new Job(JobDefOf.Tame, firstPawn);
						}
					}
					j++;
				}
			}
			return null;
		}
	}
}
