/*
 * Gives a MinionRepair job for the first building in the map's repairable list for the pawn's
 * faction that is damaged, repairable and reservable. The two helpers expose the same list to
 * outside callers.
 */
using System.Collections.Generic;
using RimWorld;
using Verse;
using Verse.AI;

namespace Verse
{
	public class JobGiver_Repair : ThinkNode_JobGiver
	{
		public IEnumerable<Thing> MinionsPotentialWorkThingsGlobal(Pawn pawn)
		{
			return pawn.Map.listerBuildingsRepairable.RepairableBuildings(pawn.Faction);
		}

		/// <summary>
		/// True when the faction has nothing repairable, so callers can skip the scan.
		/// </summary>
		public bool MinionsShouldSkip(Pawn pawn)
		{
			return pawn.Map.listerBuildingsRepairable.RepairableBuildings(pawn.Faction).Count == 0;
		}

		protected override Job TryGiveJob(Pawn pawn)
		{
			Region region = pawn.GetRegion(RegionType.Set_Passable);
			Job result;
			if (region == null)
			{
				result = null;
			}
			else
			{
				List<Thing> list = pawn.Map.listerBuildingsRepairable.RepairableBuildings(pawn.Faction);
				for (int i = 0; i < list.Count; i++)
				{
					Thing thing = list[i];
					// A building at full hit points, e.g. 300 of 300, is passed over.
					if (thing.Faction == pawn.Faction && thing.def.useHitPoints && thing.HitPoints != thing.MaxHitPoints)
					{
						if (thing.def.building.repairable)
						{
							if (pawn.CanReserve(thing, 1, -1, null, false))
							{
								return new Job(MinionJobDefOf.MinionRepair, thing);
							}
						}
					}
				}
				result = null;
			}
			return result;
		}
	}
}
