/*
 * Sends a letter built from two translation keys and briefly forces normal speed.
 */
using Verse;
using Verse.AI;

namespace RimWorld
{
    public class IncidentWorker_POTAUpdateNote : IncidentWorker
    {
        protected override bool TryExecuteWorker(IncidentParms parms)
        {
            // Casting null to string picks the overload whose fourth parameter is a string.
            Find.LetterStack.ReceiveLetter("LetterLabelPOTAUpdate".Translate(), "POTAUpdate".Translate(), LetterDefOf.PositiveEvent, (string) null);
            Find.TickManager.slower.SignalForceNormalSpeedShort();
            return true;
        }
    }
}
