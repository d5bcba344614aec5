/*
 * Runs the loaded mods end to end: incidents found by defName, the Minion kind and jobs through
 * the filled DefOf classes, and the loaded think tree through the Minion's race. The constructor
 * loads both folders, but ModLoader skips a folder it has already loaded, so files are read and
 * defs added only once per test run. Each test then reseeds Rand and replaces the letter stack and
 * tick manager, so it starts with no letters and a known clock. Maps are built per test, with
 * player pawns spawned through the same generator as the host's.
 */
using System;
using System.IO;
using System.Linq;
using RimWorld;
using Verse;
using Verse.AI;
using Xunit;

/// <summary>Both mod folders loaded through the stand-in's loader, as the host loads them.</summary>
public class ModTests
{
	static readonly string Root = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "..", "..", "..", ".."));
	static readonly ThingDef Human = new() { defName = "Human", race = new RaceProperties() };
	static readonly ThingDef Granite = new() { defName = "Granite", category = ThingCategory.Building, impassable = true };
	static readonly ThingDef Wall = new() { defName = "Wall", category = ThingCategory.Building, useHitPoints = true, maxHitPoints = 300, building = new BuildingProperties { repairable = true } };
	static readonly ThingDef Corn = new() { defName = "Corn", category = ThingCategory.Plant, plant = new PlantProperties() };
	static readonly ThingDef Bush = new() { defName = "Bush", category = ThingCategory.Plant, BlockPlanting = true, plant = new PlantProperties() };

	public ModTests()
	{
		ModLoader.Load(Path.Combine(Root, "001_Verse"));
		ModLoader.Load(Path.Combine(Root, "002_RimWorld"));
		Rand.Seed = 1;
		(Find.LetterStack, Find.TickManager) = (new LetterStack(), new TickManager { TicksGame = 5000 });
	}

	static Pawn Spawn(Map map, PawnKindDef kind, int x, int z) => (Pawn)GenSpawn.Spawn(PawnGenerator.GeneratePawn(kind, Faction.OfPlayer), new IntVec3(x, 0, z), map, default);
	static Pawn Colonist(Map map, int x, int z) => Spawn(map, new PawnKindDef { race = Human }, x, z);
	/// <summary>
	/// Single throws if the defName is missing or loaded twice.
	/// </summary>
	static IncidentDef Incident(string defName) => DefDatabase.AllDefs.OfType<IncidentDef>().Single(d => d.defName == defName);
	static Pawn[] Minions(Map map) => map.things.OfType<Pawn>().Where(p => p.kindDef == PawnKindDefOf.Minion).ToArray();

	[Fact]
	public void LoadingFillsTheDefOfClasses()
	{
		Assert.NotNull(PawnKindDefOf.Minion.race.race.thinkTreeMain.thinkRoot);
		// The loaded tree's root has exactly 12 child nodes.
		Assert.Equal(12, PawnKindDefOf.Minion.race.race.thinkTreeMain.thinkRoot.subNodes.Count);
		Assert.NotNull(MinionJobDefOf.MinionRepair);
		Assert.NotNull(MinionJobDefOf.MinionSow);
	}

	[Fact]
	public void MinionsPass()
	{
		Map map = new(20, 20);
		Colonist(map, 10, 10);
		// Two player pawns make 200 points under the 100-per-pawn rule of DefaultParmsNow. The
		// expected count divides this by the Minion's combat power.
		Colonist(map, 11, 10);
		Assert.True(Incident("MinionPasses").Worker.TryExecute(new IncidentParms { target = map }));
		Pawn[] minions = Minions(map);
		Assert.Equal(200 / (int)PawnKindDefOf.Minion.combatPower, minions.Length);
		// The whole group shares one exit tick.
		Assert.Single(minions.Select(p => p.mindState.exitMapAfterTick).Distinct());
		// With the clock at 5000, the exit tick must fall between 95000 and 155000.
		Assert.InRange(minions[0].mindState.exitMapAfterTick, 5000 + 90000, 5000 + 150000);
		// IsValid tests y >= 0, so every minion has been given a real goto cell.
		Assert.All(minions, p => Assert.True(p.mindState.forcedGotoPosition.IsValid));
		Letter letter = Assert.Single(Find.LetterStack.letters);
		Assert.Equal("Minions passing", letter.label);
		Assert.Contains("group of minions", letter.text);
		Assert.Equal(LetterDefOf.PositiveEvent, letter.def);
	}

	[Fact]
	public void MinionsNeedAnEntryCellAndComeAtLeastOne()
	{
		Map walled = new(1, 1);
		GenSpawn.Spawn(Granite, new IntVec3(0, 0, 0), walled);
		// On a 1×1 map filled by granite, no edge cell is passable, so no entry cell is found. The
		// incident then fails, with no minions and no letter.
		Assert.False(Incident("MinionPasses").Worker.TryExecute(new IncidentParms { target = walled }));
		Assert.Empty(Minions(walled));
		Assert.Empty(Find.LetterStack.letters);
		Map empty = new(20, 20);
		Assert.True(Incident("MinionPasses").Worker.TryExecute(new IncidentParms { target = empty }));
		// An empty map has no player pawns and so gives zero points, yet one minion still comes.
		Assert.Single(Minions(empty));
	}

	[Fact]
	public void UpdateNotesShowTranslatedPositiveLetters()
	{
		IncidentDef[] notes = DefDatabase.AllDefs.OfType<IncidentDef>().Where(d => d.defName.EndsWith("UpdateNote")).ToArray();
		// The mods load exactly seven incidents whose names end in UpdateNote.
		Assert.Equal(7, notes.Length);
		foreach (IncidentDef note in notes)
		{
			(Find.LetterStack, Find.TickManager) = (new LetterStack(), new TickManager());
			Assert.True(note.Worker.TryExecute(new IncidentParms { target = new Map(5, 5) }));
			Letter letter = Assert.Single(Find.LetterStack.letters);
			string name = note.defName.Replace("UpdateNote", "");
			// For a note named AbcUpdateNote, the label comes from the key LetterLabelAbcUpdate
			// and the text from AbcUpdate.
			Assert.Equal(Translator.keyed["LetterLabel" + name + "Update"], letter.label);
			Assert.Equal(Translator.keyed[name + "Update"], letter.text);
			Assert.Equal(LetterDefOf.PositiveEvent, letter.def);
			// True means the note signalled the time slower: tick 0 is below the 800-tick limit it
			// sets.
			Assert.True(Find.TickManager.slower.ForcingNormalSpeed);
		}
	}

	[Fact]
	public void ThinkTreeGivesJobsOnlyToRacesThatMakeFootprints()
	{
		Map map = new(5, 5);
		GenSpawn.Spawn(ThingDefOf.Fire, new IntVec3(2, 0, 3), map);
		Pawn minion = Spawn(map, PawnKindDefOf.Minion, 2, 2);
		ThinkNode tree = minion.RaceProps.thinkTreeMain.thinkRoot;
		Assert.Equal(JobDefOf.BeatFire, tree.TryIssueJob(minion)?.def);
		// Human here leaves makesFootprints false, so the same tree gives a colonist nothing, even
		// though the fire at (2, 3) is next to it.
		Assert.Null(tree.TryIssueJob(Colonist(map, 1, 2)));
	}

	[Fact]
	public void RepairTakesDamagedBuildingsOfThePawnsFaction()
	{
		Map map = new(5, 5);
		Pawn pawn = Colonist(map, 2, 2);
		JobGiver_Repair repair = new();
		Thing wall = GenSpawn.Spawn(Wall, new IntVec3(0, 0, 0), map);
		wall.Faction = Faction.OfPlayer;
		// A player-faction wall at its full 300 hit points needs no repair, yet the giver is not
		// skipped.
		Assert.Null(repair.TryIssueJob(pawn));
		Assert.False(repair.MinionsShouldSkip(pawn));
		// 100 of 300 hit points makes the wall damaged.
		wall.HitPoints = 100;
		Job job = repair.TryIssueJob(pawn);
		Assert.Equal(MinionJobDefOf.MinionRepair, job.def);
		Assert.Same(wall, job.targetThing);
		wall.Faction = new Faction();
		Assert.Null(repair.TryIssueJob(pawn));
		// Once the wall belongs to another faction, the colonist has no repairable buildings and
		// MinionsShouldSkip turns true.
		Assert.True(repair.MinionsShouldSkip(pawn));
	}

	/// <summary>A pawn at (0, 0) beside a one-cell corn zone at (1, 0); the sow giver picks a random cell of the region each time.</summary>
	static Job Sow(Pawn pawn) => Enumerable.Range(0, 20).Select(_ => new JobGiver_Sow().TryIssueJob(pawn)).FirstOrDefault(job => job != null);

	static Map CornZone(int sizeX)
	{
		Map map = new(sizeX, 1);
		// The zone is the last cell of a one-row map. With sizeX 2 the colonist at (0, 0) stands
		// beside it; with sizeX 1 it stands on it.
		map.zoneManager.AllZones.Add(new Zone_Growing(map) { plantDefToGrow = Corn, cells = { new IntVec3(sizeX - 1, 0, 0) } });
		return map;
	}

	[Fact]
	public void SowSowsTheZonesPlantOrClearsTheCell()
	{
		Map map = CornZone(2);
		Pawn pawn = Colonist(map, 0, 0);
		Job job = Sow(pawn);
		Assert.Equal(MinionJobDefOf.MinionSow, job.def);
		Assert.Equal(new IntVec3(1, 0, 0), job.targetCell);
		Assert.Same(Corn, job.plantDefToSow);
		// A bush blocks planting, so the zone cell must be cleared by cutting before it can be
		// sown.
		Thing bush = GenSpawn.Spawn(Bush, new IntVec3(1, 0, 0), map);
		job = Sow(pawn);
		Assert.Equal(JobDefOf.CutPlant, job.def);
		Assert.Same(bush, job.targetThing);
		map.things.Remove(bush);
		GenSpawn.Spawn(Corn, new IntVec3(1, 0, 0), map);
		// With corn already on the zone's only cell, there is nothing left to sow.
		Assert.Null(Sow(pawn));
	}

	[Fact]
	public void SowSpawnsThePlantUnderAPawnStandingOnTheCell()
	{
		Map map = CornZone(1);
		Pawn pawn = Colonist(map, 0, 0);
		Assert.Null(new JobGiver_Sow().TryIssueJob(pawn));
		// The giver returns no job, but the corn has been spawned directly on the cell under the
		// pawn.
		Assert.Same(Corn, new IntVec3(0, 0, 0).GetPlant(map)?.def);
	}
}
