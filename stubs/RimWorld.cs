// Stand-in for the host game's API (namespaces RimWorld and UnityEngine): factions, plants, zones, incidents,
// cell finders and the core defs, in their plainest working form.
using System;
using System.Collections.Generic;
using System.Linq;
using Verse;

namespace RimWorld
{
	[AttributeUsage(AttributeTargets.Class)]
	public class DefOfAttribute : Attribute { }

	/// <summary>(host) The player's faction.</summary>
	public class Faction
	{
		public static readonly Faction OfPlayer = new();
	}

	public enum PlantLifeStage { Sowing, Growing, Mature }

	public class Plant : Thing
	{
		public PlantLifeStage LifeStage;
		public bool IsCrop => Position.GetPlantToGrowSettable(Map) != null;
	}

	public class Blueprint : Thing { }
	public class Frame : Thing { }

	/// <summary>The things an animal still has to learn, in order (host: fill it).</summary>
	public class Pawn_TrainingTracker
	{
		public readonly List<Def> toLearn = new();
		public Def NextTrainableToTrain() => toLearn.FirstOrDefault();
	}

	public static class ForbidUtility
	{
		/// <summary>
		/// The pawn argument is ignored, and only the thing's own flag is read. The game's
		/// IsForbidden also weighs the pawn's faction and allowed area.
		/// </summary>
		public static bool IsForbidden(this Thing t, Pawn pawn) => t.forbidden;
	}

	public interface IPlantToGrowSettable
	{
		ThingDef GetPlantDefToGrow();
	}

	public class Zone
	{
		public List<IntVec3> cells = new();
		public List<IntVec3> Cells => cells;
	}

	public class Zone_Growing(Map map) : Zone, IPlantToGrowSettable
	{
		public ThingDef plantDefToGrow;
		public ThingDef GetPlantDefToGrow() => plantDefToGrow;
		public bool ContainsStaticFire => cells.Any(c => c.GetFirstThing(map, ThingDefOf.Fire) != null);
	}

	public class ZoneManager
	{
		public readonly List<Zone> AllZones = new();
	}

	public class ListerBuildingsRepairable(Map map)
	{
		public List<Thing> RepairableBuildings(Faction faction) => map.things.Where(t => t is Building && t.Faction == faction && t.def.building?.repairable == true).ToList();
	}

	public enum JoyCategory { Low }

	public static class SickPawnVisitUtility
	{
		/// <summary>
		/// The joy category is ignored, and any other downed pawn can be visited. The game's check
		/// tests more than being downed.
		/// </summary>
		public static bool CanVisit(Pawn pawn, Pawn sick, JoyCategory maxPatientJoy) => sick != pawn && sick.downed;
	}

	public static class GenPlant
	{
		public static Thing AdjacentSowBlocker(ThingDef plantDef, IntVec3 c, Map map) => GenAdj.AdjacentCells.Select(d => (c + d).GetPlant(map))
			.FirstOrDefault(p => p != null && p.def != plantDef && (p.def.plant.blockAdjacentSow || plantDef.plant.blockAdjacentSow));
	}

	public static class RCellFinder
	{
		public static bool TryFindRandomPawnEntryCell(out IntVec3 result, Map map) => Rand.TryElement(map.AllCells.Where(c => map.IsEdge(c) && map.Passable(c)), out result);

		public static bool TryFindRandomCellOutsideColonyNearTheCenterOfTheMap(IntVec3 from, Map map, float minDistToColony, out IntVec3 result)
		{
			IntVec3 centre = new(map.Size.x / 2, 0, map.Size.z / 2);
			List<Thing> colony = map.things.Where(t => t is Building && t.Faction == Faction.OfPlayer).ToList();
			return Rand.TryElement(map.ConnectedCells(from).Where(c => c.DistanceTo(centre) < Math.Min(Math.Min(c.x, c.z), Math.Min(map.Size.x - 1 - c.x, map.Size.z - 1 - c.z))
				&& colony.All(b => b.Position.DistanceTo(c) >= minDistToColony)), out result);
		}
	}

	public enum IncidentCategory { ThreatSmall }

	public class IncidentParms
	{
		public Map target;
		public float points;
	}

	public abstract class IncidentWorker
	{
		public IncidentDef def;
		public bool TryExecute(IncidentParms parms) => TryExecuteWorker(parms);
		protected abstract bool TryExecuteWorker(IncidentParms parms);
	}

	public class IncidentDef : Def
	{
		public Type workerClass;
		IncidentWorker worker;

		public IncidentWorker Worker
		{
			get
			{
				if (worker == null)
				{
					worker = (IncidentWorker)Activator.CreateInstance(workerClass);
					worker.def = this;
				}
				return worker;
			}
		}
	}

	public class StorytellerDef : Def { }
	public class Storyteller { public StorytellerDef def; }

	public static class StorytellerUtility
	{
		/// <summary>
		/// Points here are 100 per player-faction pawn on the map, and the def and category are
		/// ignored. The game derives points from colony wealth and difficulty.
		/// </summary>
		public static IncidentParms DefaultParmsNow(StorytellerDef def, IncidentCategory category, Map map) => new() { target = map, points = 100 * map.things.OfType<Pawn>().Count(p => p.Faction == Faction.OfPlayer) };
	}

	public static class ThingDefOf
	{
		public static ThingDef Fire = new() { defName = "Fire", label = "fire" };
		public static ThingDef CollapsedRocks = new() { defName = "CollapsedRocks", label = "collapsed rocks", category = ThingCategory.Building, impassable = true };
	}

	public static class JobDefOf
	{
		public static JobDef BeatFire = new() { defName = "BeatFire" }, CutPlant = new() { defName = "CutPlant" }, Flick = new() { defName = "Flick" },
			Mine = new() { defName = "Mine" }, Harvest = new() { defName = "Harvest" }, RearmTrap = new() { defName = "RearmTrap" }, Tame = new() { defName = "Tame" },
			Train = new() { defName = "Train" }, VisitSickPawn = new() { defName = "VisitSickPawn" }, HaulToCell = new() { defName = "HaulToCell" };
	}

	public static class DesignationDefOf
	{
		public static DesignationDef CutPlant = new() { defName = "CutPlant" }, Flick = new() { defName = "Flick" }, HarvestPlant = new() { defName = "HarvestPlant" },
			RearmTrap = new() { defName = "RearmTrap" }, Tame = new() { defName = "Tame" }, Mine = new() { defName = "Mine" };
	}

	public static class LetterDefOf
	{
		public static LetterDef PositiveEvent = new() { defName = "PositiveEvent" };
	}
}

namespace UnityEngine
{
	public static class Mathf
	{
		public static int Clamp(int value, int min, int max) => Math.Clamp(value, min, max);
	}
}
