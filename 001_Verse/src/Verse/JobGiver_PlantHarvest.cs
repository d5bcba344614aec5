/*
 * Samples random cells of the pawn's passable region and their four cardinal neighbours for a
 * plant to harvest, returning a Harvest job for the first reservable match.
 */
using System.Collections.Generic;
using RimWorld;
using Verse;
using Verse.AI;

namespace Verse
{
	public class JobGiver_PlantHarvest : ThinkNode_JobGiver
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
					// First rule: a mature, harvestable crop is taken without needing a
					// designation.
					if (plant != null && plant.def.plant.Harvestable && plant.LifeStage == PlantLifeStage.Mature)
					{
						if (pawn.CanReserve(plant, 1, -1, null, false) && plant.IsCrop)
						{
							return new Job(JobDefOf.Harvest, plant);
						}
					}
					// Second rule: a plant with a harvest designation is taken even when it is not
					// a crop or not mature.
					List<Designation> list = pawn.Map.designationManager.AllDesignationsOn(plant);
					foreach (Designation current in list)
					{
						if (current.def == DesignationDefOf.HarvestPlant && pawn.CanReserve(plant, 1, -1, null, false))
						{
							return new Job(JobDefOf.Harvest, plant);
						}
					}
					j++;
				}
			}
			return null;
		}
	}
}
