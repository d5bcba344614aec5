// Stand-in for the host game's API (namespace Verse): defs, things, pawns and think nodes.
using System.Collections.Generic;
using System.Linq;
using RimWorld;
using Verse.AI;

namespace Verse
{
	public class Def
	{
		public string defName, label;
		public override string ToString() => defName;
	}

	public enum ThingCategory { None, Item, Building, Plant, Pawn }

	public class ThingDef : Def
	{
		public ThingCategory category;
		public bool useHitPoints, impassable, BlockPlanting, EverHaulable;
		public int maxHitPoints;
		public PlantProperties plant;
		public BuildingProperties building;
		public RaceProperties race;
	}

	public class PlantProperties { public bool Harvestable, blockAdjacentSow; }
	public class BuildingProperties { public bool isTrap, repairable; }
	public class RaceProperties { public bool makesFootprints, Animal; public ThinkTreeDef thinkTreeMain; }
	public class PawnKindDef : Def { public float combatPower; public ThingDef race; }
	public class JobDef : Def { }
	public class DesignationDef : Def { }
	public class LetterDef : Def { }
	public class ThinkTreeDef : Def { public ThinkNode thinkRoot; }

	public class Thing
	{
		public ThingDef def;
		public IntVec3 Position;
		public Map Map;
		public Faction Faction;
		public int HitPoints;
		public bool forbidden;
		public int MaxHitPoints => def.maxHitPoints;
		public override string ToString() => $"{def} at {Position}";
	}

	public class Building : Thing { }

	public class Pawn : Thing
	{
		public PawnKindDef kindDef;
		public Pawn_MindState mindState = new();
		public Pawn_TrainingTracker training;
		public bool downed;
		public RaceProperties RaceProps => def.race;
	}

	public class Pawn_MindState
	{
		public int exitMapAfterTick = -1;
		public IntVec3 forcedGotoPosition = IntVec3.Invalid;
	}

	public class Designation(Thing target, DesignationDef def)
	{
		public readonly Thing target = target;
		public readonly DesignationDef def = def;
	}

	public class DesignationManager
	{
		public readonly List<Designation> designations = new();
		public List<Designation> AllDesignationsOn(Thing t) => designations.Where(d => t != null && d.target == t).ToList();
	}

	/// <summary>Asked for a job for a pawn; by default the first job its sub-nodes give.</summary>
	public abstract class ThinkNode
	{
		public List<ThinkNode> subNodes = new();
		public virtual Job TryIssueJob(Pawn pawn) => subNodes.Select(n => n.TryIssueJob(pawn)).FirstOrDefault(job => job != null);
	}

	public abstract class ThinkNode_Conditional : ThinkNode
	{
		protected abstract bool Satisfied(Pawn pawn);
		public override Job TryIssueJob(Pawn pawn) => Satisfied(pawn) ? base.TryIssueJob(pawn) : null;
	}
}

namespace Verse.AI
{
	public enum PathEndMode { OnCell }
	public enum TraverseMode { ByPawn }
	public enum Danger { None, Some, Deadly }

	public class Job
	{
		public JobDef def;
		public Thing targetThing;
		public IntVec3 targetCell = IntVec3.Invalid;
		public ThingDef plantDefToSow;
		public Job(JobDef def, Thing target) => (this.def, targetThing) = (def, target);
		public Job(JobDef def, IntVec3 cell) => (this.def, targetCell) = (def, cell);
	}

	public abstract class ThinkNode_JobGiver : ThinkNode
	{
		protected abstract Job TryGiveJob(Pawn pawn);
		public override Job TryIssueJob(Pawn pawn) => TryGiveJob(pawn);
	}

	public static class PawnAIUtility
	{
		/// <summary>
		/// Only this map's one-holder table is consulted. maxPawns, stackCount, layer and
		/// ignoreOtherReservations are ignored, unlike the game's reservation manager.
		/// </summary>
		public static bool CanReserve(this Pawn pawn, Thing target, int maxPawns, int stackCount, object layer, bool ignoreOtherReservations) => !pawn.Map.reservations.TryGetValue(target, out Pawn holder) || holder == pawn;
		/// <summary>
		/// Reach is just membership in the pawn's 4-connected passable cells. Path end mode,
		/// danger, bashing and traverse mode are ignored, unlike the game.
		/// </summary>
		public static bool CanReach(this Pawn pawn, IntVec3 c, PathEndMode peMode, Danger maxDanger, bool canBash, TraverseMode mode) => pawn.GetRegion(RegionType.Set_Passable)?.Cells.Contains(c) == true;
		public static Danger NormalMaxDanger(this Pawn pawn) => Danger.Some;
	}

	public static class HaulAIUtility
	{
		public static Job HaulAsideJobFor(Pawn pawn, Thing t) => GenAdj.CardinalDirections.Select(d => t.Position + d)
			.Where(c => t.Map.Passable(c) && c.GetPlantToGrowSettable(t.Map) == null && c.GetThingList(t.Map).Count == 0)
			.Select(c => new Job(JobDefOf.HaulToCell, t) { targetCell = c }).FirstOrDefault();
	}
}
