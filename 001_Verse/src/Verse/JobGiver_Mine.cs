using RimWorld;
using Verse;
using Verse.AI;

namespace Verse
{
	/// <summary>
	/// Gives a mine job for an edifice with a mine designation next to a random cell of the
	/// pawn's region, except collapsed rocks.
	/// </summary>
	public class JobGiver_Mine : ThinkNode_JobGiver
	{
		protected override Job TryGiveJob(Pawn pawn)
		{
			Region region = pawn.GetRegion(RegionType.Set_Passable);
			if (region == null)
			{
				return null;
			}
			for (int i = 0; i < 40; i++)
			{
				IntVec3 loc = region.RandomCell;
				int j = 0;
				while (j < 4)
				{
					IntVec3 c = loc + GenAdj.CardinalDirections[j];
					Building edifice = c.GetEdifice(pawn.Map);
					if (edifice != null && edifice.def != ThingDefOf.CollapsedRocks && pawn.Map.designationManager.AllDesignationsOn(edifice).Exists(d => d.def == DesignationDefOf.Mine))
					{
						if (pawn.CanReserve(edifice, 1, -1, null, false))
						{
							return new Job(JobDefOf.Mine, edifice);
						}
					}
					j++;
				}
			}
			return null;
		}
	}
}
