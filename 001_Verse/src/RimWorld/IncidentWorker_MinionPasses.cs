/*
 * Spawns a group of minion pawns near a random map entry cell, sized from the current small-threat
 * points, then sends a positive letter. All of them leave after one shared random stay. When a
 * cell outside the colony near the map centre is found, each pawn also gets a goto target near
 * that cell. Returns false only when no entry cell exists.
 */
using System;
using Verse;
using UnityEngine;

namespace RimWorld
{
    public class IncidentWorker_MinionPasses : IncidentWorker
    {
        protected override bool TryExecuteWorker(IncidentParms parms)
        {
            Map map = (Map)parms.target;
            IntVec3 entryCell;
            if (!RCellFinder.TryFindRandomPawnEntryCell(out entryCell, map))
            {
                return false;
            }
            PawnKindDef kind = PawnKindDefOf.Minion;
            float points = StorytellerUtility.DefaultParmsNow(Find.Storyteller.def, IncidentCategory.ThreatSmall, map).points;
            // For example, 300 points over a combat power of 50 rounds to 6. The clamp keeps the
            // count between 1 and a random cap of 3 to 40, so a zero still spawns one.
            int count = GenMath.RoundRandom(points / kind.combatPower);
            int maxCount = Rand.RangeInclusive(3, 40);
            count = Mathf.Clamp(count, 1, maxCount);
            int stayTicks = Rand.RangeInclusive(90000, 150000);
            IntVec3 forcedGotoPosition = IntVec3.Invalid;
            // On failure the position is reset to Invalid, so no pawn gets a goto target.
            if (!RCellFinder.TryFindRandomCellOutsideColonyNearTheCenterOfTheMap(entryCell, map, 10f, out forcedGotoPosition))
            {
                forcedGotoPosition = IntVec3.Invalid;
            }
            // Declared outside the loop so the letter can point at the last pawn spawned.
            Pawn pawn = null;
            for (int i = 0; i < count; i++)
            {
                IntVec3 spawnCell = CellFinder.RandomClosewalkCellNear(entryCell, map, 10);
                pawn = PawnGenerator.GeneratePawn(kind, null);
                GenSpawn.Spawn(pawn, spawnCell, map, Rot4.Random);
                // Every pawn gets the same exit tick, counted from the current game tick.
                pawn.mindState.exitMapAfterTick = Find.TickManager.TicksGame + stayTicks;
                if (forcedGotoPosition.IsValid)
                {
                    // Each pawn picks its own cell within 10 of the shared target.
                    pawn.mindState.forcedGotoPosition = CellFinder.RandomClosewalkCellNear(forcedGotoPosition, map, 10);
                }
            }
            string label = kind.label;
            Find.LetterStack.ReceiveLetter("LetterLabelMinionPasses".Translate(label).CapitalizeFirst(), "LetterMinionPasses".Translate(label), LetterDefOf.PositiveEvent, pawn, null);
            return true;
        }
    }
}
