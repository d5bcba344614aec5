/*
 * Sends a translated positive-event letter and then briefly forces the game to normal speed.
 */
using Verse;
using Verse.AI;

namespace RimWorld
{
    public class IncidentWorker_SmurfUpdateNote : IncidentWorker
    {
        protected override bool TryExecuteWorker(IncidentParms parms)
        {
            Find.LetterStack.ReceiveLetter("LetterLabelSmurfUpdate".Translate(), "SmurfUpdate".Translate(), LetterDefOf.PositiveEvent, (string) null);
            Find.TickManager.slower.SignalForceNormalSpeedShort();
            // Always true: nothing in this method can make the incident fail.
            return true;
        }
    }
}
