/*
 * Looks around random cells of the pawn's passable region for a pawn that SickPawnVisitUtility
 * lets it visit at low joy, returning a VisitSickPawn job for the first such pawn.
 */
using RimWorld;
using Verse;
using Verse.AI;

namespace Verse
{
	public class JobGiver_VisitSickPawn : ThinkNode_JobGiver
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
					if (firstPawn != null && SickPawnVisitUtility.CanVisit(pawn, firstPawn, JoyCategory.Low))
					{
						return new Job(JobDefOf.VisitSickPawn, firstPawn);
					}
					j++;
				}
			}
			return null;
		}
	}
}
