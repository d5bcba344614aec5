/*
 * Posts a translated positive-event letter, then asks the time slower for brief normal speed.
 */
using Verse;
using Verse.AI;

namespace RimWorld
{
    public class IncidentWorker_RimSlaveUpdateNote : IncidentWorker
    {
        protected override bool TryExecuteWorker(IncidentParms parms)
        {
            // The null cast selects the string-taking overload, leaving the fourth argument empty.
            Find.LetterStack.ReceiveLetter("LetterLabelRimSlaveUpdate".Translate(), "RimSlaveUpdate".Translate(), LetterDefOf.PositiveEvent, (string) null);
            Find.TickManager.slower.SignalForceNormalSpeedShort();
            return true;
        }
    }
}
