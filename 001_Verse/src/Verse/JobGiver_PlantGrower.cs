/*
 * Finds a plant in a growing zone whose def differs from the plant the zone wants and gives a cut
 * job for it, clearing the ground for the zone's own crop. Zones are walked in manager order and
 * cells in zone order, so the first reservable mismatched plant wins.
 */
using System;
using System.Collections.Generic;
using RimWorld;
using Verse;
using Verse.AI;

namespace Verse
{
	public class JobGiver_PlantGrower : ThinkNode_JobGiver
	{
		/// <summary>
		/// Returns the plant def the cell's grow setter asks for, or null when no
		/// IPlantToGrowSettable covers the cell.
		/// </summary>
		public static ThingDef CalculateWantedPlantDef(IntVec3 c, Map map)
		{
			IPlantToGrowSettable plantToGrowSettable = c.GetPlantToGrowSettable(map);
			if (plantToGrowSettable == null)
			{
				return null;
			}
			return plantToGrowSettable.GetPlantDefToGrow();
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
				List<Zone> allZones = pawn.Map.zoneManager.AllZones;
				Log.Message("zone count" + allZones.Count);
				if (allZones.Count == 0)
				{
					result = null;
				}
				else
				{
					for (int i = 0; i < allZones.Count; i++)
					{
						Log.Message("j" + i);
						Zone_Growing zone_Growing = allZones[i] as Zone_Growing;
						if (zone_Growing == null)
						{
							continue;
						}
						int j = 0;
						while (j < zone_Growing.Cells.Count)
						{
							Log.Message("Cell Count" + zone_Growing.Cells.Count);
							Log.Message("Now at Count" + j);
							IntVec3 c = zone_Growing.Cells[j];
							// Any plant whose def differs from the wanted def is cut, e.g. grass
							// on a cell zoned for rice, and the first reservable one ends the
							// search.
							if (c.GetPlant(pawn.Map) != null && c.GetPlant(pawn.Map).def != JobGiver_PlantGrower.CalculateWantedPlantDef(c, pawn.Map) && c.GetPlant(pawn.Map).def != null && pawn.CanReserve(c.GetPlant(pawn.Map), 1, -1, null, false))
							{
								return new Job(JobDefOf.CutPlant, c.GetPlant(pawn.Map));
							}
							j++;
						}
					}
					result = null;
				}
			}
			return result;
		}
	}
}
