/*
 * Announces the update with a translated positive-event letter, then briefly forces normal speed.
 */
using Verse;
using Verse.AI;

namespace RimWorld
{
    public class IncidentWorker_PokeBallUpdateNote : IncidentWorker
    {
        protected override bool TryExecuteWorker(IncidentParms parms)
        {
            Find.LetterStack.ReceiveLetter("LetterLabelPokeBallUpdate".Translate(), "PokeBallUpdate".Translate(), LetterDefOf.PositiveEvent, (string) null);
            Find.TickManager.slower.SignalForceNormalSpeedShort();
            // Nothing here can fail, so the incident always reports success.
            return true;
        }
    }
}
