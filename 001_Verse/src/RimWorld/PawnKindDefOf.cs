/*
 * Holds pawn kind defs as static fields under the DefOf attribute, for other code to read. The
 * minion incident takes Minion from here.
 */
using RimWorld;
using Verse;

namespace RimWorld {
	[DefOf]
	public static class PawnKindDefOf {
            public static PawnKindDef Slave;
		public static PawnKindDef Villager;
		public static PawnKindDef Drifter;
		public static PawnKindDef SpaceRefugee;
		public static PawnKindDef SpaceSoldier;
		public static PawnKindDef Thrumbo;
		public static PawnKindDef Alphabeaver;
		public static PawnKindDef Megascarab;
		public static PawnKindDef Spelopede;
		public static PawnKindDef Megaspider;
		public static PawnKindDef Minion;
	}
}
