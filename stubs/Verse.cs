// Stand-in for the host game's API (namespace Verse): cells, randomness, the map and its things,
// spawning, letters, ticks and translation, in their plainest working form.
using System;
using System.Collections.Generic;
using System.Linq;
using RimWorld;

namespace Verse
{
	public readonly record struct IntVec3(int x, int y, int z)
	{
		public static readonly IntVec3 Invalid = new(-1000, -1000, -1000);
		public bool IsValid => y >= 0;
		public static IntVec3 operator +(IntVec3 a, IntVec3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
		public float DistanceTo(IntVec3 o) => MathF.Sqrt((x - o.x) * (x - o.x) + (z - o.z) * (z - o.z));
		public override string ToString() => $"({x}, {y}, {z})";
	}

	public readonly record struct Rot4(int AsInt)
	{
		public static Rot4 Random => new(Rand.RangeInclusive(0, 3));
	}

	public static class GenAdj
	{
		public static readonly IntVec3[] CardinalDirections = { new(0, 0, 1), new(1, 0, 0), new(0, 0, -1), new(-1, 0, 0) };
		public static readonly IntVec3[] AdjacentCells = CardinalDirections.Concat(new IntVec3[] { new(1, 0, 1), new(1, 0, -1), new(-1, 0, -1), new(-1, 0, 1) }).ToArray();
	}

	public static class Rand
	{
		static Random random = new();
		/// <summary>
		/// Seeding swaps in a new System.Random, not the game's own generator, so a seed gives a
		/// different sequence than in the game.
		/// </summary>
		public static int Seed { set => random = new Random(value); }
		public static float Value => (float)random.NextDouble();
		public static int RangeInclusive(int min, int max) => random.Next(min, max + 1);
		public static bool TryElement<T>(IEnumerable<T> items, out T result)
		{
			List<T> list = items.ToList();
			result = list.Count == 0 ? default : list[RangeInclusive(0, list.Count - 1)];
			return list.Count > 0;
		}
	}

	public static class GenMath
	{
		public static int RoundRandom(float f) => (int)MathF.Floor(f) + (Rand.Value < f - MathF.Floor(f) ? 1 : 0);
	}

	public static class Log
	{
		/// <summary>
		/// Messages go to the console rather than to the Unity and in-game log.
		/// </summary>
		public static void Message(string text) => Console.WriteLine(text);
	}

	/// <summary>(host) A map of the given size; its things in spawn order, the reservations of them.</summary>
	public class Map
	{
		public readonly IntVec3 Size;
		public readonly List<Thing> things = new();
		public readonly Dictionary<Thing, Pawn> reservations = new();
		public readonly DesignationManager designationManager = new();
		public readonly ZoneManager zoneManager = new();
		public readonly ListerBuildingsRepairable listerBuildingsRepairable;
		public Map(int sizeX, int sizeZ) => (Size, listerBuildingsRepairable) = (new IntVec3(sizeX, 1, sizeZ), new ListerBuildingsRepairable(this));
		public IEnumerable<IntVec3> AllCells => from x in Enumerable.Range(0, Size.x) from z in Enumerable.Range(0, Size.z) select new IntVec3(x, 0, z);
		public bool InBounds(IntVec3 c) => c.x >= 0 && c.z >= 0 && c.x < Size.x && c.z < Size.z;
		public bool IsEdge(IntVec3 c) => c.x == 0 || c.z == 0 || c.x == Size.x - 1 || c.z == Size.z - 1;
		public bool Passable(IntVec3 c) => InBounds(c) && !c.GetThingList(this).Any(t => t.def.impassable);

		/// <summary>The passable cells 4-connected to root, root first; empty when root is not passable.</summary>
		public List<IntVec3> ConnectedCells(IntVec3 root)
		{
			List<IntVec3> cells = Passable(root) ? new List<IntVec3> { root } : new List<IntVec3>();
			for (int i = 0; i < cells.Count; i++)
			{
				foreach (IntVec3 next in GenAdj.CardinalDirections.Select(d => cells[i] + d))
				{
					if (Passable(next) && !cells.Contains(next))
					{
						cells.Add(next);
					}
				}
			}
			return cells;
		}
	}

	public enum RegionType { Set_Passable }

	public class Region(List<IntVec3> cells)
	{
		public readonly List<IntVec3> Cells = cells;
		public IntVec3 RandomCell => Cells[Rand.RangeInclusive(0, Cells.Count - 1)];
	}

	public static class GridsUtility
	{
		public static List<Thing> GetThingList(this IntVec3 c, Map map) => map.things.Where(t => t.Position == c).ToList();
		public static Thing GetFirstThing(this IntVec3 c, Map map, ThingDef def) => c.GetThingList(map).FirstOrDefault(t => t.def == def);
		public static Plant GetPlant(this IntVec3 c, Map map) => c.GetThingList(map).OfType<Plant>().FirstOrDefault();
		public static Building GetFirstBuilding(this IntVec3 c, Map map) => c.GetThingList(map).OfType<Building>().FirstOrDefault();
		public static Building GetEdifice(this IntVec3 c, Map map) => c.GetFirstBuilding(map);
		public static Pawn GetFirstPawn(this IntVec3 c, Map map) => c.GetThingList(map).OfType<Pawn>().FirstOrDefault();
		public static IPlantToGrowSettable GetPlantToGrowSettable(this IntVec3 c, Map map) => map.zoneManager.AllZones.OfType<Zone_Growing>().FirstOrDefault(z => z.cells.Contains(c));
		public static Region GetRegion(this Thing t, RegionType type) => t.Map?.ConnectedCells(t.Position) is { Count: > 0 } cells ? new Region(cells) : null;
	}

	public static class GenSpawn
	{
		public static Thing Spawn(ThingDef def, IntVec3 c, Map map)
		{
			Thing thing = def.category == ThingCategory.Plant ? new Plant() : def.category == ThingCategory.Building ? new Building() : new Thing();
			(thing.def, thing.HitPoints) = (def, def.maxHitPoints);
			return Spawn(thing, c, map, default);
		}

		/// <summary>
		/// The rotation is ignored, and the thing is only appended to the map's list. The game's
		/// spawn also registers it in the map's grids and runs its spawn setup.
		/// </summary>
		public static Thing Spawn(Thing thing, IntVec3 c, Map map, Rot4 rot)
		{
			(thing.Position, thing.Map) = (c, map);
			map.things.Add(thing);
			return thing;
		}
	}

	public static class PawnGenerator
	{
		/// <summary>
		/// Only race, kind, faction and, for animals, an empty training tracker are set. The game's
		/// generator also creates health, needs, gear and more.
		/// </summary>
		public static Pawn GeneratePawn(PawnKindDef kind, Faction faction) => new Pawn { def = kind.race, kindDef = kind, Faction = faction, training = kind.race.race.Animal ? new Pawn_TrainingTracker() : null };
	}

	public static class CellFinder
	{
		public static IntVec3 RandomClosewalkCellNear(IntVec3 root, Map map, int radius) => Rand.TryElement(map.ConnectedCells(root).Where(c => c.DistanceTo(root) <= radius), out IntVec3 cell) ? cell : root;
	}

	public static class Translator
	{
		public static readonly Dictionary<string, string> keyed = new();
		public static string Translate(this string key, params object[] args) => keyed.TryGetValue(key, out string text) ? string.Format(text, args) : key;
		public static string CapitalizeFirst(this string s) => s.Length == 0 ? s : char.ToUpper(s[0]) + s.Substring(1);
	}

	/// <summary>(host) The running game's parts; a host sets up a new game by replacing them.</summary>
	public static class Find
	{
		public static Storyteller Storyteller = new();
		public static TickManager TickManager = new();
		public static LetterStack LetterStack = new();
	}

	public class TickManager
	{
		public int TicksGame;
		public readonly TimeSlower slower;
		public TickManager() => slower = new TimeSlower(this);
	}

	public class TimeSlower(TickManager ticks)
	{
		int forceNormalSpeedUntil;
		public bool ForcingNormalSpeed => ticks.TicksGame < forceNormalSpeedUntil;
		public void SignalForceNormalSpeedShort() => forceNormalSpeedUntil = ticks.TicksGame + 800;
	}

	public record Letter(string label, string text, LetterDef def, Thing lookTarget);

	public class LetterStack
	{
		public readonly List<Letter> letters = new();
		public void ReceiveLetter(string label, string text, LetterDef def, string debugInfo) => letters.Add(new Letter(label, text, def, null));
		public void ReceiveLetter(string label, string text, LetterDef def, Thing lookTarget, string debugInfo) => letters.Add(new Letter(label, text, def, lookTarget));
	}
}
