// The start: does the host's part and no more. Loads both mod folders through the stand-in's loader, builds a small map,
// fires every loaded incident, prints every letter, then the job each Minion's think tree gives it.
using System;
using System.IO;
using System.Linq;
using RimWorld;
using Verse;
using Verse.AI;

// The solution folder is taken as four levels above the build output. 001_Verse is loaded first
// because the loader finds classes and resolves def references only among what is already loaded,
// so 002_RimWorld can refer to its defs.
string root = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "..", "..", "..", ".."));
ModLoader.Load(Path.Combine(root, "001_Verse"));
ModLoader.Load(Path.Combine(root, "002_RimWorld"));
// A fixed seed makes the random cell picks the same on every run.
Rand.Seed = 7;

ThingDef human = new() { defName = "Colonist", race = new RaceProperties() };
ThingDef muffalo = new() { defName = "Muffalo", race = new RaceProperties { Animal = true } };
// The wall is impassable, so it also blocks paths and cell searches through (11, 3).
ThingDef wall = new() { defName = "Wall", category = ThingCategory.Building, impassable = true, useHitPoints = true, maxHitPoints = 300, building = new BuildingProperties { repairable = true } };
ThingDef corn = new() { defName = "Corn", category = ThingCategory.Plant, plant = new PlantProperties { Harvestable = true } };
ThingDef tree = new() { defName = "Tree", category = ThingCategory.Plant, plant = new PlantProperties() };
Map map = new(15, 15);
IntVec3 At(int x, int z) => new(x, 0, z);

foreach (int x in new[] { 6, 7, 8 })
{
	// This spawns three player-faction colonists at (6, 7), (7, 7) and (8, 7).
	GenSpawn.Spawn(PawnGenerator.GeneratePawn(new PawnKindDef { race = human }, Faction.OfPlayer), At(x, 7), map, default);
}
Zone_Growing zone = new(map) { plantDefToGrow = corn };
// The zone covers x and z from 3 to 5, a 3×3 block.
zone.cells.AddRange(from x in Enumerable.Range(3, 3) from z in Enumerable.Range(3, 3) select At(x, z));
map.zoneManager.AllZones.Add(zone);
// Corn already stands at (4, 4), so that zone cell counts as sown.
GenSpawn.Spawn(corn, At(4, 4), map);
GenSpawn.Spawn(ThingDefOf.Fire, At(10, 10), map);
Thing damagedWall = GenSpawn.Spawn(wall, At(11, 3), map);
(damagedWall.Faction, damagedWall.HitPoints) = (Faction.OfPlayer, 120);
map.designationManager.designations.Add(new Designation(GenSpawn.Spawn(tree, At(2, 11), map), DesignationDefOf.CutPlant));
Pawn animal = PawnGenerator.GeneratePawn(new PawnKindDef { race = muffalo }, null);
map.designationManager.designations.Add(new Designation(GenSpawn.Spawn(animal, At(12, 12), map, default), DesignationDefOf.Tame));

// Each incident's worker is created on first use of Worker.
foreach (IncidentDef incident in DefDatabase.AllDefs.OfType<IncidentDef>())
{
	incident.Worker.TryExecute(new IncidentParms { target = map });
}
foreach (Letter letter in Find.LetterStack.letters)
{
	Console.WriteLine($"Letter: {letter.label}\n  {letter.text}");
}
// ToList copies the pawns first, because a job giver may spawn things into map.things, and adding
// to the list during enumeration would throw.
foreach (Pawn minion in map.things.OfType<Pawn>().Where(p => p.kindDef == PawnKindDefOf.Minion).ToList())
{
	Job job = minion.RaceProps.thinkTreeMain.thinkRoot.TryIssueJob(minion);
	// A job is printed with its target thing if it has one, and otherwise with its target cell.
	Console.WriteLine(job == null ? $"{minion}: no job" : $"{minion}: {job.def} on {(job.targetThing != null ? job.targetThing.ToString() : job.targetCell.ToString())}");
}
