/*
 * Samples random cells of the pawn's passable region and their cardinal neighbours for an animal
 * with training data that still has something left to train, and gives a Train job for the first
 * one.
 */
using RimWorld;
using Verse;
using Verse.AI;

namespace Verse
{
	public class JobGiver_Train : ThinkNode_JobGiver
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
					if (firstPawn != null && firstPawn.RaceProps.Animal)
					{
						if (firstPawn.training != null)
						{
							if (firstPawn.training.NextTrainableToTrain() != null)
							{
								return new Job(JobDefOf.Train, firstPawn);
							}
						}
					}
					j++;
				}
			}
			return null;
		}
	}
}
