/*
 * Posts a translated positive-event letter, then requests a short forced return to normal game
 * speed.
 */
using Verse;
using Verse.AI;

namespace RimWorld
{
    public class IncidentWorker_MinionUpdateNote : IncidentWorker
    {
        protected override bool TryExecuteWorker(IncidentParms parms)
        {
            Find.LetterStack.ReceiveLetter("LetterLabelMinionUpdate".Translate(), "MinionUpdate".Translate(), LetterDefOf.PositiveEvent, (string) null);
            Find.TickManager.slower.SignalForceNormalSpeedShort();
            // Returns true, so the incident always counts as executed.
            return true;
        }
    }
}
