/*
 * Looks for fire near the pawn by sampling random cells of its passable region and checking each
 * cell's four cardinal neighbours, giving a BeatFire job for the first fire found.
 */
using RimWorld;
using Verse;
using Verse.AI;

namespace Verse
{
	public class JobGiver_BeatFire : ThinkNode_JobGiver
	{
		protected override Job TryGiveJob(Pawn pawn)
		{
			Region region = pawn.GetRegion(RegionType.Set_Passable);
			if (region == null)
			{
				return null;
			}
			// Up to 40 samples of four neighbours, so at most 160 cells are checked before giving
			// up.
			for (int i = 0; i < 40; i++)
			{
				IntVec3 loc = region.RandomCell;
				int j = 0;
				while (j < 4)
				{
					IntVec3 c = loc + GenAdj.CardinalDirections[j];
					Thing firstThing = c.GetFirstThing(pawn.Map, ThingDefOf.Fire);
					if (firstThing != null && firstThing.def == ThingDefOf.Fire)
					{
						return new Job(JobDefOf.BeatFire, firstThing);
					}
					else
					{
						j++;
					}
				}
			}
			return null;
		}
	}
}
