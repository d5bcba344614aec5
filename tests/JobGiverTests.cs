/*
 * Checks each job giver on a 5×5 map with one player colonist at (2, 2). The helpers spawn pawns,
 * place things (by default at (3, 3)), add designations, and make a one-cell corn zone under (3,
 * 3). AssertJob asks a giver for a job for that colonist and compares the job's def and target.
 * The single-line facts each build exactly one valid target. The longer facts build near misses
 * and expect null. xUnit makes a new instance per test, so the map and colonist are fresh each
 * time, and the constructor reseeds the static Rand.
 */
using RimWorld;
using Verse;
using Verse.AI;
using Xunit;

// The host's state (Find, Rand, the loaded defs and strings) is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobGiverTests
{
	static readonly ThingDef Human = new() { defName = "Human", category = ThingCategory.Pawn, race = new RaceProperties() };
	static readonly ThingDef Deer = new() { defName = "Deer", category = ThingCategory.Pawn, race = new RaceProperties { Animal = true } };
	static readonly ThingDef Granite = new() { defName = "Granite", category = ThingCategory.Building, impassable = true };
	static readonly ThingDef Switch = new() { defName = "Switch", category = ThingCategory.Building, building = new BuildingProperties() };
	static readonly ThingDef Trap = new() { defName = "Trap", category = ThingCategory.Building, building = new BuildingProperties { isTrap = true } };
	static readonly ThingDef Corn = new() { defName = "Corn", category = ThingCategory.Plant, plant = new PlantProperties { Harvestable = true } };
	static readonly ThingDef Grass = new() { defName = "Grass", category = ThingCategory.Plant, plant = new PlantProperties() };

	readonly Map map = new(5, 5);
	readonly Pawn pawn;

	public JobGiverTests()
	{
		Rand.Seed = 1;
		pawn = Spawn(Human, 2, 2);
	}

	Pawn Spawn(ThingDef race, int x, int z) => (Pawn)GenSpawn.Spawn(PawnGenerator.GeneratePawn(new PawnKindDef { race = race }, Faction.OfPlayer), new IntVec3(x, 0, z), map, default);
	Thing Place(ThingDef def, int x = 3, int z = 3) => GenSpawn.Spawn(def, new IntVec3(x, 0, z), map);

	Thing Designate(Thing t, DesignationDef def)
	{
		map.designationManager.designations.Add(new Designation(t, def));
		return t;
	}

	Plant Crop(ThingDef plant, PlantLifeStage stage)
	{
		// The zone always grows Corn whatever plant is passed, so Grass placed here is a plant
		// that does not belong, while Corn is the zone's own plant.
		map.zoneManager.AllZones.Add(new Zone_Growing(map) { plantDefToGrow = Corn, cells = { new IntVec3(3, 0, 3) } });
		Plant crop = (Plant)Place(plant);
		crop.LifeStage = stage;
		return crop;
	}

	void AssertJob(ThinkNode giver, JobDef def, Thing target)
	{
		Job job = giver.TryIssueJob(pawn);
		Assert.Equal(def, job?.def);
		// A null job already fails the Equal check above, so this line only runs on a real job.
		Assert.Same(target, job.targetThing);
	}

	[Fact] public void BeatFire() => AssertJob(new JobGiver_BeatFire(), JobDefOf.BeatFire, Place(ThingDefOf.Fire));
	[Fact] public void CutPlant() => AssertJob(new JobGiver_CutPlant(), JobDefOf.CutPlant, Designate(Place(Grass), DesignationDefOf.CutPlant));
	[Fact] public void Flick() => AssertJob(new JobGiver_Flick(), JobDefOf.Flick, Designate(Place(Switch), DesignationDefOf.Flick));
	[Fact] public void Mine() => AssertJob(new JobGiver_Mine(), JobDefOf.Mine, Designate(Place(Granite, 0, 0), DesignationDefOf.Mine));
	/// <summary>
	/// Growing grass in a corn zone is cleared with a CutPlant job rather than left in place.
	/// </summary>
	[Fact] public void PlantGrower() => AssertJob(new JobGiver_PlantGrower(), JobDefOf.CutPlant, Crop(Grass, PlantLifeStage.Growing));
	[Fact] public void PlantHarvest() => AssertJob(new JobGiver_PlantHarvest(), JobDefOf.Harvest, Crop(Corn, PlantLifeStage.Mature));
	[Fact] public void RearmTrap() => AssertJob(new JobGiver_RearmTrap(), JobDefOf.RearmTrap, Designate(Place(Trap), DesignationDefOf.RearmTrap));
	[Fact] public void Tame() => AssertJob(new JobGiver_Tame(), JobDefOf.Tame, Designate(Spawn(Deer, 3, 3), DesignationDefOf.Tame));

	[Fact]
	public void Train()
	{
		Pawn deer = Spawn(Deer, 3, 3);
		// Deer is an animal race, so it has a training tracker; one entry gives
		// NextTrainableToTrain something to return.
		deer.training.toLearn.Add(new Def { defName = "Obedience" });
		AssertJob(new JobGiver_Train(), JobDefOf.Train, deer);
	}

	[Fact]
	public void VisitSickPawn()
	{
		Pawn sick = Spawn(Human, 3, 3);
		sick.downed = true;
		AssertJob(new JobGiver_VisitSickPawn(), JobDefOf.VisitSickPawn, sick);
	}

	[Fact]
	public void PawnWithNoRegionGetsNothing()
	{
		Place(ThingDefOf.Fire, 2, 3);
		// Granite on the colonist's own cell makes that cell impassable, so ConnectedCells is
		// empty and GetRegion gives null.
		Place(Granite, 2, 2);
		Assert.Null(new JobGiver_BeatFire().TryIssueJob(pawn));
		// A pawn that was never spawned has no Map, so its region is null as well.
		Assert.Null(new JobGiver_BeatFire().TryIssueJob(PawnGenerator.GeneratePawn(new PawnKindDef { race = Human }, null)));
	}

	[Fact]
	public void TargetReservedByAnotherPawnIsSkipped()
	{
		// The mine target is reserved by another colonist at (4, 4), so CanReserve fails for the
		// test pawn.
		map.reservations[Designate(Place(Granite, 0, 0), DesignationDefOf.Mine)] = Spawn(Human, 4, 4);
		Assert.Null(new JobGiver_Mine().TryIssueJob(pawn));
	}

	[Fact]
	public void DesignationOfAnotherKindGivesNothing()
	{
		// Designations exist but of the wrong kinds, and there is no Mine designation at all.
		Designate(Place(Switch), DesignationDefOf.RearmTrap);
		Designate(Place(Grass, 1, 1), DesignationDefOf.HarvestPlant);
		Assert.Null(new JobGiver_Flick().TryIssueJob(pawn));
		Assert.Null(new JobGiver_CutPlant().TryIssueJob(pawn));
		Assert.Null(new JobGiver_Mine().TryIssueJob(pawn));
	}

	[Fact]
	public void CollapsedRocksAreNotMined()
	{
		// Collapsed rocks are an impassable building like granite, yet a Mine designation on them
		// gives no job.
		Designate(Place(ThingDefOf.CollapsedRocks, 0, 0), DesignationDefOf.Mine);
		Assert.Null(new JobGiver_Mine().TryIssueJob(pawn));
	}

	[Fact]
	public void UnripeCropIsNotHarvested()
	{
		// Corn that is still Growing is not ripe enough to harvest.
		Crop(Corn, PlantLifeStage.Growing);
		Assert.Null(new JobGiver_PlantHarvest().TryIssueJob(pawn));
	}

	[Fact]
	public void PlantThatIsTheZonesPlantIsNotCut()
	{
		// Mature corn is the zone's own plant, so the grower leaves it.
		Crop(Corn, PlantLifeStage.Mature);
		Assert.Null(new JobGiver_PlantGrower().TryIssueJob(pawn));
	}

	[Fact]
	public void AnimalWithNothingLeftToLearnIsNotTrained()
	{
		// A deer with an empty toLearn list makes NextTrainableToTrain return null.
		Spawn(Deer, 3, 3);
		Assert.Null(new JobGiver_Train().TryIssueJob(pawn));
	}

	[Fact]
	public void PawnThatIsNotDownedIsNotVisited()
	{
		// A pawn that is not downed fails CanVisit.
		Spawn(Human, 3, 3);
		Assert.Null(new JobGiver_VisitSickPawn().TryIssueJob(pawn));
	}
}
