using RimWorld;
using Verse;

namespace RimWorld {
	/// <summary>
	/// The Minion's own jobs; fields are filled by the DefOf loader from defs whose names match the field names.
	/// </summary>
	[DefOf]
	public static class MinionJobDefOf {
		public static JobDef MinionRepair;
		public static JobDef MinionSow;
	}
}
