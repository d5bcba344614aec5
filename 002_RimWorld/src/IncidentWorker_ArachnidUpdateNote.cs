/*
 * Posts a translated positive-event letter, then briefly forces normal game speed.
 */
using Verse;
using Verse.AI;

namespace RimWorld
{
    public class IncidentWorker_ArachnidUpdateNote : IncidentWorker
    {
        protected override bool TryExecuteWorker(IncidentParms parms)
        {
            // Casting null to string selects the overload whose fourth parameter is a string.
            Find.LetterStack.ReceiveLetter("LetterLabelArachnidUpdate".Translate(), "ArachnidUpdate".Translate(), LetterDefOf.PositiveEvent, (string) null);
            Find.TickManager.slower.SignalForceNormalSpeedShort();
            return true;
        }
    }
}
