/*
 * Decides the next planting step for one random cell of the pawn's region, and acts only when that
 * cell lies in a reachable growing zone without static fire. Checks run in this order: the wanted
 * plant, an existing crop or own blueprint, a sow-blocking plant, a neighbouring blocker, and then
 * anything that blocks planting. The result is a cut, haul-aside or MinionSow job, or null.
 */
using System.Collections.Generic;
using RimWorld;
using Verse;
using Verse.AI;

namespace Verse
{
	public class JobGiver_Sow : ThinkNode_JobGiver
	{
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
				Map map = pawn.Map;
				// One cell is drawn per call, and the zone loops act only when this cell is one of
				// a zone's cells.
				IntVec3 loc = region.RandomCell;
				List<Zone> allZones = pawn.Map.zoneManager.AllZones;
				for (int i = 0; i < allZones.Count; i++)
				{
					Log.Message("j" + i);
					Zone_Growing zone_Growing = allZones[i] as Zone_Growing;
					Danger maxPawnDanger = pawn.NormalMaxDanger();
					// Reachability is tested against the zone's first cell only, so a zone whose
					// first cell is unreachable is skipped whole.
					if (zone_Growing != null && !zone_Growing.ContainsStaticFire && pawn.CanReach(zone_Growing.Cells[0], PathEndMode.OnCell, maxPawnDanger, false, TraverseMode.ByPawn))
					{
						for (int j = 0; j < zone_Growing.cells.Count; j++)
						{
							IntVec3 c = zone_Growing.cells[j];
							Log.Message("growZoneCell" + j);
							Log.Message("growZoneCell" + c);
							if (loc != zone_Growing.cells[j])
							{
								continue;
							}
							else
							{
								if (loc == zone_Growing.cells[j])
								{
									// A null def means no grower setting covers the cell. The
									// lookup is repeated with the cached map, and null there ends
									// the search.
									ThingDef thingDef = JobGiver_PlantGrower.CalculateWantedPlantDef(loc, pawn.Map);
									Log.Message("wantedplantdef" + thingDef);
									if (thingDef == null)
									{
										ThingDef thingDef2 = JobGiver_PlantGrower.CalculateWantedPlantDef(loc, map);
										if (thingDef2 == null)
										{
											Log.Message("wantedplantdef2 null" + thingDef2);
											return null;
										}
									}
									List<Thing> thingList = loc.GetThingList(pawn.Map);
									// Stops if the wanted plant already stands on the cell or if
									// the pawn's faction has a blueprint or frame there.
									for (int k = 0; k < thingList.Count; k++)
									{
										Thing thing = thingList[k];
										if (thing.def == thingDef)
										{
											Log.Message(thingDef + "existed");
											return null;
										}
										if ((thing is Blueprint || thing is Frame) && thing.Faction == pawn.Faction)
										{
											Log.Message("blueprint frame null");
											return null;
										}
									}
									Plant plant = loc.GetPlant(pawn.Map);
									// A plant on the cell that blocks adjacent sowing is cut
									// first. If it can't be reserved or is forbidden, no job is
									// given.
									if (plant != null && plant.def.plant.blockAdjacentSow)
									{
										if (!pawn.CanReserve(plant, 1, -1, null, false) || plant.IsForbidden(pawn))
										{
											Log.Message("cannot reserve plant to cut" + plant);
											return null;
										}
										Log.Message("cut plant" + plant);
										return new Job(JobDefOf.CutPlant, plant);
									}
									else
									{
										// A neighbouring blocker is cut only when it is not the
										// plant its own cell wants, e.g. a crop in another zone
										// growing its chosen plant is left standing. Any other
										// blocker yields null.
										Thing thing2 = GenPlant.AdjacentSowBlocker(thingDef, loc, pawn.Map);
										if (thing2 != null)
										{
											Plant plant2 = thing2 as Plant;
											Log.Message("plant 2" + plant2);
											if (plant2 != null && pawn.CanReserve(plant2, 1, -1, null, false) && !plant2.IsForbidden(pawn))
											{
												IPlantToGrowSettable plantToGrowSettable = plant2.Position.GetPlantToGrowSettable(plant2.Map);
												if (plantToGrowSettable == null || plantToGrowSettable.GetPlantDefToGrow() != plant2.def)
												{
													Log.Message("cut plant plant2" + plant2);
													return new Job(JobDefOf.CutPlant, plant2);
												}
											}
											return null;
										}
										List<Thing> list = loc.GetThingList(pawn.Map);
										for (int l = 0; l < list.Count; l++)
										{
											Thing thing3 = list[l];
											// Anything that blocks planting is removed first:
											// plants get a cut job, haulable items are carried
											// aside; otherwise nothing can be done.
											if (thing3.def.BlockPlanting)
											{
												if (thing3.def.category == ThingCategory.Plant)
												{
													if (!thing3.IsForbidden(pawn))
													{
														Log.Message("cut plant thing3" + l);
														return new Job(JobDefOf.CutPlant, thing3);
													}
													return null;
												}
												else
												{
													if (thing3.def.EverHaulable)
													{
														Log.Message("haul" + l);
														return HaulAIUtility.HaulAsideJobFor(pawn, thing3);
													}
													return null;
												}
											}
										}
										Log.Message("sow" + c + thingDef);
										// When the pawn stands on the cell, the plant is spawned
										// directly and the scan moves on without returning a job.
										if (pawn.Position == loc)
										{
											GenSpawn.Spawn(thingDef, loc, map);
											continue;
										}
									}
									// Reached when nothing blocked the cell and the pawn is
									// elsewhere; the job carries the wanted def to sow.
									return new Job(MinionJobDefOf.MinionSow, loc)
									{
										plantDefToSow = thingDef
									};
								}
							}
						}
					}
				}
				Log.Message("return null");
				result = null;
			}
			return result;
		}
	}
}
